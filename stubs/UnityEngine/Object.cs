// Stand-in for UnityEngine.Object: names, Instantiate, Destroy, FindObjectOfType and the "destroyed equals null" rule.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] private string _name;
        [NonSerialized] internal bool _destroyed;

        public virtual string name { get => _name; set => _name = value; }

        public static bool operator ==(Object pA, Object pB)
        {
            bool aNull = (object)pA == null || pA._destroyed, bNull = (object)pB == null || pB._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(pA, pB);
        }

        public static bool operator !=(Object pA, Object pB) => !(pA == pB);
        public override bool Equals(object pOther) => pOther is Object o ? this == o : pOther == null && _destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T pOriginal) where T : Object => Cloner.Instantiate(pOriginal, null, false, default, default);
        public static T Instantiate<T>(T pOriginal, Transform pParent) where T : Object => Cloner.Instantiate(pOriginal, pParent, false, default, default);
        public static T Instantiate<T>(T pOriginal, Vector3 pPosition, Quaternion pRotation) where T : Object => Cloner.Instantiate(pOriginal, null, true, pPosition, pRotation);

        // Destroyed at the end of the current (or next) frame.
        public static void Destroy(Object pObject)
        {
            if (pObject != null)
            {
                World.DestroyQueue.Add(pObject);
            }
        }

        /// <summary>
        /// Does nothing here; the engine moves the object's root so it survives loading a single
        /// scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object pObject) { }

        // Components on GameObjects active in the hierarchy only.
        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in World.GameObjects)
            {
                if (go._destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go._components)
                {
                    if (c is T t) found.Add(t);
                }
            }
            return found.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only runs the constructor; the engine also calls the instance's Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }
}
