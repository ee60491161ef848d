using UnityEngine;
using UnityEngine.UI;


public class ScrollAuto : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
 
    }

    // Update is called once per frame
    void Update()
    {
        // Setting this velocity every frame keeps the view pinned toward the bottom.
        GetComponent<ScrollRect>().velocity = new Vector2(0, 1000);
    }
}
