// Stand-in for the engine's web helpers: forms, WWW downloads, asset bundles, textures and sprites (the engine cannot be had here).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine;

public class WWWForm
{
    internal readonly List<KeyValuePair<string, string>> fields = new();

    public void AddField(string fieldName, string value) => fields.Add(new(fieldName, value));
    public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
}

public class WWW
{
    byte[] bytes;

    /// <summary>
    /// Blocks until the whole response has arrived, so isDone is always true; Unity's WWW returns
    /// at once and downloads in the background.
    /// </summary>
    public WWW(string url)
    {
        (bytes, _, error) = Web.Send(url, null);
        bytes ??= new byte[0];
    }

    public bool isDone => true;
    public string error { get; }
    public void Dispose() => bytes = null;
    public Texture2D texture => Texture2D.From(bytes);
}

public class AssetBundle : Object
{
    public Object mainAsset { get; internal set; }
}

public class Texture2D : Object
{
    public int width { get; }
    public int height { get; }

    public Texture2D(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    // Size from the PNG header; data that is no PNG gives the engine's small 8x8 stand-in picture.
    internal static Texture2D From(byte[] png) =>
        png.Length >= 24 && png[1] == 'P' && png[2] == 'N' && png[3] == 'G'
            ? new(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)))
            : new(8, 8);
}

public class Sprite : Object
{
    public Texture2D texture { get; private set; }
    public Rect rect { get; private set; }
    public Vector2 pivot { get; private set; }

    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
        new() { texture = texture, rect = rect, pivot = pivot };
}

internal static class Web
{
    static readonly HttpClient client = new() { Timeout = TimeSpan.FromSeconds(30) };

    // A null body means the connection failed.
    internal static (byte[] body, long code, string error) Send(string url, WWWForm form)
    {
        var uri = new Uri(url);
        var server = Environment.GetEnvironmentVariable("GAME_SERVER");
        if (!string.IsNullOrEmpty(server))
        {
            var s = new Uri(server);
            uri = new UriBuilder(uri) { Scheme = s.Scheme, Host = s.Host, Port = s.Port }.Uri;
        }
        using var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, uri);
        if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
        try
        {
            using var response = client.Send(request);
            var body = new MemoryStream();
            response.Content.ReadAsStream().CopyTo(body);
            int code = (int)response.StatusCode;
            return (body.ToArray(), code, code >= 400 ? $"HTTP/1.1 {code} {response.ReasonPhrase}" : null);
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException)
        {
            return (null, 0, e.Message);
        }
    }
}
