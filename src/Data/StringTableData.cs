using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
	// String tables Data/strings_<language> (TSV: key, text), loaded from Resources on first use.
	public class StringTableData
	{
		private const string TablePrefix = "Data/strings_";

		// The languages that have a table, in the order the LOC debug cycles through them.
		private static readonly string[] languages = { "english", "french" };

		// The device's language when it has a table, else english (the first).
		private static readonly int start_index = Math.Max(0, Array.IndexOf(languages, Application.systemLanguage.ToString().ToLowerInvariant()));
		private static readonly string start_language_name = TablePrefix + languages[start_index];

		private static int override_index = -1;

		private static Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

		// The start value keeps its "Data/strings_" prefix (BrandCampaignManager trims it); an override is the bare name.
		public string GetCurrentLanguage()
		{
			return override_index < 0 ? start_language_name : languages[override_index];
		}

		public bool GetLanguageOverrideActive()
		{
			return override_index >= 0;
		}

		public static void SetOverrideLanguage_Previous()
		{
			override_index = (CurrentLanguageIndex() + languages.Length - 1) % languages.Length;
		}

		public static void SetOverrideLanguage_Next()
		{
			override_index = (CurrentLanguageIndex() + 1) % languages.Length;
		}

		public string Translate(string id)
		{
			return Lookup(GetTable(CurrentLanguage()), id);
		}

		public string TranslateWithParameter(string id, params object[] args)
		{
			return string.Format(Translate(id), args);
		}

		public static string TranslateInLanguageWithParameter(string language, string id, params object[] args)
		{
			return string.Format(Lookup(GetTable(language), id), args);
		}

		public void AddToCurrentStringTable(TextAsset string_table)
		{
			AddRows(GetTable(CurrentLanguage()), string_table.text);
		}

		private static int CurrentLanguageIndex()
		{
			return override_index < 0 ? start_index : override_index;
		}

		private static string CurrentLanguage()
		{
			return languages[CurrentLanguageIndex()];
		}

		private static string Lookup(Dictionary<string, string> table, string id)
		{
			string text;
			return table.TryGetValue(id, out text) ? text : id;
		}

		private static Dictionary<string, string> GetTable(string language)
		{
			Dictionary<string, string> table;
			if (!tables.TryGetValue(language, out table))
			{
				table = new Dictionary<string, string>();
				AddRows(table, ((TextAsset)Resources.Load(TablePrefix + language)).text);
				tables[language] = table;
			}
			return table;
		}

		private static void AddRows(Dictionary<string, string> table, string text)
		{
			TSVFileReader reader = new TSVFileReader(text, true);
			for (int i = 0; i < reader.NumRows; ++i)
			{
				table[reader.GetString(i, 0)] = reader.GetString(i, 1);
			}
		}
	}
}
