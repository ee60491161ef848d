/*
 * Drives the shared dialogue scene. RPCs deliver a message, a speaker sprite, an effect index and
 * an image URL, and each client renders them locally. UpdateMessage stores the text in writer,
 * adds a history entry and starts TypeWriterTMP, which reveals the text one character at a time
 * with a blip and keeps canSend false. When typing ends it broadcasts RPCDoneTyping, which clears
 * writer and reopens canSend 0.1 seconds later. On Start each client asks the master client to
 * push its current dialogue, sprite, name and image, so a client that joins late catches up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Photon.Pun;
using UnityEngine.Networking;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public GameObject instanciatehistory;
    public GameObject mostrecentHistory;
    public Transform historyParent;
    public RawImage image;
    public GameObject ImageParent;
    public GameObject Lock;
    public AudioClip blip;
    public GameObject[] Effects;
    public TMP_Text dialogueText;
    public Image CharacterSprite;

    private Sprite TempSprite;
    /// <summary>
    /// A non-empty writer means a message is being typed; it blocks new messages and incoming
    /// dialogue syncs.
    /// </summary>
    public string writer;
    public GameObject[] EffectsToStop;
    public TMP_Text nameText;
    // Start is called before the first frame update

    void Start()
    {
            GetComponent<PhotonView>().RPC("SyncSceneForEveryone", RpcTarget.All);
    }

    [PunRPC]
    public void SyncSceneForEveryone()
        {
           if(PhotonNetwork.IsMasterClient)
           {
               Debug.Log(writer); 
               // While a message is typing, the master sends the full text in writer rather than
               // the partly revealed dialogueText, for example "Hello" when only "He" is on
               // screen.
               GetComponent<PhotonView>().RPC("SyncDialogueForEveryoneMasterClient", RpcTarget.All, writer != "" ? writer : dialogueText.text);
               GetComponent<PhotonView>().RPC("SyncSpriteForEveryoneMasterClient", RpcTarget.All, CharacterSprite.sprite.name);
               GetComponent<PhotonView>().RPC("SyncNameForEveryoneMasterClient", RpcTarget.All, nameText.text);
               GetComponent<PhotonView>().RPC("SyncImageForEveryoneMasterClient", RpcTarget.All, FindObjectOfType<ImageUpdater>().InputForText);
           } 
        }

    [PunRPC]
    public void SyncDialogueForEveryoneMasterClient(string dialogue)
           {
                // A client that is typing ignores the synced dialogue, so the snapshot cannot
                // overwrite its running typewriter.
                if(writer != "")
                return;
                dialogueText.text = dialogue;
           }

    [PunRPC]
    public void SyncNameForEveryoneMasterClient(string name)
           {
                nameText.text = name;
           }

    [PunRPC]
    public void SyncSpriteForEveryoneMasterClient(string spriteName)
        {
            CharacterSprite.sprite = Resources.Load<Sprite>("Sprites/Chars/" + spriteName);
        }

    [PunRPC]
    public void SyncImageForEveryoneMasterClient(string url)
    {
        StartCoroutine(GetTexture(url));
    }

    /// <summary>
    /// Downloads the image at url. On success it places the image into the RawImage and fits it to
    /// the parent; on failure it only logs the error, and the previous texture stays.
    /// </summary>
    IEnumerator GetTexture(string url)
    {
        using UnityWebRequest www = UnityWebRequestTexture.GetTexture(url);
        yield return www.SendWebRequest();

        if(www.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(www.error);
        }
        else 
        {
            image.texture = ((DownloadHandlerTexture)www.downloadHandler).texture;
            image.SizeToParent(); 
        }
    }

    /// <summary>
    /// canSend is false while a message types, and PokerFace also sets it. DialogueUpdater and
    /// CharacterSpritePicker check it before sending.
    /// </summary>
    public bool canSend = true;

    [PunRPC]
    public void RPCDoneTyping()
    {
        // Each client that typed broadcasts this RPC, so it can arrive more than once; repeated
        // calls only reset the same two fields.
        Invoke("RPCDoneTypingDelay", 0.1f);
    }

    public void RPCDoneTypingDelay()
    {
        writer = "";
        canSend = true;
    }

    [PunRPC]
    public void UpdateEffect(int effectnum)
    {
        // Running effects are switched off first, so an out-of-range index such as -1 simply stops
        // them all.
        foreach(var game in EffectsToStop)
        {
            game.SetActive(false);
        }
        Debug.Log("Working");
        if(effectnum < 0 || effectnum >= Effects.Length)
        return;
        Effects[effectnum].SetActive(true);
    }

    [PunRPC]
    public void UpdateImageURL(string url)
    {
        // An empty URL hides the image panel, but the download below is still started with it.
        if(url == "")
        {
            ImageParent.gameObject.SetActive(false);
        }
        else
        {
            ImageParent.gameObject.SetActive(true);
        }
        
        StartCoroutine(GetTexture(url));
    }

    [PunRPC]
    public void UpdateMessage(string inputfield)
    {
        // A message that arrives while another is typing is dropped on that client: it is not
        // shown and not added to history.
        if(canSend == false)
        return;

        if(writer != "")
        return;

        writer = inputfield;
        dialogueText.text = "";
        // writer must be set before this, because the coroutine iterates over it.
        StartCoroutine("TypeWriterTMP");
        mostrecentHistory = Instantiate(instanciatehistory, historyParent);
        mostrecentHistory.GetComponent<TMP_Text>().text = nameText.text + ": " + inputfield;

        Canvas.ForceUpdateCanvases();

        // Forces the canvases and the history layout to recompute now, so the new entry is sized
        // and placed in this frame.
        GetComponentInParent<Canvas>().GetComponentInChildren<VerticalLayoutGroup>().CalculateLayoutInputVertical();

        LayoutRebuilder.ForceRebuildLayoutImmediate(historyParent.GetComponent<RectTransform>());
    }

    [PunRPC]
    public void UpdateSprite(string spriteID)
    {
        // Sprite changes are ignored while a message is typing.
        if(canSend == false)
        return;
        
        CharacterSprite.sprite = Resources.Load<Sprite>("Sprites/Chars/" + spriteID);
    }

    /// <summary>
    /// Has no body; DialogueUpdater calls it directly before it sends a message.
    /// </summary>
    [PunRPC]

    public void Send()
    {
    }



    /// <summary>
    /// delayBeforeStart is the pause before the first character. timeBtwChars is the time per
    /// character, so 20 characters at 0.1 take about 2 seconds. leadingChar trails the text as a
    /// cursor, and leadingCharBeforeDelay shows it during the pause.
    /// </summary>
    [SerializeField] private float delayBeforeStart = 0f;
    [SerializeField] private float timeBtwChars = 0.1f;
    [SerializeField] private string leadingChar = "";
    [SerializeField] private bool leadingCharBeforeDelay = false;

    IEnumerator TypeWriterTMP()
    {
        canSend = false;
        dialogueText.text = leadingCharBeforeDelay ? leadingChar : "";

        yield return new WaitForSeconds(delayBeforeStart);

        dialogueText.text = "";
        foreach(char c in writer)
        {
            if(dialogueText.text.Length > 0)
            {
                // Strips the trailing leadingChar before adding the next character, then appends
                // it again, so with "_" the text "He_" becomes "Hel_". The first pass skips this
                // step because the text is empty.
                dialogueText.text = dialogueText.text.Substring(0, dialogueText.text.Length - leadingChar.Length);
            }
            dialogueText.text += c;
            canSend = false;
            dialogueText.text += leadingChar;
            GetComponent<AudioSource>().PlayOneShot(blip, 1);
            yield return new WaitForSeconds(timeBtwChars);
        }
        // Removes the final cursor, so only the message remains.
        if(leadingChar != "")
        {
            dialogueText.text = dialogueText.text.Substring(0, dialogueText.text.Length - leadingChar.Length);
        }
        // Each client ends its own run and announces completion to everyone.
        GetComponent<PhotonView>().RPC("RPCDoneTyping", RpcTarget.All);
    }
}
