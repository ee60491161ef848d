using UnityEngine;
using Photon.Pun;
using TMPro;

public class SetName : MonoBehaviour
{
    public TMP_Text nameText; 
    // Start is called before the first frame update
    void Start()
    {
        // Each client spawns its own networked object. The prefab name must exist in a Resources
        // folder.
        PhotonNetwork.Instantiate("PlayerNickname", new Vector3(0, 0, 0), Quaternion.identity); // Instantiates a game object so that we get a photon view for each player.
    }

    // Update is called once per frame
    void Update()
    {
    }

    [PunRPC]
    public void RPCSetName(string name)
    {
        nameText.text = name;   
    }
}
