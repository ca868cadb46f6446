using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

public class OpeningSceneManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

        // Play Games must be initialized and activated before scene 1 loads, so later Social calls
        // go through it.
        PlayGamesPlatform.InitializeInstance(config);
        // Activate the Play Games platform. This will make it the default
        // implementation of Social.Active
        PlayGamesPlatform.Activate();

        SceneManager.LoadScene(1);
    }

}
