/*
 * Holds souls and jades as anti-cheat obscured ints, loaded from ObscuredPrefs when the lazily
 * created single instance is built. The Gain methods change only memory and need a Save call to
 * persist. The TryBuy methods save on their own after a successful charge.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class EconomyManager
{
    public static EconomyManager instance;

    public ObscuredInt souls = ObscuredPrefs.GetInt("souls", 0);
    public ObscuredInt jades = ObscuredPrefs.GetInt("jades", 0);

    public static EconomyManager GetInstance()
    {
        if (instance == null)
        {
            instance = new EconomyManager();
        }
        return instance;
    }

    public void GainSoul(ObscuredInt amount)
    {
        souls = souls + amount;
    }

    public void GainJade(ObscuredInt amount)
    {
        jades = jades + amount;
    }

    public void SaveSouls()
    {
        ObscuredPrefs.SetInt("souls", souls);
    }

    public void SaveJades()
    {
        ObscuredPrefs.SetInt("jades", jades);
    }

    public bool TryBuyWithSoul(int price)
    {
        // Too few souls leaves both the balance and the prefs untouched. An exact balance still
        // buys: 100 souls at price 100 leaves 0.
        if (souls < price)
        {
            return false;
        }
        souls = souls - price;
        SaveSouls();
        return true;
    }

    public bool TryBuyWithJade(int price)
    {
        if (jades < price)
        {
            return false;
        }
        jades = jades - price;
        SaveJades();
        return true;
    }
}
