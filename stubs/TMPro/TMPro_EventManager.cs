// Stand-in for TextMesh Pro's event manager and its FastAction (namespace TMPro, outside code): the
// text-changed event that text components raise after laying out their text.
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public static class TMPro_EventManager
    {
        public static readonly FastAction<Object> TEXT_CHANGED_EVENT = new FastAction<Object>();
    }

    public class FastAction<A>
    {
        readonly List<System.Action<A>> handlers = new List<System.Action<A>>();

        public void Add(System.Action<A> rhs)
        {
            handlers.Add(rhs);
        }

        public void Remove(System.Action<A> rhs)
        {
            handlers.Remove(rhs);
        }

        public void Call(A a)
        {
            foreach (System.Action<A> handler in handlers.ToArray())
                handler(a);
        }
    }
}
