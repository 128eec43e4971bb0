/*
 * Plays whole local matches through World and Simulation: start, skip loading and let the
 * countdown run, then move players by hand or with simulated mouse drags and read back players,
 * balls, camera, UI objects and saved data. The helpers find players by scanning the simulated
 * objects, run seeded matches, drop players off the map and poll the simulated clock. Tests that
 * redirect the console or subscribe to the shared EventAggregator undo this in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests
{
    /// <summary>
    /// Picks every simulated object with a Player component, in object order; Drop relies on that
    /// order to give each player its own spot.
    /// </summary>
    static Player[] Players() => Simulation.Objects.Select(o => o.GetComponent<Player>()).Where(p => p != null).ToArray();

    /// <summary>
    /// Single throws unless exactly one player is flagged MySelf.
    /// </summary>
    static Player Me() => Players().Single(p => p.BallController.MySelf);

    static Player[] Bots() => Players().Where(p => p is AIPlayer).ToArray();

    /// <summary>
    /// The countdown takes three one-second steps after SkipLoading, so 3.6 s leaves the match
    /// started with some margin; Random is seeded after World.Start so the bots' choices repeat
    /// across runs.
    /// </summary>
    static void Play(int rating = 0)
    {
        World.Start(rating: rating);
        UnityEngine.Random.InitState(7);
        World.Click("Start");
        World.Click("SkipLoading");
        Simulation.Run(3.6f);
    }

    // Off the map, apart from the others: the falls reach the DeadArea in the same frame.
    static void Drop(params Player[] fallers)
    {
        // Each faller's z is five times its index in Players(), e.g. index 2 lands at (30, 0, 10);
        // zeroing the velocity keeps earlier motion from carrying it elsewhere.
        foreach (var p in fallers)
        {
            p.transform.position = new Vector3(30, 0, 5 * Array.IndexOf(Players(), p));
            p.PlayerRigidBody.velocity = Vector3.zero;
        }
        Simulation.Run(1.5f);
        Assert.All(fallers, p => Assert.True(p.BallController.isDead));
    }

    /// <summary>
    /// The check runs before each simulated frame, so a true result on entry returns without
    /// advancing time; false means the window of simulated seconds closed first.
    /// </summary>
    static bool Within(float seconds, Func<bool> check)
    {
        for (float end = Time.time + seconds; Time.time < end; Simulation.Frame())
        {
            if (check())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Throws if the object is missing or has no Image or no sprite.
    /// </summary>
    static string Sprite(string name) => World.Find(name).GetComponent<Image>().sprite.name;

    // Job 8.
    [Fact]
    public void LocalMatchPlacesFivePlayersSkipsLoadingCountsDownThenDropsPanelsInTableOrder()
    {
        World.Start();
        World.Click("Start");
        // The loading image is up as soon as Start is clicked.
        Assert.True(World.Find("FullImage").GetComponent<Image>().enabled);
        Simulation.Run(0.6f);
        Assert.Equal(4, Bots().Length);
        Func<Vector3, string> xz = v => $"{v.x},{v.z}";
        // Only x and z are compared, as sorted strings, so height and spawn order do not matter.
        var spots = Singleton<SettingManager>.Instance.StartPositions.Select(s => xz(s.position)).OrderBy(s => s);
        Assert.Equal(spots, Players().Select(p => xz(p.transform.position)).OrderBy(s => s));
        World.Click("SkipLoading");
        // Each number shows for one second with the match not yet started, and CountDown0 follows
        // the third.
        foreach (var count in new[] { "CountDown3", "CountDown2", "CountDown1" })
        {
            Assert.NotNull(World.Find(count));
            Assert.False(Me().BallController.GameStarted);
            Simulation.Run(1f);
        }
        Assert.NotNull(World.Find("CountDown0"));
        Assert.All(Players(), p => Assert.True(p.BallController.GameStarted));
        float start = Time.time, at = 0;
        // runTo aims at times measured from the start of play, so overshoots inside Simulation.Run
        // do not add up across rows.
        Action<float> runTo = t => Simulation.Run(start + t - Time.time);
        foreach (var row in GroundPanaltyTable.TableData.Values)
        {
            var panel = World.Find(row.Prefab);
            // Each row's Time counts from the previous panel's DropMap, less the warning length:
            // with an example Time of 10 and alamTime of 3, the DropMap appears at 7 s, the
            // collider is off by 10.1 s, and the next row's Time counts from 7.
            at += row.Time - DropMap.alamTime;
            runTo(at - 0.1f);
            Assert.Null(panel.GetComponent<DropMap>());
            runTo(at + 0.1f);
            Assert.True(panel.GetComponent<DropMap>() && panel.GetComponent<BoxCollider>().enabled);
            runTo(at + DropMap.alamTime + 0.1f);
            // The row's prefab name is the failure message.
            Assert.False(panel.GetComponent<BoxCollider>().enabled, row.Prefab);
        }
        // Also pins the order of the table's rows.
        Assert.Equal(new[] { "Ground_01", "Ground_02", "Ground_03", "Ground_04" }, GroundPanaltyTable.TableData.Values.Select(r => r.Prefab));
    }

    // Job 9. Start spots lie beyond shot range, so a bot's shot means it chased.
    [Fact]
    public void DragSteersAndGrowsTheBallReleaseShootsAHitPushesBotsShoot()
    {
        Play();
        // Waits up to ten simulated seconds for any ball flagged shoot.
        Assert.True(Within(10f, () => Simulation.Objects.Select(o => o.GetComponent<SnowBall>()).Any(b => b != null && b.shoot)));
        var me = Me();
        var ball = me.BallController.heldBall;
        var from = me.transform.position;
        // A press, then a 100-pixel upward drag held for half a second; the player must move more
        // than 1.5 units along +z and the held ball must grow past Power_lv_1.
        Input.SetMouse(true, new Vector3(640, 360));
        Simulation.Frame();
        Input.SetMouse(true, new Vector3(640, 460));
        Simulation.Run(0.5f);
        Assert.True(me.transform.position.z > from.z + 1.5f);
        Assert.True(ball.Size > me.BallController.CharData.Power_lv_1);
        // Releasing shoots: the ball is flagged and the player's hand is empty after a single
        // frame.
        Input.SetMouse(false, new Vector3(640, 460));
        Simulation.Frame();
        Assert.True(ball.shoot && me.BallController.heldBall == null);
        var bot = Bots()[0];
        // The bot sits just ahead of and below the flying ball, facing the shooter's way; 0.05 s
        // later the ball reads as destroyed and the bot moves along +z.
        bot.transform.position = ball.transform.position + new Vector3(0, -0.5f, 0.7f);
        bot.transform.rotation = me.transform.rotation;
        Simulation.Run(0.05f);
        Assert.False(ball);
        Assert.True(bot.PlayerRigidBody.velocity.z > 0f);
        // About 0.05 s since the shot has already passed, so ShotCoolTime - 0.1 more stays short
        // of the cooldown; the next 0.2 s must bring a new ball.
        Simulation.Run(me.BallController.CharData.ShotCoolTime - 0.1f);
        Assert.Null(me.BallController.heldBall);
        Assert.True(Within(0.2f, () => me.BallController.heldBall != null));
    }

    // Job 11.
    [Fact]
    public void AfterThePlayersDeathExitAndNextPlayerShowAndNextPlayerFollowsAnotherLivingPlayer()
    {
        Play();
        // The exit button shows only once the local player has died.
        Assert.Null(World.Find("Restart"));
        var me = Me();
        Drop(me);
        Assert.NotNull(World.Find("Restart"));
        Assert.NotNull(World.Find("NextPlayer"));
        var cam = Singleton<CameraController>.Instance;
        // The camera leaves the dead player for a living one, and NextPlayer must switch to a
        // different living one.
        var first = cam.CachedTarget;
        Assert.True(first != me.transform && !first.GetComponent<Player>().BallController.isDead);
        World.Click("NextPlayer");
        Assert.True(cam.CachedTarget != first && !cam.CachedTarget.GetComponent<Player>().BallController.isDead);
    }

    // Job 12.
    [Fact]
    public void LastOneLeftGetsTheWinnerImagePodiumAnimationAndCameraPath()
    {
        Play();
        // All four bots fall in one call, leaving the local player as the last one standing.
        Drop(Bots());
        var me = Me();
        Assert.NotNull(World.Find("WinnerImage"));
        // The winner must be moved to this fixed spot, within 0.01 units.
        Assert.True(Vector3.Distance(new Vector3(-4.46f, 0, -2.32f), me.transform.position) < 0.01f);
        Assert.True(me.BallController.Root.GetComponent<Animator>().GetBool("jump1"));
        var path = Singleton<SettingManager>.Instance.WinnerPath;
        Assert.True(path.gameObject.activeSelf);
        Assert.Same(me.transform, path.target);
    }

    // The last two falling together leave no winner: the exit still shows, nothing throws.
    [Fact]
    public void WhenTheLastTwoFallTogetherTheMatchEndsWithoutAWinner()
    {
        // Console output is captured over both runs so the final assertion can look for
        // "Exception" in anything printed.
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            // Both orders are played: the local player dies first and two bots finish together, or
            // the local player falls last together with a bot.
            foreach (var meFirst in new[] { false, true })
            {
                Play();
                var bots = Bots();
                Drop(meFirst ? Me() : bots[2]);
                Drop(bots[0]);
                Drop(bots[1]);
                Drop(meFirst ? bots[2] : Me(), bots[3]);
                Assert.NotNull(World.Find("Restart"));
                Assert.Null(World.Find("WinnerImage"));
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.DoesNotContain("Exception", log.ToString());
    }

    // Job 13.
    [Fact]
    public void ExitGivesTheAdGemThenTheStartScreenShowsRankAndRatingReportsAndSaves()
    {
        // A rating of 900005 and a first death give rank 4, which must cost 10 points and show
        // Rank_Icon_05.
        Play(rating: 900005);
        Drop(Me());
        World.Click("Restart");
        Assert.NotNull(World.Find("StartUI"));
        Assert.Null(World.Find("GameUI"));
        Assert.Equal(1, World.Data.Gem);
        Assert.Equal("Rank_Icon_05", Sprite("Rank"));
        Assert.Equal("-10", World.Text("GainRating"));
        Assert.Equal("899995", World.Text("TotalRating"));
        // The new rating must also be written to the prefs file on disk.
        Assert.Contains("899995", File.ReadAllText(World.PrefsFile));
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            // The leaderboard click prints the rating, so the console is captured around it.
            World.Click("LeaderBoard");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains(": 899995", output.ToString());
    }

    // Ranks follow the order of death, a second DeadArea contact counts nothing, rating stops at 0.
    [Fact]
    public void DeathsRankInOrderOnceEachAndTheRatingNeverDropsBelowZero()
    {
        Play(rating: 3);
        var ranks = new List<int>();
        Action<UserRankEvent> onRank = e => ranks.Add(e.Rank);
        // EventAggregator.Instance is shared, so the handler is removed in finally even when a
        // drop fails.
        EventAggregator.Instance.Subscribe(onRank);
        var bots = Bots();
        try
        {
            Drop(bots[0]);
            // The dead bot is put back off the map, lower down, to touch the DeadArea again; no
            // rank may follow.
            bots[0].transform.position = new Vector3(30, -5, 0);
            Simulation.Run(0.5f);
            Drop(Me());
            Drop(bots[1]);
            Drop(bots[2]);
        }
        finally
        {
            EventAggregator.Instance.Unsubscribe(onRank);
        }
        // The four deaths give 4, 3, 2 and 1; the closing 0 comes with bots[3], which is still
        // alive.
        Assert.Equal(new[] { 4, 3, 2, 1, 0 }, ranks);
        Assert.False(bots[3].BallController.isDead);
        World.Click("Restart");
        Assert.Equal("Rank_Icon_04", Sprite("Rank"));
        Assert.Equal("-5", World.Text("GainRating"));
        // Rank 3 costs 5 points here, and 3 - 5 = -2 is held at 0.
        Assert.Equal(0, World.Data.Rating);
    }

    // The held ball grows less as it gets bigger, stops at Power_lv_2 and never hits its own holder.
    [Fact]
    public void BallGrowthSlowsStopsAtTheCapAndNeverHitsItsHolder()
    {
        World.Start();
        World.Click("Start");
        // No SkipLoading: 0.6 s is enough for the player to hold a ball while the match has not
        // started.
        Simulation.Run(0.6f);
        var me = Me().BallController;
        var ball = me.heldBall;
        var c = me.CharData;
        Assert.Equal(c.Power_lv_1, ball.Size);
        // One call with 1 adds 0.035 / (size + 0.1); e.g. from 0.5 that is 0.035 / 0.6 ≈ 0.058, so
        // a bigger ball grows less.
        ball.UpdateSize(1f);
        Assert.Equal(c.Power_lv_1 + 0.035f / (c.Power_lv_1 + 0.1f), ball.Size, 4);
        // A very large step stops at Power_lv_2, and the ball's scale follows its size.
        ball.UpdateSize(100f);
        Assert.Equal(c.Power_lv_2, ball.Size);
        Assert.Equal(c.Power_lv_2, ball.transform.localScale.x);
        // Half a second with the ball at its holder must leave it held, alive, and the holder not
        // pushed.
        Simulation.Run(0.5f);
        Assert.Same(ball, me.heldBall);
        Assert.True(ball);
        Assert.Equal(Vector3.zero, Me().PlayerRigidBody.velocity);
    }
}
