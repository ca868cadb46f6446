/*
 * Persistent singleton that finds duel opponents by combining Photon, for login, lobby and the
 * match room, with a Lidgren connection to a matchmaking server at SetupManager.duelIp.
 * SearchForGames is re-entered as each stage completes: custom-auth Photon login, then lobby join,
 * then the Lidgren connection. Once that connection is up, Update sends the rating request and
 * waits for a room assignment. A room message makes it leave the matchmaking server and join that
 * Photon room. A later scene load then resumes Photon messages, and the master client spawns the
 * DuelManager. currentStatus records the stage, and MultiplayerInfoPopup reads it.
 */
using Lidgren.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using ExitGames.Client.Photon;

public class MatchmakingManager : Photon.PunBehaviour
{
	public enum status
	{
		Idle,
		ConnectingPhotonLobby,
		ConnectingMatchmakingServer,
		SearchingGame,
		StartingGame,
		InGame,
		AfterOver
	}

	public static MatchmakingManager instance;

	private NetPeer client;

	private NetConnection server;

	public float searchStartTime;

	public bool shouldBeSearching;

	private const int port = 1946;

	private float mu;

	private float sigma;

	public MatchmakingManager.status currentStatus;

	private NetIncomingMessage message;

	private int priority;

	/// <summary>
	/// players[0] is the local player, filled on authentication, and players[1] receives the other
	/// team's score.
	/// </summary>
	public DuelPlayer[] players = new DuelPlayer[2];

	protected void Awake()
	{
		// A second copy destroys itself, so the first one, kept across scene loads, stays the only
		// instance.
		if (MatchmakingManager.instance != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			MatchmakingManager.instance = this;
			// The app identifier string must match the server's for Lidgren to accept the
			// connection.
			NetPeerConfiguration netPeerConfiguration = new NetPeerConfiguration("SF2-Matchmaking");
			netPeerConfiguration.ConnectionTimeout = 5f;
			netPeerConfiguration.PingInterval = 1f;
			this.client = new NetClient(netPeerConfiguration);
			this.client.Start();
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			this.currentStatus = MatchmakingManager.status.Idle;
		}
	}

	private void Update()
	{
		// When shouldBeSearching is cleared, as MultiplayerInfoPopup.Close does, the matchmaking
		// connection is dropped on the next frame.
		if (this.client != null && this.client.ConnectionsCount > 0 && !MatchmakingManager.instance.shouldBeSearching)
		{
			this.server.Disconnect("bye");
		}
		// At most one message is handled per frame, and each one is recycled into the client's
		// pool afterwards.
		if ((this.message = this.client.ReadMessage()) != null)
		{
			switch (this.message.MessageType)
			{
			case NetIncomingMessageType.Data:
			{
				int messageCode = this.message.ReadByte();
				// Only a code byte of 75 is acted on; it carries a room name and a team flag.
				// Other data codes are consumed and dropped.
				if (messageCode == 75)
				{
					string roomName = this.message.ReadString();
					bool isTeam = this.message.ReadBoolean();
					this.OnRoomMessage(roomName, isTeam);
				}
				break;
			}
			case NetIncomingMessageType.StatusChanged:
				switch (this.message.SenderConnection.Status)
				{
				// Connected: the status change starts the search clock, then the request goes out
				// with the fixed values 25 and 5 and the current priority.
				case NetConnectionStatus.Connected:
					this.ChangeStatus(MatchmakingManager.status.SearchingGame);
					this.SendConnectionMessage(25.0, 5.0, this.priority);
					break;
				case NetConnectionStatus.Disconnected:
				{
					this.message.ReadByte();
					string reason = this.message.ReadString();
					// A "priority" reason reconnects with priority one higher (0, then 1, then
					// 2…), and any other reason ends the search as Idle. Status stays
					// SearchingGame across the reconnect, so searchStartTime keeps the first start
					// time.
					if (reason == "priority")
					{
						this.priority++;
						this.Connect();
					}
					else
					{
						this.ChangeStatus(MatchmakingManager.status.Idle);
					}
					break;
				}
				}
				break;
			case NetIncomingMessageType.DebugMessage:
				break;
			}
			this.client.Recycle(this.message);
		}
	}

	/// <summary>
	/// Payload order is a 192 code byte, two doubles and an int, and the server must read them in
	/// that order. Nothing is sent while no connection is open.
	/// </summary>
	private void SendConnectionMessage(double mu, double sigma, int priority)
	{
		if (this.client.ConnectionsCount > 0)
		{
			NetOutgoingMessage netOutgoingMessage = this.client.CreateMessage();
			netOutgoingMessage.Write((byte)192);
			netOutgoingMessage.Write(mu);
			netOutgoingMessage.Write(sigma);
			netOutgoingMessage.Write(priority);
			this.client.SendMessage(netOutgoingMessage, this.server, NetDeliveryMethod.ReliableOrdered);
		}
	}

