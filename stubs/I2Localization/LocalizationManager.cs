// Stand-in for I2 Localization's LocalizationManager (namespace I2.Loc): one language, English, read
// once from Resources/I2Languages.csv in the output folder (header "Key,English"; fields may be
// quoted, with commas, "" for a quote and line breaks inside the quotes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
	public delegate void OnLocalizeCallback();

	public static class LocalizationManager
	{
		static Dictionary<string, string> terms;

		public static event OnLocalizeCallback OnLocalizeEvent;

		public static string CurrentLanguage { get { return "English"; } set { } }
		public static string CurrentLanguageCode { get { return "en"; } set { } }

		// Where the terms are read from; a test may point it elsewhere before the first look-up.
		public static string SourcePath = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv");

		// The English text of the term, or null when there is no such term.
		public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true)
		{
			if (Term == null) return null;
			Load();
			string text;
			return terms.TryGetValue(Term, out text) ? text : null;
		}

		public static bool HasTerm(string Term) { Load(); return Term != null && terms.ContainsKey(Term); }

		public static List<string> GetTermsList() { Load(); return new List<string>(terms.Keys); }

		// Tells every localized label to update itself.
		public static void LocalizeAll(bool Force = false)
		{
			if (OnLocalizeEvent != null) OnLocalizeEvent();
		}

		// For tests: forgets the loaded terms and the listeners.
		public static void Reset()
		{
			terms = null;
			OnLocalizeEvent = null;
		}

		static void Load()
		{
			if (terms != null) return;
			terms = new Dictionary<string, string>();
			if (!File.Exists(SourcePath))
			{
				Debug.LogError("I2 Localization: no language source at " + SourcePath);
				return;
			}
			List<List<string>> rows = ParseCsv(File.ReadAllText(SourcePath));
			int english = 1;
			if (rows.Count > 0)
			{
				int i = rows[0].IndexOf("English");
				if (i > 0) english = i;
			}
			for (int r = 1; r < rows.Count; r++)
			{
				List<string> row = rows[r];
				if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
				terms[row[0]] = row.Count > english ? row[english] : "";
			}
			Debug.Log("I2 Localization: " + terms.Count + " terms read");
		}

		// RFC 4180 style: commas split fields, quoted fields may hold commas, "" and line breaks.
		internal static List<List<string>> ParseCsv(string csv)
		{
			List<List<string>> rows = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false, any = false;
			for (int i = 0; i < csv.Length; i++)
			{
				char c = csv[i];
				if (quoted)
				{
					if (c == '"')
					{
						if (i + 1 < csv.Length && csv[i + 1] == '"') { field.Append('"'); i++; }
						else quoted = false;
					}
					else field.Append(c);
				}
				else if (c == '"') { quoted = true; any = true; }
				else if (c == ',') { row.Add(field.ToString()); field.Clear(); any = true; }
				else if (c == '\r') { }
				else if (c == '\n')
				{
					if (any || field.Length > 0) row.Add(field.ToString());
					if (row.Count > 0) rows.Add(row);
					row = new List<string>(); field.Clear(); any = false;
				}
				else { field.Append(c); any = true; }
			}
			if (any || field.Length > 0) row.Add(field.ToString());
			if (row.Count > 0) rows.Add(row);
			return rows;
		}
	}
}
