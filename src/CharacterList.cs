using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Photon.Pun;
using Photon.Realtime;

public class CharacterList : MonoBehaviour
{
    public GameObject[] CharacterLists;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    /// <summary>
    /// Shows only the list at id and, a moment later, clicks its first button so a selection is
    /// made. id must be within CharacterLists.
    /// </summary>
    public void SwitchChar(int id)
    {
        foreach(var game in CharacterLists)
        {
            game.SetActive(false);
        }
            CharacterLists[id].SetActive(true);
        Invoke("delay", 0.01f);
    }

    [PunRPC]
    public void RPCSwitchChar(int id)
    {

    }
    public void delay()
    {
            GetComponentInChildren<Button>().onClick?.Invoke();
    }
}
