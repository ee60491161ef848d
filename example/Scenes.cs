// The scenes and Resources that Unity would load, built in code with the objects and wiring the scripts look up.
using System;
using System.Linq;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene and the Resources assets in code; Register has to run after Engine.Reset,
/// which clears SceneManager.Builders and the registered assets, and before any scene load asks for
/// a builder by name.
/// </summary>
public static class Scenes
{
    public const string Chars = "Sprites/Chars/";

    /// <summary>
    /// One name serves as a sprite's Resources key after Chars, as its button's name and as the
    /// argument that button passes to the picker: character 2, sprite 1 gives "Char2-1".
    /// </summary>
    public static string SpriteName(int character, int sprite) => "Char" + character + "-" + sprite;

    public static void Register()
    {
        // A builder runs inside Engine.Load at the end of the frame that asked for the scene, with
        // Engine.loading set, so OnEnable goes out only once the whole scene is built.
        SceneManager.Builders["Loading"] = () => new GameObject("ConnectToTheServer", typeof(ConnectToTheServer));
        SceneManager.Builders["Lobby"] = Lobby;
        SceneManager.Builders["SampleScene"] = SampleScene;
        // Index i from 0 to 5 gives character i / 2 and sprite i % 2, so Char0-0, Char0-1 up to
        // Char2-1: three characters with two sprites each, plus "Shin Hat 2".
        foreach (var name in Enumerable.Range(0, 6).Select(i => SpriteName(i / 2, i % 2)).Append("Shin Hat 2"))
        {
            Resources.Register(Chars + name, new Sprite { name = name });
        }
        // Out of the roots, the prefab gets no Start or Update and no search finds it; a copy made
        // by Object.Instantiate has its ui field remapped to the copy's own UI child.
        var nickname = Engine.Asset(new GameObject("PlayerNickname", typeof(PhotonView), typeof(PlayerData)));
        nickname.GetComponent<PlayerData>().ui = Make("UI", nickname.transform, typeof(TMP_InputField), typeof(TMP_Text));
        Resources.Register("PlayerNickname", nickname);
    }

    static void Lobby()
    {
        var canvas = Make("Canvas", null, typeof(Canvas)).transform;
        var lobby = Add<CreateAndJoinRooms>("CreateAndJoinRooms", canvas);
        lobby.tabMain = Make("tabMain", canvas);
        lobby.createInput = Add<TMP_InputField>("CreateInput", lobby.tabMain.transform);
        lobby.joinInput = Add<TMP_InputField>("JoinInput", lobby.tabMain.transform);
        var slider = Add<Slider>("MaxPlayers", lobby.tabMain.transform);
        slider.value = 4;
        slider.gameObject.AddComponent<ShowMaxPlayersNum>().text = Add<TMP_Text>("MaxPlayersText", slider.transform);
        // Host.Click finds this button through GameObject.Find, which takes the first active
        // object named "Create", so no earlier active object may carry that name.
        Button("Create", lobby.tabMain.transform, lobby.CreateRoom);
        Button("Rooms", lobby.tabMain.transform, lobby.TabOpenRooms);
        lobby.tabRooms = Make("tabRooms", canvas);
        Make("Container", Make("Panel", lobby.tabRooms.transform).transform);
        Button("Back", lobby.tabRooms.transform, lobby.TabOpenMain);
        // Hidden while the scene loads, so no OnEnable goes out for it, and its subtree stays out
        // of Find, FindObjectOfType, Start and Update until it is activated.
        lobby.tabRooms.SetActive(false);
        // The room button prefab leaves the scene, and its Name and Players children are created
        // under its transform, so they stay out of the scene with it.
        lobby.buttonRoom = Engine.Asset(new GameObject("buttonRoom", typeof(Button)));
        Add<TMP_Text>("Name", lobby.buttonRoom.transform);
        Add<TMP_Text>("Players", lobby.buttonRoom.transform);
    }

