/*
 * Server creation is guarded by gameServer being null, so a second Start reuses the running
 * servers and their players. The server URL, duel host setting and scene registrations are applied
 * again on every call. Scene indexes 0 to 6 map to the Scenes builders.
 */
using UnityEngine;

// Starts the servers once, points the game's settings at them and registers each scene's builder.
// The game server starts out knowing four rival players.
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
            // Each rival's outfit string has the shape that Dresser.DressWithJSON splits: a level
            // first, then semicolon-separated item ids.
            gameServer.AddPlayer("rival1", "Lin Chong", "4;Dagger3;Hat2;Bracelet2;Cape3;Skin2", 1240, 4100);
            gameServer.AddPlayer("rival2", "Wu Song", "3;Fists3;Hat1;Bracelet2;Cape1;Skin1", 1100, 2600);
            gameServer.AddPlayer("rival3", "Hua Rong", "2;Dagger2;Hat2;Bracelet1;Cape2;Skin3", 1010, 1500);
            gameServer.AddPlayer("rival4", "Shi Jin", "1;Fists1;Hat1;Bracelet1;Cape1;Skin1", 960, 700);
        }
        HttpManager.serverUrl = gameServer.url;
        // Duel connections go to this machine's loopback interface.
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
