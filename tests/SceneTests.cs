/*
 * Scene tests cover the controls inside a room: picking and locking a character, effects sent with
 * the next line, the music and background menus, and the timed poker face. Each test starts from
 * RoomTests.Room or LobbyTests.JoinOther. Most then compare which objects are active, using Shown
 * to read activeSelf and Only to build the expected pattern. Scenes.SpriteName and Scenes.Chars
 * name the sprite resources the tests click or load.
 */
using System.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests
{
    static bool[] Shown(GameObject[] objects) => objects.Select(o => o.activeSelf).ToArray();

    /// <summary>
    /// Only(1, 3) gives {false, true, false}; an index outside the range, such as -1, gives all
    /// false, meaning none is shown.
    /// </summary>
    static bool[] Only(int index, int count) => Enumerable.Range(0, count).Select(i => i == index).ToArray();

    [Fact]
    public void PickACharacterSprite()
    {
        var gm = RoomTests.Room();
        var lists = Object.FindObjectOfType<CharacterList>().CharacterLists;
        Host.Click("Choose1");
        // Choose1 shows the second of the three character lists and hides the others.
        Assert.Equal(Only(1, 3), Shown(lists));
        Engine.Frame();
        var sprites = lists[1].GetComponentsInChildren<Button>();
        Assert.Equal(new[] { false, true }, sprites.Select(b => b.interactable));
        Host.Click(Scenes.SpriteName(1, 1));
        // Clicking the sprite swaps which of the list's two buttons can be pressed.
        Assert.Equal(new[] { true, false }, sprites.Select(b => b.interactable));
        Host.Enter("Hello");
        // The chosen sprite appears with the next line.
        Assert.Equal(Scenes.SpriteName(1, 1), gm.CharacterSprite.sprite.name);
    }

    [Fact]
    public void CharacterLock()
    {
        RoomTests.Room();
        var choices = Enumerable.Range(0, 3).Select(i => GameObject.Find("Choose" + i).GetComponent<Button>()).ToArray();
        Host.Click("Choose0");
        Engine.Run(0.2f);
        Host.Click("Choose1");
        Engine.Run(0.2f);
        // Choosing 0 and then 1 leaves only button 1 locked, so the earlier choice is released.
        Assert.Equal(new[] { true, false, true }, choices.Select(b => b.interactable));

        choices[1].interactable = true;
        choices[1].GetComponent<PhotonView>().RPC("SyncSceneForEveryone", RpcTarget.All);
        // The sync locks the button again after the local change.
        Assert.False(choices[1].interactable);
        choices[0].GetComponent<PhotonView>().RPC("EnableButtonRPC", RpcTarget.All, 7);
        // EnableButtonRPC with 7 leaves all three buttons as they were.
        Assert.Equal(new[] { true, false, true }, choices.Select(b => b.interactable));

        Engine.Quit();
        // Quitting releases the lock this client held.
        Assert.True(choices[1].interactable);
    }

    [Fact]
    public void EffectsPlayWithTheNextLine()
    {
        var gm = RoomTests.Room();
        var effects = gm.GetComponent<SoundEffectController>();
        Host.Click("EffectButton0");
        RoomTests.Send(gm, "Shake!");
        // The effect picked with button 0 is shown with the next line; only the first of the five
        // effects is active.
        Assert.Equal(Only(0, 5), Shown(gm.Effects));
        var shake = gm.Effects[0].GetComponent<Animator>();
        Assert.True(shake.GetBool("PlayScreenshake"));
        Engine.Run(0.1f);
        // The PlayScreenshake flag is set with the line and cleared within 0.1 s.
        Assert.False(shake.GetBool("PlayScreenshake"));
        Assert.Equal(5, effects.currentEffect);
        // currentEffect becomes 5, and of the six sound buttons only index 5 cannot be pressed.
        Assert.Equal(Only(5, 6).Select(b => !b), effects.SoundLists.Select(b => b.GetComponent<Button>().interactable));

        Host.RunUntil(() => gm.canSend);
        RoomTests.Send(gm, "Calm");
        // A line sent with no effect picked hides all five.
        Assert.Equal(Only(-1, 5), Shown(gm.Effects));

        Host.RunUntil(() => gm.canSend);
        Host.Click("EffectButton1");
        RoomTests.Send(gm, "Objection!");
        Engine.Run(0.9f);
        Assert.Equal(Only(1, 5), Shown(gm.Effects));
        Engine.Run(0.2f);
        // Effect 1 is still shown 0.9 s after its line and is hidden by 1.1 s.
        Assert.False(gm.Effects[1].activeSelf);

        Host.Click("PageButton1");
        // The page button shows one of the two sound lists.
        Assert.Equal(Only(1, 2), Shown(Object.FindObjectOfType<SoundEffectList>().SoundLists));
    }

    [Fact]
    public void MusicChoice()
    {
        RoomTests.Room();
        var music = Object.FindObjectOfType<MusicChoice>();
        Assert.Equal(8, music.dropdown.options.Count);
        music.dropdown.value = 2;
        Assert.Equal(Only(2, 7), Shown(music.musicList));
        // Eight options cover the seven tracks plus a final "None", so value 7 shows no track.
        Assert.Equal("None", music.dropdown.options[7].text);
        music.dropdown.value = 7;
        Assert.Equal(Only(-1, 7), Shown(music.musicList));

        LobbyTests.JoinOther();
        // After JoinOther, as a non-master client, the music dropdown is hidden.
        Assert.False(Object.FindObjectOfType<MusicChoice>().dropdown.gameObject.activeSelf);
    }

    [Fact]
    public void BackgroundChoice()
    {
        RoomTests.Room();
        var background = Object.FindObjectOfType<BackgroundChoice>();
        Assert.Equal(6, background.dropdown.options.Count);
        background.dropdown.value = 3;
        // Six options map one to one onto the six backgrounds held in musicList.
        Assert.Equal(Only(3, 6), Shown(background.musicList));

        LobbyTests.JoinOther();
        // The background dropdown is also hidden for the non-master client.
        Assert.False(Object.FindObjectOfType<BackgroundChoice>().dropdown.gameObject.activeSelf);
    }

    [Fact]
    public void PokerFace()
    {
        var gm = RoomTests.Room();
        var poker = gm.GetComponent<PokerFace>();
        gm.CharacterSprite.sprite = Resources.Load<Sprite>(Scenes.Chars + Scenes.SpriteName(0, 0));
        Host.Click("PokerFaceButton");
        Assert.True(poker.music.activeSelf);
        RoomTests.Send(gm, "Hold it!");
        // Pressing the poker face button starts its music, and a line sent afterwards reaches no
        // history.
        Assert.Empty(gm.historyParent);
        Engine.Run(31.9f);
        Assert.False(gm.canSend);
        Engine.Run(0.1f);
        // The poker face lasts 32 s: at 31.9 s canSend is still false, and 0.1 s later the text,
        // name and sprite are replaced and the music stops.
        Assert.Equal(("pa pa poker face", "sou", "Shin Hat 2"), (gm.dialogueText.text, gm.nameText.text, gm.CharacterSprite.sprite.name));
        Assert.False(poker.music.activeSelf);
        Assert.True(gm.canSend);
    }
}
