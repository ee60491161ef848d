using UnityEngine;
using Photon.Pun;
using TMPro;

public class PlayerCount : MonoBehaviour
{
    public int playerCount;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        playerCount = PhotonNetwork.CountOfPlayersInRooms + 1;
        // Shows the number of players in the current room. It requires being in a room, because
        // CurrentRoom is null outside one.
        GetComponent<TMP_Text>().text = PhotonNetwork.CurrentRoom.PlayerCount.ToString();
    }

}
