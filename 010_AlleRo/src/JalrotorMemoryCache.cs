/*
 * Holds a publish/subscribe hub keyed by message type, plus two registries that hand out one lock
 * per name. Publish looks up subscribers by the exact runtime type of the message, copies their
 * list under its lock and calls each handler outside the lock. It removes subscribers whose
 * targets have been collected. The lock registries create an object on the first request for a
 * name and reuse it for later requests.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace AlleRo
{
    public class JalrotorEventAggregator
    {
        /// <summary>
        /// Each list is guarded by locking the list itself; the dictionary only ensures that each
        /// message type has one list.
        /// </summary>
        private readonly ConcurrentDictionary<Type, List<Subscriber>> _subscribers = new ConcurrentDictionary<Type, List<Subscriber>>();

        /// <summary>
        /// Holds instance subscribers only through a weak reference, so subscribing does not keep
        /// the target alive; a lambda's closure, which nothing else holds, is kept alive.
        /// </summary>
        private class Subscriber
        {
            private readonly WeakReference _reference;
            private readonly object _closure;
            private readonly Delegate _method;

            public Subscriber(Delegate subscribeDelegate)
            {
                var target = subscribeDelegate.Target;
                // A static method has no target, so its delegate is stored as it is and never
                // counts as dead.
                if (target == null)
                {
                    _reference = null;
                    _method = subscribeDelegate;
                }
                else
                {
                    // Rebuilds the handler as an open delegate taking the target as its first
                    // argument, so no strong reference to the target is stored unless it is a
                    // compiler-generated closure.
                    _reference = new WeakReference(target);
                    if (target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
                        _closure = target;

                    var targetType = target.GetType();
                    // Only the first parameter type is read, so the handler takes a single message
                    // argument. The rebuilt Action<target, message> gets the live target passed in
                    // on each call.
                    var paramType = subscribeDelegate.Method.GetParameters()[0].ParameterType;
                    var actionDelegateType = typeof(Action<,>).MakeGenericType(targetType, paramType);
                    _method = Delegate.CreateDelegate(actionDelegateType, subscribeDelegate.Method);
                }
            }

            bool IsAlive => _reference == null || _reference.IsAlive;

            public object Target => _reference?.Target;

            public bool Invoke(object message)
            {
                // The target is read into a local before the liveness check, so it cannot be
                // collected between the check and the call.
                object target = null;
                if (_reference != null)
                    target = _reference.Target;

                if (!IsAlive)
                    return false;

                if (target == null)
                {
                    _method.DynamicInvoke(message);
                }
                else
                {
                    _method.DynamicInvoke(target, message);
                }

                return true;
            }
        }

        public void Subscribe<TEvent>(Action<TEvent> action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            var messageType = typeof(TEvent);
            var subscribers = _subscribers.GetOrAdd(messageType, key => new List<Subscriber>());
            lock (subscribers)
            {
                subscribers.Add(new Subscriber(action));
            }
        }

        public void UnSubscribe<TEvent>(Action<TEvent> action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            var messageType = typeof(TEvent);

            if (_subscribers.ContainsKey(messageType))
            {
                var subscribers = _subscribers[messageType];
                lock (subscribers)
                {
                    // Matching uses the target object alone, not the method: the first subscriber
                    // whose weakly held target equals the action's target is removed. Static
                    // handlers, whose Target is null, match one another.
                    var subScriber = subscribers.FirstOrDefault(a => a.Target == action.Target);
                    if (subScriber != null)
                        subscribers.Remove(subScriber);
                }
            }
        }

        public void Publish(object publishObject)
        {
            if (publishObject == null)
                throw new ArgumentNullException(nameof(publishObject));

            if (!_subscribers.TryGetValue(publishObject.GetType(), out var subscribers))
                return;

            Subscriber[] subscriberList;
            lock (subscribers)
            {
                // Copying the list under the lock lets handlers subscribe or unsubscribe during
                // publishing without disturbing this loop.
                subscriberList = subscribers.ToArray();
            }

            foreach (var subscriber in subscriberList)
            {
                // A false return means the subscriber's target has been collected, so the
                // subscriber is removed from the live list.
                if (subscriber.Invoke(publishObject))
                    continue;

                // remove item
                lock (subscribers)
                {
                    subscribers.Remove(subscriber);
                }
            }
        }
    }

    public class NamedLocker {
        private readonly ConcurrentDictionary<string, object> _lockDict = new ConcurrentDictionary<string, object>();
        public object GetLock(string name)
        {
            // Concurrent callers asking for the same name get the same object, because GetOrAdd
            // keeps the first stored value even if its factory runs more than once.
            return _lockDict.GetOrAdd(name, s => new object());
        }

        public TResult RunWithLock<TResult>(string name, Func<TResult> func) {
            lock (_lockDict.GetOrAdd(name, s => new object())) {
                return func();
            }
        }

        public void RunWithLock(string name, Action body) {
            lock (_lockDict.GetOrAdd(name, s => new object())) {
                body();
            }
        }

        public void RemoveLock(string name) {
            // Later calls for this name create a new lock object, while objects already handed out
            // stay as they are.
            _lockDict.TryRemove(name, out _);
        }
    }
    public class NamedSemaphoreLocker {
        private readonly ConcurrentDictionary<string, SemaphoreLocker> _lockDict = new ConcurrentDictionary<string, SemaphoreLocker>();
        public SemaphoreLocker GetLock(string name)
        {
            return _lockDict.GetOrAdd(name, s => new SemaphoreLocker());
        }
    }
}
