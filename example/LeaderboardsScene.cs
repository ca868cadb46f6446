/*
 * Builds the leaderboards screen. It adds a player popup with its own row and a hidden dresser
 * showcase, and a panel whose grid holds 99 inactive rows. The panel also gets loading dots,
 * title, type-button and time-left texts, and daily and weekly reward-list popups. LeaderboardRow
 * hands every row the same player popup.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Fills a row with Name, Rank, Score, Multiplier and DuelRanking texts and stores the shared
    /// popup in its pop field.
    /// </summary>
    static LeaderboardItem LeaderboardRow(string name, GameObject parent, LeaderboardPlayerPopup pop)
    {
        LeaderboardItem item = Add<LeaderboardItem>(name, parent);
        item.nameText = Text("Name", item.gameObject);
        item.rank = Text("Rank", item.gameObject);
        item.score = Text("Score", item.gameObject);
        item.multiplier = Text("Multiplier", item.gameObject);
        item.duelRanking = Text("DuelRanking", item.gameObject);
        item.pop = pop;
        return item;
    }

    static RewardsListPopup RewardsList(string name)
    {
        RewardsListPopup list = Popup<RewardsListPopup>(name);
        list.percentageText = Text("Percentage", list.gameObject);
        list.rewardText = Text("Reward", list.gameObject);
        return list;
    }

    // 6: the leaderboards.
    public static void Leaderboards()
    {
        LeaderboardPlayerPopup pop = Popup<LeaderboardPlayerPopup>("PlayerPopup");
        // The popup's own row has the popup as both its parent and its pop.
        pop.lbItem = LeaderboardRow("PlayerRow", pop.gameObject, pop);
        pop.go = Obj("Showcase");
        pop.dresser = Add<Dresser>("Dresser", pop.go);
        pop.dresser.skeletonAnimation = pop.dresser.gameObject.AddComponent<SkeletonAnimation>();
        pop.dresser.gameObject.AddComponent<Text>();
        pop.go.SetActive(false);

        LeaderboardsPanel panel = Add<LeaderboardsPanel>("LeaderboardsPanel");
        panel.gridObject = Obj("Grid", panel.gameObject);
        // Rows are named Row1 to Row99 and start inactive, so Commands.Show skips them until they
        // are activated.
        for (int i = 1; i <= 99; i++)
        {
            LeaderboardRow("Row" + i, panel.gridObject, pop).gameObject.SetActive(false);
        }
        panel.loadingObject = Obj("Loading", panel.gameObject);
        panel.dots = Text("Dots", panel.loadingObject);
        panel.titleText = Text("Title", panel.gameObject);
        // Both type buttons carry a child named "Text", which Show's paths tell apart.
        panel.typeButtonText = Text("Text", Obj("TypeButton", panel.gameObject));
        panel.typeButtonText2 = Text("Text", Obj("TypeButton2", panel.gameObject));
        panel.textTimeLeft = Text("TimeLeft", panel.gameObject);
        panel.rewardButton = Obj("RewardButton", panel.gameObject);
        panel.dailyRewards = RewardsList("DailyRewards");
        panel.weeklyRewards = RewardsList("WeeklyRewards");
    }
}
