// Stand-in engine core: Instantiate's copy of a hierarchy or a ScriptableObject, by the engine's serialization rule.
#pragma warning disable SYSLIB0050 // the engine's own [Serializable]/[NonSerialized] rule
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static T Instantiate<T>(T pOriginal, Transform pParent, bool pPlace, Vector3 pPos, Quaternion pRot) where T : Object
        {
            if (pOriginal == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (pOriginal is ScriptableObject so)
            {
                Object copy = (Object)New(so.GetType());
                Copy(so, copy, null);
                copy.name = so.name + "(Clone)";
                return (T)copy;
            }
            GameObject source = pOriginal as GameObject ?? ((Component)(Object)pOriginal).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject clone = CloneTree(source, null, false, map, sources);
            foreach (Component c in sources) Copy(c, map[c], map);
            clone.name = source.name + "(Clone)";
            clone.transform.SetParent(pParent, false);
            if (pPlace)
            {
                clone.transform.position = pPos;
                clone.transform.rotation = pRot;
            }
            clone.SetActive(source.activeSelf);
            return (T)map[pOriginal];
        }

        private static GameObject CloneTree(GameObject pSrc, Transform pParent, bool pActive, Dictionary<object, object> pMap, List<Component> pSources)
        {
            GameObject go = new GameObject(pSrc.name, pActive) { layer = pSrc.layer };
            go.transform._parent = pParent;
            pParent?._children.Add(go.transform);
            pMap[pSrc] = go;
            foreach (Component c in pSrc._components)
            {
                Component d = c is Transform ? go.transform : (Component)New(c.GetType());
                if (d != go.transform) go.Attach(d);
                pMap[c] = d;
                pSources.Add(c);
            }
            foreach (Transform child in pSrc.transform._children)
            {
                CloneTree(child.gameObject, go.transform, child.gameObject.activeSelf, pMap, pSources);
            }
            return go;
        }

        private static object New(Type pType)
        {
            return pType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(pType, true) : RuntimeHelpers.GetUninitializedObject(pType);
        }

        // Stand-in types copy every field the engine could serialize; game types their public and [SerializeField] ones.
        private static void Copy(object pSrc, object pDst, Dictionary<object, object> pMap)
        {
            for (Type t = pSrc.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || (!stub && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))))) continue;
                    if (Convert(f.GetValue(pSrc), f.FieldType, pMap, out object v)) f.SetValue(pDst, v);
                }
            }
        }

        private static bool Serializable(Type pType) => (pType.Attributes & TypeAttributes.Serializable) != 0 || pType.IsPrimitive || pType.IsEnum;

        private static bool Convert(object pValue, Type pType, Dictionary<object, object> pMap, out object pResult)
        {
            pResult = pValue;
            if (typeof(Object).IsAssignableFrom(pType))
            {
                if (pValue != null && pMap != null && pMap.TryGetValue(pValue, out object m)) pResult = m;
                return true;
            }
            if (pType.IsValueType || pType == typeof(string)) return Serializable(pType);
            Type elem = pType.IsArray ? pType.GetElementType()
                : pType.IsGenericType && pType.GetGenericTypeDefinition() == typeof(List<>) ? pType.GetGenericArguments()[0] : null;
            if (elem != null)
            {
                // Nested arrays and lists pass this check and are copied here, which Unity's
                // serializer does not do.
                if (!Convert(null, elem, null, out _)) return false;
                if (pValue == null) return true;
                IList src = (IList)pValue;
                IList dst = pType.IsArray ? Array.CreateInstance(elem, src.Count) : (IList)Activator.CreateInstance(pType);
                for (int i = 0; i < src.Count; i++)
                {
                    Convert(src[i], elem, pMap, out object e);
                    if (pType.IsArray) dst[i] = e; else dst.Add(e);
                }
                pResult = dst;
                return true;
            }
            if (!pType.IsClass || !Serializable(pType) || typeof(Delegate).IsAssignableFrom(pType) || (pType.Namespace ?? "").StartsWith("System")) return false;
            // A null field of a serializable class stays null here; Unity's serializer has no null
            // for such fields and gives the copy a new default instance.
            if (pValue != null)
            {
                // The copy takes the value's runtime type, so a subclass survives; Unity
                // serializes such a field by its declared type and drops the subclass data.
                pResult = New(pValue.GetType());
                Copy(pValue, pResult, pMap);
            }
            return true;
        }
    }
}
