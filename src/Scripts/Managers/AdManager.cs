/*
 * Plays rewarded videos and the offer wall through Unity Ads. When a rewarded video finishes, it
 * grants SetupManager.doubledSoulAmount souls, saves them and opens the reward popup. The manager
 * is kept across scene loads.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowVideo()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    public void ShowOfferWall()
    {
        Advertisement.Show("offerWall", null);
    }

    void HandleShowResult(ShowResult result)
    {
        // Souls are granted only for a finished video with a positive pending amount.
        if (result == ShowResult.Finished && SetupManager.doubledSoulAmount > 0)
        {
            EconomyManager.GetInstance().GainSoul(SetupManager.doubledSoulAmount);
            EconomyManager.GetInstance().SaveSouls();
            GotRewardPopup.instance.SetReward(true, 102, SetupManager.doubledSoulAmount);
            GotRewardPopup.instance.Open();
        }
        // The pending amount is cleared on every result, skipped or failed ones too, so one amount
        // is never granted twice.
        SetupManager.doubledSoulAmount = 0;
    }
}
