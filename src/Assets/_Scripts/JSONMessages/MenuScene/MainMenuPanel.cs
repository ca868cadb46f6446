/*
 * Main menu buttons: most click handlers may first trigger an Android-side ad call, then load a
 * scene through SceneLoader, while rankings need a social sign-in first. Start asks HttpManager
 * for startup data only when SetupManager already holds a social id, and the reply goes to
 * SetupManager.OnPlayerData. OnSignInResult continues RankingsClicked. Before loading the rankings
 * scene, it brings SetupManager's social id and pending high score in line with the signed-in
 * user.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuPanel : MonoBehaviour
{
    public Text singleRanking;
    public Text multiRanking;
    public PopUp storePop;
    public GameObject loadingObject;

    /// <summary>
    /// Created once and kept in a static, so every MainMenuPanel instance and every reload of this
    /// scene passes the same delegate to GetStartupData.
    /// </summary>
    private static HttpManager.Callback playerDataCallback;
    public GameObject TextAdd;

    // Use this for initialization

    private void Start()
    {
        // No startup request is made while no social id exists.
        if (SetupManager.socialId != null)
        {
            HttpManager httpManager = HttpManager.instance;
            if (MainMenuPanel.playerDataCallback == null)
            {
                MainMenuPanel.playerDataCallback = new HttpManager.Callback(SetupManager.OnPlayerData);
            }
            httpManager.GetStartupData(MainMenuPanel.playerDataCallback);
        }
    }

    // Update is called once per frame

    private void Update()
    {
    }

    public void ItemsClicked()
    {
        Debug.Log("====>广告5");
        // The ad call runs only in AD mode and only when PHONE is not "233". Two specific PHONE
        // values get "interstitial" and every other value gets "native". The scene load below runs
        // whether or not an ad was requested.
        if (PlayerPrefs.GetString("GAMETYPE") == "AD" && PlayerPrefs.GetString("PHONE") != "233")
        {
            string adString = "native";
            if (PlayerPrefs.GetString("PHONE") == "OPPO")
            {
                adString = "native";
            }
            if (PlayerPrefs.GetString("PHONE") == "VIVO" || PlayerPrefs.GetString("PHONE") == "XIAOMI")
            {
                adString = "interstitial";
            }
            AndroidJavaObject current = new AndroidJavaClass("edu.Ka");
            current.CallStatic("showKds", new object[]
            {
                    adString,
                    5
            });
            current.Dispose();
        }
        SceneLoader.instance.LoadScene(1);
    }

    /// <summary>
    /// Same ad request as ItemsClicked, then loads scene 4 instead of scene 1.
    /// </summary>
    public void PacksClicked()
    {
        Debug.Log("====>广告5");
        if (PlayerPrefs.GetString("GAMETYPE") == "AD" && PlayerPrefs.GetString("PHONE") != "233")
        {
            string adString = "native";
            if (PlayerPrefs.GetString("PHONE") == "OPPO")
            {
                adString = "native";
            }
            if (PlayerPrefs.GetString("PHONE") == "VIVO" || PlayerPrefs.GetString("PHONE") == "XIAOMI")
            {
                adString = "interstitial";
            }
            AndroidJavaObject current = new AndroidJavaClass("edu.Ka");
            current.CallStatic("showKds", new object[]
            {
                    adString,
                    5
            });
            current.Dispose();
        }
        SceneLoader.instance.LoadScene(4);
    }

    public void SurvivalClicked()
    {
        SceneLoader.instance.LoadScene(2);
    }

    public void StoreClickled()
    {
        // The shop popup opens for every GAMETYPE except that one exact string.
        if (PlayerPrefs.GetString("GAMETYPE") != "打开商店")
        {
            Debug.Log("====>打开商店");
            ShopManager.instance.popup.Open();
        }
    }

    /// <summary>
    /// showDaily is not read. The loading indicator stays visible until OnSignInResult runs.
    /// </summary>
    public void RankingsClicked(bool showDaily)
    {
        Debug.Log("====>主页排行榜");
        this.loadingObject.SetActive(true);
        Social.localUser.Authenticate(OnSignInResult);
    }

    /// <summary>
    /// On failure only the loading indicator is hidden, and the menu stays where it is.
    /// </summary>
    private void OnSignInResult(bool success)
    {
        this.loadingObject.SetActive(false);
        if (success)
        {
            if (SetupManager.socialId != Social.localUser.id)
            {
                SetupManager.UpdateSocialId(Social.localUser.id);
            }
            // A score held from before sign-in is sent once and then zeroed, so a later sign-in
            // does not send it again.
            if (SetupManager.tempHighScore > 0)
            {
                HttpManager.instance.SendNewScore(SetupManager.tempHighScore);
                SetupManager.tempHighScore = 0;
            }
            HttpManager.instance.Authenticate();
            SceneLoader.instance.LoadScene(5);
        }
    }

    public void Awake()
    {
    }
}
