/*
 * Lets other threads hand work to Unity's main thread. Enqueue wraps each item so that it starts
 * as a coroutine and puts it on a static, locked queue, and Update drains the whole queue each
 * frame. Awake keeps the first instance alive across scene loads and destroys later copies, and
 * Instance stays null until that first Awake.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;

public class MainThreadDispatcher : MonoBehaviour
{
    private static MainThreadDispatcher _instance = null;
    public static MainThreadDispatcher Instance
    {
        get
        {
            return _instance;
        }
    }

    private static readonly Queue<Action> _executionQueue = new Queue<Action>();

    void Awake()
    {
        var component = this.GetComponent<MainThreadDispatcher>();
        if (_instance == null)
        {
            _instance = component;

            DontDestroyOnLoad(this.gameObject);
        }
        else if (_instance != component)
        {
            Destroy(this.gameObject);
        }
    }

    public void Update()
    {
        lock (_executionQueue)
        {
            while (_executionQueue.Count > 0)
            {
                // The lock is held while the actions run, so an Enqueue from another thread waits
                // until the whole drain is finished.
                _executionQueue.Dequeue().Invoke();
            }
        }
    }

    public void Enqueue(IEnumerator action)
    {
        lock (_executionQueue)
        {
            _executionQueue.Enqueue(() =>
            {
                StartCoroutine(action);        //start coroutine on Main Thread
            });
        }
    }

    public void Enqueue(Action action)
    {
        // The plain action is wrapped in a coroutine; StartCoroutine runs it right away, during
        // the Update drain, up to its yield.
        Enqueue(ActionWrapper(action));
    }

    IEnumerator ActionWrapper(Action a)
    {
        a();
        yield return null;
    }
}
