// Stand-in for the game server's HTTP side (the real server cannot be had here): 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer;

public sealed class Server : IDisposable
{
    readonly TcpListener listener;
    public ServerState State { get; } = new();
    public Action<string> Log;

    // Port 0 picks a free port: Port and Url are right once started.
    public Server(int port = 0) => listener = new TcpListener(IPAddress.Loopback, port);
    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;
    public string Url => "http://127.0.0.1:" + Port;

    public void Start()
    {
        listener.Start();
        Task.Run(async () =>
        {
            try { while (true) { var c = await listener.AcceptTcpClientAsync(); _ = Task.Run(() => Serve(c)); } }
            catch (Exception e) when (e is SocketException or ObjectDisposedException) { }
        });
    }

    public void Dispose() => listener.Stop();

    static string ReadLine(Stream s)
    {
        var b = new List<byte>();
        for (int c; (c = s.ReadByte()) >= 0 && c != '\n';) if (c != '\r') b.Add((byte)c);
        return Encoding.ASCII.GetString(b.ToArray());
    }

    static void ParseForm(string text, Dictionary<string, string> f)
    {
        foreach (var kv in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            var p = kv.Split('=', 2);
            f[Decode(p[0])] = p.Length > 1 ? Decode(p[1]) : "";
        }
    }

    static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

    static byte[] Resource(string name)
    {
        using var r = typeof(Server).Assembly.GetManifestResourceStream(name);
        var m = new MemoryStream();
        r.CopyTo(m);
        return m.ToArray();
    }

    void Serve(TcpClient client)
    {
        using (client)
        {
            var net = client.GetStream();
            var s = new BufferedStream(net);
            var start = ReadLine(s).Split(' ');
            if (start.Length < 2) return;
            int length = 0;
            for (string h; (h = ReadLine(s)) != "";)
            {
                var p = h.Split(':', 2);
                if (p[0].Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) length = int.Parse(p[1]);
                if (h.Contains("100-continue", StringComparison.OrdinalIgnoreCase)) net.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
            }
            var body = new byte[length];
            s.ReadExactly(body);
            var target = start[1].Split('?', 2);
            var path = Decode(Regex.Replace(target[0], "^[a-z]+://[^/]*", ""));
            var form = new Dictionary<string, string>();
            if (target.Length > 1) ParseForm(target[1], form);
            ParseForm(Encoding.UTF8.GetString(body), form);

            int code = 200;
            string type = "text/plain; charset=utf-8";
            byte[] answer;
            try
            {
                if (path == "/AllScene.unity3d") { answer = Resource("AllScene.unity3d"); type = "application/octet-stream"; }
                else if (Regex.IsMatch(path, "^/admin/directory/v1/users/[^/]+/photos/thumbnail$")) { answer = Resource("blank.png"); type = "image/png"; }
                else
                {
                    var text = State.Answer(path, form);
                    if (text == null) { code = 404; text = "not found"; }
                    answer = Encoding.UTF8.GetBytes(text);
                }
            }
            catch (Exception e) { code = 500; answer = Encoding.UTF8.GetBytes(e.Message); }
            Log?.Invoke($"{start[0]} {path} -> {code} {(type.StartsWith("text") ? Encoding.UTF8.GetString(answer) : answer.Length + " bytes")}");
            net.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {code} {(code == 200 ? "OK" : code == 404 ? "Not Found" : "Error")}\r\n" +
                $"Content-Type: {type}\r\nContent-Length: {answer.Length}\r\nConnection: close\r\n\r\n"));
            net.Write(answer);
        }
    }
}

public static class Program
{
    // Port from args[0], else GAME_SERVER_PORT, else 8085. Runs until the process is killed.
    public static void Main(string[] args)
    {
        var port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8085";
        var server = new Server(int.Parse(port)) { Log = Console.WriteLine };
        server.Start();
        Console.WriteLine("listening on " + server.Url);
        Thread.Sleep(Timeout.Infinite);
    }
}
