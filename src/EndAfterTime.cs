using UnityEngine;

/// <summary>
/// Hides its object Time seconds after Start. Re-enabling the object does not restart the timer.
/// </summary>
public class EndAfterTime : MonoBehaviour
{
    public float Time;
    // Start is called before the first frame update
    void Start()
    {
       Invoke("Deactivate", Time);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
