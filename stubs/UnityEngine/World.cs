// Stand-in engine core: the static world of objects and the life-cycle calls by method name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        internal static readonly List<Behaviour> Behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Object> DestroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        // First method of that name found from the object's own type down to its bases.
        private static MethodInfo Find(Type pType, string pName, Type[] pArgs)
        {
            if (_methods.TryGetValue((pType, pName), out MethodInfo m)) return m;
            for (Type t = pType; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethod(pName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, pArgs, null);
            }
            return _methods[(pType, pName)] = m;
        }

        // Exceptions are logged and the frame goes on, as in the engine.
        internal static object Call(Behaviour pB, string pName, params object[] pArgs)
        {
            MethodInfo m = Find(pB.GetType(), pName, Array.ConvertAll(pArgs, a => a.GetType()));
            if (m == null) return null;
            try
            {
                return m.Invoke(pB, pArgs);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void Refresh(GameObject pGo)
        {
            foreach (Component c in pGo._components.ToArray())
            {
                if (c is Behaviour b) RefreshBehaviour(b);
            }
            foreach (Transform child in pGo.transform._children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        // Awake on first activation; OnEnable/OnDisable on each change of enabled-and-active.
        internal static void RefreshBehaviour(Behaviour pB)
        {
            if (pB._destroyed || pB._go == null) return;
            if (!pB._awoken && pB._go.activeInHierarchy)
            {
                pB._awoken = true;
                Call(pB, "Awake");
            }
            bool active = pB._go.activeInHierarchy;
            bool on = active && pB.enabled && pB._awoken;
            if (on && !pB._on)
            {
                pB._on = true;
                Call(pB, "OnEnable");
            }
            else if (!on && pB._on)
            {
                pB._on = false;
                Call(pB, "OnDisable");
            }
            if (!active) StopCoroutines(pB);
        }

        internal static void StopCoroutines(Behaviour pB)
        {
            foreach (Coroutine c in Coroutines)
            {
                if (c._owner == pB) c._done = true;
            }
        }

        internal static void DestroyNow(Object pO)
        {
            if (pO._destroyed) return;
            if (pO is GameObject go)
            {
                foreach (Transform child in go.transform._children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go._components.ToArray())
                {
                    if (!(c is Transform)) DestroyNow(c);
                }
                go.transform._destroyed = true;
                go.transform._parent?._children.Remove(go.transform);
                GameObjects.Remove(go);
            }
            else if (pO is Transform)
            {
                // Destroying a lone Transform is silently ignored here; Unity also refuses it but
                // logs an error saying to destroy the GameObject instead.
                return;
            }
            else if (pO is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b._on)
                    {
                        b._on = false;
                        Call(b, "OnDisable");
                    }
                    if (b._awoken) Call(b, "OnDestroy");
                    StopCoroutines(b);
                    Behaviours.Remove(b);
                }
                c._go._components.Remove(c);
            }
            pO._destroyed = true;
        }

        internal static void DestroyQueued()
        {
            while (DestroyQueue.Count > 0)
            {
                Object[] queue = DestroyQueue.ToArray();
                DestroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
        }
    }
}
