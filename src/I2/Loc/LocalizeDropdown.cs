/*
 * Fills a UI Dropdown's options with the translations of _Terms, in list order. This happens on
 * start, on enable and on every OnLocalizeEvent, which Start subscribes to and OnDestroy
 * unsubscribes from.
 */
using UnityEngine;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/Localize Dropdown")]
	public class LocalizeDropdown : MonoBehaviour
	{
        public System.Collections.Generic.List<string> _Terms = new System.Collections.Generic.List<string>();

        public void Start()
		{
			LocalizationManager.OnLocalizeEvent += OnLocalize;
			OnLocalize();
		}

		public void OnDestroy()
		{
			LocalizationManager.OnLocalizeEvent -= OnLocalize;
		}

		void OnEnable()
		{
			OnLocalize();
		}

		public void OnLocalize()
		{
			// Skips disabled or inactive objects and any call made before a language is set;
			// OnEnable calls this again, so a hidden dropdown catches up when it is shown.
			if (!enabled || gameObject==null || !gameObject.activeInHierarchy)
				return;

			if (string.IsNullOrEmpty(LocalizationManager.CurrentLanguage))
				return;

			UpdateLocalization();
		}

		public void UpdateLocalization()
		{
			UnityEngine.UI.Dropdown cachedDropdown = GetComponent<UnityEngine.UI.Dropdown>();
			if (cachedDropdown == null)
				return;
			// Options are rebuilt from scratch, so option i always matches _Terms[i], and
			// RefreshShownValue then updates the caption for the current selection.
			cachedDropdown.options.Clear ();
			foreach (string term in _Terms) 
			{
				var value = LocalizationManager.GetTermTranslation (term);
				cachedDropdown.options.Add (new UnityEngine.UI.Dropdown.OptionData(value));
			}

			cachedDropdown.RefreshShownValue ();
		}
	}
}
