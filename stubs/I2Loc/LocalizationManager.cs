// Stand-in for I2.Loc.LocalizationManager: terms and languages from Resources/I2Languages.tsv.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace I2.Loc
{
    public delegate void OnLocalizeCallback();

    public static class LocalizationManager
    {
        public static event OnLocalizeCallback OnLocalizeEvent;
        public static List<ILocalizationParamsManager> ParamManagers = new List<ILocalizationParamsManager>();

        private static List<string> _names, _codes; // one per language column
        private static Dictionary<string, string[]> _terms;
        private static int _current;
        private static bool _changeCulture;
        private static readonly CultureInfo _startCulture = CultureInfo.CurrentCulture;

        static LocalizationManager()
        {
            StubEngine.OnReset += () =>
            {
                OnLocalizeEvent = null;
                ParamManagers.Clear();
                _current = 0;
                _changeCulture = false;
                CultureInfo.CurrentCulture = _startCulture;
            };
        }

        // Header "Key<TAB>English [en]<TAB>...", then one row per term; read once.
        private static void Load()
        {
            if (_terms != null) return;
            _names = new List<string>();
            _codes = new List<string>();
            _terms = new Dictionary<string, string[]>();
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.tsv");
            if (!File.Exists(path)) { Debug.LogWarning("I2: no localization data at " + path); return; }
            string[] lines = File.ReadAllLines(path);
            string[] header = lines[0].Split('\t');
            for (int i = 1; i < header.Length; i++)
            {
                int b = header[i].IndexOf('[');
                _names.Add(header[i].Substring(0, b).Trim());
                _codes.Add(header[i].Substring(b + 1).TrimEnd(']', ' '));
            }
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split('\t');
                if (cells[0].Length > 0) _terms[cells[0]] = cells;
            }
        }

        public static string CurrentLanguage
        {
            get { Load(); return _names.Count > _current ? _names[_current] : "English"; }
            set { Load(); Select(_names.FindIndex(n => SameName(n, value, true))); }
        }

        public static string CurrentLanguageCode
        {
            get { Load(); return _codes.Count > _current ? _codes[_current] : "en"; }
            set { Load(); Select(_codes.FindIndex(c => string.Equals(c, value, StringComparison.OrdinalIgnoreCase))); }
        }

        /// <summary>
        /// Always false in this stub, even though a language is selected; in I2 Localization it is
        /// true while a right-to-left language such as Arabic or Hebrew is current.
        /// </summary>
        public static bool IsRight2Left { get { return false; } }

        // An unknown language (-1) or the current one changes nothing.
        private static void Select(int pIndex)
        {
            if (pIndex < 0 || pIndex == _current) return;
            _current = pIndex;
            if (_changeCulture) SetCulture();
            LocalizeAll(true);
        }

        private static void SetCulture() { CultureInfo.CurrentCulture = new CultureInfo(CurrentLanguageCode); }

        public static void EnableChangingCultureInfo(bool bEnable)
        {
            if (bEnable && !_changeCulture) SetCulture();
            _changeCulture = bEnable;
        }

        // "English (Canada)" matches "English" when the region may be dropped.
        private static bool SameName(string pA, string pB, bool pDropRegion)
        {
            if (pB == null) return false;
            if (pDropRegion)
            {
                int i = pB.IndexOf('(');
                if (i > 0) pB = pB.Substring(0, i).Trim();
            }
            return string.Equals(pA, pB, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Initialize and SkipDisabled are ignored here, so every language column in the file
        /// counts as enabled; I2 Localization can skip disabled languages.
        /// </summary>
        public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
        {
            Load();
            return _names.Exists(n => SameName(n, Language, AllowDiscartingRegion));
        }

        public static string GetLanguageFromCode(string Code)
        {
            Load();
            int i = _codes.FindIndex(c => string.Equals(c, Code, StringComparison.OrdinalIgnoreCase));
            return i < 0 ? null : _names[i];
        }

        // The RTL options do nothing here (no right-to-left language); null for an unknown term.
        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true)
        {
            Load();
            string[] cells;
            if (Term == null || !_terms.TryGetValue(Term, out cells) || cells.Length <= _current + 1) return null;
            return cells[_current + 1];
        }

        public static void LocalizeAll(bool Force = false)
        {
            foreach (Localize l in Localize.Active.ToArray()) l.OnLocalize(Force);
            if (OnLocalizeEvent != null) OnLocalizeEvent();
        }

        // Replaces each {[NAME]} with the value from the parameter managers on root, then the
        // registered ones; names without a value stay as they are.
        public static void ApplyLocalizationParams(ref string translation, GameObject root)
        {
            if (translation == null) return;
            var managers = new List<ILocalizationParamsManager>();
            if (root != null) managers.AddRange(root.GetComponents<ILocalizationParamsManager>());
            managers.AddRange(ParamManagers);
            int start = 0;
            while ((start = translation.IndexOf("{[", start, StringComparison.Ordinal)) >= 0)
            {
                int end = translation.IndexOf("]}", start, StringComparison.Ordinal);
                if (end < 0) return;
                string name = translation.Substring(start + 2, end - start - 2);
                string value = null;
                foreach (var m in managers) if ((value = m.GetParameterValue(name)) != null) break;
                if (value == null) { start = end + 2; continue; }
                translation = translation.Substring(0, start) + value + translation.Substring(end + 2);
                start += value.Length;
            }
        }
    }
}
