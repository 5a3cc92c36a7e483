using System;
using System.Collections.Generic;
using System.Linq;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

public class EventBus
{
    public const bool DEBUG_MODE = false;

    private static readonly Dictionary<Type, System.Collections.IList> _topics =
        new Dictionary<Type, System.Collections.IList>();

    public static void Publish<T>(T published_event)
    {
        var type = typeof(T);
        if (_topics.ContainsKey(type))
        {
            System.Collections.IList subscriptions = new List<Subscription<T>>(_topics[type].Cast<Subscription<T>>());
            var subscriptionsToRemove = new List<Subscription<T>>();
#if UNITY_EDITOR
            if (DEBUG_MODE && EditorApplication.isPlaying)
                Debug.Log($"Publishing: {type}, # Listeners: {subscriptions.Count}");
#endif

            foreach (Subscription<T> subscription in subscriptions)
            {
                if (subscription.callback.Target == null || subscription.callback.Target.Equals(null))
                    subscriptionsToRemove.Add(subscription);
                else
                    subscription.callback(published_event);
            }

            foreach (Subscription<T> subscription in subscriptionsToRemove) Unsubscribe(subscription);
        }
    }

    public static Subscription<T> Subscribe<T>(Action<T> callback)
    {
        Type type = typeof(T);

        var newSubscription = new Subscription<T>(callback);
        if (!_topics.ContainsKey(type)) _topics[type] = new List<Subscription<T>>();
        _topics[type].Add(newSubscription);

        return newSubscription;
    }

    public static void Unsubscribe<T>(Subscription<T> subscription)
    {
        Type type = typeof(T);
        if (_topics.ContainsKey(type) && _topics[type].Count > 0) _topics[type].Remove(subscription);
    }
}

public class Subscription<T>
{
    public Subscription(Action<T> _callback)
    {
        callback = _callback;
    }

    ~Subscription()
    {
        EventBus.Unsubscribe(this);
    }

    public Action<T> callback { get; }
}
