/*
 * A singleton popup that both grants a reward and displays it. SetReward chooses by type: 100 and
 * 101 each add one pack, and 102 only displays the stored soul amount. Any other type is a daily
 * or weekly challenge reward, whose sprite is sprites[type] and whose grant is chosen by the same
 * type code. Closing the popup asks SetupManager to check for further rewards.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GotRewardPopup : PopUp
{
    /// <summary>
    /// Awake assigns this, so callers such as DuelHud.EndGame need the popup to have been awakened
    /// first.
    /// </summary>
    public static GotRewardPopup instance;//引用自身，便于引用类里面的函数

    public Image rewardImage;//获得的奖励的图片
    public Text amountText;//获得的奖励的数量
    public Text descText;//获得的奖励的类型（宝石+物品）
    public Sprite[] sprites;//获得的奖励的怪物图片

    private void Awake()
    {//引用自身
        instance = this;
    }

    /// <summary>
    /// For challenge rewards, type must index sprites. Types 0 and 1 grant souls and jade, and 2–5
    /// grant packs 0–3; any other type is shown but grants nothing. For example, SetReward(true, 3,
    /// 2) shows the daily text, "2" and sprites[3], and adds 2 packs to slot 1.
    /// </summary>
    public void SetReward(bool isDaily, int type, int amount = 0)
    {
        if (type == 100)
        {//评论奖励
            SetupManager.data.packs[2].Gain(1);
            amountText.text = string.Empty;//获得的奖励的数量 = 0
            descText.text = Translator.TranslateText("reviewReward");
            rewardImage.sprite = sprites[4];//获得的奖励图片
            rewardImage.SetNativeSize();
        }
        else if (type == 101)
        {//赢得游戏的奖励
            SetupManager.data.packs[0].Gain(1);
            amountText.text = string.Empty;
            descText.text = Translator.TranslateText("wonReward");
            rewardImage.sprite = sprites[2];
            rewardImage.SetNativeSize();
        }
        else if (type == 102)
        {//观看视频的奖励
            // No souls are granted here; the caller credits them, and this text only shows the
            // stored amount.
            amountText.text = SetupManager.doubledSoulAmount.ToString();
            descText.text = "+ " + Translator.TranslateText("souls");
            rewardImage.sprite = sprites[0];
            rewardImage.SetNativeSize();
        }
        else
        {
            if (isDaily)//获得每日、每周挑战的奖励
            {
                descText.text = Translator.TranslateText("dailyChallengeReward");
            }
            else
            {
                descText.text = Translator.TranslateText("weeklyChallengeReward");
            }

            // An amount of 1 or less shows no number, but the switch below still grants the full
            // amount.
            if (amount > 1)//获得每天的宝石数量
            {
                amountText.text = amount.ToString();
            }
            else
            {
                amountText.text = string.Empty;
            }

            rewardImage.sprite = sprites[type];
            rewardImage.SetNativeSize();
            switch (type)//类型不同，更新不同的变量信息
            {
                case 0:
                    EconomyManager.GetInstance().GainSoul(amount);
                    EconomyManager.GetInstance().SaveSouls();
                    break;
                case 1:
                    EconomyManager.GetInstance().GainJade(amount);
                    EconomyManager.GetInstance().SaveJades();
                    break;
                case 2:
                    SetupManager.data.packs[0].Gain(amount);
                    break;
                case 3:
                    SetupManager.data.packs[1].Gain(amount);
                    break;
                case 4:
                    SetupManager.data.packs[2].Gain(amount);
                    break;
                case 5:
                    SetupManager.data.packs[3].Gain(amount);
                    break;
                default:
                    break;
            }
        }
    }

    public override void Close()
    {
        base.Close();
        // Closing can trigger the next reward check, which may open this popup again.
        SetupManager.CheckForRewards();//检查是否满足奖励条件？是否已经获得了奖励？
    }
}
