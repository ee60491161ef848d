// Stand-in for Photon PUN 2 (Photon.Pun, Photon.Realtime) and its cloud: one local client, the server's rooms in-process.
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun;

public enum RpcTarget
{
    All,
    AllViaServer,
}

public class PunRPC : Attribute
{
}

public class MonoBehaviourPunCallbacks : MonoBehaviour
{
    public virtual void OnConnectedToMaster()
    {
    }

    public virtual void OnJoinedLobby()
    {
    }

    public virtual void OnRoomListUpdate(List<RoomInfo> roomList)
    {
    }

    public virtual void OnJoinedRoom()
    {
    }
}

public class PhotonView : MonoBehaviour
{
    public bool IsMine;
    public Player Owner;

    // As PUN runs "All" locally at once: each [PunRPC] method of that name on this object's components.
    // "AllViaServer" comes back from the server next frame, in the order the server got it.
    public void RPC(string methodName, RpcTarget target, params object[] parameters)
    {
        if (target == RpcTarget.AllViaServer)
        {
            Engine.Later(0, () => RPC(methodName, RpcTarget.All, parameters));
            return;
        }
        foreach (var component in gameObject.components.ToList())
        {
            foreach (var method in component.GetType().GetMethods(Engine.All).Where(m => m.Name == methodName && m.IsDefined(typeof(PunRPC), false)))
            {
                Engine.Call(component, method, parameters);
            }
        }
    }
}

public static class PhotonNetwork
{
    // The server's rooms: the host may add one made by another player.
    public static readonly List<Room> Rooms = new List<Room>();
    public static Player LocalPlayer = new Player();
    public static Room CurrentRoom;
    public static bool IsMasterClient;

    public static int CountOfPlayersInRooms => Rooms.Sum(r => r.PlayerCount);

    // Delivered next frame, as the network would, to every active callback script.
    static void Callback(Action<MonoBehaviourPunCallbacks> call) => Engine.Later(0, () => Engine.Live<MonoBehaviourPunCallbacks>().ForEach(call));

    public static void ConnectUsingSettings() => Callback(c => c.OnConnectedToMaster());

    public static void JoinLobby()
    {
        Callback(c => c.OnJoinedLobby());
        Callback(c => c.OnRoomListUpdate(Rooms.ToList<RoomInfo>()));
    }

    public static void CreateRoom(string roomName, RoomOptions roomOptions)
    {
        if (Rooms.All(r => r.Name != roomName))
        {
            Rooms.Add(new Room { Name = roomName, MaxPlayers = roomOptions.MaxPlayers });
            Enter(Rooms.Last(), true);
        }
    }

    public static void JoinRoom(string roomName)
    {
        var room = Rooms.FirstOrDefault(r => r.Name == roomName && r.PlayerCount < r.MaxPlayers);
        if (room != null)
        {
            Enter(room, false);
        }
    }

    static void Enter(Room room, bool master)
    {
        room.PlayerCount++;
        CurrentRoom = room;
        IsMasterClient = master;
        Callback(c => c.OnJoinedRoom());
    }

    public static void LoadLevel(string levelName) => UnityEngine.SceneManagement.SceneManager.LoadScene(levelName);

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
    {
        var copy = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefabName), null);
        var view = copy.GetComponent<PhotonView>();
        view.IsMine = true;
        view.Owner = LocalPlayer;
        return copy;
    }

    public static void SendAllOutgoingCommands()
    {
    }
}
