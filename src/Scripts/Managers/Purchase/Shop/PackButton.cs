/*
 * One pack button on the packs screen. PacksPanel.Start assigns its index and panel, and the open
 * and buy clicks pass that index back to PacksPanel. The button named "PackButton4" hides itself
 * on start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class PackButton : MonoBehaviour
{
	public Text priceText;

	public Text amountText;

	public PacksPanel panel;

	public int index;
	public void Start() {
		if (this.name == "PackButton4") {
			this.gameObject.SetActive (false);
		}
	}
	public void OnOpen()
	{
		
        Debug.Log("====>广告11");
        // In AD mode, unless PHONE is "233", an ad is requested with the value 11 before the pack
        // opens. The ad is "interstitial" for two PHONE values and "native" otherwise.
        if (PlayerPrefs.GetString("GAMETYPE") == "AD" && PlayerPrefs.GetString("PHONE") != "233")
        {
            string adString = "native";
            if (PlayerPrefs.GetString("PHONE") == "OPPO")
            {
                adString = "native";
            }
            if (PlayerPrefs.GetString("PHONE") == "VIVO"||PlayerPrefs.GetString("PHONE") == "XIAOMI")
            {
                adString = "interstitial";
            }
            AndroidJavaObject current = new AndroidJavaClass("edu.Ka");
            current.CallStatic("showKds", new object[]
            {
        adString,
        11
            });
        }
		this.panel.OpenPack (this.index);
	}

	public void OnBuy()
	{
        this.panel.BuyPack(this.index);
    }
}
