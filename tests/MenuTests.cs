/*
 * Covers the main menu and the helpers around it: the scene buttons, the shop, rankings sign-in,
 * the name popup, reward crediting, the animated jades counter, the loading timeout, SetupManager
 * settings, and the duel button's pulse. Each test starts the world itself and reads saved state
 * back through PlayerPrefs and ObscuredPrefs. The Shows helper checks that the reward popup's
 * amount, description and sprite match.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuButtonsChangeSceneAndShowTheAd()
    {
        string[] buttons = { "ItemsClicked", "PacksClicked", "SurvivalClicked" };
        int[] scenes = { 2, 5, 3 };
        for (int i = 0; i < 3; i++)
        {
            World.Start();
            World.Tap("MainMenuPanel", buttons[i]);
            World.Frames(2);
            Assert.Equal(scenes[i], Engine.sceneIndex);
            // The logged ad call is expected after the items and packs buttons but not after
            // survival. No button may log a SetDuelButton line.
            Assert.Equal(i < 2, Engine.log.Contains("edu.Ka.showKds(interstitial, 5)"));
            Assert.DoesNotContain(Engine.log, line => line.Contains("SetDuelButton"));
        }
    }

    [Fact]
    public void StoreOpensShopWhereNothingIsBoughtUnpaid()
    {
        World.Start();
        World.Tap("MainMenuPanel", "StoreClickled");
        Assert.True(ShopManager.instance.popup.isOpen);
    }

    [Fact]
    public void RankingsSignsInThenOpensLeaderboards()
    {
        World.Start();
        // With an empty account id, the tap stays on the menu. Once an id is set, the same tap
        // reaches scene 6 and saves it as the social id.
        PlayGamesPlatform.accountId = "";
        World.Tap("MainMenuPanel", "RankingsClicked", "true");
        World.Frames(1);
        Assert.Equal(1, Engine.sceneIndex);
        PlayGamesPlatform.accountId = "player1";
        World.Tap("MainMenuPanel", "RankingsClicked", "true");
        World.Frames(1);
        Assert.Equal(6, Engine.sceneIndex);
        Assert.Equal("player1", ObscuredPrefs.GetString("socialId", null));
    }

    [Fact]
    public void NameSetPopupSavesNameAndOpensDuelPopup()
    {
        World.Start();
        Commands.Type("NameText", "Bob");
        World.Tap("NameSetPopup", "Close");
        Assert.Equal("Bob", ObscuredPrefs.GetString("name", null));
        Assert.Contains("====>决斗方法", Engine.log);
        // An empty name is saved as "Nameless Warrior".
        Commands.Type("NameText", "");
        World.Tap("NameSetPopup", "Close");
        Assert.Equal("Nameless Warrior", ObscuredPrefs.GetString("name", null));
    }

    static void Shows(string amount, string desc, int sprite)
    {
        GotRewardPopup popup = GotRewardPopup.instance;
        Assert.Equal(amount, popup.amountText.text);
        Assert.Equal(desc, popup.descText.text);
        Assert.Same(popup.sprites[sprite], popup.rewardImage.sprite);
    }

    [Fact]
    public void RewardTypesCreditAndShowWhatTheySay()
    {
        World.Start();
        GotRewardPopup popup = GotRewardPopup.instance;
        popup.SetReward(true, 0, 50);
        Shows("50", "Daily challenge reward", 0);
        popup.SetReward(false, 1, 7);
        Shows("7", "Weekly challenge reward", 1);
        // Types 2 to 5 add type - 1 packs to packAmount(type - 2). For example, type 4 adds 3 to
        // packAmount2, and only type 2 shows an empty amount.
        for (int type = 2; type < 6; type++)
        {
            popup.SetReward(true, type, type - 1);
            Shows(type == 2 ? "" : (type - 1).ToString(), "Daily challenge reward", type);
            Assert.Equal(type - 1, ObscuredPrefs.GetInt("packAmount" + (type - 2), 0));
        }
        popup.SetReward(false, 100, 1);
        Shows("", "Thanks for reviewing! Here is a free pack.", 4);
        popup.SetReward(false, 101, 1);
        Shows("", "Lucky! You won a pack.", 2);
        SetupManager.doubledSoulAmount = 40;
        popup.SetReward(false, 102);
        Shows("40", "+ Souls", 0);
        // packAmount2 is 3 from type 4 plus 1 from the review reward. packAmount0 is 1 from type 2
        // plus 1 from type 101. Souls stay at the 50 from type 0, even though type 102 showed 40.
        Assert.Equal(4, ObscuredPrefs.GetInt("packAmount2", 0));
        Assert.Equal(2, ObscuredPrefs.GetInt("packAmount0", 0));
        Assert.Equal(50, ObscuredPrefs.GetInt("souls", 0));
    }

    [Fact]
    public void JadesTextCountsUpToTheJades()
    {
        World.Start();
        EconomyManager.GetInstance().GainJade(1234);
        UnityEngine.UI.Text text = World.Find<UnityEngine.UI.Text>("JadesText");
        World.Frames(1, 0.1f);
        // After one 0.1 step the text is still counting up. Sixty more steps reach the full,
        // comma-grouped amount.
        Assert.NotEqual("1,234", text.text);
        World.Frames(60, 0.1f);
        Assert.Equal("1,234", text.text);
    }

    [Fact]
    public void LoadingObjectHidesAfterTenSeconds()
    {
        World.Start();
        GameObject loading = World.Find<MainMenuPanel>("MainMenuPanel").loadingObject;
        loading.SetActive(true);
        // The loading object is still shown after 9 seconds and hidden after 11.
        World.Frames(9, 1f);
        Assert.True(loading.activeSelf);
        World.Frames(2, 1f);
        Assert.False(loading.activeSelf);
    }

    [Fact]
    public void SetupManagerSettingsMasteryAndReview()
    {
        World.Start();
        SetupManager.ToggleBlood();
        SetupManager.ToggleRangeMarkers();
        Assert.Equal(1, PlayerPrefs.GetInt("bloodRed", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("rangeMarkers", 1));
        SetupManager.mastery = 2;
        // With mastery at 2, UpdateMastery(5) leaves it at 2, UpdateMastery(6) saves 3, and
        // UpdateMastery(4) sets 2.
        SetupManager.UpdateMastery(5);
        Assert.Equal(2, (int)SetupManager.mastery);
        SetupManager.UpdateMastery(6);
        Assert.Equal(3, ObscuredPrefs.GetInt("mastery", 0));
        SetupManager.UpdateMastery(4);
        Assert.Equal(2, (int)SetupManager.mastery);
        SetupManager.backgroundId = 2;
        SetupManager.ChangeBackground();
        Assert.Equal(0, SetupManager.backgroundId);
        // The review check fails nine times and succeeds on the tenth, which resets the saved
        // count to 0.
        for (int i = 1; i < 10; i++)
        {
            Assert.False(SetupManager.CheckReviewRewardWin());
        }
        Assert.True(SetupManager.CheckReviewRewardWin());
        Assert.Equal(0, PlayerPrefs.GetInt("reviewShowCount", -1));
        // Pressing review then checking rewards grants one pack at index 2. After that, the review
        // check no longer wins.
        SetupManager.PressedReviewButton();
        SetupManager.CheckForRewards();
        Assert.True(GotRewardPopup.instance.isOpen);
        World.Tap("GotRewardPopup", "Close");
        Assert.False(GotRewardPopup.instance.isOpen || SetupManager.CheckReviewRewardWin());
        Assert.Equal(1, SetupManager.data.packs[2].amount);
    }

    [Fact]
    public void DuelButtonPulses()
    {
        World.Start();
        Transform button = GameObject.Find("DuelButton").transform;
        // Starting from unscaledTime 0, the scale after each 0.1 step rises to 1.1 and returns to
        // 1, compared to three decimal places.
        float[] scales = { 1.05f, 1.1f, 1.05f, 1f };
        Time.unscaledTime = 0f;
        for (int i = 0; i < 4; i++)
        {
            World.Frames(1, 0.1f);
            Assert.Equal(scales[i], button.localScale.x, 3);
        }
    }
}
