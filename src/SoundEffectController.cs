/*
 * SetEffect stores the effect index. SendRPC, which DialogueUpdater calls when a message is sent,
 * broadcasts UpdateEffect with that index and the RPCSetName RPC with the local nickname. After
 * 0.1 seconds it resets the selection to index 5 and re-enables every effect button except that
 * one.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Photon.Pun;

public class SoundEffectController : MonoBehaviour
{
    public GameObject[] SoundLists;
    public int currentEffect;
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
            if(inputfield.text == "")
            return;

            if(gm.canSend == true)
            {
            }
        }
    }

    public void SetEffect(int effectNum)
    {
        currentEffect = effectNum;
    }

    public void SendRPC()
    {
        gameObject.GetComponent<PhotonView>().RPC ("UpdateEffect", RpcTarget.AllViaServer, currentEffect);
        // FindObjectOfType skips inactive objects, and PlayerData deactivates copies this client
        // does not own, so this finds the local player's nickname.
        gameObject.GetComponent<PhotonView>().RPC("RPCSetName", RpcTarget.AllViaServer, FindObjectOfType<PlayerData>().gameObject.GetComponent<PhotonView>().Owner.NickName);
        Invoke("Delay", 0.1f);
    }

    public void Delay()
    {
        currentEffect = 5;

        foreach(var game in SoundLists)
        {
            game.GetComponent<Button>().interactable = true;
        }

        SoundLists[5].GetComponent<Button>().interactable = false;
    }
}