	public void Disconnect()
	{
		// Duplicates destroyed in Awake reach here through OnDestroy and OnDisable. Returning
		// early keeps them from disconnecting the live instance's Photon session.
		if (MatchmakingManager.instance != this)
		{
			return;
		}
		PhotonNetwork.Disconnect();
		if (this.server != null && this.client.ConnectionsCount > 0)
		{
			this.server.Disconnect("bye");
		}
	}

	/// <summary>
	/// Each attempt shuts down the old client and builds a fresh NetClient, so from then on Update
	/// reads only the new client's messages.
	/// </summary>
	private void Connect()
	{
		if (this.server != null)
		{
			this.server.Disconnect("bye");
		}
		this.client.Shutdown("bye");
		this.client = null;
		this.server = null;
		NetPeerConfiguration netPeerConfiguration = new NetPeerConfiguration("SF2-Matchmaking");
		netPeerConfiguration.ConnectionTimeout = 5f;
		netPeerConfiguration.PingInterval = 1f;
		this.client = new NetClient(netPeerConfiguration);
		this.client.Start();
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		this.server = this.client.Connect(SetupManager.duelIp, port);
	}

	/// <summary>
	/// Leaves the matchmaking server first. It then stores the team and a false isReady on the
	/// local player before joining the hidden two-player room. An EmptyRoomTtl of 0 removes the
	/// room as soon as it is empty.
	/// </summary>
	private void OnRoomMessage(string roomName, bool isTeam1)
	{
		if (this.server != null && this.client.ConnectionsCount > 0)
		{
			this.server.Disconnect("bye");
		}
		RoomOptions roomOptions = new RoomOptions
		{
			isVisible = false,
			maxPlayers = 2
		};
		roomOptions.EmptyRoomTtl = 0;
		ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
		hashtable.Add("isTeam1", isTeam1);
		hashtable.Add("isReady", false);
		PhotonNetwork.player.SetCustomProperties(hashtable, null, false);
		this.ChangeStatus(MatchmakingManager.status.StartingGame);
        PhotonNetwork.JoinOrCreateRoom (roomName, roomOptions, TypedLobby.Default);
	}

	public override void OnConnectedToMaster()
	{
		PhotonNetwork.JoinLobby(TypedLobby.Default);
	}

	/// <summary>
	/// Joining the lobby re-enters SearchForGames, which now sees insideLobby and moves on to the
	/// matchmaking server. Lobby joins at other stages do nothing here.
	/// </summary>
	public override void OnJoinedLobby()
	{
		if (this.currentStatus == MatchmakingManager.status.ConnectingPhotonLobby)
		{
			this.SearchForGames();
		}
	}

	public override void OnJoinedRoom()
	{
		// The properties are set again with the last argument true. The message queue is then
		// paused, so room events wait until OnLevelWasLoaded resumes it.
		PhotonNetwork.player.SetCustomProperties(PhotonNetwork.player.customProperties, null, true);
		PhotonNetwork.isMessageQueueRunning = false;
		SceneLoader.instance.LoadScene(3);
	}

	/// <summary>
	/// Not connected to Photon: starts custom-auth login. Connected but outside the lobby: joins
	/// the lobby. Inside the lobby: closes any open matchmaking connection, resets priority to 0
	/// and connects again.
	/// </summary>
	public void SearchForGames()
	{
		this.shouldBeSearching = true;
		if (PhotonNetwork.insideLobby)
		{
			if (this.client.ConnectionsCount == 0)
			{
				this.ChangeStatus(MatchmakingManager.status.ConnectingMatchmakingServer);
				this.priority = 0;
				this.Connect();
			}
			else
			{
				this.server.Disconnect("bye");
				this.ChangeStatus(MatchmakingManager.status.ConnectingMatchmakingServer);
				this.priority = 0;
				this.Connect();
			}
		}
		else if (PhotonNetwork.connected)
		{
			PhotonNetwork.JoinLobby(TypedLobby.Default);
		}
		else
		{
			this.ChangeStatus(MatchmakingManager.status.ConnectingPhotonLobby);
			PhotonNetwork.AuthValues = new AuthenticationValues();
			PhotonNetwork.AuthValues.AuthType = CustomAuthenticationType.Custom;
			// The social user's id and name become the custom authentication parameters.
			PhotonNetwork.AuthValues.AddAuthParameter("user", Social.localUser.id);
			PhotonNetwork.AuthValues.AddAuthParameter("username", Social.localUser.userName);
			PhotonNetwork.ConnectUsingSettings("1.0");
		}
	}

