/*
 * Checks the leaderboards scene and the startup reward flow against a GameServer started by the
 * tests. OpenLeaderboards seeds three rivals, signs in as player1 with a daily score of 1000, then
 * waits for Loaded. T reads a Text by its object path. Later tests feed raw OnLoadComplete and
 * OnPlayerData payloads to check how row numbers, percentages and rewards come out.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderboardsTests
{
    static string T(string path)
    {
        return World.Find<Text>(path).text;
    }

    static bool Loaded()
    {
        // Loading is done once scene 6 is active and the "Loading" child of the panel is gone.
        return Engine.sceneIndex == 6 && GameObject.Find("LeaderboardsPanel/Loading") == null;
    }

    // Signed in as player1 with a daily score of 1000, against three rivals on a server of the test's own.
    static void OpenLeaderboards()
    {
        World.Start();
        GameServer server = GameServer.Start();
        HttpManager.serverUrl = server.url;
        // The last number is the daily score, which orders the daily list: 4100, 2600, then
        // player1 with 1000, then 700. The number before it orders the duel list, where player1's
        // 1000 falls between 1240 and 960.
        server.AddPlayer("r1", "Lin Chong", "4;Dagger3;Hat2;Bracelet2;Cape3;Skin2", 1240, 4100);
        server.AddPlayer("r2", "Wu Song", "3;Fists3;Hat1;Bracelet1;Cape1;Skin1", 900, 2600);
        server.AddPlayer("r3", "Shi Jin", "1;Fists1;Hat1;Bracelet1;Cape1;Skin1", 960, 700);
        SetupManager.UpdateSocialId("player1");
        HttpManager.instance.SendNewScore(1000);
        HttpManager.instance.Authenticate();
        // Scene 5 is loaded here, but Loaded waits for scene index 6.
        SceneLoader.instance.LoadScene(5);
        Assert.True(World.Until(Loaded));
    }

    [Fact]
    public void StartupDataOpensWeeklyThenDailyReward()
    {
        World.Start();
        SetupManager.UpdateSocialId("player1");
        // The false reward carries jades and appears first as the weekly reward. The true reward
        // carries souls and appears after that popup is closed.
        Host.gameServer.SetReward("player1", true, "0;500");
        Host.gameServer.SetReward("player1", false, "1;20");
        // Starting again with true lets the startup pick up the rewards stored on the server just
        // above.
        World.Start(true);

        // The jades are already credited while the first popup is shown, but the souls are checked
        // only after Close brings up the second popup.
        Assert.True(World.Until(delegate { return GotRewardPopup.instance.isOpen; }));
        Assert.Equal("Weekly challenge reward", T("GotRewardPopup/Desc"));
        Assert.Equal(20, (int)EconomyManager.GetInstance().jades);
        World.Tap("GotRewardPopup", "Close");
        Assert.True(GotRewardPopup.instance.isOpen);
        Assert.Equal("Daily challenge reward", T("GotRewardPopup/Desc"));
        Assert.Equal(500, (int)EconomyManager.GetInstance().souls);
        World.Tap("GotRewardPopup", "Close");
        Assert.False(GotRewardPopup.instance.isOpen);
    }

    [Fact]
    public void LeaderboardsShowRankedPlayersAndThePlayersPlace()
    {
        OpenLeaderboards();

        Assert.Equal("Daily Normal", T("LeaderboardsPanel/Title"));
        Assert.Equal("Lin Chong", T("Row1/Name"));
        // The Rank text holds the score and the Score text holds the place. Player1 has no name
        // set, so its row shows "Nameless Warrior" at third place.
        Assert.Equal("4100", T("Row1/Rank"));
        Assert.Equal("1st", T("Row1/Score"));
        Assert.Equal("Nameless Warrior", T("Row3/Name"));
        Assert.Equal("3rd", T("Row3/Score"));
        Assert.Equal("4th", T("Row4/Score"));
        Assert.Null(GameObject.Find("Row5"));
        // Third of four players gives 3 / 4 = 75%.
        Assert.Equal("You are in the top 75%", T("DailyRewards/Percentage"));
    }

    [Fact]
    public void TogglesSwitchToDuelAndOverallLists()
    {
        OpenLeaderboards();

        World.Tap("LeaderboardsPanel", "ToggleType");
        Assert.True(World.Until(Loaded));
        Assert.Equal("Weekly Duel", T("LeaderboardsPanel/Title"));
        Assert.Equal("Normal", T("TypeButton/Text"));
        // Shi Jin's 960 is third on the duel list, below 1240 and player1's 1000.
        Assert.Equal("Shi Jin", T("Row3/Name"));
        Assert.Equal("960", T("Row3/DuelRanking"));
        Assert.Equal("No reward yet. Play a duel this week.", T("WeeklyRewards/Reward"));

        World.Tap("LeaderboardsPanel", "ToggleType2");
        Assert.True(World.Until(Loaded));
        Assert.Equal("Overall Duel", T("LeaderboardsPanel/Title"));
        Assert.Equal("Weekly", T("TypeButton2/Text"));
        // The overall list shows no time left and has no reward button.
        Assert.Equal("", T("LeaderboardsPanel/TimeLeft"));
        Assert.Null(GameObject.Find("RewardButton"));
    }

    [Fact]
    public void RewardsListOpensForTheShownList()
    {
        OpenLeaderboards();

        World.Tap("LeaderboardsPanel", "ShowRewardsList");

        // Only the popup for the shown daily list opens.
        Assert.True(World.Find<RewardsListPopup>("DailyRewards").isOpen);
        Assert.False(World.Find<RewardsListPopup>("WeeklyRewards").isOpen);
    }

    [Fact]
    public void RowOpensItsPlayerDressed()
    {
        OpenLeaderboards();

        World.Tap("Row1", "OnClickedFromLB");

        Assert.True(World.Find<LeaderboardPlayerPopup>("PlayerPopup").isOpen);
        Assert.Equal("Lin Chong", T("PlayerRow/Name"));
        Assert.Equal("1st", T("PlayerRow/Score"));
        Spine.Skeleton skeleton = World.Find<Spine.Unity.SkeletonAnimation>("Showcase/Dresser").skeleton;
        // The equipment string from AddPlayer decides what the popup's skeleton wears.
        Assert.Equal("Dagger3", skeleton.attachments["rightHand"]);
        Assert.Equal("Hat2", skeleton.attachments["head"]);
        Assert.Equal("Cape3", skeleton.attachments["cape"]);
    }

    [Fact]
    public void BackReturnsToTheMenu()
    {
        OpenLeaderboards();

        World.Tap("LeaderboardsPanel", "BackButtonPresssed");
        World.Frames(2);

        Assert.Equal(1, Engine.sceneIndex);
    }

    [Fact]
    public void NewScoreMovesThePlayerOnTheDailyList()
    {
        OpenLeaderboards();

        HttpManager.instance.SendNewScore(3000);
        // Toggling twice returns to the daily list and reloads it, so the new score of 3000 places
        // player1 second, which is 2 / 4 = 50%.
        World.Tap("LeaderboardsPanel", "ToggleType2");
        World.Tap("LeaderboardsPanel", "ToggleType2");
        Assert.True(World.Until(Loaded));

        Assert.Equal("Nameless Warrior", T("Row2/Name"));
        Assert.Equal("3000", T("Row2/Rank"));
        Assert.Equal("You are in the top 50%", T("DailyRewards/Percentage"));
    }

    [Fact]
    public void LoadCompleteNumbersFromTheFirstRowsRankingAndMarksThePlayer()
    {
        OpenLeaderboards();
        World.Tap("LeaderboardsPanel", "ToggleType");
        Assert.True(World.Until(Loaded));

        // Rows are numbered from the first entry's ranking, 110. Player1's entry at 112 out of 200
        // gives 56%, and its played duel switches the reward text.
        Engine.Broadcast("OnLoadComplete", "[{\"playerId\":\"a\",\"ranking\":110},{\"playerId\":\"b\",\"ranking\":111},"
            + "{\"playerId\":\"player1\",\"playerName\":\"Me\",\"ranking\":112,\"totalCount\":200,\"playedDuelThisWeek\":1}]");

        Assert.Equal("110th", T("Row1/Score"));
        Assert.Equal("112th", T("Row3/Score"));
        Assert.Null(GameObject.Find("Row4"));
        Assert.Equal(-268f, GameObject.Find("Grid").transform.localPosition.y);
        Assert.Equal("You are in the top 56%", T("WeeklyRewards/Percentage"));
        Assert.Equal("Your reward will be given at the reset.", T("WeeklyRewards/Reward"));

        // With no player1 entry, row 3's scale is captured after one frame and must not change
        // over the next five.
        Engine.Broadcast("OnLoadComplete", "[{\"playerId\":\"a\"},{\"playerId\":\"b\"},{\"playerId\":\"c\"}]");
        World.Frames(1);
        Vector3 scale = GameObject.Find("Row3").transform.localScale;
        World.Frames(5);
        Assert.Equal(scale, GameObject.Find("Row3").transform.localScale);
    }

    [Fact]
    public void PlayerDataOpensRewardsOnlyWhenSentAndKeepsDuelIpWhenNone()
    {
        World.Start();

        // A payload without dailyReward or duelIp opens no popup and keeps the default duel
        // address, while still storing the rating.
        SetupManager.OnPlayerData("{\"dailyHighScore\":0,\"rating\":900}");
        Assert.False(GotRewardPopup.instance.isOpen);
        Assert.Equal("127.0.0.1", SetupManager.duelIp);
        Assert.Equal(900, (int)SetupManager.rating);

        // When they are sent, the daily reward credits its 5 jades and the duel address and high
        // score are replaced.
        SetupManager.OnPlayerData("{\"dailyHighScore\":70,\"rating\":950,\"dailyReward\":\"1;5\",\"duelIp\":\"127.0.0.2\"}");
        Assert.True(GotRewardPopup.instance.isOpen);
        Assert.Equal(5, (int)EconomyManager.GetInstance().jades);
        Assert.Equal("127.0.0.2", SetupManager.duelIp);
        Assert.Equal(70, SetupManager.dailyHighScore);
    }
}
