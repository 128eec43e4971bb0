/*
 * Routes messages to handlers keyed by the message's static type T. Subscribe stores a handler
 * strongly, or as a weak target plus method so the subscriber can still be collected. Publish
 * calls each entry in subscription order, rebuilds delegates for weak entries and removes entries
 * whose target has been collected.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class EventAggregator
{
    // Either Handler (kept alive) or a weak Target with its Method.
    private class Entry
    {
        public Delegate Handler;
        public WeakReference Target;
        public MethodInfo Method;
    }

    public static EventAggregator Instance { get; } = new EventAggregator();

    private readonly Dictionary<Type, List<Entry>> entries = new Dictionary<Type, List<Entry>>();

    public void Subscribe<T>(Action<T> handler, bool keepAlive = true)
    {
        List<Entry> list;
        if (!entries.TryGetValue(typeof(T), out list))
        {
            list = new List<Entry>();
            entries.Add(typeof(T), list);
        }
        // A static handler has no target to watch, so it is kept.
        if (keepAlive || handler.Target == null)
        {
            list.Add(new Entry { Handler = handler });
        }
        else
        {
            list.Add(new Entry { Target = new WeakReference(handler.Target), Method = handler.Method });
        }
    }

    public void Unsubscribe<T>(Action<T> handler)
    {
        List<Entry> list;
        if (entries.TryGetValue(typeof(T), out list))
        {
            // An entry matches either as the same strong delegate or as the same method on the
            // same live target.
            list.RemoveAll(e => Equals(e.Handler, handler) || (e.Method == handler.Method && e.Target.Target == handler.Target));
        }
    }

    public void Publish<T>(T msg)
    {
        List<Entry> list;
        // Keys are exact types, so a message published as a base type reaches only that type's
        // subscribers.
        if (!entries.TryGetValue(typeof(T), out list))
        {
            return;
        }
        // A copy, so handlers may subscribe or unsubscribe while this runs.
        foreach (var e in list.ToArray())
        {
            if (e.Handler != null)
            {
                ((Action<T>)e.Handler)(msg);
                continue;
            }
            object target = e.Target.Target;
            if (target == null)
            {
                // The entry is removed from the live list, not from the copy being walked.
                list.Remove(e);
            }
            else
            {
                ((Action<T>)Delegate.CreateDelegate(typeof(Action<T>), target, e.Method))(msg);
            }
        }
    }
}
