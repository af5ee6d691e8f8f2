// Stand-in for UnityEngine.UI.Button.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Holds runtime listeners only; Unity's UnityEvent also runs persistent calls set in the
        /// Inspector.
        /// </summary>
        [Serializable]
        public class ButtonClickedEvent
        {
            [NonSerialized] private List<Action> _list; // runtime listeners are not copied by Instantiate
            private List<Action> _calls { get { return _list ?? (_list = new List<Action>()); } }
            public void AddListener(Action call) { _calls.Add(call); }
            public void RemoveListener(Action call) { _calls.Remove(call); }
            public void Invoke() { foreach (var c in _calls.ToArray()) c(); }
        }
    }
}
