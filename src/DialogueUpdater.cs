/*
 * On Return, while GameManager.canSend is set and the field holds text, calls gm.Send and the
 * sound effect RPCs. It then sends the typed message and the ImageUpdater's current URL to every
 * client through the server, and clears the field 0.1 seconds later.
 */
using UnityEngine;
using TMPro;
using Photon.Pun;

public class DialogueUpdater : MonoBehaviour
{
    string writer;
    public TMP_Text dialogueText;
    public string InputForText;
    public TMP_InputField inputfield;
    public TMP_Text inputtext;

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

                gm.Send();

                GetComponent<SoundEffectController>().SendRPC();

                // The field text at the moment of the key press is sent directly; InputForText
                // from updateInput is not used for this.
                gameObject.GetComponent<PhotonView>().RPC ("UpdateMessage", RpcTarget.AllViaServer, inputfield.text);

                // The image URL is sent with every message, so an empty URL on the ImageUpdater
                // hides the image on all clients.
                gameObject.GetComponent<PhotonView>().RPC ("UpdateImageURL", RpcTarget.AllViaServer, FindObjectOfType<ImageUpdater>().InputForText);
                Invoke("delayTextReset", 0.1f);
            }
        }
    }

    public void delayTextReset()
    {
        inputfield.text = "";
    }

    /// <summary>
    /// Copies the field's current text into InputForText.
    /// </summary>
    public void updateInput()
    {
        InputForText = inputfield.text;
    }




    // typewriter effect.
    [SerializeField] private float delayBeforeStart = 0f;
    [SerializeField] private float timeBtwChars = 0.1f;
    [SerializeField] private string leadingChar = "";
    [SerializeField] private bool leadingCharBeforeDelay = false;

}
