/*
 * Covers the networked path: a GameServer started in process, hand-built packets fed straight into
 * ReceivePacketHandler, the stability of handler hashes, and a match that still runs when the
 * connect is refused. Packets are built with ProxyBase.Pack under the handler's hash from
 * ProxyCodeGenerator, so a test names only the handler method and its arguments. Each test that
 * sets the static GameScene.UseRemoteServer resets it, and the console, in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DotNetty.Buffers;
using UnityEngine;
using Xunit;

public class NetworkTests
{
    /// <summary>
    /// Polls for up to ten seconds of wall-clock time, running a simulated frame and sleeping 5 ms
    /// between checks so the network threads get time; the final assert fails the test on timeout.
    /// </summary>
    static void Until(Func<bool> done)
    {
        for (var end = DateTime.Now.AddSeconds(10); !done() && DateTime.Now < end;)
        {
            Simulation.Frame();
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    static void Receive(bool compress, string rpc, params object[] args)
    {
        // Packs the arguments under the named handler's hash, optionally compressed, feeds them in
        // with no channel context, then runs one frame before the test reads the results.
        int id = ProxyCodeGenerator.GetMethodHashCode(typeof(ReceivePacketHandler).GetMethod(rpc));
        ReceivePacketHandler.Receive_GamePacket(null, Unpooled.WrappedBuffer(ProxyBase.Pack(compress, id, args)));
        Simulation.Frame();
    }

    [Fact]
    public void OnlineMatchTakesItsPlayerStartBallsAndShotsFromTheServer()
    {
        World.Start();
        GameScene.UseRemoteServer = true;
        var console = Console.Out;
        var log = new StringWriter();
        // Synchronized because the server's threads write to the console alongside the game.
        Console.SetOut(TextWriter.Synchronized(log));
        var server = new GameServer();
        server.Start(9797, 1);
        try
        {
            World.Click("Start");
            Until(() => World.Find("CountDown3") != null);
            var me = World.Find("Player").GetComponent<Player>();
            // The server gives this client user id 1.
            Assert.Equal(1, me.UserID);
            Until(() => me.BallController.GameStarted);
            var ball = me.BallController.heldBall;
            Assert.NotNull(ball);
            // A 60-pixel upward drag and release; the log must then hold a MoveCommand line whose
            // fourth comma-separated field exceeds 1.5, showing the movement was sent.
            Input.SetMouse(true, new Vector3(640, 360, 0));
            Simulation.Frame();
            Input.SetMouse(true, new Vector3(640, 420, 0));
            Simulation.Run(0.5f);
            Input.SetMouse(false, new Vector3(640, 420, 0));
            Until(() => ball.shoot && me.BallController.heldBall != null);
            Assert.Contains(log.ToString().Split('\n'), l => l.Contains("MoveCommand(1, 1, ") && float.Parse(l.Split(", ")[3]) > 1.5f);
        }
        finally
        {
            server.Stop();
            Console.SetOut(console);
            GameScene.UseRemoteServer = false;
        }
    }

    [Fact]
    public void PacketsReachTheirHandlersDecodedPlainAndCompressed()
    {
        World.Start();
        GameScene.UseRemoteServer = true;
        try
        {
            World.Click("Start");
            // No server is started here: the enter, user-info and move packets are injected
            // directly, the last one compressed.
            Receive(false, "OnEnterRPC", 7, 41);
            Receive(false, "OnUserInfoRPC", 42, "Foe", 1, 0, 1f, 2f);
            Receive(true, "OnMoveRPC", new List<MoveData> { new MoveData { UserId = 42, X = 5, Y = 6, Dir = 90 } });
            Assert.Equal(7, Singleton<GlobalData>.Instance.RoomID);
            Assert.Equal(41, Singleton<GlobalData>.Instance.UserID);
            var foe = World.Find("AI").transform;
            // MoveData's Y sets the z coordinate while the height is kept; the yaw is compared to
            // one decimal place.
            Assert.Equal(new Vector3(5, foe.position.y, 6), foe.position);
            Assert.Equal(90, foe.eulerAngles.y, 1);
        }
        finally
        {
            GameScene.UseRemoteServer = false;
        }
    }

    // The drops of an online match end with it and never reach the start screen.
    [Fact]
    public void OnlineDropsStopWhenTheMatchEnds()
    {
        World.Start();
        GameScene.UseRemoteServer = true;
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(TextWriter.Synchronized(log));
        try
        {
            World.Click("Start");
            // The local user (41) and one foe come from packets, and the match is started by a
            // packet rather than a server.
            Receive(false, "OnEnterRPC", 7, 41);
            Receive(false, "OnUserInfoRPC", 41, "Me", 1, 0, 0f, 0f);
            Receive(false, "OnUserInfoRPC", 42, "Foe", 1, 0, 2f, 2f);
            Receive(false, "OnGameStartRPC");
            Simulation.Run(4f);
            var me = World.Find("Player").GetComponent<Player>();
            Assert.True(me.BallController.GameStarted);
            // Off the map, the player dies within the 1.5 s run, which ends the match and shows
            // Restart.
            me.transform.position = new Vector3(30, 0, 0);
            Simulation.Run(1.5f);
            World.Click("Restart");
            Assert.NotNull(World.Find("StartUI"));
            Simulation.Run(10f);
        }
        finally
        {
            Console.SetOut(console);
            GameScene.UseRemoteServer = false;
        }
        // Ten more seconds on the start screen must not log coDropMap.
        Assert.DoesNotContain("coDropMap", log.ToString());
    }

    [Fact]
    public void HandlerHashesAreFixedAcrossProcessesAndDistinct()
    {
        var handlers = typeof(ReceivePacketHandler).GetMethods().Where(m => m.IsDefined(typeof(CommandAttribute), false)).ToList();
        // Nine distinct values mean no two handlers share a hash; the two fixed numbers pin the
        // results, which .NET's per-process randomised string hashes would not give.
        Assert.Equal(9, handlers.Select(ProxyCodeGenerator.GetMethodHashCode).Distinct().Count());
        Assert.Equal(-659400081, ProxyCodeGenerator.GetMethodHashCode(handlers.Single(m => m.Name == "PingPongMessageRPC")));
        Assert.Equal(-1497226427, ProxyCodeGenerator.GetMethodHashCode(handlers.Single(m => m.Name == "OnMoveRPC")));
    }

    [Fact]
    public void RefusedConnectLeavesTheLocalMatchRunning()
    {
        World.Start();
        World.Click("Start");
        // The wall-clock pause comes before the skip so the refused connect has time to come back;
        // the countdown and start then run as in a local match.
        Thread.Sleep(300);
        World.Click("SkipLoading");
        Simulation.Run(1f);
        Assert.NotNull(World.Find("CountDown3"));
        Simulation.Run(3f);
        Assert.True(World.Find("Player").GetComponent<Player>().BallController.GameStarted);
    }
}
