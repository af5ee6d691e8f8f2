// Stand-in for I2.Loc.Localize: writes its term's translation into the Text beside it.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        internal static readonly List<Localize> Active = new List<Localize>();

        public string mTerm;

        static Localize() { StubEngine.OnReset += () => Active.Clear(); }

        public string Term
        {
            get { return mTerm; }
            set { mTerm = value; OnLocalize(true); }
        }

        public void OnLocalize(bool Force = false)
        {
            if (string.IsNullOrEmpty(mTerm) || (!Force && (!enabled || !gameObject.activeInHierarchy))) return;
            string translation = LocalizationManager.GetTermTranslation(mTerm);
            LocalizationManager.ApplyLocalizationParams(ref translation, gameObject);
            // Only a UI Text beside it is written here; I2's Localize can also drive other targets
            // such as TextMesh Pro texts, sprites and images.
            var text = GetComponent<UnityEngine.UI.Text>();
            if (translation != null && text != null) text.text = translation;
        }

        private void OnEnable()
        {
            Active.Add(this);
            OnLocalize();
        }

        private void OnDisable() { Active.Remove(this); }
    }
}
