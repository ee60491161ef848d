using Photon.Pun;
using Photon.Realtime;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Lobby UI: creates rooms, lists them as buttons, and joins a room by the name shown on its
/// button.
/// </summary>
public class CreateAndJoinRooms : MonoBehaviourPunCallbacks
{
    public GameObject tabMain;
    public GameObject tabRooms;
    public GameObject buttonRoom;

    private List<RoomInfo> roomList;

    public TMP_InputField createInput; // This is the case with TMPro objects, since we use the library I can actually assign them in both the inspector and programatically. 
    public TMP_InputField joinInput;

    public void CreateRoom()
    {
        RoomOptions options = new RoomOptions();
        // Max players comes from the slider on the ShowMaxPlayersNum object. The byte cast drops
        // any fraction.
        options.MaxPlayers = (byte)FindObjectOfType<ShowMaxPlayersNum>().gameObject.GetComponent<Slider>().value;

        PhotonNetwork.CreateRoom(createInput.text, options);
    }

    public void TabCloseAll()
    {
        tabMain.SetActive(false);
        tabRooms.SetActive(false);
    }

    public void TabOpenMain()
    {
        TabCloseAll();
        tabMain.SetActive(true);
    }

    public void TabOpenRooms()
    {
        TabCloseAll();
        tabRooms.SetActive(true);
        // Joining the lobby again makes the server send a fresh room list to OnRoomListUpdate.
        PhotonNetwork.JoinLobby();
    }

    void ClearRoomList()
    {
        // This path must match the tab's hierarchy, because Find returns null otherwise.
        Transform content = tabRooms.transform.Find("Panel/Container");
        foreach (Transform child in content)
            Destroy(child.gameObject);
    }

    public override void OnRoomListUpdate(List<RoomInfo> p_List)
    {
        // Every update rebuilds the buttons from the list received. Old ones are destroyed first
        // so no room shows twice.
        roomList = p_List;
        ClearRoomList();

        Transform content = tabRooms.transform.Find("Panel/Container");
        foreach (RoomInfo r in roomList)
        {
            GameObject newRoomButton = Instantiate(buttonRoom, content);
            newRoomButton.transform.Find("Name").GetComponent<TMP_Text>().text = r.Name;
            // Shows, for example, "3 / 8".
            newRoomButton.transform.Find("Players").GetComponent<TMP_Text>().text = r.PlayerCount + " / " + r.MaxPlayers;
            // Captures this button's transform, so joining reads the name shown on the button that
            // was pressed.
            newRoomButton.GetComponent<Button>().onClick.AddListener(() => { JoinRoom(newRoomButton.transform); });

        }
        base.OnRoomListUpdate(roomList);
        }

    public void JoinRoom(Transform p_button) // Calls when the button is pressed.
    {
        string roomName = p_button.transform.Find("Name").GetComponent<TMP_Text>().text; // Gets the name of the button by going though the hierarchy and applying the press by determining which btn.
        PhotonNetwork.JoinRoom(roomName); // How to join the room that we want.
    }

    public override void OnJoinedRoom()
    {
        PhotonNetwork.LoadLevel("SampleScene"); // loads the scene, we can do it after we join the room since the photon view wont be detroyed when loading.
    }
}
