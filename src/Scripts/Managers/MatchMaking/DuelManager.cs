/*
 * Steps a duel through its states over Photon. Start sets the local player's isReady custom
 * property and enters WaitingForPlayers. In each Update, once the first other player is ready, its
 * name, multiplier, rating, mu and sigma fill MatchmakingManager's players[1] and the countdown
 * starts. After 3.0 seconds of PhotonNetwork.time it becomes Game, but only while an opponent is
 * still present. Every change goes through ChangeState, which notifies onStateChange.
 */
using ExitGames.Client.Photon;

public class DuelManager : Photon.PunBehaviour
{
    public enum State
    {
        Initializing,
        WaitingForPlayers,
        Countdown,
        Game,
        Dead,
        GameOver
    }

    public delegate void OnStateChange(State newState);

    public static DuelManager instance;

    public State currentState;
    public OnStateChange onStateChange;
    public double countDownStartTime;
    public int soulsCollected;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Hashtable ready = new Hashtable();
        ready.Add("isReady", true);
        PhotonNetwork.player.SetCustomProperties(ready, null, false);
        ChangeState(State.WaitingForPlayers);
    }

    void Update()
    {
        // isReady is tested before the casts below, so an opponent whose properties are not set
        // yet is skipped rather than read.
        if (currentState == State.WaitingForPlayers && PhotonNetwork.otherPlayers.Length > 0 && object.Equals(PhotonNetwork.otherPlayers[0].customProperties["isReady"], true))
        {
            PhotonPlayer opponent = PhotonNetwork.otherPlayers[0];
            Hashtable properties = opponent.customProperties;
            MatchmakingManager.instance.players[1] = new DuelPlayer(opponent.name, (float)properties["multiplier"], (int)properties["rating"], (float)properties["mu"], (float)properties["sigma"], properties);
            countDownStartTime = PhotonNetwork.time;
            ChangeState(State.Countdown);
        }
        else if (currentState == State.Countdown && PhotonNetwork.otherPlayers.Length > 0 && PhotonNetwork.time - countDownStartTime >= 3.0)
        {
            ChangeState(State.Game);
        }
    }

    public static DuelManager GetInstance()
    {
        return instance;
    }

    public void ChangeState(State newState)
    {
        currentState = newState;
        if (onStateChange != null)
        {
            onStateChange(newState);
        }
    }
}
