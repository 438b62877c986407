/*
 * Base of the tests: each test plays the game through the console host's scene builders and
 * commands, on a fresh engine, its own PlayerPrefs file and a fixed random seed, with the console
 * output captured. The engine is one static player, so tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    readonly string prefsFile = Path.GetTempFileName();
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string leaderboardUrl = Host.LeaderboardUrl;
    Leaderboard.LeaderboardServer leaderboard;

    protected GameTest()
    {
        File.Delete(prefsFile);
        Engine.Reset();
        PlayerPrefs.Open(prefsFile);
        UnityEngine.Random.InitState(7);
        Host.Setup();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
        if (leaderboard != null) leaderboard.Stop();
        Host.LeaderboardUrl = leaderboardUrl;
        File.Delete(prefsFile);
    }

    /// <summary>Starts the replacement leaderboard on a free loopback port and points the scenes at it.</summary>
    protected void StartLeaderboard()
    {
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        leaderboard = new Leaderboard.LeaderboardServer(port, Host.PrivateCode, Host.PublicCode);
        leaderboard.Start();
        Host.LeaderboardUrl = "http://localhost:" + port + "/";
    }

    /// <summary>Runs host commands, as a player's session would.</summary>
    protected void Do(params string[] commands)
    {
        foreach (string command in commands) Assert.True(Host.Execute(command), "the game quit at: " + command);
    }

    /// <summary>What the game printed so far.</summary>
    protected string Log { get { return output.ToString(); } }

    /// <summary>What the screen shows now.</summary>
    protected string Screen { get { return Host.Show(); } }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    /// <summary>The scene's object of that name, shown or hidden.</summary>
    protected static GameObject Obj(string name) { return Engine.Objects.First(o => o.name == name); }
}
