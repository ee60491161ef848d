/*
 * On Return, while GameManager.canSend is set and the input field is not empty, sends the sprite
 * name stored by UpdateCharacterSprite to all clients through the server as an UpdateSprite RPC.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Photon.Pun;

public class CharacterSpritePicker : MonoBehaviour
{
    public Image CharacterSprite;
    public string TempSprite;
    public TMP_InputField inputfield;

    public GameManager gm;
    // Start is called before the first frame update
    void Start()
    {
   
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Return))
        {
            if(gm.canSend == true)
            {
                if(inputfield.text == "")
                return;
                SendRPC();
            }
        }
    }

    public void SendRPC()
    {
            gameObject.GetComponent<PhotonView>().RPC ("UpdateSprite", RpcTarget.AllViaServer, TempSprite);
    }

    public void UpdateCharacterSprite(string SpriteName)
    {
        // Stores the loaded sprite's own name, so a sprite must exist at that path under
        // Sprites/Chars.
        TempSprite =  Resources.Load<Sprite>("Sprites/Chars/" + SpriteName).name;
    }
}