	public void ChangeStatus(MatchmakingManager.status newStatus)
	{
		// searchStartTime is set only when entering SearchingGame from another status, so repeated
		// SearchingGame calls keep the first timestamp.
		if (newStatus == MatchmakingManager.status.SearchingGame && this.currentStatus != newStatus)
		{
			this.searchStartTime = UnityEngine.Time.unscaledTime;
		}
		this.currentStatus = newStatus;
	}

	protected void OnCustomAuthenticationResponse(Dictionary<string, object> data)
	{
		PhotonNetwork.player.name = data["name"].ToString();
		// mu and sigma arrive as strings and are parsed with the invariant culture. Rating is 1000
		// + (mu − 3·sigma)·40, truncated to an int; mu 25 and sigma 5 give 1000 + 10·40 = 1400.
		SetupManager.rating = (int)(1000f + (float.Parse((string)data["mu"], CultureInfo.InvariantCulture) - float.Parse((string)data["sigma"], CultureInfo.InvariantCulture) * 3f) * 40f);
		SetupManager.SaveRating();
		this.players[0] = new DuelPlayer(PhotonNetwork.player.name, SetupManager.multiplier, SetupManager.rating, float.Parse((string)data["mu"], CultureInfo.InvariantCulture), float.Parse((string)data["sigma"], CultureInfo.InvariantCulture), null);
		ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable
		{
			{
				"mu",
				float.Parse((string)data["mu"], CultureInfo.InvariantCulture)
			},
			{
				"sigma",
				float.Parse((string)data["sigma"], CultureInfo.InvariantCulture)
			},
			{
				"rating",
				(int)SetupManager.rating
			},
			{
				"multiplier",
				(float)SetupManager.multiplier
			},
			{
				"weaponLevel",
				(int)SetupManager.data.itemCategories[0].equippedItem.level
			}
		};
		// Needs at least six item categories. Categories 0 to 2 are keyed by the item's first
		// wield slot and skipped if it has none; 3 to 5 use fixed keys. Hashtable.Add rejects a
		// key already present, so those slot names must not repeat or match the other keys.
		for (int i = 0; i < 6; i++)
		{
			SetupManager.Item equippedItem = SetupManager.data.itemCategories[i].equippedItem;
			if (i < 3)
			{
				if (equippedItem.wieldSlots.Count > 0)
				{
					hashtable.Add(equippedItem.wieldSlots[0], equippedItem.id);
				}
			}
			else if (i == 3)
			{
				hashtable.Add("cape", (string)SetupManager.data.itemCategories[i].equippedItemId);
			}
			else if (i == 4)
			{
				hashtable.Add("skin", (string)SetupManager.data.itemCategories[i].equippedItemId);
			}
			else if (i == 5)
			{
				hashtable.Add("victoryPose", (string)SetupManager.data.itemCategories[i].equippedItemId);
			}
		}
		PhotonNetwork.player.SetCustomProperties(hashtable, null, false);
	}

	protected void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
	}

	protected void OnCreatedRoom()
	{
	}

	protected void OnCustomAuthenticationFailed(string message)
	{
	}

	public void OnLevelWasLoaded(int level)
	{
		// The message queue paused in OnJoinedRoom resumes only when level 4 loads. Only the
		// master client spawns the DuelManager, and only if none exists yet.
		if (level == 4)
		{
			PhotonNetwork.isMessageQueueRunning = true;
			Time.timeScale = 1f;
			if (PhotonNetwork.isMasterClient && DuelManager.GetInstance() == null)
			{
				PhotonNetwork.InstantiateSceneObject("Photon/DuelManager", Vector3.zero, Quaternion.Euler(Vector3.zero), 0, null);
			}
		}
	}

	/// <summary>
	/// Destroying, disabling or pausing this object all tear down both the Photon and the
	/// matchmaking connection.
	/// </summary>
	protected void OnDestroy()
	{
		this.Disconnect();
	}

	protected void OnDisable()
	{
		this.Disconnect();
	}

	protected void OnApplicationPause()
	{
		this.Disconnect();
	}

	protected void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
	{
		// players[0] is the local player, so the local team's score goes to it. For example, a
		// player on team 2 gets team1Score 3 stored in players[1].
		bool isTeam1 = (bool)PhotonNetwork.player.customProperties["isTeam1"];
		if (isTeam1)
		{
			if (propertiesThatChanged.ContainsKey("team1Score"))
			{
				this.players[0].score = (int)propertiesThatChanged["team1Score"];
			}
			if (propertiesThatChanged.ContainsKey("team2Score"))
			{
				this.players[1].score = (int)propertiesThatChanged["team2Score"];
			}
		}
		else
		{
			if (propertiesThatChanged.ContainsKey("team1Score"))
			{
				this.players[1].score = (int)propertiesThatChanged["team1Score"];
			}
			if (propertiesThatChanged.ContainsKey("team2Score"))
			{
				this.players[0].score = (int)propertiesThatChanged["team2Score"];
			}
		}
	}

		
}
