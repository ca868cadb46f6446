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
