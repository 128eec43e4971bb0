/*
 * Checks the state machine's call order, the event aggregator's weak and kept subscriptions, and
 * UtilFunc.IntersectRect. Step writes each callback into the shared log so the order can be
 * compared as text. Listener writes into a static list because a dropped listener's handler still
 * runs while the aggregator holds it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class SceneRuleTests
{
    class Step : FSMState<List<string>>
    {
        readonly string name;

        public Step(string name)
        {
            this.name = name;
        }

        public override void Enter(List<string> log) => log.Add(name + " enter");

        public override void Execute(List<string> log) => log.Add(name + " execute");

        public override void Exit(List<string> log) => log.Add(name + " exit");
    }

    class Listener
    {
        public static List<string> Calls = new List<string>();
        public string Name;

        public void On(UserRankEvent e) => Calls.Add(Name);
    }

    [Fact]
    public void StateChangeExitsTheOldStateBeforeEnteringTheNew()
    {
        var log = new List<string>();
        var fsm = new FiniteStateMachine<List<string>>();
        var next = new Step("b");
        fsm.Configure(log, new Step("a"));
        fsm.Update();
        fsm.ChangeState(next);
        fsm.Update();
        Assert.Equal(new[] { "a enter", "a execute", "a exit", "b enter", "b execute" }, log);
        Assert.Same(next, fsm.GetCurState());
    }

    /// <summary>
    /// NoInlining keeps the Listener inside this frame, so after return nothing on the test's stack
    /// roots it and GC.Collect can reclaim a weakly held one.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static void SubscribeAndDrop(EventAggregator events, string name, bool keepAlive)
    {
        events.Subscribe<UserRankEvent>(new Listener { Name = name }.On, keepAlive);
    }

    [Fact]
    public void WeakSubscriptionsEndWithTheirTargetKeptOnesLastUntilUnsubscribed()
    {
        var events = new EventAggregator();
        SubscribeAndDrop(events, "weak dropped", false);
        SubscribeAndDrop(events, "kept dropped", true);
        var weak = new Listener { Name = "weak" };
        var kept = new Listener { Name = "kept" };
        events.Subscribe<UserRankEvent>(weak.On, false);
        events.Subscribe<UserRankEvent>(kept.On);
        GC.Collect();
        GC.WaitForPendingFinalizers();
        events.Publish(new UserRankEvent());
        // The weakly held dropped listener is collected, and the other three run in subscription
        // order.
        Assert.Equal(new[] { "kept dropped", "weak", "kept" }, Listener.Calls);
        events.Unsubscribe<UserRankEvent>(weak.On);
        events.Unsubscribe<UserRankEvent>(kept.On);
        Listener.Calls.Clear();
        events.Publish(new UserRankEvent());
        // The kept dropped listener has no reachable handler to unsubscribe, so it still runs.
        Assert.Equal(new[] { "kept dropped" }, Listener.Calls);
    }

    [Fact]
    public void IntersectRectGivesTheEdgeMetFirstAndWhereOrNoneInside()
    {
        // Each segment runs from the centre (50, 50) of the 100 by 100 square. Towards (250, 150)
        // it crosses x = 100 at y = 75, before reaching y = 100, so the result is Right at (100,
        // 75). An end point inside the square gives None, with the end point itself as the hit.
        var cases = new[]
        {
            (new Vector2(50, 150), IntersectDir.Top, new Vector2(50, 100)),
            (new Vector2(50, -50), IntersectDir.Bottom, new Vector2(50, 0)),
            (new Vector2(-50, 50), IntersectDir.Left, new Vector2(0, 50)),
            (new Vector2(250, 150), IntersectDir.Right, new Vector2(100, 75)),
            (new Vector2(150, 250), IntersectDir.Top, new Vector2(75, 100)),
            (new Vector2(60, 70), IntersectDir.None, new Vector2(60, 70)),
        };
        foreach (var (to, dir, at) in cases)
        {
            Assert.Equal(dir, UtilFunc.IntersectRect(new Vector2(50, 50), to, 0, 0, 100, 100, out var hit));
            // The tolerance absorbs floating-point error in the computed crossing.
            Assert.True(Vector2.Distance(at, hit) < 0.01f, $"{to} hit {hit}");
        }
    }
}
