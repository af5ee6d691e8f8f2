// Stand-in for UnityEngine.UI.InputField.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class InputField : MonoBehaviour
    {
        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();

        [Serializable]
        public class SubmitEvent
        {
            [NonSerialized] private List<Action<string>> _list; // runtime listeners are not copied by Instantiate
            private List<Action<string>> _calls { get { return _list ?? (_list = new List<Action<string>>()); } }
            public void AddListener(Action<string> call) { _calls.Add(call); }
            public void Invoke(string value) { foreach (var c in _calls.ToArray()) c(value); }
        }
    }
}
