using UnityEngine;
using UnityEngine.UI;

public class CharacterSpriteButton : MonoBehaviour
{
    public Button [] buttons;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => EnableButton());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Radio-style selection: all sibling buttons are re-enabled, then this one is disabled to mark
    /// it chosen. This is local only.
    /// </summary>
    public void EnableButton()
    {
        foreach(var but in buttons)
        {
            but.interactable = true;
        }
        GetComponent<Button>().interactable = false;
    }
}
