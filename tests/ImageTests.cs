/*
 * Tests for loading pictures from URLs, each run against a local HTTP server that the test
 * disposes when it ends. ImageWithALine sets the room's URL field, sends a line through Host.Enter
 * and checks the texture that is shown and its size. TextureFromUrlOnTheOKey sets a loader's url
 * and presses the o key. The server answers requests in its own background loop, so each test owns
 * one server and its port while it runs.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class ImageTests
{
    // Serves an 8 x 4 PNG at /picture.png over HTTP from 127.0.0.1, on a port the system picks; other paths answer 404.
    sealed class PictureServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly string Url;

        public PictureServer()
        {
            // Binding to port 0 lets the system choose a free port; its number is read back from
            // LocalEndpoint, then the probe is stopped so the HttpListener can take that port. An
            // HttpListener prefix must end in "/", which Url does.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            // Serve runs on the thread pool, so the constructor returns as soon as the listener
            // has started.
            Task.Run(Serve);
        }

        async Task Serve()
        {
            var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAECAIAAAA8r+mnAAAAD0lEQVR42mNowAEYqCcBAGDrMAHLXjCPAAAAAElFTkSuQmCC");
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                if (context.Request.Url.AbsolutePath == "/picture.png")
                {
                    await context.Response.OutputStream.WriteAsync(png);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                // Closing the response sends it, whether the path matched or not.
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }

    /// <summary>
    /// The cast assumes the component sits on a UI object, whose transform is a RectTransform.
    /// </summary>
    static Vector2 Size(Component image) => ((RectTransform)image.transform).sizeDelta;

    [Fact]
    public void ImageWithALine()
    {
        using var server = new PictureServer();
        var gm = RoomTests.Room();
        var url = UnityEngine.Object.FindObjectOfType<ImageUpdater>().inputfield;
        url.text = server.Url + "picture.png";
        Host.Enter("Look");
        Assert.True(gm.ImageParent.activeSelf);
        var texture = gm.image.texture;
        Assert.Equal((8, 4), (texture.width, texture.height));
        // The 8 x 4 picture is shown at 400 x 200, which keeps its 2:1 ratio.
        Assert.Equal(new Vector2(400, 200), Size(gm.image));

        url.text = server.Url + "missing.png";
        Host.Enter("Again");
        // A URL that answers 404 leaves the earlier texture in place; Assert.Same checks that it
        // is the same object.
        Assert.Same(texture, gm.image.texture);

        // An empty URL hides the image parent.
        url.text = "";
        Host.Enter("Done");
        Assert.False(gm.ImageParent.activeSelf);
    }

    [Fact]
    public void TextureFromUrlOnTheOKey()
    {
        using var server = new PictureServer();
        Host.Start();
        Host.Enter("Court");
        var loader = UnityEngine.Object.FindObjectOfType<LoadTextureFromURL>();
        loader.url = server.Url + "picture.png";
        Input.Press("o");
        // The test relies on the download finishing within 0.04 s of engine time.
        Engine.Run(0.04f);
        Assert.Equal((8, 4), (loader.texture.texture.width, loader.texture.texture.height));
        // The loader shows the same picture at 200 x 100, half the room image's size and still
        // 2:1.
        Assert.Equal(new Vector2(200, 100), Size(loader.texture));
    }
}
