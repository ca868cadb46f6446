// Stand-in for the game's matchmaking server: listens on 127.0.0.1 with the Lidgren replacement and
// takes each `192, mu, sigma, priority` message as a search. It pairs two searchers, or gives a searcher
// left alone for aloneSeconds the Photon stand-in's opponent, and sends each `75, roomName, isTeam1`.
using System.Diagnostics;
using System.Threading;
using Lidgren.Network;

public class MatchmakingServer
{
    public float aloneSeconds = 3f;
    NetServer server;
    NetConnection waiting;
    Stopwatch waited = new Stopwatch();
    int rooms;

    public static MatchmakingServer Start(int port)
    {
        NetPeerConfiguration config = new NetPeerConfiguration("SF2-Matchmaking");
        config.Port = port;
        config.ConnectionTimeout = 5f;
        config.PingInterval = 1f;
        MatchmakingServer matchmaking = new MatchmakingServer();
        matchmaking.server = new NetServer(config);
        matchmaking.server.Start();
        Thread thread = new Thread(matchmaking.Run);
        thread.IsBackground = true;
        thread.Start();
        return matchmaking;
    }

    void Run()
    {
        while (true)
        {
            NetIncomingMessage message;
            while ((message = server.ReadMessage()) != null)
            {
                if (message.MessageType == NetIncomingMessageType.Data && message.ReadByte() == 192)
                {
                    Search(message.SenderConnection);
                }
            }
            if (waiting != null && waiting.Status != NetConnectionStatus.Connected)
            {
                waiting = null;
            }
            if (waiting != null && waited.Elapsed.TotalSeconds > aloneSeconds)
            {
                string roomName = "duel" + ++rooms;
                PhotonNetwork.AddOpponent(roomName);
                SendRoom(waiting, roomName, true);
                waiting = null;
            }
            Thread.Sleep(10);
        }
    }

    void Search(NetConnection searcher)
    {
        if (waiting != null && waiting != searcher)
        {
            string roomName = "duel" + ++rooms;
            SendRoom(waiting, roomName, true);
            SendRoom(searcher, roomName, false);
            waiting = null;
        }
        else
        {
            waiting = searcher;
            waited.Restart();
        }
    }

    void SendRoom(NetConnection searcher, string roomName, bool isTeam1)
    {
        NetOutgoingMessage message = server.CreateMessage();
        message.Write((byte)75);
        message.Write(roomName);
        message.Write(isTeam1);
        server.SendMessage(message, searcher, NetDeliveryMethod.ReliableOrdered);
    }
}
