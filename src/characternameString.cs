using UnityEngine;

/// <summary>
/// Holds a name string only and has no behaviour.
/// </summary>
public class characternameString : MonoBehaviour
{
    public string charactername;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}
