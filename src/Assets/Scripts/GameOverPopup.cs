/*
 * End-of-run popup for survival mode. When it opens it shows the dressed player showcase, sets up
 * the ad panels, and may stack the won-reward popup. The soul-doubling button copies
 * SurvivalManager's souls into SetupManager.doubledSoulAmount. HandleShowResult later credits that
 * amount once and resets it to zero.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameOverPopup : PopUp
{
    public GameObject playerShowcase;//玩家的展示动画
    public Dresser dresser;//拥有的物品（覆盖式的物品）
    public GameObject offerWallPanel;//拥有的额外的物品
    public GameObject reviewPanel;
    public GameObject videoPanel;
    public SurvivalManager survivalManager;//负责生存模式的管理
    
    /// <summary>
    /// On start it records the review button as pressed and closes itself 0.01 seconds later.
    /// </summary>
    public void Start()
    {
        Debug.Log("====>修改不显示支持");
        SetupManager.PressedReviewButton();
        Invoke("Close", 0.01f);
    }

    /// <summary>
    /// The showcase is turned on and dressed each time the popup opens. Only the video panel starts
    /// visible.
    /// </summary>
    public override void Open()
    {//展示死亡之后的弹出界面
        base.Open();
        playerShowcase.SetActive(true);
        dresser.DressAll();
        offerWallPanel.SetActive(false);
        reviewPanel.SetActive(false);
        videoPanel.SetActive(true);
        if (SetupManager.DidWinReward())
        {
            GotRewardPopup.instance.SetReward(false, 101, 0);
            GotRewardPopup.instance.Open();
        }
    }

    /// <summary>
    /// The showcase is hidden before the base close runs.
    /// </summary>
    public override void Close()
    {
        playerShowcase.SetActive(false);
        base.Close();
    }

    public void ShowOfferWall()
    {//展示广告
        AdManager.instance.ShowOfferWall();
    }

    public void PacksButton()
    {//进入礼包依次Scene
        SceneLoader.instance.LoadScene(4);
    }

    public void RateUsButton()
    {//点击评论
        reviewPanel.SetActive(false);
        SetupManager.PressedReviewButton();
    }

    /// <summary>
    /// When PlayerPrefs "GAMETYPE" is "AD", this calls a static Android Java method with "video", 4
    /// and a comma-joined string holding this GameObject's name and "HandleShowResult".
    /// </summary>
    public void DoubleSoulButton()
    {//点击录制、观看视频
        Debug.Log("====>广告4");
        offerWallPanel.SetActive(true);
        SetupManager.doubledSoulAmount = survivalManager.soulsGained;
        
        videoPanel.SetActive(false);
        Debug.Log("====>base.name:" + base.name);
        if (PlayerPrefs.GetString("GAMETYPE") == "AD")
        {
            AndroidJavaClass androidJavaClass = new AndroidJavaClass("edu.Ka");
            androidJavaClass.CallStatic("showKds", new object[]{
                "video",
                4,
                base.name + ",HandleShowResult,adid"
            });
        }
    }

    /// <summary>
    /// Credits and saves the stored souls only when the amount is positive, and always leaves it at
    /// 0 so that a repeated call grants nothing.
    /// </summary>
    private void HandleShowResult()
    {//观看视频之后的获得的宝石数量
        if (SetupManager.doubledSoulAmount > 0)
        {
            EconomyManager.GetInstance().GainSoul(SetupManager.doubledSoulAmount);
            EconomyManager.GetInstance().SaveSouls();
            // SetReward type 102 reads SetupManager.doubledSoulAmount for its text, so it must run
            // before the reset below.
            GotRewardPopup.instance.SetReward(true, 102, SetupManager.doubledSoulAmount);//获得宝石的奖励弹出界面展示获得的宝石数量
            GotRewardPopup.instance.Open();
            if (SurvivalManager.instance != null)
            {
                SurvivalManager.instance.soulsGained += SetupManager.doubledSoulAmount;
            }
            SetupManager.doubledSoulAmount = 0;//双倍奖励的宝石数量为0
            return;
        }
        SetupManager.doubledSoulAmount = 0;//双倍奖励的宝石数量为0
    }
}
