using UnityEngine;

public class ScreenShake : MonoBehaviour
{
    public Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each enable pulses the animator flag for 0.1 s, so re-enabling the object shakes again.
    /// </summary>
    void OnEnable()
    {
        anim.SetBool("PlayScreenshake", true);
        Invoke("OnDisablee", 0.1f);
    }

    public void OnDisablee()
    {
        anim.SetBool("PlayScreenshake", false);
    }
}
