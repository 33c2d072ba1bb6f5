using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The app as the example starts it: the game server stand-in on a free loopback port, the
// persistent data folder in a temporary directory, the start scene, frames stepped until a condition.
public sealed class Harness : IDisposable
{
    public GameServer.Server Server;
    public readonly string Dir, StateFile;
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly int port;

    public Harness(string settings = "isFirstPlay=1\n", bool server = true, bool forceUpdate = false, bool newVersion = false)
    {
        Dir = Path.Combine(Path.GetTempPath(), "pis-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Dir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Dir);
        StateFile = Path.Combine(Dir, GameServer.Server.StateFile);
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        File.WriteAllText(Path.Combine(Dir, "StartConfig.txt"), "LoginIp=http://127.0.0.1:" + port + "/lookup\n" + settings);
        if (server) Server = GameServer.Server.Start(port, Player.ResourcesRoot, StateFile, forceUpdate, newVersion);
        Console.SetOut(log);
        App.Start();
    }

    // A second start of the app on the same device; the server quits and starts again with it, as the example's does.
    public void Restart()
    {
        if (Server != null)
        {
            Server.Stop();
            Server = GameServer.Server.Start(port, Player.ResourcesRoot, StateFile);
        }
        App.Start();
    }

    public string Log { get { return log.ToString(); } }
    public bool Until(Func<bool> condition, float seconds = 10) { return Player.RunUntil(condition, seconds); }
    public bool Shown(string window) { return GameObject.Find(window) != null; }
    public string Screen() { return App.Screen(); }
    public void Do(params string[] commands) { foreach (string c in commands) App.Command(c); }
    // Width and height from a PNG file's header.
    public static (int, int) PngSize(string file) { byte[] b = File.ReadAllBytes(file); return (BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(20))); }

    public void Dispose()
    {
        Player.Reset();
        Console.SetOut(console);
        if (Server != null) Server.Stop();
        try { Directory.Delete(Dir, true); } catch (IOException) { }
        string errors = string.Join("\n", Log.Split('\n').Where(x => x.StartsWith("Error: System.")));
        Assert.True(errors == "", errors);
    }
}
