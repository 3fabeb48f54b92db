// Stand-in for the engine's web requests: each is done at SendWebRequest, and goes to GAME_SERVER when set (the engine cannot be had here).
using System.IO;
using System.Text;

namespace UnityEngine.Networking;

public class UnityWebRequest
{
    readonly WWWForm form;
    internal bool failed;

    public string url { get; set; }
    public DownloadHandler downloadHandler { get; set; }
    public bool isNetworkError { get; private set; }
    public bool isHttpError => failed && !isNetworkError;
    public string error { get; private set; }

    UnityWebRequest(string url, WWWForm form, DownloadHandler handler)
    {
        this.url = url;
        this.form = form;
        downloadHandler = handler;
    }

    public static UnityWebRequest Post(string uri, WWWForm formData) => new(uri, formData, new DownloadHandler());

    public static UnityWebRequest GetAssetBundle(string uri) => new(uri, null, new DownloadHandlerAssetBundle());

    public UnityWebRequestAsyncOperation SendWebRequest()
    {
        var (body, code, err) = Web.Send(url, form);
        failed = body == null || code >= 400;
        isNetworkError = body == null;
        error = err;
        downloadHandler.data = body ?? new byte[0];
        return new UnityWebRequestAsyncOperation { isDone = true };
    }

    // Releases the answer: the download is gone once the request is disposed.
    public void Dispose() => downloadHandler = null;
}

public class UnityWebRequestAsyncOperation : AsyncOperation { }

public class DownloadHandler
{
    public byte[] data { get; internal set; }
    public string text => data == null ? null : Encoding.UTF8.GetString(data);
}

public sealed class DownloadHandlerAssetBundle : DownloadHandler
{
    AssetBundle bundle;

    // The bundle's main object is a blank one, outside the scene, named after the bundle's file.
    public static AssetBundle GetContent(UnityWebRequest www)
    {
        var h = (DownloadHandlerAssetBundle)www.downloadHandler;
        if (www.failed) return null;
        var name = Path.GetFileNameWithoutExtension(new System.Uri(www.url).AbsolutePath);
        return h.bundle ??= new AssetBundle { name = name, mainAsset = new GameObject(name, false) };
    }
}
