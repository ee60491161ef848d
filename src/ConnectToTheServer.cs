using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ConnectToTheServer : MonoBehaviourPunCallbacks
{
    void Start()
    {
        PhotonNetwork.ConnectUsingSettings(); // Connects to the master server given with applied settings.
    }
    /// <summary>
    /// Connection chain: master server, then the lobby, then the Lobby scene is loaded.
    /// </summary>
    public override void OnConnectedToMaster()
    {
        PhotonNetwork.JoinLobby();
    }

    public override void OnJoinedLobby()
    {
           SceneManager.LoadScene("Lobby"); // Loads the scene.
    }
}
