// Stand-in for UnityEngine.UI.Dropdown.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Dropdown : MonoBehaviour
    {
        public List<OptionData> options = new List<OptionData>();
        public int value;
        public Text captionText;

        public void RefreshShownValue()
        {
            if (captionText != null)
                captionText.text = value >= 0 && value < options.Count ? options[value].text : "";
        }

        [System.Serializable]
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }
    }
}
