/*
 * Shows one of four leaderboards chosen by two flags: isNormal picks daily normal or weekly duel,
 * and isOverall picks that period or all time. Each toggle flips a flag, shows the loading object,
 * requests data from HttpManager and relabels the texts. OnLoadComplete fills the pre-existing
 * rows from a JSON array, hides unused rows, and scrolls to the local player's row, which Update
 * then wobbles.
 */
using UnityEngine;
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class LeaderboardsPanel : MonoBehaviour
{
    public class LeaderboardData
    {
        public string playerId { get; set; }
        public string playerName { get; set; }
        public string rating { get; set; }
        public string dailyHighScore { get; set; }
        public string itemsList { get; set; }
        public string multiplier { get; set; }
        public int ranking { get; set; }
        public int totalCount { get; set; }
        public int playedDuelThisWeek { get; set; }
    }

    public GameObject gridObject;
    public GameObject loadingObject;
    public LeaderboardItem[] leaderboardItems;

    private GameObject playerItem;

    public Text titleText;
    public Text typeButtonText;
    public Text typeButtonText2;
    public Text dots;
    public Text textTimeLeft;
    public float yRef;
    public RewardsListPopup dailyRewards;
    public RewardsListPopup weeklyRewards;
    public bool isNormal = true;
    public bool isOverall;

    public GameObject rewardButton;

    // Use this for initialization
    void Start ()
    {
        Initialize();
	}

    void Initialize()
    {
        // Takes the grid's children in order as the rows, so the grid may hold at most 99
        // children.
        leaderboardItems = new LeaderboardItem[99];
        int i = 0;
        foreach(Transform item in gridObject.transform)
        {
            leaderboardItems[i] = item.GetComponent<LeaderboardItem>();
            i++;
        }

        loadingObject.SetActive(true);
        HttpManager.instance.GetLeaderboardsData(isNormal, isOverall, OnLoadComplete);
        SetTexts();

        // A nonzero value set in the inspector is kept. Otherwise the grid's starting height
        // becomes the base for scrolling to the player's row.
        if (yRef == 0)
            yRef = gridObject.transform.localPosition.y;

        SetTimeLeftText();
    }

    public void ToggleType()
    {
        loadingObject.SetActive(true);
        isNormal = !isNormal;
        HttpManager.instance.GetLeaderboardsData(isNormal, isOverall, OnLoadComplete);
        SetTexts();
        SetTimeLeftText();
    }

    public void ToggleType2()
    {
        loadingObject.SetActive(true);
        isOverall = !isOverall;
        HttpManager.instance.GetLeaderboardsData(isNormal, isOverall, OnLoadComplete);
        SetTexts();
        SetTimeLeftText();
    }

    void SetTexts()
    {
        // The title names the current board, while each button names the mode it switches to.
        // Example: isNormal with !isOverall gives the title "daily normal" and the buttons "duel"
        // and "overall".
        string dayWeek;
        string duelType;
        if (isNormal)
        {
            typeButtonText.text = Translator.TranslateText("duel");
            duelType = Translator.TranslateText("normal");
            if (isOverall)
            {
                dayWeek = Translator.TranslateText("overall");
                typeButtonText2.text = Translator.TranslateText("daily");
            }
            else
            {
                dayWeek = Translator.TranslateText("daily");
                typeButtonText2.text = Translator.TranslateText("overall");
            }

        }
        else
        {
            typeButtonText.text = Translator.TranslateText("normal");
            duelType = Translator.TranslateText("duel");
            if (isOverall)
            {
                dayWeek = Translator.TranslateText("overall");
                typeButtonText2.text = Translator.TranslateText("weekly");
            }
            else
            {
                dayWeek = Translator.TranslateText("weekly");
                typeButtonText2.text = Translator.TranslateText("overall");
            }
        }

        titleText.text =  dayWeek + " " + duelType;
    }

    void Update()
    {
        SetFetchingText();

        if (playerItem != null)
        {
            // The player's row swings between -5 and +5 degrees and scales between 0.95 and 1.05
            // on x and y.
            playerItem.transform.rotation = Quaternion.Euler(new Vector3(0,0, Mathf.PingPong(Time.time * 30, 10.0f) - 5.0f));
            playerItem.transform.localScale = new Vector3(Mathf.PingPong(Time.time*0.5f, 0.1f) + 0.95f, Mathf.PingPong(Time.time * 0.5f, 0.1f) + 0.95f, 0);
        }
    }

    void SetFetchingText()
    {
        dots.text = ToolManager.instance.GetLoadingDots();
    }

    void SetTimeLeftText()
    {
        if (isOverall)
        {
            rewardButton.SetActive(false);
            textTimeLeft.text = string.Empty;
        }
        else
        {
            rewardButton.SetActive(true);
            if (isNormal)
            {
                textTimeLeft.text = Translator.TranslateText("dailyReset") + "\n07:00 UTC";
            }
            else
            {
                textTimeLeft.text = Translator.TranslateText("weeklyReset") + "\n" + Translator.TranslateText("sunday") + " 07:00 UTC";
            }
        }
    }

    void OnLoadComplete(string data)
    {
        LeaderboardData[] items = JsonConvert.DeserializeObject<LeaderboardData[]>(data);

        int j = 0;
        int playerRanking = 0;
        // Without the player, row i is labeled i + 1. Once the player is found, diff becomes
        // ranking - j, so the labels follow server ranks: a player in row 4 with ranking 57 gives
        // diff 53, and row 0 shows 53.
        int diff = 1;
        playerItem = null;

        foreach (LeaderboardItem item in leaderboardItems)
        {
            if (j < items.Length)
            {
                item.Initialize(items[j].playerName, items[j].dailyHighScore, string.Empty);
                item.multiplier.text = items[j].multiplier;
                item.duelRanking.text = items[j].rating;
                item.gameObject.SetActive(true);
                item.dressString = items[j].itemsList;

                if(items[j].playerId == SetupManager.socialId)
                {
                    playerRanking = j;
                    diff = items[j].ranking - j;
                    playerItem = item.gameObject;
                    // Every three rows move the grid 268 units. Rows 0 to 2 sit at yRef - 268, and
                    // row 7 at yRef + 268.
                    gridObject.transform.localPosition = new Vector3(0, yRef + (268 * ((j / 3) - 1)), 0);

                    // Rewards exist only for daily or weekly boards. The weekly board also passes
                    // whether the player played a duel this week.
                    if (!isOverall)
                    {
                        if (isNormal)
                            dailyRewards.SetPercentage(items[j].totalCount, items[j].ranking, true, true);
                        else
                            weeklyRewards.SetPercentage(items[j].totalCount, items[j].ranking, items[j].playedDuelThisWeek == 1, false);
                    }
                }
            }
            else
            {
                item.gameObject.SetActive(false);
            }

            j++;
        }

        // Reuses the score text as the rank label and resets the wobble that Update may have left
        // on the previous player's row.
        for (int i = 0; i < items.Length; i++)
        {
            leaderboardItems[i].score.text = CurrencyTools.Ordinal(i+ diff);
            leaderboardItems[i].transform.rotation = Quaternion.identity;
            leaderboardItems[i].transform.localScale = new Vector3(1f, 1f, 1f);
        }

        loadingObject.SetActive(false);
    }

    public void BackButtonPresssed()
    {
        SceneLoader.instance.LoadScene(0);
    }

    /// <summary>
    /// Overall boards have no rewards list.
    /// </summary>
    public void ShowRewardsList()
    {
        if (!isOverall)
        {
            if (isNormal)
                dailyRewards.Open();
            else
                weeklyRewards.Open();
        }
    }
}
