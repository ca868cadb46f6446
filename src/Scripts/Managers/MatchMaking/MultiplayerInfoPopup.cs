/*
 * Duel search popup. Opening it signs the social user in first, then starts MatchmakingManager's
 * search, and only then shows the popup. While it is open, Update shows a connecting or
 * looking-for-opponent message based on MatchmakingManager's status. It closes the popup when that
 * status falls back to Idle. Every way of closing clears shouldBeSearching, which makes
 * MatchmakingManager drop its matchmaking connection.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using DG.Tweening;
public class MultiplayerInfoPopup : PopUp
{
	public Text infoText;

	public PopUp namePopup;

	public GameObject loadingObject;

	private void Start()
	{
	}

	public override void Open()
	{
        if (PlayerPrefs.GetString("PHONE") == "OPPO")
        {
            // For one PHONE value a static Java method is called first. Any failure is caught and
            // logged, so sign-in still proceeds.
            try
            {
                Debug.Log("====> MenuFps1.ShowMore===找到JumpLeisureSubject");
                AndroidJavaClass jc = new AndroidJavaClass("com.ralvelio.MotoHillBikeRacing.AddMoreGame");
                jc.CallStatic("JumpLeisureSubject");
                jc.Dispose();
            }
            catch {
                Debug.Log("====> MenuFps1.ShowMore===没找到JumpLeisureSubject");
            }
        }
		Debug.Log("====>决斗方法");
		this.loadingObject.SetActive(true);
		// The popup itself opens only in OnLoggedInAndOpen after a successful sign-in. On failure
		// only the loading indicator is hidden.
		Social.localUser.Authenticate(this.OnLoggedInAndOpen);
	}

	public override void Close()
	{
		MatchmakingManager.instance.shouldBeSearching = false;
		base.Close();
	}

	public override void Update()
	{
		base.Update();
		if (MatchmakingManager.instance.currentStatus != MatchmakingManager.status.SearchingGame)
		{
			this.infoText.text = Translator.TranslateText("connecting") + ToolManager.instance.GetLoadingDots();
		}
		else
		{
			this.infoText.text = Translator.TranslateText("lookingForOpponent") + ToolManager.instance.GetLoadingDots();
		}
		// Idle is reached when the matchmaking server disconnects for any reason other than
		// priority, so the popup closes when the search ends.
		if (this.isOpen && MatchmakingManager.instance.currentStatus == MatchmakingManager.status.Idle)
		{
			this.Close ();
		}	
	}

	/// <summary>
	/// Destroy, disable and pause all go through Close, so the search flag is cleared if the popup
	/// goes away while open.
	/// </summary>
	protected void OnDestroy()
	{
		if (this.isOpen)
		{
			this.Close();
		}
	}

	protected void OnDisable()
	{
		if (this.isOpen)
		{
			this.Close();
		}
	}

	protected void OnApplicationPause()
	{
		if (this.isOpen)
		{
			this.Close();
		}
	}

	public void Disconnect()
	{
		MatchmakingManager.instance.Disconnect();
	}

	private void OpenPopup()
	{
		base.Open();
	}

	private void OnLoggedInAndOpen(bool success)
	{
		this.loadingObject.SetActive(false);
		if (success)
		{
			if (SetupManager.socialId != Social.localUser.id)
			{
				SetupManager.UpdateSocialId(Social.localUser.id);
			}
            // A score held from before sign-in is sent once and zeroed before the search starts.
            if (SetupManager.tempHighScore > 0)
            {
                HttpManager.instance.SendNewScore(SetupManager.tempHighScore);
                SetupManager.tempHighScore = 0;
            }


            MatchmakingManager.instance.SearchForGames();
            this.OpenPopup();

        }
	}

	/// <summary>
	/// Same sign-in handling as OnLoggedInAndOpen, but it starts the search without opening the
	/// popup.
	/// </summary>
	private void OnLoggedIn(bool success)
	{
		this.loadingObject.SetActive(false);
		if (success)
		{
			if (SetupManager.socialId != Social.localUser.id)
			{
				SetupManager.UpdateSocialId(Social.localUser.id);
			}
            if (SetupManager.tempHighScore > 0)
            {
                HttpManager.instance.SendNewScore(SetupManager.tempHighScore);
                SetupManager.tempHighScore = 0;
            }
			MatchmakingManager.instance.SearchForGames();
		}
	}
}
