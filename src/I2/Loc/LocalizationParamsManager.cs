/*
 * Holds named parameter values on a GameObject for localization lookups and reapplies the sibling
 * Localize component after a change. Lookup is a linear search by exact name that returns null
 * when the name is absent. Setting a value updates the first match or appends a new entry.
 */
using UnityEngine;

namespace I2.Loc
{
    public class LocalizationParamsManager : MonoBehaviour, ILocalizationParamsManager
    {
        [SerializeField]
        public System.Collections.Generic.List<ParamValue> _Params = new System.Collections.Generic.List<ParamValue>();

        public string GetParameterValue(string ParamName)
        {
            // A null list is treated as empty, so every name returns null.
            if (_Params != null)
            {
                int i = 0, imax = _Params.Count;
                while (i < imax)
                {
                    if (_Params[i].Name == ParamName)
                        return _Params[i].Value;
                    ++i;
                }
            }
            return null;
        }

        public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
        {
            var alreadyAdded = false;

            for (int i = 0, max = _Params.Count; i < max; i++)
            {
                if (_Params[i].Name == ParamName)
                {
                    // ParamValue is a struct, so the element is copied, changed and written back;
                    // assigning _Params[i].Value directly would not compile on a List indexer.
                    var val = _Params[i];
                    val.Value = ParamValue;
                    _Params[i] = val;
                    alreadyAdded = true;
                    break;
                }
            }

            if (!alreadyAdded)
            {
                _Params.Add(new ParamValue() { Name = ParamName, Value = ParamValue });
            }

            // Passing false lets a caller set several values and then refresh once by calling
            // OnLocalize.
            if (localize)
                OnLocalize();
        }

        public void OnLocalize()
        {
            var monoB = GetComponent<Localize>();
            // Does nothing when there is no Localize component on the same GameObject.
            if (monoB != null)
                monoB.OnLocalize(true);
        }

        [System.Serializable]
        public struct ParamValue
        {
            public string Name;
            public string Value;
        }
    }
}
