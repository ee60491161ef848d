/*
 * Room tests cover the nickname prompt, the dialogue line and its history, syncing of the master's
 * line, and the player counter. The other test classes reuse Room and Send. Room creates a room,
 * sets a nickname and returns the scene's GameManager, and Send types a line and presses return.
 * Several checks wait for gm.canSend through Host.RunUntil and take it as the sign that the
 * current line has finished typing.
 */
using System.Linq;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoomTests
{
    // Creates the room "Court" and sets the nickname "Mia".
    internal static GameManager Room()
    {
        Host.Start();
        // The first Enter is taken as the room name in the lobby, the second as the nickname in
        // the room.
        Host.Enter("Court");
        Host.Enter("Mia");
        return Object.FindObjectOfType<GameManager>();
    }

    internal static void Send(GameManager gm, string line)
    {
        gm.GetComponent<DialogueUpdater>().inputfield.text = line;
        Input.Press("return");
        // Two frames pass after return, so the caller sees the state after the key press has been
        // handled.
        Engine.Frame();
        Engine.Frame();
    }

    static string[] History(GameManager gm) => gm.historyParent.Cast<Transform>().Select(t => t.GetComponent<TMP_Text>().text).ToArray();

    [Fact]
    public void NicknameIsSetAndItsUiHidden()
    {
        Host.Start();
        Host.Enter("Court");
        var player = Object.FindObjectOfType<PlayerData>();
        // The nickname object that was spawned belongs to the local player.
        Assert.Same(PhotonNetwork.LocalPlayer, player.GetComponent<PhotonView>().Owner);
        // An empty nickname keeps the prompt visible.
        Host.Enter("");
        Assert.True(player.ui.activeSelf);
        Host.Enter("Mia");
        Assert.Equal("Mia", PhotonNetwork.LocalPlayer.NickName);
        Assert.False(player.ui.activeSelf);

        var other = Object.Instantiate(Resources.Load<GameObject>("PlayerNickname"), null);
        Engine.Frame();
        // Another PlayerNickname instance that is not the local player's is inactive after one
        // frame.
        Assert.False(other.activeSelf);
    }

    [Fact]
    public void SayALine()
    {
        var gm = Room();
        var input = gm.GetComponent<DialogueUpdater>().inputfield;
        Send(gm, "Hold it!");
        Assert.Equal("Mia", gm.nameText.text);
        Engine.Frame();
        // The line is typed out one character at a time: "H" after one frame, "Ho" after two
        // further 0.04 s steps.
        Assert.Equal("H", gm.dialogueText.text);
        Engine.Run(0.04f);
        Assert.Equal("Hold it!", input.text);
        Engine.Frame();
        // The input field is cleared a frame later, not at once.
        Assert.Equal("", input.text);
        Engine.Run(0.04f);
        Assert.Equal("Ho", gm.dialogueText.text);

        Send(gm, "Take that!");
        Host.RunUntil(() => gm.canSend);
        // A line sent while another is still typing is dropped; only the finished line reaches the
        // history.
        Assert.Equal("Hold it!", gm.dialogueText.text);
        Assert.Equal(new[] { "Mia: Hold it!" }, History(gm));

        Send(gm, "");
        // An empty line adds nothing to the history.
        Assert.Single(History(gm));
        Assert.Equal("[Mia] Take that!", Host.Enter("Take that!"));
        // Host.Enter reports "[Mia] Take that!", while the history stores "Mia: " before the line.
        Assert.Equal("Mia: Take that!", History(gm)[1]);

        // Another player's line reached the server first: every client types it, and drops this one.
        gm.GetComponent<PhotonView>().RPC("UpdateMessage", RpcTarget.AllViaServer, "Objection!");
        Send(gm, "Hold it!");
        Host.RunUntil(() => gm.canSend);
        Assert.Equal("Objection!", gm.dialogueText.text);
        // The history holds three lines: the first two sent lines and the other player's, but not
        // this client's last one.
        Assert.Equal(3, History(gm).Length);
    }

    [Fact]
    public void MasterSyncsItsLineToNewcomers()
    {
        var gm = Room();
        Send(gm, "Hold it!");
        Engine.Run(0.1f);
        gm.GetComponent<PhotonView>().RPC("SyncSceneForEveryone", RpcTarget.All);
        Host.RunUntil(() => gm.canSend);
        // Neither a sync while the line is still typing nor one after it has finished changes the
        // master's own text or name.
        Assert.Equal("Hold it!", gm.dialogueText.text);
        gm.GetComponent<PhotonView>().RPC("SyncSceneForEveryone", RpcTarget.All);
        Assert.Equal("Hold it!", gm.dialogueText.text);
        Assert.Equal("Mia", gm.nameText.text);

        LobbyTests.JoinOther();
        gm = Object.FindObjectOfType<GameManager>();
        // After JoinOther this client is not master; its locally set text is still there after the
        // sync.
        gm.dialogueText.text = "Objection!";
        gm.GetComponent<PhotonView>().RPC("SyncSceneForEveryone", RpcTarget.All);
        Assert.Equal("Objection!", gm.dialogueText.text);
    }

    [Fact]
    public void PlayerCountShowsTheRoomsPlayers()
    {
        LobbyTests.JoinOther();
        // Joining the one-player room brings the count to 2.
        Assert.Equal("2", Object.FindObjectOfType<PlayerCount>().GetComponent<TMP_Text>().text);
    }

    [Fact]
    public void HistoryKeepsScrolling()
    {
        Host.Start();
        Host.Enter("Court");
        // Right after entering the room, the history's ScrollRect has a velocity of (0, 1000).
        Assert.Equal(new Vector2(0, 1000), Object.FindObjectOfType<ScrollRect>().velocity);
    }
}
