using UnityEngine;

/// <summary>
/// Empty behaviour; attaching it adds no logic.
/// </summary>
public class HTML : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }
}
