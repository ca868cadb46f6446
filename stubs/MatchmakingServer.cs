// Stand-in for the matchmaking server: listens on 127.0.0.1 with the Lidgren replacement and pairs searchers.
public class MatchmakingServer
{
    public static MatchmakingServer Start(int port)
    {
        return new MatchmakingServer();
    }
}
