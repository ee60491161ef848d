/*
 * Fills a dropdown with six scene names, shows it only to the master client, and turns each
 * selection into a Setmusic RPC that runs on every client. Setmusic switches off all of musicList
 * and switches on the entry at the chosen index, so dropdown option order must match musicList
 * order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using TMPro;
using Photon.Realtime;
using UnityEngine.SceneManagement;

public class BackgroundChoice : MonoBehaviour
{
    public TMP_Dropdown dropdown;
    int integer_Value_we_Want;
    public GameObject[] musicList;

    void Start()
    {
        // Non-master clients still run the rest of Start, so their hidden dropdown gets the same
        // options.
        if(!PhotonNetwork.IsMasterClient)
        {
            dropdown.gameObject.SetActive(false);
        }

        dropdown.options.Clear();

        List<string> items = new List<string>();

        items.Add("Bar");    
        items.Add("GameStop");
        items.Add("Lobby");
        items.Add("GameHall");
        items.Add("Ruined Corridor");
        items.Add("Painting Room");

        foreach (var item in items)
        {
            dropdown.options.Add(new TMP_Dropdown.OptionData() { text = item});
        }


        dropdown.onValueChanged.AddListener(delegate {
                DropdownItemSelected(dropdown);
            });
    }

    void DropdownItemSelected(TMP_Dropdown dropdown)
    {
        // RpcTarget.All includes the sender, so the master client's own scene changes through the
        // same RPC.
        GetComponent<PhotonView>().RPC ("Setmusic", RpcTarget.All, dropdown.value);
        
    }

    // Update is called once per frame
    void Update()
    {
   
    }

    public void ButtonPress()
    {
    }

    [PunRPC]
    public void Setmusic(int num)
    {
        foreach(GameObject GO in musicList)
        {
            GO.SetActive(false);
        }
        // An index outside the array, for example 6 with six entries, switches nothing on, so
        // every entry stays off.
        if(num >= 0 && num < musicList.Length && musicList[num] != null)
        {
        musicList[num].SetActive(true);
        }
    }
}
