/*
 * Lobby tests fill the server's room list directly through PhotonNetwork.Rooms and then drive the
 * lobby with Host.Start, Host.Click and Host.Enter. Engine.Frame and Engine.Run advance time so
 * that lists fill and scenes load before anything is checked. Join and JoinOther are shared with
 * the room and scene tests. JoinOther puts the client into an existing one-player room as its
 * second player, which is not the master.
 */
using System.Linq;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LobbyTests
{
    static CreateAndJoinRooms Lobby => Object.FindObjectOfType<CreateAndJoinRooms>();

    /// <summary>
    /// Transform enumerates its children, so Cast&lt;Transform&gt; yields one room button per child
    /// of Panel/Container, in child order.
    /// </summary>
    static Transform[] Listed => Lobby.tabRooms.transform.Find("Panel/Container").Cast<Transform>().ToArray();

    /// <summary>
    /// Reads the TMP_Text of a named child of a room button, such as "Name" or "Players".
    /// </summary>
    static string Text(Transform button, string child) => button.Find(child).GetComponent<TMP_Text>().text;

    // Opens the rooms tab and joins the listed room of that name.
    internal static void Join(string name)
    {
        Host.Click("Rooms");
        // The list is read after one frame; First throws if no listed button carries that name.
        Engine.Frame();
        Listed.First(b => Text(b, "Name") == name).GetComponent<Button>().onClick.Invoke();
        // 0.1 s gives the join and any scene load time to finish.
        Engine.Run(0.1f);
    }

    internal static void JoinOther()
    {
        Host.Start();
        // Hall starts with one player, so after the join it holds two and this client is not
        // master.
        PhotonNetwork.Rooms.Add(new Room { Name = "Hall", PlayerCount = 1, MaxPlayers = 4 });
        Join("Hall");
    }

    [Fact]
    public void ConnectLoadsTheLobby()
    {
        Host.Start();
        Assert.Equal("Lobby", SceneManager.ActiveScene);
        Assert.NotNull(Lobby);
    }

    [Fact]
    public void MaxPlayersTextFollowsTheSlider()
    {
        Host.Start();
        var show = Object.FindObjectOfType<ShowMaxPlayersNum>();
        Assert.Equal("MAX PLAYERS:4", show.text.text);
        show.GetComponent<Slider>().value = 7;
        Engine.Frame();
        Assert.Equal("MAX PLAYERS:7", show.text.text);
    }

    [Fact]
    public void CreateRoomWithNameAndMaxPlayers()
    {
        Host.Start();
        PhotonNetwork.Rooms.Add(new Room { Name = "Taken", PlayerCount = 1, MaxPlayers = 4 });
        // Entering the name of a room that already exists keeps the client in the lobby.
        Host.Enter("Taken");
        Assert.Equal("Lobby", SceneManager.ActiveScene);

        Object.FindObjectOfType<Slider>().value = 3;
        // Host.Enter returns a text that reports the scene load for the new room.
        Assert.Equal("SampleScene loaded for the room \"Court\"", Host.Enter("Court"));
        var room = PhotonNetwork.Rooms.Single(r => r.Name == "Court");
        // Slider value 3 becomes MaxPlayers, and the creator is the room's only player.
        Assert.Equal((1, 3), (room.PlayerCount, room.MaxPlayers));
        Assert.Same(room, PhotonNetwork.CurrentRoom);
        Assert.True(PhotonNetwork.IsMasterClient);
    }

    [Fact]
    public void BrowseRoomsListsTheServersRooms()
    {
        Host.Start();
        PhotonNetwork.Rooms.Add(new Room { Name = "Hall", PlayerCount = 2, MaxPlayers = 4 });
        Host.Click("Rooms");
        Assert.False(Lobby.tabMain.activeSelf);
        Assert.True(Lobby.tabRooms.activeSelf);
        Engine.Frame();
        // Each button reads as its name plus a player count such as "2 / 4".
        Assert.Equal(new[] { "Hall 2 / 4" }, Listed.Select(b => Text(b, "Name") + " " + Text(b, "Players")));

        PhotonNetwork.Rooms.Add(new Room { Name = "Court", PlayerCount = 1, MaxPlayers = 2 });
        Host.Click("Back");
        Assert.True(Lobby.tabMain.activeSelf);
        Assert.False(Lobby.tabRooms.activeSelf);
        Host.Click("Rooms");
        Engine.Frame();
        // After going Back and opening the tab again, both rooms are listed in the order they were
        // added.
        Assert.Equal(new[] { "Hall 2 / 4", "Court 1 / 2" }, Listed.Select(b => Text(b, "Name") + " " + Text(b, "Players")));
    }

    [Fact]
    public void JoinAListedRoom()
    {
        Host.Start();
        PhotonNetwork.Rooms.Add(new Room { Name = "Full", PlayerCount = 2, MaxPlayers = 2 });
        Join("Full");
        // A room with 2 of 2 players is not joined: the scene stays Lobby and the count stays 2.
        Assert.Equal("Lobby", SceneManager.ActiveScene);
        Assert.Equal(2, PhotonNetwork.Rooms[0].PlayerCount);

        PhotonNetwork.Rooms.Add(new Room { Name = "Hall", PlayerCount = 1, MaxPlayers = 4 });
        // Back returns to the main tab, so Join's click on Rooms opens the list again.
        Host.Click("Back");
        Join("Hall");
        Assert.Equal("SampleScene", SceneManager.ActiveScene);
        Assert.Equal(2, PhotonNetwork.CurrentRoom.PlayerCount);
        Assert.False(PhotonNetwork.IsMasterClient);
    }
}
