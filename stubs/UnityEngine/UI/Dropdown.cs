// Stand-in for UnityEngine.UI.Dropdown.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Dropdown : MonoBehaviour
    {
        public List<OptionData> options = new List<OptionData>();

        /// <summary>
        /// Does nothing here; Unity redraws the caption.
        /// </summary>
        public void RefreshShownValue() { }

        [System.Serializable]
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
    }
}
