using System;
using System.Globalization;
using System.Net;
using ExitGames.Client.Photon;
using Lidgren.Network;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchmakingTests : IDisposable
{
    NetServer server;
    /// <summary>
    /// Captured when the instance is built, so Dispose can undo the de-DE switch made by the first
    /// test.
    /// </summary>
    CultureInfo culture = CultureInfo.CurrentCulture;

    public void Dispose()
    {
        CultureInfo.CurrentCulture = culture;
        if (server != null)
        {
            server.Shutdown("bye");
        }
    }

    static MatchmakingManager.status Status()
    {
        return MatchmakingManager.instance.currentStatus;
    }

    // Opens the duel popup against a matchmaking server made here, at 127.0.0.2:1946.
    NetIncomingMessage Search()
    {
        World.Start();
        SetupManager.duelIp = "127.0.0.2";
        // Lidgren only accepts peers whose application identifier matches, so this string must
        // equal the client's.
        NetPeerConfiguration config = new NetPeerConfiguration("SF2-Matchmaking");
        config.LocalAddress = IPAddress.Parse("127.0.0.2");
        config.Port = 1946;
        server = new NetServer(config);
        server.Start();
        World.Tap("MultiplayerInfoPopup", "Open");
        return Next(NetIncomingMessageType.Data);
    }

    NetIncomingMessage Next(NetIncomingMessageType type)
    {
        NetIncomingMessage message = null;
        // Messages of other types are read and dropped. If none of the wanted type arrives,
        // World.Until returns false and the assertion fails.
        Assert.True(World.Until(() => (message = server.ReadMessage()) != null && message.MessageType == type));
        return message;
    }

    [Fact]
    public void SearchSignsInConnectsAndIsPairedIntoTheDuelScene()
    {
        World.Start();
        // This culture uses a comma as its decimal separator, so the whole flow also runs under a
        // non-invariant culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        World.Tap("MultiplayerInfoPopup", "Open");
        World.Frames(1);
        Assert.StartsWith("Connecting", World.Find<Text>("MultiplayerInfoPopup/InfoText").text);

        Assert.True(World.Until(() => Status() == MatchmakingManager.status.SearchingGame));
        World.Frames(1);
        Assert.StartsWith("Looking for an opponent", World.Find<Text>("MultiplayerInfoPopup/InfoText").text);
        Assert.Equal("Player One", MatchmakingManager.instance.players[0].name);
        Assert.Equal(1000, (int)PhotonNetwork.player.customProperties["rating"]);
        Assert.Equal("Fists1", PhotonNetwork.player.customProperties["rightHand"]);

        // No local server is made here. The test waits up to 6 for pairing into scene 4 against a
        // rival on the other team.
        Assert.True(World.Until(() => Engine.sceneIndex == 4, 6f));
        Assert.NotNull(World.Find<DuelManager>("DuelManager"));
        Assert.Equal("Rival", PhotonNetwork.otherPlayers[0].name);
        Assert.False((bool)PhotonNetwork.otherPlayers[0].customProperties["isTeam1"]);
    }

    [Fact]
    public void ConnectedClientSearchesWithItsPriority()
    {
        NetIncomingMessage search = Search();

        Assert.Equal(MatchmakingManager.status.SearchingGame, Status());
        // The search message is read in order: a byte, two doubles and an int priority, which
        // starts at 0.
        Assert.Equal(192, search.ReadByte());
        Assert.Equal(25.0, search.ReadDouble());
        Assert.Equal(5.0, search.ReadDouble());
        Assert.Equal(0, search.ReadInt32());
    }

    [Fact]
    public void ServerDisconnectReturnsToIdleAndClosesThePopup()
    {
        Search().SenderConnection.Disconnect("bye");

        Assert.True(World.Until(() => Status() == MatchmakingManager.status.Idle));
        World.Frames(1);
        Assert.False(World.Find<PopUp>("MultiplayerInfoPopup").isOpen);
    }

    [Fact]
    public void PriorityRefusalConnectsAgainWithHigherPriority()
    {
        // A disconnect with the reason "priority" makes the client reconnect and search again with
        // a priority 1 higher.
        Search().SenderConnection.Disconnect("priority");

        NetIncomingMessage again = Next(NetIncomingMessageType.Data);
        again.ReadByte();
        again.ReadDouble();
        again.ReadDouble();
        Assert.Equal(1, again.ReadInt32());
        Assert.Equal(MatchmakingManager.status.SearchingGame, Status());
    }

    [Fact]
    public void RoomMessageStartsTheGameInThatRoom()
    {
        NetConnection client = Search().SenderConnection;
        NetOutgoingMessage room = server.CreateMessage();
        // The byte tag comes first, then the room name, then the team flag. False sets isTeam1 to
        // false for the local player.
        room.Write((byte)75);
        room.Write("room7");
        room.Write(false);
        server.SendMessage(room, client, NetDeliveryMethod.ReliableOrdered);

        // The loop polls at most 500 short waits for the room message to take effect.
        for (int i = 0; i < 500 && Status() != MatchmakingManager.status.StartingGame; i++)
        {
            Engine.Wait(0.001f);
        }
        Assert.Equal(MatchmakingManager.status.StartingGame, Status());
        Assert.False((bool)PhotonNetwork.player.customProperties["isTeam1"]);
        Assert.True(World.Until(() => Engine.sceneIndex == 4));
        Assert.Equal("room7", PhotonNetwork.room.name);
        Assert.Empty(PhotonNetwork.otherPlayers);
    }

    [Fact]
    public void ClosingThePopupWhileSearchingStopsTheSearch()
    {
        Search();
        World.Tap("MultiplayerInfoPopup", "Close");

        Assert.Equal(NetConnectionStatus.Disconnected, Next(NetIncomingMessageType.StatusChanged).SenderConnection.Status);
        Assert.True(World.Until(() => Status() == MatchmakingManager.status.Idle));
    }

    [Fact]
    public void ReloadedOpeningSceneKeepsTheNetworkSession()
    {
        Search();
        MatchmakingManager manager = MatchmakingManager.instance;

        // Reloading scene 0 keeps the same manager instance and the Photon connection.
        Engine.LoadScene(0);
        World.Frames(3);
        Assert.Same(manager, MatchmakingManager.instance);
        Assert.True(PhotonNetwork.connected);
    }

    [Fact]
    public void RoomScoresGoToTheLocalPlayersTeam()
    {
        World.Start();
        DuelPlayer[] players = MatchmakingManager.instance.players;
        players[0] = new DuelPlayer("a", 1f, 1000, 25f, 8f, null);
        players[1] = new DuelPlayer("b", 1f, 1000, 25f, 8f, null);
        PhotonNetwork.room = new Room();
        Hashtable scores = new Hashtable();
        scores["team1Score"] = 3;
        scores["team2Score"] = 1;

        // When the local player is on team 1, players[0] takes team1Score (3). After the flip, it
        // takes team2Score (1).
        PhotonNetwork.player.customProperties["isTeam1"] = true;
        PhotonNetwork.room.SetCustomProperties(scores);
        World.Frames(1);
        Assert.Equal(3, players[0].score);
        Assert.Equal(1, players[1].score);

        PhotonNetwork.player.customProperties["isTeam1"] = false;
        PhotonNetwork.room.SetCustomProperties(scores);
        World.Frames(1);
        Assert.Equal(1, players[0].score);
        Assert.Equal(3, players[1].score);
    }
}
