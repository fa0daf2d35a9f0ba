// Stand-in for the I2 Localization plug-in: only the members this game calls. The terms ship with the
// game as a CSV text asset, Resources/I2Languages.csv (first row: Key and one column per language, then
// one row per term), loaded lazily into a hidden global LanguageSource. Changing the current language
// re-localizes every enabled Localize component.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		public static List<LanguageSource> Sources = new List<LanguageSource>();

		static LanguageSource mGlobalSource;
		static string mCurrentLanguage;

		static LocalizationManager()
		{
			Engine.Resetting += () =>
			{
				Sources.Clear();
				mGlobalSource = null;
				mCurrentLanguage = null;
			};
		}

		// Setting an unknown language is ignored; a change re-localizes every enabled Localize.
		public static string CurrentLanguage
		{
			get
			{
				InitializeIfNeeded();
				return mCurrentLanguage;
			}
			set
			{
				InitializeIfNeeded();
				string language = GetSupportedLanguage(value);
				if (string.IsNullOrEmpty(language) || language == mCurrentLanguage) return;
				mCurrentLanguage = language;
				LocalizeAll();
			}
		}

		public static void InitializeIfNeeded()
		{
			Sources.RemoveAll(s => s == null);
			if (mGlobalSource == null) LoadGlobalSource();
			if (string.IsNullOrEmpty(mCurrentLanguage) || GetSupportedLanguage(mCurrentLanguage) == null)
			{
				// Like I2: the device language when the game has it, otherwise the first language.
				mCurrentLanguage = GetSupportedLanguage(Application.systemLanguage.ToString());
				if (mCurrentLanguage == null)
				{
					List<string> languages = AllLanguages();
					mCurrentLanguage = languages.Count > 0 ? languages[0] : string.Empty;
				}
			}
		}

		static void LoadGlobalSource()
		{
			GameObject go = new GameObject("I2Languages");
			go.hideFlags |= HideFlags.HideAndDontSave;
			UnityEngine.Object.DontDestroyOnLoad(go);
			mGlobalSource = go.AddComponent<LanguageSource>();
			AddSource(mGlobalSource);
			TextAsset asset = Resources.Load<TextAsset>("I2Languages");
			if (asset == null)
			{
				Debug.LogError("I2 Localization: Resources/I2Languages not found");
				return;
			}
			mGlobalSource.Import_CSV(asset.text);
		}

		public static void AddSource(LanguageSource source)
		{
			if (!Sources.Contains(source)) Sources.Add(source);
		}

		public static void RemoveSource(LanguageSource source)
		{
			Sources.Remove(source);
		}

		// The translation of the term in the current language, or null when the term or its translation is missing.
		public static string GetTermTranslation(string Term)
		{
			InitializeIfNeeded();
			if (string.IsNullOrEmpty(Term)) return null;
			foreach (LanguageSource source in Sources)
			{
				string translation = source.GetTermTranslation(Term, mCurrentLanguage);
				if (translation != null) return translation;
			}
			return null;
		}

		public static List<string> GetAllLanguages()
		{
			InitializeIfNeeded();
			return AllLanguages();
		}

		static List<string> AllLanguages()
		{
			List<string> languages = new List<string>();
			foreach (LanguageSource source in Sources)
			{
				foreach (string language in source.mLanguages)
				{
					if (!languages.Contains(language)) languages.Add(language);
				}
			}
			return languages;
		}

		// The game always allows discarding the region and initializing.
		public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true)
		{
			InitializeIfNeeded();
			return GetSupportedLanguage(Language) != null;
		}

		// Exact name first; then the same language ignoring a region such as "English (Canada)".
		static string GetSupportedLanguage(string Language)
		{
			if (string.IsNullOrEmpty(Language)) return null;
			List<string> languages = AllLanguages();
			if (languages.Contains(Language)) return Language;
			string baseName = GetLanguageWithoutRegion(Language);
			foreach (string language in languages)
			{
				if (GetLanguageWithoutRegion(language) == baseName) return language;
			}
			return null;
		}

		static string GetLanguageWithoutRegion(string Language)
		{
			int index = Language.IndexOfAny(new[] { '(', '[', '/' });
			return index < 0 ? Language.Trim() : Language.Substring(0, index).Trim();
		}

		public static void LocalizeAll()
		{
			foreach (Localize localize in new List<Localize>(Localize.ActiveLocalizes))
			{
				if (localize) localize.OnLocalize();
			}
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string Term)
		{
			return LocalizationManager.GetTermTranslation(Term);
		}
	}

	// Puts the translation of its term on the Text of the same object, when enabled and whenever the
	// language changes. Before applying, OnModifyLocalization is sent to the object: a receiver may change
	// Localize.MainTranslation.
	public class Localize : MonoBehaviour
	{
		public static string MainTranslation;

		internal static readonly List<Localize> ActiveLocalizes = new List<Localize>();

		static Localize()
		{
			Engine.Resetting += () => ActiveLocalizes.Clear();
		}

		public string mTerm = string.Empty;

		void OnEnable()
		{
			if (!ActiveLocalizes.Contains(this)) ActiveLocalizes.Add(this);
			OnLocalize();
		}

		void OnDisable()
		{
			ActiveLocalizes.Remove(this);
		}

		public void OnLocalize()
		{
			Text label = GetComponent<Text>();
			// As in I2, a component without a term takes the label's text as its term.
			if (string.IsNullOrEmpty(mTerm) && label != null) mTerm = label.text;
			if (string.IsNullOrEmpty(mTerm)) return;
			MainTranslation = LocalizationManager.GetTermTranslation(mTerm);
			gameObject.SendMessage("OnModifyLocalization", SendMessageOptions.DontRequireReceiver);
			if (label != null && !string.IsNullOrEmpty(MainTranslation)) label.text = MainTranslation;
		}
	}

	[Serializable]
	public class TermData
	{
		public string Term = string.Empty;
		public string[] Languages = new string[0];
	}

	// Holds languages and terms. A source placed in a scene adds itself to LocalizationManager.Sources.
	public class LanguageSource : MonoBehaviour
	{
		public List<string> mLanguages = new List<string>();
		public List<TermData> mTerms = new List<TermData>();

		void Awake()
		{
			LocalizationManager.AddSource(this);
		}

		void OnDestroy()
		{
			LocalizationManager.RemoveSource(this);
		}

		public int GetLanguageIndex(string language)
		{
			return mLanguages.IndexOf(language);
		}

		public TermData GetTermData(string term)
		{
			return mTerms.Find(t => t.Term == term);
		}

		// Null when the term, the language or its translation is missing.
		public string GetTermTranslation(string term, string language)
		{
			int index = GetLanguageIndex(language);
			TermData data = GetTermData(term);
			if (index < 0 || data == null || index >= data.Languages.Length) return null;
			string translation = data.Languages[index];
			return string.IsNullOrEmpty(translation) ? null : translation;
		}

		// Replaces the content with a CSV: header "Key,<language>,...", then one row per term.
		public void Import_CSV(string csv)
		{
			mLanguages.Clear();
			mTerms.Clear();
			List<string[]> rows = ReadCSV(csv);
			if (rows.Count == 0) return;
			for (int i = 1; i < rows[0].Length; i++)
			{
				mLanguages.Add(rows[0][i].Trim());
			}
			for (int r = 1; r < rows.Count; r++)
			{
				string[] row = rows[r];
				if (row.Length == 0 || string.IsNullOrEmpty(row[0])) continue;
				TermData data = new TermData { Term = row[0], Languages = new string[mLanguages.Count] };
				for (int i = 0; i < mLanguages.Count; i++)
				{
					data.Languages[i] = i + 1 < row.Length ? row[i + 1] : string.Empty;
				}
				TermData existing = GetTermData(data.Term);
				if (existing != null) mTerms.Remove(existing);
				mTerms.Add(data);
			}
		}

		// RFC 4180 style: fields may be quoted, quoted fields may hold commas, line breaks and "" for a quote.
		public static List<string[]> ReadCSV(string text)
		{
			List<string[]> rows = new List<string[]>();
			List<string> row = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			bool rowHasData = false;
			text = text.TrimStart('\uFEFF');
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					if (c == '"')
					{
						if (i + 1 < text.Length && text[i + 1] == '"')
						{
							field.Append('"');
							i++;
						}
						else
						{
							quoted = false;
						}
					}
					else
					{
						field.Append(c);
					}
				}
				else if (c == '"')
				{
					quoted = true;
					rowHasData = true;
				}
				else if (c == ',')
				{
					row.Add(field.ToString());
					field.Clear();
					rowHasData = true;
				}
				else if (c == '\r' || c == '\n')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
					if (rowHasData || field.Length > 0)
					{
						row.Add(field.ToString());
						rows.Add(row.ToArray());
					}
					row.Clear();
					field.Clear();
					rowHasData = false;
				}
				else
				{
					field.Append(c);
					rowHasData = true;
				}
			}
			if (rowHasData || field.Length > 0)
			{
				row.Add(field.ToString());
				rows.Add(row.ToArray());
			}
			return rows;
		}
	}
}
