using System;
using System.Collections.Generic;

namespace Pool
{
    /// <summary>
    /// Process-wide events keyed by name and argument type: OptIn adds a handler, OptOut removes
    /// it, Trigger calls every handler opted in under that name for that type. The same name with
    /// another type is another event.
    /// </summary>
    public static class EventPool
    {
        private static Dictionary<(string, Type), Delegate> handlerDict = new Dictionary<(string, Type), Delegate>();

        /// <summary>
        /// Opting in twice with the same handler makes it run twice per Trigger.
        /// </summary>
        public static void OptIn<T>(string eventName, Action<T> handler)
        {
            var key = (eventName, typeof(T));
            Delegate current;
            handlerDict.TryGetValue(key, out current);
            handlerDict[key] = Delegate.Combine(current, handler);
        }

        /// <summary>
        /// Removes one opt-in of the handler; nothing happens when it was not opted in.
        /// </summary>
        public static void OptOut<T>(string eventName, Action<T> handler)
        {
            var key = (eventName, typeof(T));
            Delegate current;
            if (!handlerDict.TryGetValue(key, out current))
            {
                return;
            }
            current = Delegate.Remove(current, handler);
            if (current == null)
            {
                handlerDict.Remove(key);
            }
            else
            {
                handlerDict[key] = current;
            }
        }

        /// <summary>
        /// Calls the handlers opted in when the call starts; a handler opting in or out during
        /// the call changes the next Trigger only.
        /// </summary>
        public static void Trigger<T>(string eventName, T arg)
        {
            Delegate current;
            if (handlerDict.TryGetValue((eventName, typeof(T)), out current))
            {
                ((Action<T>)current)(arg);
            }
        }
    }
}
