// Stand-in for Photon Realtime's rooms and players, as the local stand-in server keeps them.
namespace Photon.Realtime;

public class RoomInfo
{
    public string Name;
    public int PlayerCount, MaxPlayers;
}

public class Room : RoomInfo
{
}

public class RoomOptions
{
    public int MaxPlayers;
}

public class Player
{
    public string NickName = "";
}
