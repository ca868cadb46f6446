using UnityEngine;

public class HttpManager : MonoBehaviour
{
    public delegate void Callback(string data);

    public static HttpManager instance;
    public static string serverUrl;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void GetStartupData(Callback callback)
    {
    }

    public void SendNewScore(int score)
    {
    }

    public void Authenticate()
    {
    }

    public void GetLeaderboardsData(bool isNormal, bool isOverall, Callback callback)
    {
    }

    public void SendDuelWin()
    {
    }
}
