/*
 * Exercises pooling against the simulated engine: the per-prefab ObjectPool, PoolManager's named
 * generic pools, and a preview camera with the main-thread dispatcher. The first test expects pool
 * sizes reached in a run to be saved to Default.txt and preloaded as inactive copies on the next
 * World.Start, so it copies the file first and writes it back in finally. Checks that depend on
 * destroys or queued work come after Simulation.Frame, which runs them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Pool;
using UnityEngine;
using Xunit;

public class PoolTests
{
    [Fact]
    public void ObjectPoolReusesAndGrowsThenPreloadsTheSavedSizesOnTheNextStart()
    {
        var file = Application.dataPath + "/Resources/ObjectPool/Default.txt";
        // Written back in finally, since the run below may rewrite the saved sizes that later
        // starts read.
        var plain = File.ReadAllText(file);
        try
        {
            World.Start();
            var pool = ObjectPool.Instance;
            var a = pool.Load("effect/AttackedEffect");
            var b = pool.Load("effect/AttackedEffect");
            Assert.True(a.activeSelf && b.activeSelf && a != b);
            pool.Release(a);
            Assert.False(a.activeSelf);
            // Acquire takes the short name, not the load path, and returns the released instance.
            Assert.Same(a, pool.Acquire("AttackedEffect"));
            Assert.Null(pool.Acquire("Nothing"));
            var stray = new GameObject("Stray");
            pool.Release(stray);
            Simulation.Frame();
            // An object the pool never made is destroyed, not kept; Unity's == reports it null
            // only once the frame has run.
            Assert.True(stray == null);
            World.Start();
            // Nothing is loaded after the restart, so these two inactive copies must come from the
            // saved sizes.
            Assert.Equal(2, Simulation.Objects.Count(o => o.name == "AttackedEffect" && !o.activeSelf));
            var data = new PoolData();
            data.PreLoad("effect/AttackedEffect", 2);
            data.Acquire();
            data.Acquire();
            data.Clear();
            data.PreLoad("effect/AttackedEffect", 2);
            data.Acquire();
            // Capacity stays 2 across the clear and the second preload rather than reaching 4.
            Assert.Equal((1, 2), (data.Count, data.Capacity));
        }
        finally
        {
            Simulation.Reset();
            File.WriteAllText(file, plain);
        }
    }

    [Fact]
    public void PoolManagerRegistersAcquiresReleasesClearsAndDestroysNamedPools()
    {
        Simulation.Reset();
        var pools = PoolManager.Get<GameObject>();
        int made = 0;
        pools.Regist("Snow", 1, 2, () => new GameObject("Snow" + made++), g => g.SetActive(true), g => g.SetActive(false));
        // This repeat registration is ignored: its null factory is never used, since both acquires
        // give live objects.
        pools.Regist("Snow", 5, 5, () => null);
        var a = pools.Acquire("Snow");
        var b = pools.Acquire("Snow");
        Assert.Equal(3, made);
        Assert.True(a.activeSelf && b.activeSelf);
        pools.Release("Snow", a);
        // The repeat release is ignored, so the use count stays 1 (b only).
        pools.Release("Snow", a);
        Assert.False(a.activeSelf);
        Assert.Equal(1, pools.GetUseCount("Snow"));
        Assert.Same(a, pools.Acquire("Snow"));
        Assert.Null(pools.Acquire("Rain"));
        PoolManager.Clear<GameObject>("Snow");
        Simulation.Frame();
        // Clearing through the static call reaches the pool from Get and destroys both handed-out
        // objects once a frame passes.
        Assert.True(a == null && b == null);
        Assert.Equal(0, pools.GetUseCount("Snow"));
        pools.Destroy("Snow");
        Assert.False(pools.ContainsPool("Snow"));
    }

    [Fact]
    public void PreviewCamRendersToATextureAndTheDispatcherRunsActionsFromOtherThreadsInUpdate()
    {
        World.Start();
        var preview = new GameObject("Preview").AddComponent<PreviewCam>();
        preview.PreviceCamera = preview.gameObject.AddComponent<Camera>();
        preview.CreateRenderTexture(256, 128);
        var texture = preview.PreviceCamera.targetTexture;
        Assert.Same(preview.GRenderTexture, texture);
        Assert.Equal((256, 128), (texture.width, texture.height));
        var dispatcher = MainThreadDispatcher.Instance;
        var second = new GameObject("Second").AddComponent<MainThreadDispatcher>();
        int ranOn = 0;
        // The action is only queued from the worker, so ranOn stays 0 until a frame's Update
        // drains the queue on the test thread.
        var thread = new Thread(() => MainThreadDispatcher.Instance.Enqueue(() => ranOn = Environment.CurrentManagedThreadId));
        thread.Start();
        thread.Join();
        Assert.Equal(0, ranOn);
        Simulation.Frame();
        Assert.Equal(Environment.CurrentManagedThreadId, ranOn);
        // The second dispatcher removes itself, leaving the first as Instance.
        Assert.True(second == null && MainThreadDispatcher.Instance == dispatcher);
    }
}
