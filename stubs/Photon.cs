// Stand-in for the game's network service (Photon PUN and ExitGames.Client.Photon).
using System.Collections.Generic;
using UnityEngine;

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
    public ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();

    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet, ExitGames.Client.Photon.Hashtable expectedValues = null, bool webForward = false)
    {
        foreach (System.Collections.DictionaryEntry e in propertiesToSet)
        {
            customProperties[e.Key] = e.Value;
        }
    }
}

public class Room
{
    public string name;
    public ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();

    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet, ExitGames.Client.Photon.Hashtable expectedValues = null, bool webForward = false)
    {
        foreach (System.Collections.DictionaryEntry e in propertiesToSet)
        {
            customProperties[e.Key] = e.Value;
        }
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

    public static double time
    {
        get { return Time.unscaledTime; }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        return false;
    }

    public static bool JoinLobby(TypedLobby typedLobby)
    {
        return false;
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return false;
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        return null;
    }

    public static void Disconnect()
    {
    }
}
