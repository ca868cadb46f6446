/*
 * Plays duels through the World and Engine helpers and checks what the duel HUD, end-game popup,
 * economy and saved player data show. Duel() starts the game, taps Open on the multiplayer popup
 * and waits until DuelManager reaches Countdown. DuelManager.Update enters Countdown once a ready
 * opponent is in otherPlayers. Each test then sets room scores, player ratings or the opponent
 * list and advances frames. The last test feeds SetupManager.DuelResult a run of results and
 * checks which duel achievements unlock along the way.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DuelTests
{
    // Matchmaking pairs the player with the stand-in's opponent; ends when the countdown starts.
    static void Duel()
    {
        World.Start();
        World.Tap("MultiplayerInfoPopup", "Open");
        Assert.True(World.Until(() => DuelManager.instance != null && DuelManager.instance.currentState == DuelManager.State.Countdown, 8f));
        World.Frames(1);
    }

    static string Text(string path)
    {
        return World.Find<Text>(path).text;
    }

    static int Rating(double mean, double sd)
    {
        // The expected displayed rating is 1000 + (mean − 3·sd)·40, cut to an int. In the first
        // row, 29.396016 − 3·7.171374 = 7.881894, and ×40 gives 315.28, so the rating is 1315.
        return (int)(1000 + (mean - 3 * sd) * 40);
    }

    [Fact]
    public void DuelShowsBothPlayersCountsDownAndKeepsScore()
    {
        Duel();

        Assert.Equal("Player One", Text("DuelHud/Name1"));
        Assert.Equal("Rival", Text("DuelHud/Name2"));
        Assert.Equal("1000", Text("DuelHud/Rating2"));
        Assert.Equal(Text("DuelHud/Multiplier1"), Text("DuelHud/Multiplier2"));
        Assert.Equal("3", Text("DuelHud/Countdown"));
        // Each frame passed with 1f takes the countdown down by one. After three of them, matching
        // the 3.0 that DuelManager.Update waits between Countdown and Game, it reads FIGHT.
        World.Frames(1, 1f);
        Assert.Equal("2", Text("DuelHud/Countdown"));
        World.Frames(2, 1f);
        Assert.Equal("FIGHT", Text("DuelHud/Countdown"));

        Commands.Room("team1Score", "3");
        Commands.Room("team2Score", "1");
        World.Frames(2);
        Assert.Equal("3", Text("DuelHud/Score1"));
        Assert.Equal("1", Text("DuelHud/Score2"));

        // Seven souls are collected, and the double button is expected to add exactly those seven
        // to the economy and show 7 in the reward popup.
        DuelManager.instance.soulsCollected = 7;
        int souls = EconomyManager.GetInstance().souls;
        World.Tap("DuelHud", "DoubleJadeButton");
        Assert.Equal(souls + 7, (int)EconomyManager.GetInstance().souls);
        Assert.True(GotRewardPopup.instance.isOpen);
        Assert.Equal("7", GotRewardPopup.instance.amountText.text);
    }

    /// <summary>
    /// The rows are a 3–1 win, a 1–3 loss and a 2–2 draw, with jades of 5/0, 0/5 and 2/2. In the
    /// draw neither showcase gets a pose, so track 0 stays empty and reads null.
    /// </summary>
    [Theory]
    [InlineData(3, 1, 25f, 8.333333f, 25f, 8.333333f, "You Win!", 5, 0, 29.396016, 7.171374, 20.603984, 7.171374, "VictoryPose1", "DefeatPose0")]
    [InlineData(1, 3, 20f, 6f, 30f, 4f, "You Lose!", 0, 5, 18.879828, 5.517754, 30.497974, 3.861072, "DefeatPose1", "VictoryPose5")]
    [InlineData(2, 2, 30f, 4f, 20f, 6f, "Draw", 2, 2, 28.158113, 3.613674, 24.143247, 4.592205, null, null)]
    public void GameOverShowsResultJadesNewRatingsAndPoses(int score, int score2, float mu, float sigma, float mu2, float sigma2,
        string text, int jade, int jade2, double mean, double sd, double mean2, double sd2, string pose, string pose2)
    {
        Duel();
        // Three more frames at 1f carry the duel past its three-second countdown before ratings
        // and scores are set.
        World.Frames(3, 1f);
        DuelPlayer[] players = MatchmakingManager.instance.players;
        players[0].mu = mu;
        players[0].sigma = sigma;
        players[1].mu = mu2;
        players[1].sigma = sigma2;
        // The opponent's look and victory pose are read from its property table, so they show up
        // as Hat2 and, in the loss row, VictoryPose5.
        players[1].hashTable["head"] = "Hat2";
        players[1].hashTable["victoryPose"] = "VictoryPose5";
        Commands.Room("team1Score", score.ToString());
        Commands.Room("team2Score", score2.ToString());
        World.Frames(1);
        int jades = EconomyManager.GetInstance().jades;

        World.Tap("DuelManager", "ChangeState", "GameOver");
        Assert.Equal(text, Text("EndGamePopup/WinOrLose"));
        Assert.Equal(jade + "", Text("EndGamePopup/Jade1"));
        Assert.Equal(jade2 + "", Text("EndGamePopup/Jade2"));
        Assert.Equal(jades + jade, (int)EconomyManager.GetInstance().jades);
        Assert.Equal(Rating(mean, sd) + "", Text("EndGamePopup/Rating"));
        Assert.Equal(Rating(mean2, sd2) + "", Text("DuelHud/Rating2"));
        Assert.Equal(Rating(mean, sd), (int)SetupManager.rating);
        // The first duel achievement is expected only in the win row, the one worth 5 jades.
        Assert.Equal(jade == 5, SetupManager.data.achievementCategories[6].achievements[0].achieved);

        World.Frames(1, 1f);
        DuelHud hud = World.Find<DuelHud>("DuelHud");
        Assert.True(hud.endgamePopup.isOpen);
        Assert.Equal("Hat2", hud.dressers[1].skeletonAnimation.skeleton.attachments["head"]);
        Assert.Equal("Hat1", hud.dressers[0].skeletonAnimation.skeleton.attachments["head"]);
        World.Frames(5, 1f);
        Assert.Equal(pose, hud.playerShowcaseAnimations[0].state.tracks.GetValueOrDefault(0));
        Assert.Equal(pose2, hud.playerShowcaseAnimations[1].state.tracks.GetValueOrDefault(0));
    }

    [Fact]
    public void OpponentLeavingDuringTheCountdownEndsTheDuel()
    {
        Duel();
        // With no other player, the Countdown branch of DuelManager.Update cannot fire, so the
        // duel never reaches Game. The test expects it to end as a draw and disconnect instead.
        PhotonNetwork.otherPlayers = new PhotonPlayer[0];
        World.Frames(4, 1f);

        Assert.False(PhotonNetwork.connected);
        Assert.Equal("Draw", Text("EndGamePopup/WinOrLose"));
        Assert.True(World.Find<PopUp>("EndGamePopup").isOpen);
        Assert.NotEqual(DuelManager.State.Game, DuelManager.instance.currentState);
    }

    [Fact]
    public void RoomWithoutOpponentSendsThePlayerBackToTheMenu()
    {
        World.Start();
        Engine.Broadcast("OnRoomMessage", "empty", true);
        Assert.True(World.Until(() => Engine.sceneIndex == 4));
        // Scene 4 holds for four frames at 1f and is left for scene 1 within the next two.
        World.Frames(4, 1f);
        Assert.Equal(4, Engine.sceneIndex);

        World.Frames(2, 1f);
        Assert.Equal(1, Engine.sceneIndex);
    }

    [Fact]
    public void OpponentIsAwaitedUntilItIsReady()
    {
        World.Start();
        Engine.Broadcast("OnRoomMessage", "late", true);
        Assert.True(World.Until(() => Engine.sceneIndex == 4));
        World.Frames(1);
        PhotonPlayer rival = new PhotonPlayer();
        rival.customProperties["multiplier"] = 1f;
        rival.customProperties["rating"] = 1000;
        rival.customProperties["mu"] = 25f;
        rival.customProperties["sigma"] = 8f;
        // The rival has no isReady yet, so the isReady comparison is false and DuelManager stays
        // in WaitingForPlayers without reaching its property casts. Setting isReady below lets the
        // next frame start the countdown.
        PhotonNetwork.otherPlayers = new PhotonPlayer[] { rival };

        World.Frames(2);
        Assert.Equal(DuelManager.State.WaitingForPlayers, DuelManager.instance.currentState);
        Assert.DoesNotContain(Engine.log, line => line.StartsWith("NullReferenceException"));
        rival.customProperties["isReady"] = true;
        World.Frames(1);
        Assert.Equal(DuelManager.State.Countdown, DuelManager.instance.currentState);
    }

    [Fact]
    public void DuelResultCountsWinsAndStreaks()
    {
        World.Start();
        SetupManager.Achievement[] duel = SetupManager.data.achievementCategories[6].achievements.ToArray();
        // Here -1 is a loss, 0 a draw and 1 a win. This gives six wins, and the closing 1, 1 after
        // the last loss leaves a run of two.
        int[] results = { -1, -1, -1, 1, 1, 0, 1, 1, -1, 1, 1 };
        foreach (int result in results)
        {
            SetupManager.DuelResult(result);
        }
        Assert.True(duel[0].achieved);
        Assert.True(duel[6].achieved);
        Assert.True(duel[1].achieved);
        Assert.False(duel[7].achieved);

        // This is the seventh win and a run of three.
        SetupManager.DuelResult(1);
        Assert.True(duel[7].achieved);
        Assert.False(duel[2].achieved);
        // The total is now nine wins and a run of five.
        for (int i = 0; i < 2; i++)
        {
            SetupManager.DuelResult(1);
        }
        Assert.True(duel[8].achieved);
        // The total is now fourteen wins and a run of ten.
        for (int i = 0; i < 5; i++)
        {
            SetupManager.DuelResult(1);
        }
        Assert.True(duel[9].achieved);
        Assert.True(duel[2].achieved);
        Assert.False(duel[3].achieved);
        // The total is now twenty-five wins and a run of twenty-one.
        for (int i = 0; i < 11; i++)
        {
            SetupManager.DuelResult(1);
        }
        Assert.True(duel[3].achieved);
    }
}
