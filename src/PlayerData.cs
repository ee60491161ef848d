/*
 * Keeps the name entry only on the owning client's instance. On Return with a non-empty field, it
 * writes the text to the owner's Photon NickName and hides the ui object.
 */
using UnityEngine;
using Photon.Pun;
using TMPro;

public class PlayerData : MonoBehaviour
{
    public GameObject ui;
    void Start()
    {
        // Copies owned by other players deactivate themselves, so each client sees only its own
        // name field.
        if(!GetComponent<PhotonView>().IsMine)
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {   
        if(Input.GetKeyDown(KeyCode.Return))
        {
            if(GetComponentInChildren<TMP_Text>() == null)
            return;

            if(GetComponentInChildren<TMP_InputField>().text != "")
            {
                SetName();
            }
        }
    }

    public void SetName()
    {
        GetComponent<PhotonView>().Owner.NickName = GetComponentInChildren<TMP_InputField>().text;
        ui.gameObject.SetActive(false);
    }
}
