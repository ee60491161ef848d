/*
 * Runs a timed sequence. Enable turns on the music object and blocks sending through
 * GameManager.canSend. After 32 seconds, Delay restores sending, sets a fixed dialogue line, name
 * and sprite, and turns the music off. All of this runs only on the local client.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PokerFace : MonoBehaviour
{
    public TMP_Text dialogue;
    public TMP_Text nametext;
    public Image charsprite;
    public GameObject music;
    // Start is called before the first frame update
    void Start()
    {
   
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Enable()
    {
        music.SetActive(true);
        GetComponent<GameManager>().canSend = false;
        Invoke("Delay", 32f);
    }

    public void Delay()
    {
        GetComponent<GameManager>().canSend = true;
        dialogue.text = "pa pa poker face";
        nametext.text = "sou";
        charsprite.sprite = Resources.Load<Sprite>("Sprites/Chars/Shin Hat 2");
        music.SetActive(false);
    }
}
