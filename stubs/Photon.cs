// Stand-in for the game's network service (Photon PUN and ExitGames.Client.Photon). It answers on the
// next frame, as the service would, by sending the PUN messages to every behaviour. A room that the
// matchmaking stand-in paired with its opponent holds that opponent: a remote player with the local
// player's custom properties, another name, the other team and isReady true.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.Photon
{
    public class Hashtable : System.Collections.Hashtable
    {
    }
}

namespace Photon
{
    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToMaster()
        {
        }

        public virtual void OnJoinedLobby()
        {
        }

        public virtual void OnJoinedRoom()
        {
        }
    }
}

public enum CustomAuthenticationType
{
    Custom,
    None
}

public class AuthenticationValues
{
    public CustomAuthenticationType AuthType;
    public Dictionary<string, string> parameters = new Dictionary<string, string>();

    public void AddAuthParameter(string key, string value)
    {
        parameters[key] = value;
    }
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public bool isVisible = true;
    public int maxPlayers;
    public int EmptyRoomTtl;
}

public class PhotonPlayer
{
    public string name;
    public Hashtable customProperties = new Hashtable();

    /// <summary>
    /// Only the local copy changes, and expectedValues and webForward are ignored; PUN would sync
    /// the properties to the other clients in the room.
    /// </summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        foreach (DictionaryEntry e in new System.Collections.Hashtable(propertiesToSet))
        {
            customProperties[e.Key] = e.Value;
        }
    }
}

public class Room
{
    public string name;
    public Hashtable customProperties = new Hashtable();

    // Everyone in the room hears of the change on the next frame.
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        Hashtable changed = new Hashtable();
        foreach (DictionaryEntry e in propertiesToSet)
        {
            customProperties[e.Key] = e.Value;
            changed[e.Key] = e.Value;
        }
        Engine.Later(delegate { Engine.Broadcast("OnPhotonCustomRoomPropertiesChanged", changed); });
    }
}

public static class PhotonNetwork
{
    public static AuthenticationValues AuthValues;
    public static bool connected;
    public static bool insideLobby;
    public static bool isMasterClient;
    public static bool isMessageQueueRunning = true;
    public static PhotonPlayer player = new PhotonPlayer();
    public static PhotonPlayer[] otherPlayers = new PhotonPlayer[0];
    public static Room room;
    static HashSet<string> opponentRooms = new HashSet<string>();

    public static double time
    {
        get { return Time.unscaledTime; }
    }

    // The matchmaking stand-in gives this room an opponent (called from its own thread).
    public static void AddOpponent(string roomName)
    {
        lock (opponentRooms)
        {
            opponentRooms.Add(roomName);
        }
    }

    /// <summary>
    /// The authentication reply is made up here from a fixed mu and sigma and the username in
    /// AuthValues, where PUN gets it from the server. gameVersion is ignored.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        Engine.Later(delegate
        {
            connected = true;
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["name"] = AuthValues.parameters["username"];
            data["mu"] = "25";
            data["sigma"] = "8.333333";
            Engine.Broadcast("OnCustomAuthenticationResponse", data);
            Engine.Broadcast("OnConnectedToMaster");
        });
        return true;
    }

    public static bool JoinLobby(TypedLobby typedLobby)
    {
        Engine.Later(delegate
        {
            if (connected)
            {
                insideLobby = true;
                Engine.Broadcast("OnJoinedLobby");
            }
        });
        return connected;
    }

    /// <summary>
    /// roomOptions and typedLobby are ignored and OnCreatedRoom is always sent with the local
    /// player as master client; PUN sends OnCreatedRoom only when the room did not yet exist.
    /// </summary>
    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        Engine.Later(delegate
        {
            bool paired;
            lock (opponentRooms)
            {
                paired = opponentRooms.Remove(roomName);
            }
            insideLobby = false;
            isMasterClient = true;
            room = new Room();
            room.name = roomName;
            otherPlayers = paired ? new PhotonPlayer[] { Opponent() } : new PhotonPlayer[0];
            Engine.Broadcast("OnCreatedRoom");
            Engine.Broadcast("OnJoinedRoom");
        });
        return connected;
    }

    static PhotonPlayer Opponent()
    {
        PhotonPlayer opponent = new PhotonPlayer();
        opponent.name = "Rival";
        opponent.SetCustomProperties(player.customProperties);
        Hashtable own = new Hashtable();
        own["isTeam1"] = !(bool)player.customProperties["isTeam1"];
        own["isReady"] = true;
        opponent.SetCustomProperties(own);
        return opponent;
    }

    // A GameObject with the component named by the prefab path's last part.
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        // position, rotation, group and data are ignored, unlike PUN, which loads the prefab and
        // places it.
        string typeName = prefabName.Substring(prefabName.LastIndexOf('/') + 1);
        GameObject go = new GameObject(typeName);
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type type = assembly.GetType(typeName);
            if (type != null)
            {
                go.AddComponent(type);
                break;
            }
        }
        return go;
    }

    public static void Disconnect()
    {
        connected = false;
        insideLobby = false;
        isMasterClient = false;
        room = null;
        otherPlayers = new PhotonPlayer[0];
    }
}
