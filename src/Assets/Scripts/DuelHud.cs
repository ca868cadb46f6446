/*
 * Runs the two-player duel HUD and its end-of-match screen, with slot 0 of each array for the
 * local player and slot 1 for the opponent. Update polls DuelManager every frame: it subscribes
 * ChangeState to onStateChange once the manager exists, then updates the countdown, live scores
 * and HUD fade for the current state. Before play starts, an empty Photon room schedules
 * DelayedPlayerNotFound to leave after five seconds. On GameOver, ChangeState calls ShowScores at
 * once, which awards jade and recomputes TrueSkill ratings through UpdateRatings. One second later
 * EndGame dresses both showcase characters and starts their poses. The remaining public methods
 * are button handlers for scenes, ads and rankings.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Moserware.Skills;
using Moserware.Skills.TrueSkill;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DuelHud : MonoBehaviour
{
    /// <summary>
    /// Start fills slot 0 of these arrays with the local player's data, and ChangeState fills slot
    /// 1 when the Countdown state begins.
    /// </summary>
    public Text[] names;//显示两个玩家的名字
    public Text[] scores;//显示两个玩家在敌对状态中的分数
    public Text[] ratings;//显示两个玩家的名次
    public Text[] multipliers;//显示两个玩家获得的奖励倍率

    public Text[] endGameJade;//游戏结束后，显示两个玩家获得的宝石数量
    public Text[] endGameScore;//游戏结束后，显示两个玩家获得的分数
    public Text[] endGameName;//游戏结束后，显示两个玩家的名字

    public Text endGameWinOrLose;//显示玩家是赢了还是输了
    public Text endGameRating;//显示玩家的名次
    public Text soulsCollectedText;

    public Image rankContainerImage;//显示名次的容器
    public Image rankArrowImage;//提升或者下降名次的箭头
    public Image[] playerScoreContainerImages;//游戏结束后，展示两个玩家分数的容器

    /// <summary>
    /// ShowScores picks one of these three sprites for the win, lose or draw result.
    /// </summary>
    public Sprite rankContainerWin;
    public Sprite rankContainerLose;
    public Sprite rankContainerDraw;

    /// <summary>
    /// On a draw ShowScores does not touch the score containers, so they keep whatever sprites they
    /// already had.
    /// </summary>
    public Sprite scoreContainerWin;
    public Sprite scoreContainerLose;
    /// <summary>
    /// UpdateRatings picks one of these arrows depending on whether the local rating rose or fell.
    /// </summary>
    public Sprite arrowWin;
    public Sprite arrowLose;

    public PopUp endgamePopup;//游戏结束后的弹出框界面
    public Dresser[] dressers;//两个玩家的装扮
    /// <summary>
    /// Set to true in EndGame once the showcase characters are dressed.
    /// </summary>
    public bool gameEnded;
    /// <summary>
    /// Indexed the same way as dressers; PlayVictoryPose drives both arrays with one player number.
    /// </summary>
    public SkeletonAnimation[] playerShowcaseAnimations;//两个玩家动动动画

    public GameObject offerWallPanel;//提供的奖励
    public GameObject videoPanel;//观看视频的提示
    public GameObject loadingObject;
    /// <summary>
    /// Stops Update from scheduling DelayedPlayerNotFound again on every frame. It is set when that
    /// call is scheduled and is cleared only when the Game state begins.
    /// </summary>
    public bool exiting;
    /// <summary>
    /// Once true, ChangeState is already subscribed, so the subscription happens only once and
    /// later frames take the state-driven branch.
    /// </summary>
    public bool initialized;//是否已经初始化了
    /// <summary>
    /// Update fades this group, so it drives the visibility of the whole HUD.
    /// </summary>
    public CanvasGroup canvasGroup;
    /// <summary>
    /// Shows the seconds left, then "FIGHT", then nothing after the player dies or the game ends.
    /// </summary>
    public Text countdownText;

    private void Start()//脚本实例化逻辑
    {
        // Input and both showcase characters stay hidden until the match ends; EndGame turns the
        // dressers back on.
        InputManager.instance.gameObject.SetActive(false);
        dressers[0].gameObject.SetActive(false);
        dressers[1].gameObject.SetActive(false);
        scores[0].text = "0";
        scores[1].text = "0";
        // Each pass clears both slots and then writes slot 0 again. After the loop only the local
        // name, rating and multiplier are shown, and the scores set to "0" above end up empty
        // until the Game state fills them. A multiplier of 1.5 prints as "1.50".
        for (int i = 0; i < 2; i++)
        {
            names[i].text = string.Empty;
            scores[i].text = string.Empty;
            ratings[i].text = string.Empty;
            multipliers[i].text = string.Empty;
            names[0].text = Social.localUser.userName;
            ratings[0].text = SetupManager.rating.ToString();
            multipliers[0].text = SetupManager.multiplier.ToString("0.00");
        }
    }

    private void Update()
    {
        // DuelManager may not exist yet on the first frames, so the subscription waits until it
        // does.
        if (!initialized && DuelManager.instance != null)
        {
            initialized = true;
            //添加改变敌对状态方法到‘onStateChange’事件列表中
            DuelManager.instance.onStateChange += ChangeState;
        }

        if (initialized)
        {//处于敌对中时，动态显示敌对双方禁用剩余时间
            // The HUD fades toward this value; only the Game state sets it to 0.
            float targetAlpha = 1f;//这个变量用于指示显示敌对状态，通常是：其他状态时为1，敌对状态时为0
            DuelManager.State currentState = DuelManager.instance.currentState;//获取敌对状态管理器中的当前状态
            switch (currentState)//判断当前敌对状态
            {
                case DuelManager.State.Initializing:
                    // An empty room while initializing schedules a delayed leave. exiting makes
                    // sure it is scheduled only once.
                    if (PhotonNetwork.otherPlayers.Length == 0 && !exiting)//进入游戏的玩家数为0
                    {
                        exiting = true;
                        Invoke("DelayedPlayerNotFound", 5f);
                    }
                    break;
                case DuelManager.State.WaitingForPlayers:
                    if(PhotonNetwork.otherPlayers.Length == 0 && !exiting)//进入游戏的玩家数已经 == 0（说明在加入时，玩家退出）
                    {
                        exiting = true;
                        Invoke("DelayedPlayerNotFound", 5f);
                    }
                    break;
                case DuelManager.State.Countdown:
                    // The opponent left during the countdown. GameOver is raised through the event
                    // so that ChangeState scores the match, and then the client disconnects.
                    if(PhotonNetwork.otherPlayers.Length == 0 && PhotonNetwork.connected)//进入游戏的玩家数已经 == 0（说明在等待中，玩家退出）
                    {//说明游戏结束了！
                        DuelManager.instance.onStateChange(DuelManager.State.GameOver);//敌对状态管理器内的进入GameOver状态的逻辑
                        PhotonNetwork.Disconnect();//断开与PhotonCloud的连接
                    }
                    // PhotonNetwork.time is the shared server clock, so both clients count from
                    // the same start. For example, 1.4 s elapsed truncates to 1 and shows 2, and
                    // 2.9 s shows 1.
                    double timer = PhotonNetwork.time - DuelManager.instance.countDownStartTime;
                    int secondsLeft = 3 - (int)timer;
                    countdownText.text = secondsLeft.ToString();//剩余时间
                    break;
                case DuelManager.State.Game:
                    scores[0].text = MatchmakingManager.instance.players[0].score.ToString();
                    scores[1].text = MatchmakingManager.instance.players[1].score.ToString();
                    // The HUD fades out while the duel is being played.
                    targetAlpha = 0f;
                    break;
                case DuelManager.State.Dead:
                    // While the local player is dead, only the opponent's score keeps updating.
                    scores[1].text = MatchmakingManager.instance.players[1].score.ToString();
                    targetAlpha = 1f;
                    break;
                case DuelManager.State.GameOver:
                    break;
                default:
                    if(PhotonNetwork.otherPlayers.Length == 0 && !exiting)
                    {
                        exiting = true;
                        Invoke("DelayedPlayerNotFound", 5f);
                    }
                    break;
            }
            // Moving this object to the last sibling every frame keeps the HUD drawn above the
            // other UI under the same parent.
            transform.SetAsLastSibling();
            // The alpha moves 2 units per second, so a full fade between 0 and 1 takes half a
            // second.
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, targetAlpha, Time.deltaTime * 2f);//渐变透明度
            return;
        }
        // This runs only before DuelManager has appeared, so an empty room is caught even before
        // the state machine starts.
        if(PhotonNetwork.otherPlayers.Length == 0 && !exiting)//进入游戏的玩家数为0
        {
            exiting = true;
            Invoke("DelayedPlayerNotFound", 5f);
        }
    }

    //延时退出游戏
    public void DelayedPlayerNotFound()
    {
        if (PhotonNetwork.otherPlayers.Length == 0)
        {
            PhotonNetwork.Disconnect();
            SceneLoader.instance.LoadScene(0);
        }
    }

    //改变到新的状态
    public void ChangeState(DuelManager.State newState)
    {
        switch (newState)//判断新状态
        {
            case DuelManager.State.WaitingForPlayers:
                countdownText.text = string.Empty;//剩余时间 == 空
                break;
            case DuelManager.State.Countdown://倒数计时
                // The opponent's fields are filled from Photon custom properties. The casts unbox
                // them, so "rating" must be stored as an int and "multiplier" as a float.
                names[1].text = PhotonNetwork.otherPlayers[0].name;
                ratings[1].text = ((int)PhotonNetwork.otherPlayers[0].customProperties["rating"]).ToString();
                multipliers[1].text = ((float)PhotonNetwork.otherPlayers[0].customProperties["multiplier"]).ToString("0.00");
                break;
            case DuelManager.State.Game://游戏中
                // A real match started, so a later empty room may schedule a leave again.
                exiting = false;
                countdownText.text = "FIGHT";
                break;
            case DuelManager.State.Dead://死亡时
                countdownText.text = string.Empty;
                break;
            case DuelManager.State.GameOver://游戏结束
                countdownText.text = string.Empty;
                // Scores and ratings are settled immediately, and the showcase in EndGame follows
                // one second later.
                ShowScores();//显示计分情况
                Invoke("EndGame", 1f);//游戏结束
                break;
        }
    }

    /// <summary>
    /// Reads both final scores from MatchmakingManager, then chooses the result text and sprites,
    /// credits jade, updates the ratings and saves the local rating. For example, scores 3 and 1
    /// give "youWin" and jades {5, 0}, while 2 and 2 give a draw and jades {2, 2}.
    /// </summary>
    public void ShowScores()
    {//显示计分情况
        int score = MatchmakingManager.instance.players[0].score;//两玩家的得分
        int opponentScore = MatchmakingManager.instance.players[1].score;
        int[] jades = new int[2];
        jades[0] = 0;//玩家获得的宝石数量
        jades[1] = 0;

        if (score == opponentScore) //平局
        {
            endGameWinOrLose.text = Translator.TranslateText("draw");//双方得分相同，主显示：平手
            jades[0] = 2;//平手时，只有每方获得2颗宝石
            jades[1] = 2;
            rankContainerImage.sprite = rankContainerDraw;//平手时展示名次的容器
        }
        else if (score > opponentScore)//第一位玩家赢
        {
            endGameWinOrLose.text = Translator.TranslateText("youWin");//第一位玩家的得分>第二位玩家，主显示：You  Win!
            playerScoreContainerImages[0].sprite = scoreContainerWin;//赢了之后第一位玩家分数的容器
            playerScoreContainerImages[1].sprite = scoreContainerLose;//输了之后第二位玩家分数的容器
            jades[0] = 5;//赢家可以获得5颗宝石
            rankContainerImage.sprite = rankContainerWin;//赢了之后展示名次的容器
        }
        else//第一位玩家输了
        {
            endGameWinOrLose.text = Translator.TranslateText("youLose");//第一位玩家的得分<第二位玩家，主显示：You  Lose!
            playerScoreContainerImages[0].sprite = scoreContainerLose;
            playerScoreContainerImages[1].sprite = scoreContainerWin;
            jades[1] = 5;//第二位玩家赢了，获得5颗宝石
            rankContainerImage.sprite = rankContainerLose;
        }

        // Only the local player's jade is credited here; the opponent's value is only shown.
        if (jades[0] > 0)//更新宝石数量
        {
            EconomyManager.GetInstance().GainJade(jades[0]);
        }

        //显示计分
        endGameJade[0].text = jades[0].ToString();
        endGameJade[1].text = jades[1].ToString();
        endGameScore[0].text = score.ToString();
        endGameScore[1].text = opponentScore.ToString();
        endGameName[0].text = MatchmakingManager.instance.players[0].name;
        endGameName[1].text = MatchmakingManager.instance.players[1].name;
        

        // UpdateRatings must run before SetupManager.rating is overwritten below, because it
        // compares that old value with the new rating to choose the arrow and colour.
        UpdateRatings();//更新玩家的名次及其升降动画状态
        ratings[0].text = MatchmakingManager.instance.players[0].rating.ToString();
        ratings[1].text = MatchmakingManager.instance.players[1].rating.ToString();

        // The new rating is saved, so Start shows it in the next duel.
        SetupManager.rating = MatchmakingManager.instance.players[0].rating;//更新玩家等级
        endGameRating.text = ratings[0].text;
        SetupManager.SaveRating();
    }

    /// <summary>
    /// Runs one second after GameOver. It turns on both showcase dressers, dresses the local one
    /// from saved data and the opponent from its Photon properties, schedules the poses, and opens
    /// any won reward before the end-game popup.
    /// </summary>
    public void EndGame()
    {
        HttpManager.instance.SendDuelWin();
        dressers[0].gameObject.SetActive(true);
        dressers[1].gameObject.SetActive(true);
        gameEnded = true;
        // The opponent is stripped first so that only the items listed in its properties are
        // applied.
        dressers[1].UndressAll();
        dressers[0].DressAll();


        // The equipped item of category 5 gives the local pose id; it is compared with
        // "VictoryPose5" below.
        string playerVictoryPose = SetupManager.data.itemCategories[5].equippedItemId;//玩家装扮
        string enemyVictoryPose = string.Empty;//获胜时的动作
        // "weaponLevel" must be in the opponent's table as an int, or this cast throws before any
        // dressing happens.
        int levelOfTheEnemy = (int)MatchmakingManager.instance.players[1].hashTable["weaponLevel"];//对手的等级
        foreach (DictionaryEntry dictionaryEntry in MatchmakingManager.instance.players[1].hashTable)
        {//假定对手名为：player[1]
            string key = (string)dictionaryEntry.Key;
            if (key != null)
            {//获取对手的各种装备属性状态
                int value;
                // This builds a lookup from known property keys to codes, and it is rebuilt for
                // every entry.
                Dictionary<string, int> dictionary = new Dictionary<string, int>(11);
                dictionary.Add("weaponLevel", 0);
                dictionary.Add("mu", 1);
                dictionary.Add("sigma", 2);
                dictionary.Add("multiplier", 3);
                dictionary.Add("rating", 4);
                dictionary.Add("isReady", 5);
                dictionary.Add("isDead", 6);
                dictionary.Add("isTeam1", 7);
                dictionary.Add("cape", 8);
                dictionary.Add("skin", 9);
                dictionary.Add("victoryPose", 10);
                if (dictionary.TryGetValue(key, out value))
                {
                    // Codes 0–7 are match data, not clothing, so continue skips straight to the
                    // next entry. Codes 8 and 9 apply the cloak and skin, and code 10 only records
                    // the pose id.
                    switch (value)
                    {
                        case 0://weaponLevel
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            continue;
                        case 8://cape
                            dressers[1].ToggleCloak(true, SetupManager.items[(string)dictionaryEntry.Value]);
                            continue;
                        case 9://skin
                            dressers[1].ToggleSkin(true, SetupManager.items[(string)dictionaryEntry.Value]);
                            continue;
                        case 10://victoryPose
                            enemyVictoryPose = SetupManager.items[(string)dictionaryEntry.Value].id;
                            continue;
                        default:
                            break;
                    }
                }
            }
            // An entry whose key is not among the eleven above, including a null key, is treated
            // as an item slot. Its value must be a string item id.
            string itemId = (string)dictionaryEntry.Value;
            dressers[1].DressItem(key, itemId, levelOfTheEnemy);
        }

        // The loser uses DefeatPose0, or DefeatPose1 when the winner's pose is "VictoryPose5". On
        // a draw neither branch runs, so no pose is started.
        string defeatPose = "DefeatPose0";//玩家的失败动作

        if (MatchmakingManager.instance.players[0].score > MatchmakingManager.instance.players[1].score)//第一位玩家赢了
        {
            StartCoroutine(PlayVictoryPose(0, playerVictoryPose, true));
            if (playerVictoryPose == "VictoryPose5")
            {
                defeatPose = "DefeatPose1";
            }
            StartCoroutine(PlayVictoryPose(1, defeatPose, true));
        }
        else if (MatchmakingManager.instance.players[0].score < MatchmakingManager.instance.players[1].score)//第二位玩家赢了
        {
            StartCoroutine(PlayVictoryPose(1, enemyVictoryPose, true));
            if (enemyVictoryPose == "VictoryPose5")
            {
                defeatPose = "DefeatPose1";
            }
            StartCoroutine(PlayVictoryPose(0, defeatPose, true));
        }
        // The text shows souls collected this duel, such as "+12".
        soulsCollectedText.text = "+" + DuelManager.instance.soulsCollected;
        offerWallPanel.SetActive(false);
        videoPanel.SetActive(true);
        // Reward type 101 grants one pack from slot 0 inside GotRewardPopup.SetReward and opens
        // above the end-game popup.
        if (SetupManager.DidWinReward())
        {
            GotRewardPopup.instance.SetReward(false, 101, 0);
            GotRewardPopup.instance.Open();
        }
        endgamePopup.Open();
    }

    /// <summary>
    /// Waits 4 seconds, then replaces the character's animation on track 0 with the pose and
    /// removes and hides its weapon so the pose plays without it.
    /// </summary>
    private IEnumerator PlayVictoryPose(int playerNo, string animationId, bool repeat = true)
    {
        yield return new WaitForSeconds(4f);
        playerShowcaseAnimations[playerNo].state.ClearTracks();
        dressers[playerNo].UndressWeapon();
        playerShowcaseAnimations[playerNo].state.SetAnimation(0, animationId, repeat);
        dressers[playerNo].SetWeaponVisible(false);
    }

    /// <summary>
    /// When both scores are 0 the TrueSkill step is skipped and the stored ratings stay as they
    /// were. Either way, the colour and arrow are set from comparing the old local rating with
    /// players[0].rating.
    /// </summary>
    private void UpdateRatings()
    {//用于更新玩家的名次
        if (MatchmakingManager.instance.players[0].score != 0 ||
            MatchmakingManager.instance.players[1].score != 0)
        {
            // Each side is a one-player TrueSkill team built from the mu and sigma stored on the
            // matchmaking player.
            Player player = new Player(string.Empty, 0, new Rating(MatchmakingManager.instance.players[0].mu, MatchmakingManager.instance.players[0].sigma));
            Player player2 = new Player(string.Empty, 0, new Rating(MatchmakingManager.instance.players[1].mu, MatchmakingManager.instance.players[1].sigma));
            Team team = new Team(player);
            Team team2 = new Team(player2);
            IEnumerable<IDictionary<Player, Rating>> teams = Teams.Concat(new Team[]
            {
            team,
            team2
            });
            TwoTeamTrueSkillCalculator twoTeamTrueSkillCalculator = new TwoTeamTrueSkillCalculator();
            IDictionary<Player, Rating> newRatings;
            // In TrueSkill a lower rank number is better, so {1, 2} means the local player won,
            // {2, 1} means they lost and {1, 1} is a draw.
            if (MatchmakingManager.instance.players[0].score > MatchmakingManager.instance.players[1].score)
            {
                newRatings = twoTeamTrueSkillCalculator.CalculateNewRatings(GameInfo.DefaultGameInfo, teams, new int[]
                {
                1,
                2
                });
                SetupManager.DuelResult(1);//玩家赢
            }
            else if (MatchmakingManager.instance.players[0].score < MatchmakingManager.instance.players[1].score)
            {
                newRatings = twoTeamTrueSkillCalculator.CalculateNewRatings(GameInfo.DefaultGameInfo, teams, new int[]
                {
                2,
                1
                });
                SetupManager.DuelResult(-1);//玩家输
            }
            else
            {
                newRatings = twoTeamTrueSkillCalculator.CalculateNewRatings(GameInfo.DefaultGameInfo, teams, new int[]
                    {
                1,
                1
                });
                SetupManager.DuelResult(0);//平手
            }
            // The displayed rating is 1000 + (mean − 3·deviation)·40, truncated to an int. For
            // example, mean 28 and deviation 6 give 1000 + 10·40 = 1400, and mean 25 with
            // deviation 8.333 gives about 1000.
            MatchmakingManager.instance.players[0].rating = (int)(1000.0 + (newRatings[player].Mean - newRatings[player].StandardDeviation * 3.0) * 40.0);
            MatchmakingManager.instance.players[1].rating = (int)(1000.0 + (newRatings[player2].Mean - newRatings[player2].StandardDeviation * 3.0) * 40.0);
        }
        // SetupManager.rating still holds the rating from before this match, because ShowScores
        // updates it only after this method returns.
        if ((int)SetupManager.rating == MatchmakingManager.instance.players[0].rating)
        {
            endGameRating.color = Color.white;
            rankArrowImage.gameObject.SetActive(false);
        }
        else if ((int)SetupManager.rating > MatchmakingManager.instance.players[0].rating)
        {
            endGameRating.color = Color.red;
            rankArrowImage.sprite = arrowLose;
            rankArrowImage.gameObject.SetActive(true);
        }
        else
        {
            endGameRating.color = Color.green;
            rankArrowImage.sprite = arrowWin;
            rankArrowImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Scene index 1 is loaded through SceneLoader.
    /// </summary>
    public void ItemsButtonClicked()
    {//点击物品按钮，转换场景
        SceneLoader.instance.LoadScene(1);
    }

    /// <summary>
    /// Scene index 4 is the one GameOverPopup.PacksButton also loads.
    /// </summary>
    public void PacksButtonClicked()
    {//点击礼包按钮，转换场景
        SceneLoader.instance.LoadScene(4);
    }

    public void ShowOfferWall()
    {//展示广告
        AdManager.instance.ShowOfferWall();
    }

    /// <summary>
    /// Stores this duel's soul count in SetupManager.doubledSoulAmount. GotRewardPopup's type 102
    /// reads that value, and GameOverPopup.HandleShowResult credits it. The method then swaps the
    /// video panel for the offer wall and starts a video ad.
    /// </summary>
    public void DoubleJadeButton()
    {//双倍宝石数量
        SetupManager.doubledSoulAmount = DuelManager.instance.soulsCollected;
        offerWallPanel.SetActive(true);
        videoPanel.SetActive(false);
        AdManager.instance.ShowVideo();
    }

    /// <summary>
    /// Opens the rankings scene (index 5). First it makes sure the local user is authenticated,
    /// records the social id, and sends any pending high score. The loading object stays visible
    /// until authentication finishes.
    /// </summary>
    public void RankingsClicked(bool showDaily)
    {//点击排行榜，转换场景
        loadingObject.SetActive(true);
        if (!Social.localUser.authenticated)
        {
            // Authentication is asynchronous. On failure the loader is only hidden and the scene
            // does not change.
            Social.localUser.Authenticate(delegate (bool success)
            {
                loadingObject.SetActive(false);
                if (success)
                {
                    if (SetupManager.socialId != Social.localUser.id)
                    {
                        SetupManager.UpdateSocialId(Social.localUser.id);
                    }
                    // The pending high score is sent once and then reset to 0, so it is not sent
                    // again.
                    if (SetupManager.tempHighScore > 0)
                    {
                        HttpManager.instance.SendNewScore(SetupManager.tempHighScore);
                        SetupManager.tempHighScore = 0;
                    }
                    HttpManager.instance.Authenticate();
                    SceneLoader.instance.LoadScene(5);
                }
            });
            // The authenticated path below must not run until the callback reports success.
            return;
        }
        if (SetupManager.socialId != Social.localUser.id)
        {
            SetupManager.UpdateSocialId(Social.localUser.id);
        }
        if (SetupManager.tempHighScore > 0)
        {
            HttpManager.instance.SendNewScore(SetupManager.tempHighScore);
            SetupManager.tempHighScore = 0;
        }
        HttpManager.instance.Authenticate();
        SceneLoader.instance.LoadScene(5);
    }
}
