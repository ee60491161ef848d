// The start: one player on the simulated clock. Loads "Loading", runs frames until "Lobby", then takes what the
// player types from standard input a line at a time, and quits at its end.
using System;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    static void Main()
    {
        Start();
        Console.WriteLine(UnityEngine.Object.FindObjectOfType<ShowMaxPlayersNum>().text.text);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Enter(line));
        }
        Engine.Quit();
    }

    public static void Start()
    {
        Engine.Reset();
        PhotonNetwork.Rooms.Clear();
        PhotonNetwork.LocalPlayer = new Player();
        Scenes.Register();
        SceneManager.LoadScene("Loading");
        RunUntil(() => SceneManager.ActiveScene == "Lobby");
        Engine.Frame();
    }

    // In the Lobby the line names the room to create; in the room it goes into the field that has the focus.
    public static string Enter(string line)
    {
        if (SceneManager.ActiveScene == "Lobby")
        {
            UnityEngine.Object.FindObjectOfType<CreateAndJoinRooms>().createInput.text = line;
            Click("Create");
            RunUntil(() => SceneManager.ActiveScene != "Lobby", 1);
            Engine.Frame();
            return SceneManager.ActiveScene == "Lobby" ? "No room made: \"" + line + "\" is taken" : SceneManager.ActiveScene + " loaded for the room \"" + PhotonNetwork.CurrentRoom.Name + "\"";
        }
        var player = UnityEngine.Object.FindObjectOfType<PlayerData>();
        var gm = UnityEngine.Object.FindObjectOfType<GameManager>();
        (player.ui.activeSelf ? player.GetComponentInChildren<TMP_InputField>() : gm.GetComponent<DialogueUpdater>().inputfield).text = line;
        Input.Press("return");
        Engine.Run(0.2f);
        RunUntil(() => gm.canSend);
        return "[" + gm.nameText.text + "] " + gm.dialogueText.text;
    }

    public static void Click(string name) => GameObject.Find(name).GetComponent<Button>().onClick.Invoke();

    public static void RunUntil(Func<bool> done, float seconds = 60)
    {
        for (var end = Engine.time + seconds; !done() && Engine.time < end;)
        {
            Engine.Frame();
        }
    }
}
