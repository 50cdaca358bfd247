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

		public static string CurrentLanguageCode { get { return "en"; } set { } }

		// The English text of the term, or null when there is no such term.
		public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true)
		{
			if (terms == null) Load();
			string text;
			return Term != null && terms.TryGetValue(Term, out text) ? text : null;
		}

		// For tests: forgets the loaded terms and the listeners.
		public static void Reset()
		{
			terms = null;
			OnLocalizeEvent = null;
		}

		static void Load()
		{
			terms = new Dictionary<string, string>();
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv");
			if (!File.Exists(file))
			{
				Debug.LogError("I2 Localization: no language source at " + file);
				return;
			}
			List<List<string>> rows = ParseCsv(File.ReadAllText(file));
			int english = Math.Max(1, rows[0].IndexOf("English"));
			for (int r = 1; r < rows.Count; r++)
				if (rows[r][0].Length > 0) terms[rows[r][0]] = rows[r].Count > english ? rows[r][english] : "";
			Debug.Log("I2 Localization: " + terms.Count + " terms read");
		}

		// RFC 4180 style: commas split fields, quoted fields may hold commas, "" and line breaks.
		static List<List<string>> ParseCsv(string csv)
		{
			List<List<string>> rows = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i <= csv.Length; i++)
			{
				char c = i < csv.Length ? csv[i] : '\n';
				if (quoted)
				{
					if (c != '"') field.Append(c);
					else if (i + 1 < csv.Length && csv[i + 1] == '"') { field.Append('"'); i++; }
					else quoted = false;
				}
				else if (c == '"') quoted = true;
				else if (c == ',' || c == '\n')
				{
					row.Add(field.ToString());
					field.Clear();
					if (c == ',') continue;
					if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
					row = new List<string>();
				}
				else if (c != '\r') field.Append(c);
			}
			return rows;
		}
	}
}
