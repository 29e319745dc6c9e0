/*
 * Starts a score server in this process once, then drives the game through script lines passed to
 * Program.Run. The tests check the scene change, the kept name and when scores are posted.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The start menu and the scores against the score server stand-in, started here on a free port of this machine.
public class OnlineTests
{
    /// <summary>
    /// The static initializer runs once, so every test shares the same server and its score table.
    /// </summary>
    static readonly string server = StartServer();

    static string StartServer()
    {
        // Port 0 lets the system pick a free port; the probe is stopped so the server can bind it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string port = ((IPEndPoint)probe.LocalEndpoint).Port.ToString();
        probe.Stop();
        // A background thread lets the test process exit while Main keeps running.
        new Thread(() => ScoreServer.Program.Main(new[] { port })) { IsBackground = true }.Start();
        string url = "http://127.0.0.1:" + port;
        // Polls up to 50 times, 100 ms apart (about 5 seconds), until /getscore answers; the URL
        // is returned even if it never does.
        for (int i = 0; i < 50 && new WWW(url + "/getscore", new WWWForm()).text == ""; i++)
        {
            Thread.Sleep(100);
        }
        return url;
    }

    static void Play(string url, string name)
    {
        Program.server = url;
        Program.Boot();
        Do("type CodeText " + name, "tap StartMenu PlayBtn", "wait 0.1");
    }

    static void Do(params string[] lines) => Array.ForEach(lines, Program.Run);

    [Fact]
    public void PlayKeepsTheTypedNameSendsItToTheRefusedCheckAndGoesToPlanet1()
    {
        Play(server, "Bob");
        Assert.Equal("planet1", SceneManager.loaded);
        Assert.Equal("Bob", GameObject.Find("DontDestroyNickName").GetComponent<UserLoginDontDestroy>().username);
        Assert.True(ScoreServer.Program.scores.ContainsKey("Bob"));
        Assert.Equal(0, PlayerData.XChest);
    }

    [Fact]
    public void AHigherProgressIsPostedAtACheckpointOrDeathTheOldBestComesBackAndSlackGetsIt()
    {
        Play(server, "Cy");
        Assert.Equal(0, GetUserOldScore.DataScores);
        Do("touch Player progresspoint", "tap Restart Slack");
        Assert.Equal("50", ScoreServer.Program.scores["Cy"]);
        Assert.Contains("Cy 50", ScoreServer.Program.slack);

        // 80 beats the 50 reached, so the checkpoint must leave it.
        ScoreServer.Program.scores["Cy"] = "80";
        Do("tap Restart RestartJust planet1", "wait 0.1");
        Assert.Equal(80, GetUserOldScore.DataScores);
        Do("touch Player progresspoint");
        Assert.Equal("80", ScoreServer.Program.scores["Cy"]);

        // 10 is below 50, so dying posts 50.
        ScoreServer.Program.scores["Cy"] = "10";
        Do("tap Restart RestartJust planet1", "wait 0.1");
        CharacterCombat.health = 0;
        Do("wait 0.1");
        Assert.Equal("50", ScoreServer.Program.scores["Cy"]);
    }

    [Fact]
    public void WithTheServerStoppedTheMenuGoesOnAndTheOldBestStaysAsItWas()
    {
        // Preset so an unchanged 7 shows the failed fetch wrote nothing.
        GetUserOldScore.DataScores = 7;
        Play("http://127.0.0.1:9", "Dee");
        Assert.Equal("planet1", SceneManager.loaded);
        Assert.Equal(7, GetUserOldScore.DataScores);
    }
}
