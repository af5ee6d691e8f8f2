/*
 * Wraps a term so that it converts to and from string implicitly. Converting to string translates
 * the term on each use with the stored RTL settings and then applies the localization parameters.
 */
using UnityEngine;

namespace I2.Loc
{
	[System.Serializable]
	public struct LocalizedString
	{
		public string mTerm;
		public bool mRTL_IgnoreArabicFix;
		public int mRTL_MaxLineLength;
		public bool mRTL_ConvertNumbers;

		public static implicit operator string (LocalizedString s)
		{
			return s.ToString ();
		}

		public static implicit operator LocalizedString(string term)
		{
			var newLoc = new LocalizedString();
			newLoc.mTerm = term;
			return newLoc;
		}

		public override string ToString ()
		{
			// The flags are passed inverted, so a default value with all fields false requests the
			// Arabic fix and passes true as the last argument.
			string translation = LocalizationManager.GetTermTranslation(mTerm, !mRTL_IgnoreArabicFix, mRTL_MaxLineLength, !mRTL_ConvertNumbers);
			LocalizationManager.ApplyLocalizationParams (ref translation, null);
			return translation;
		}
	}
}
