using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Photon.Pun;
using Photon.Realtime;

public class ShowMaxPlayersNum : MonoBehaviour
{

    public TMP_Text text;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        // CreateAndJoinRooms reads this slider for MaxPlayers, so the label matches what gets
        // created.
        text.text = "MAX PLAYERS:" + GetComponent<Slider>().value.ToString();
    }
}
