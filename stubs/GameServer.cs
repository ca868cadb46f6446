// Stand-in for the game's server: an HTTP server on 127.0.0.1 that keeps players in memory.
public class GameServer
{
    public string url;

    public static GameServer Start()
    {
        GameServer server = new GameServer();
        server.url = "http://127.0.0.1:0/";
        return server;
    }

    public void SetReward(string playerId, bool isDaily, string reward)
    {
    }
}
