// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (life cycle runs in World).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject _go;

        public GameObject gameObject => _go;
        public Transform transform => _go?.transform;
        public override string name { get => _go?.name; set => _go.name = value; }

        public T GetComponent<T>() => _go.GetComponent<T>();
        public T[] GetComponents<T>() => _go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool pIncludeInactive = false) => _go.GetComponentInChildren<T>(pIncludeInactive);
        public T[] GetComponentsInChildren<T>(bool pIncludeInactive = false) => _go.GetComponentsInChildren<T>(pIncludeInactive);
        public T GetComponentInParent<T>() => _go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool _enabled = true;
        [NonSerialized] internal bool _awoken, _on, _started;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (value == _enabled) return;
                _enabled = value;
                if (_go != null) World.RefreshBehaviour(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs to the first yield at once; refused on an inactive object, as the engine does.
        public Coroutine StartCoroutine(IEnumerator pRoutine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, pRoutine);
            World.Coroutines.Add(c);
            c.Tick();
            return c;
        }

        public void StopCoroutine(Coroutine pRoutine)
        {
            if (pRoutine != null) pRoutine._done = true;
        }

        public void StopAllCoroutines() => World.StopCoroutines(this);
    }
}
