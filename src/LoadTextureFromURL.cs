/*
 * Loads the image at url into a RawImage and fits it to its parent, either when the O key is
 * pressed or when delayTexture is called; a failed request only logs its error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class LoadTextureFromURL : MonoBehaviour
{   
    public string url;
    public RawImage texture;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("o"))
        {
            StartCoroutine(GetTexture());
        }
    }
    public void delayTexture()
    {
        StartCoroutine(GetTexture());
    }

    IEnumerator GetTexture()
    {
        using UnityWebRequest www = UnityWebRequestTexture.GetTexture(url);
        // Yields until the request finishes; the using declaration disposes of the request when
        // the coroutine ends.
        yield return www.SendWebRequest();

        if(www.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(www.error);
        }
        else 
        {
            texture.texture = ((DownloadHandlerTexture)www.downloadHandler).texture;
            texture.SizeToParent(); 
        }
    }
}
