using UnityEngine;

// Starts the servers once, points the game's settings at them and registers each scene's builder.
public static class Host
{
    public static GameServer gameServer;
    public static MatchmakingServer matchmakingServer;

    public static void Start()
    {
        if (gameServer == null)
        {
            gameServer = GameServer.Start();
            matchmakingServer = MatchmakingServer.Start(1946);
        }
        HttpManager.serverUrl = gameServer.url;
        SetupManager.duelIp = "127.0.0.1";
        Engine.RegisterScene(0, Scenes.Opening);
        Engine.RegisterScene(1, Scenes.Menu);
        Engine.RegisterScene(2, Scenes.Items);
        Engine.RegisterScene(3, Scenes.Survival);
        Engine.RegisterScene(4, Scenes.Duel);
        Engine.RegisterScene(5, Scenes.Packs);
        Engine.RegisterScene(6, Scenes.Leaderboards);
    }
}
