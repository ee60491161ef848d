using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Photon.Pun;

/// <summary>
/// Holds the image URL typed so far. DialogueUpdater and GameManager read InputForText when
/// sending.
/// </summary>
public class ImageUpdater : MonoBehaviour
{
    public string InputForText;
    public TMP_InputField inputfield;

    // Start is called before the first frame update
    void Start()
    {
   
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void updateInput()
    {
        InputForText = inputfield.text;
    }
}
