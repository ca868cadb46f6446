/*
 * Shows how high a ranking places as a percentage, and whether a reward is due, using translated
 * texts.
 */
using UnityEngine.UI;

public class RewardsListPopup : PopUp
{
    public Text percentageText;
    public Text rewardText;

    public void SetPercentage(int totalCount, int ranking, bool eligible, bool isDaily)
    {
        // Integer ceiling of ranking/totalCount as a percentage: ranking 3 of 40 gives (300 + 39)
        // / 40 = 8, so 7.5% shows as 8.
        int percentage = (ranking * 100 + totalCount - 1) / totalCount;
        percentageText.text = string.Format(Translator.TranslateText("topPercentage"), percentage);
        rewardText.text = Translator.TranslateText(eligible ? "rewardDue" : "noRewardDue");
    }
}
