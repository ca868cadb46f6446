/*
 * Drives survival mode to its game-over popup, then checks what the popup shows and how doubling
 * souls by video credits the economy. GameOver starts a fresh world, taps the survival entry on
 * the main menu and runs three frames before it looks the popup up by name. Each test then calls
 * popup methods by name through World.Tap, which fails the test unless the command returns an
 * empty string.
 */
using Spine.Unity;
using UnityEngine;
using Xunit;

public class SurvivalTests
{
    static GameOverPopup GameOver()
    {
        World.Start();
        World.Tap("MainMenuPanel", "SurvivalClicked");
        World.Frames(3);
        return World.Find<GameOverPopup>("GameOverPopup");
    }

    [Fact]
    public void PopupClosesAtStartAndOpenShowsTheDressedPlayer()
    {
        GameOverPopup popup = GameOver();
        Assert.False(popup.isOpen);
        Assert.False(popup.playerShowcase.activeSelf);

        // Opening turns on the showcase and dresses the player skeleton with the cape and skin
        // attachments.
        World.Tap("GameOverPopup", "Open");

        Assert.True(popup.playerShowcase.activeSelf);
        Spine.Skeleton skeleton = popup.dresser.GetComponent<SkeletonAnimation>().skeleton;
        Assert.Equal("Cape1", skeleton.attachments["cape"]);
        Assert.Equal("Skin1", skeleton.attachments["skin"]);
        Assert.False(popup.offerWallPanel.activeSelf);
        Assert.False(popup.reviewPanel.activeSelf);
        Assert.True(popup.videoPanel.activeSelf);

        World.Tap("GameOverPopup", "PacksButton");
        World.Frames(2);
        Assert.Equal(5, Engine.sceneIndex);
    }

    [Fact]
    public void DoubleSoulsByVideoCreditsTheSoulsGainedOnlyWhenThereAreAny()
    {
        GameOverPopup popup = GameOver();
        EconomyManager economy = EconomyManager.GetInstance();
        int souls = economy.souls;
        SurvivalManager.instance.soulsGained = 40;

        World.Tap("GameOverPopup", "DoubleSoulButton");
        Assert.Contains("edu.Ka.showKds(video, 4, GameOverPopup,HandleShowResult,adid)", Engine.log);
        // The credit waits for the video result callback, so souls stay unchanged until frames
        // run.
        Assert.Equal(souls, (int)economy.souls);
        World.Frames(2);

        Assert.Equal(souls + 40, (int)economy.souls);
        // soulsGained doubles from 40 to 80, but only the extra 40 reach the economy and the
        // reward popup.
        Assert.Equal(80, SurvivalManager.instance.soulsGained);
        Assert.Equal("40", GotRewardPopup.instance.amountText.text);
        Assert.True(popup.offerWallPanel.activeSelf);
        Assert.False(popup.videoPanel.activeSelf);

        // With no souls gained, the second tap must credit nothing and leave the doubled amount at
        // zero.
        SurvivalManager.instance.soulsGained = 0;
        World.Tap("GameOverPopup", "DoubleSoulButton");
        World.Frames(2);
        Assert.Equal(souls + 40, (int)economy.souls);
        Assert.Equal(0, SetupManager.doubledSoulAmount);
    }
}
