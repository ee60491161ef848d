/*
 * Keeps a group of character buttons exclusive across clients. A click sends EnableButtonRPC so
 * that every client disables the button at this id, and it re-enables the button this client held
 * before, which is found by its ismine flag. After 0.2 seconds the clicked button becomes this
 * client's own. Update copies the button's non-interactable state into enabledButton, and on Start
 * each client asks the master client to broadcast that state, so buttons that are already taken
 * show as disabled. On quit, the button this client owns is re-enabled for everyone.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using TMPro;
using Photon.Realtime;
using UnityEngine.SceneManagement;

public class CharacterChoiceButton : MonoBehaviour
{
    public Button [] buttons;
    public int id;
    public bool ismine;
    public bool enabledButton;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => EnableButton());
        GetComponent<PhotonView>().RPC("SyncSceneForEveryone", RpcTarget.All);
    }

    [PunRPC]
    public void SyncSceneForEveryone()
       {
           if(PhotonNetwork.IsMasterClient)
           {
               GetComponent<PhotonView>().RPC("Sync", RpcTarget.All, enabledButton);
           } 
       }

    // Update is called once per frame
    void Update()
    {
        // enabledButton true means the button is taken, that is, not interactable; it is the value
        // the master client broadcasts in Sync.
        enabledButton = !GetComponent<Button>().IsInteractable();
    }

    public void EnableButton()
    {
        GetComponent<PhotonView>().RPC("EnableButtonRPC", RpcTarget.All, id);
        foreach(var but in buttons)
        {
            if(but.GetComponent<CharacterChoiceButton>().ismine == true)
            {
                but.interactable = true;
                but.GetComponent<PhotonView>().RPC("RPCEnable", RpcTarget.All);
            }
        }
        // Ownership flags are reassigned 0.2 seconds later, after the loop above has used the old
        // flag to release the previous button.
        Invoke("delay", 0.2f);
    }
       
    [PunRPC]
    public void RPCEnable()
    {
        GetComponent<Button>().interactable = true; 
    }

    public void delay()
    {
        foreach(var but in buttons)
        {
            but.GetComponent<CharacterChoiceButton>().ismine = false;
        }
        ismine = true;
    }

    [PunRPC]
    public void EnableButtonRPC(int idRPC)
    {
        // An id outside buttons, such as -1, changes nothing.
        if(idRPC < 0 || idRPC >= buttons.Length)
        return;
        buttons[idRPC].interactable = false; 
    }

    [PunRPC]
    public void Sync(bool RPCenabled)
    {
        // Sync only ever disables a button; a false value leaves the local state as it is.
        if(RPCenabled == true)
        {
            GetComponent<Button>().interactable = false; 
        }
    }

    private void OnApplicationQuit()
    {
        if(ismine == true)
        {
            GetComponent<PhotonView>().RPC("RPCEnable", RpcTarget.All);
            // Sends the queued RPC at once, because the application is closing and the regular
            // send loop may not run again.
            PhotonNetwork.SendAllOutgoingCommands();
            Debug.Log("LeftRoom");
        }
    }
}
