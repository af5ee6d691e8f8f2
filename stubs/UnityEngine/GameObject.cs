// Stand-in for UnityEngine.GameObject: components, activation and lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        private readonly Transform _transform;
        private bool _activeSelf;

        public int layer;
        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }
        public GameObject(string pName) : this(pName, true) { }

        internal GameObject(string pName, bool pActive)
        {
            name = pName;
            _activeSelf = pActive;
            // Each object gets a RectTransform here; the engine gives a plain Transform.
            _transform = new RectTransform { _go = this };
            _components.Add(_transform);
            World.GameObjects.Add(this);
        }

        public void SetActive(bool pValue)
        {
            if (pValue != _activeSelf)
            {
                _activeSelf = pValue;
                World.Refresh(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type pType)
        {
            if (typeof(Transform).IsAssignableFrom(pType)) return _transform;
            foreach (RequireComponent req in pType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!req.m_Type0.IsAbstract && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(pType, true);
            Attach(c);
            if (c is Behaviour b) World.RefreshBehaviour(b);
            return c;
        }

        internal void Attach(Component pC)
        {
            pC._go = this;
            _components.Add(pC);
            if (pC is Behaviour b) World.Behaviours.Add(b);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public Component GetComponent(Type pType) => _components.Find(pType.IsInstanceOfType);

        public T[] GetComponents<T>() => _components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

        public T GetComponentInChildren<T>(bool pIncludeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(pIncludeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool pIncludeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, pIncludeInactive, list);
            return list.ToArray();
        }

        /// <summary>
        /// Parents are searched regardless of activity; the engine's call without includeInactive
        /// skips inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        private static void Collect<T>(GameObject pGo, bool pIncludeInactive, List<T> pList)
        {
            if (!pIncludeInactive && !pGo.activeInHierarchy) return;
            foreach (Component c in pGo._components)
            {
                if (c is T t) pList.Add(t);
            }
            foreach (Transform child in pGo._transform._children)
            {
                Collect(child.gameObject, pIncludeInactive, pList);
            }
        }

        // Active objects only.
        public static GameObject Find(string pName)
        {
            // Only whole names match; the engine also accepts a '/' path through the hierarchy.
            return World.GameObjects.Find(g => !g._destroyed && g.name == pName && g.activeInHierarchy);
        }

        public static GameObject CreatePrimitive(PrimitiveType pType)
        {
            GameObject go = new GameObject(pType.ToString());
            // Only a MeshRenderer and a base Collider are added; the engine adds a MeshFilter and
            // a shaped collider.
            go.AddComponent<MeshRenderer>();
            go.AddComponent<Collider>();
            return go;
        }
    }
}
