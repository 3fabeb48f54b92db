using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using GameServer;
using UnityEngine;

// A fresh run of the game per test: the server stand-in on a free port of 127.0.0.1 with GAME_SERVER
// pointing at it, the signed-in player from PLAYER_ID/PLAYER_NAME, its own prefs folder, and the
// game's statics back to a new start. The host is started by Start(), once the test has set the
// server's state or the prefs it needs.
public abstract class GameTest : IDisposable
{
    protected readonly Server server = new Server();
    protected readonly StringWriter output = new StringWriter();
    protected readonly string save = Directory.CreateTempSubdirectory("save").FullName;
    protected Host host;
    HttpListener failing;
    protected const string Id = "p1";

    protected GameTest()
    {
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
        Environment.SetEnvironmentVariable("PLAYER_ID", Id);
        Environment.SetEnvironmentVariable("PLAYER_NAME", "Player");
        foreach (var t in typeof(GoogleID).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly)
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            t.TypeInitializer?.Invoke(null, null);
        }
        Application.persistentDataPath = save;
    }

    public void Dispose()
    {
        EngineHost.Reset();
        EngineHost.Log = Console.WriteLine;
        server.Dispose();
        failing?.Close();
        Directory.Delete(save, true);
    }

    // A known player: an account on the server, as a login before this run made it.
    protected Account Account(string pseudo = "Racer")
    {
        server.State.Answer("/login.php", new System.Collections.Generic.Dictionary<string, string> { ["id_user"] = Id, ["pseudo"] = pseudo });
        return server.State.Accounts[Id];
    }

    protected void Start() => host = new Host(output, save);

    // GAME_SERVER pointed at a free port of 127.0.0.1 where nothing listens: every request fails to connect.
    protected string ServerUnreachable()
    {
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER", url);
        return url;
    }

    // GAME_SERVER pointed at a server that answers every request with HTTP 500 and a plain-text body.
    protected void ServerAnswersError()
    {
        var url = ServerUnreachable() + "/";
        failing = new HttpListener();
        failing.Prefixes.Add(url);
        failing.Start();
        Task.Run(() =>
        {
            for (HttpListenerContext c; (c = failing.GetContext()) != null;)
            {
                c.Request.InputStream.CopyTo(Stream.Null);
                c.Response.StatusCode = 500;
                c.Response.OutputStream.Write("Internal Server Error"u8);
                c.Response.Close();
            }
        });
    }

    // Runs typed commands as a player would, and gives what they printed.
    protected string Do(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var c in commands)
            host.Execute(c);
        return output.ToString()[from..];
    }

    protected bool Shown(string name) => host.Find(name)?.activeInHierarchy == true;
}