    static void SampleScene()
    {
        var canvas = Make("Canvas", null, typeof(Canvas)).transform;
        // Components attach in this order, which is also the order in which Engine.Frame gives
        // them Start and Update; GameManager comes last.
        var main = Make("GameManager", canvas, typeof(PhotonView), typeof(AudioSource), typeof(CharacterSpritePicker), typeof(DialogueUpdater),
            typeof(SoundEffectController), typeof(SetName), typeof(PokerFace), typeof(GameManager));
        var gm = main.GetComponent<GameManager>();
        var picker = main.GetComponent<CharacterSpritePicker>();
        var dialogue = main.GetComponent<DialogueUpdater>();
        var effects = main.GetComponent<SoundEffectController>();
        var poker = main.GetComponent<PokerFace>();
        // Each chained assignment hands one object to several components, so text written through
        // one field is read through the others; the same holds for the name text, character image
        // and input field below.
        gm.dialogueText = dialogue.dialogueText = poker.dialogue = Add<TMP_Text>("Dialogue", canvas);
        gm.nameText = main.GetComponent<SetName>().nameText = poker.nametext = Add<TMP_Text>("Name", canvas);
        gm.CharacterSprite = picker.CharacterSprite = poker.charsprite = Add<Image>("Character", canvas);
        gm.CharacterSprite.sprite = Resources.Load<Sprite>(Chars + "Shin Hat 2");
        picker.TempSprite = "Shin Hat 2";
        // Host.Enter writes into this shared field whenever the player's UI is hidden.
        picker.inputfield = dialogue.inputfield = effects.inputfield = Add<TMP_InputField>("DialogueInput", canvas);
        picker.gm = dialogue.gm = effects.gm = gm;
        gm.blip = new AudioClip { name = "blip" };
        var url = Add<ImageUpdater>("ImageInput", canvas);
        url.inputfield = url.gameObject.AddComponent<TMP_InputField>();
        // The field's text setter raises onValueChanged on every assignment, so each write, even
        // of unchanged text, calls updateInput.
        url.inputfield.onValueChanged.AddListener(text => url.updateInput());
        gm.ImageParent = Make("ImageParent", canvas);
        Size(gm.ImageParent, 400, 300);
        gm.image = Add<RawImage>("Image", gm.ImageParent.transform);
        gm.ImageParent.SetActive(false);
        var history = Make("History", canvas, typeof(ScrollRect), typeof(ScrollAuto));
        gm.historyParent = Make("Content", history.transform, typeof(VerticalLayoutGroup)).transform;
        gm.instanciatehistory = Engine.Asset(new GameObject("HistoryEntry", typeof(TMP_Text)));

        // One array of five hidden objects, Effect0 to Effect4, serves as both Effects and
        // EffectsToStop, so a change made through either field shows in the other.
        gm.Effects = gm.EffectsToStop = Hidden("Effect", 5, canvas);
        gm.Effects[0].AddComponent<ScreenShake>().anim = gm.Effects[0].AddComponent<Animator>();
        gm.Effects[1].AddComponent<EndAfterTime>().Time = 1;
        var pages = Add<SoundEffectList>("SoundEffectList", canvas);
        pages.SoundLists = new[] { Make("Page0", pages.transform), Make("Page1", pages.transform) };
        pages.SoundLists[1].SetActive(false);
        // Button i goes on page i / 3, so buttons 0 to 2 sit on Page0 and 3 to 5 on the hidden
        // Page1; each lambda keeps its own i, so EffectButton4 calls SetEffect(4).
        effects.SoundLists = Enumerable.Range(0, 6).Select(i => Button("EffectButton" + i, pages.SoundLists[i / 3].transform, () => effects.SetEffect(i)).gameObject).ToArray();
        effects.currentEffect = 5;
        foreach (var i in Enumerable.Range(0, 2))
        {
            // A foreach variable is new on each pass, so PageButton1 calls SwitchSound(1) and not
            // the last value.
            Button("PageButton" + i, canvas, () => pages.SwitchSound(i));
        }

        var music = Make("MusicChoice", canvas, typeof(PhotonView), typeof(MusicChoice)).GetComponent<MusicChoice>();
        music.dropdown = Add<TMP_Dropdown>("MusicDropdown", music.transform);
        // Seven hidden tracks, Track0 to Track6; the background list below holds six and is stored
        // in a field that is also named musicList.
        music.musicList = Hidden("Track", 7, music.transform);
        var background = Make("BackgroundChoice", canvas, typeof(PhotonView), typeof(BackgroundChoice)).GetComponent<BackgroundChoice>();
        background.dropdown = Add<TMP_Dropdown>("BackgroundDropdown", background.transform);
        background.musicList = Hidden("Background", 6, background.transform);

        var characters = Add<CharacterList>("CharacterList", canvas);
        characters.CharacterLists = Hidden("Sprites", 3, characters.transform);
        var choices = new Button[3];
        foreach (var c in Enumerable.Range(0, 3))
        {
            // Both buttons of character c go into its hidden group and are named and wired with
            // the same SpriteName, so clicking Char1-0 passes "Char1-0" to the picker.
            var sprites = Enumerable.Range(0, 2).Select(s => Button(SpriteName(c, s), characters.CharacterLists[c].transform,
                () => picker.UpdateCharacterSprite(SpriteName(c, s)))).ToArray();
            foreach (var sprite in sprites)
            {
                sprite.gameObject.AddComponent<CharacterSpriteButton>().buttons = sprites;
            }
            choices[c] = Button("Choose" + c, canvas, () => characters.SwitchChar(c));
            var choice = choices[c].gameObject.AddComponent<CharacterChoiceButton>();
            choice.id = c;
            // The choices array is shared and still partly null at this point; once the loop ends
            // all three slots are filled, and every CharacterChoiceButton sees them.
            choice.buttons = choices;
            choices[c].gameObject.AddComponent<PhotonView>();
        }

        Make("PlayerCount", canvas, typeof(TMP_Text), typeof(PlayerCount));
        poker.music = Hidden("PokerFaceMusic", 1, canvas)[0];
        Button("PokerFaceButton", canvas, poker.Enable);
        var frame = Make("TextureFrame", canvas);
        Size(frame, 400, 100);
        // The LoadTextureFromURL object sits directly under the canvas, while the RawImage in its
        // texture field is a child of the 400 by 100 frame.
        Add<LoadTextureFromURL>("LoadTextureFromURL", canvas).texture = Add<RawImage>("Texture", frame.transform);
    }

    /// <summary>
    /// Components attach in the constructor while the object is still a root, before the parent is
    /// set; during a scene load, Engine.loading holds back their OnEnable.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var gameObject = new GameObject(name, components);
        gameObject.transform.parent = parent;
        return gameObject;
    }

    static T Add<T>(string name, Transform parent) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

    static Button Button(string name, Transform parent, UnityAction onClick)
    {
        var button = Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    static GameObject[] Hidden(string name, int count, Transform parent)
    {
        // Names run from name + 0 upward, so Hidden("Effect", 5, canvas) gives Effect0 to Effect4;
        // once deactivated, they get no Start or Update and searches skip them.
        var hidden = Enumerable.Range(0, count).Select(i => Make(name + i, parent)).ToArray();
        foreach (var gameObject in hidden)
        {
            gameObject.SetActive(false);
        }
        return hidden;
    }

    static void Size(GameObject gameObject, float width, float height) => ((RectTransform)gameObject.transform).sizeDelta = new Vector2(width, height);
}
