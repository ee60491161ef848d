using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SoundEffectList : MonoBehaviour
{
    public GameObject[] SoundLists;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Shows only the list at id. An id out of range throws after all lists are already hidden.
    /// </summary>
    public void SwitchSound(int id)
    {
        foreach(var game in SoundLists)
        {
            game.SetActive(false);
        }
        SoundLists[id].SetActive(true);
    }
}
