// Stand-in for Unity's web requests (UnityEngine.Networking): a real HTTP GET of a texture, decoded with StbImageSharp.
using System;
using System.Net.Http;
using StbImageSharp;

namespace UnityEngine.Networking;

public class UnityWebRequest : IDisposable
{
    static readonly HttpClient client = new HttpClient();
    readonly string url;
    public Result result;
    public string error;
    public DownloadHandler downloadHandler;

    internal UnityWebRequest(string url, DownloadHandler downloadHandler) => (this.url, this.downloadHandler) = (url, downloadHandler);

    // Done at once; the coroutine that yields it goes on next frame.
    public UnityWebRequest SendWebRequest()
    {
        byte[] bytes;
        try
        {
            // This call blocks until the download ends, while Unity's request runs in the
            // background and hands back an operation to yield on.
            bytes = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
        }
        catch (Exception e)
        {
            return Fail(e is HttpRequestException { StatusCode: not null } ? Result.ProtocolError : Result.ConnectionError, e.Message);
        }
        try
        {
            // Only the decoded width and height reach the texture, which holds no pixels, while
            // Unity's texture download carries the image data.
            var image = ImageResult.FromMemory(bytes);
            ((DownloadHandlerTexture)downloadHandler).texture = new Texture2D(image.Width, image.Height);
            result = Result.Success;
            return this;
        }
        catch (Exception e)
        {
            return Fail(Result.DataProcessingError, e.Message);
        }
    }

    // The shared HttpClient holds the connection: nothing to release.
    public void Dispose()
    {
    }

    UnityWebRequest Fail(Result failure, string message)
    {
        (result, error) = (failure, message);
        return this;
    }

    public enum Result
    {
        InProgress,
        Success,
        ConnectionError,
        ProtocolError,
        DataProcessingError,
    }
}

public class DownloadHandler
{
}

public class DownloadHandlerTexture : DownloadHandler
{
    public Texture2D texture;
}

public static class UnityWebRequestTexture
{
    public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, new DownloadHandlerTexture());
}
