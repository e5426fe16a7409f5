// Stands in for the localization plug-in (Language, LanguageCode): one table per language, read
// from <folder>/<CODE>.txt with `key=value` lines (`\n` in a value is a newline, lines starting
// with '#' are comments). A key missing from the current table falls back to English, then to
// the key itself. Tables are read on first use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

public enum LanguageCode { EN, DE, FR, IT, ES, PT, TR, RU }

public static class Language
{
	static string mFolder = "lang";
	static readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

	/// <summary>The folder holding the tables; setting it forgets tables already read.</summary>
	public static string folder
	{
		get { return mFolder; }
		set { mFolder = value; tables.Clear(); }
	}

	public static string current = LanguageCode.EN.ToString();

	/// <summary>Codes of the tables present, in LanguageCode order, then any others by name.</summary>
	public static List<string> languages
	{
		get
		{
			if (!Directory.Exists(mFolder)) return new List<string>();
			return Directory.GetFiles(mFolder, "*.txt")
				.Select(f => Path.GetFileNameWithoutExtension(f))
				.OrderBy(c => { LanguageCode lc; return Enum.TryParse(c, out lc) ? (int)lc : int.MaxValue; })
				.ThenBy(c => c, StringComparer.Ordinal)
				.ToList();
		}
	}

	public static void SwitchLanguage(string code) { current = code; }

	public static bool Has(string key) { return Table(current).ContainsKey(key); }

	public static string Get(string key)
	{
		string v;
		if (Table(current).TryGetValue(key, out v) || Table(LanguageCode.EN.ToString()).TryGetValue(key, out v)) return v;
		return key;
	}

	static Dictionary<string, string> Table(string code)
	{
		Dictionary<string, string> t;
		if (tables.TryGetValue(code, out t)) return t;
		t = new Dictionary<string, string>();
		string path = Path.Combine(mFolder, code + ".txt");
		if (File.Exists(path))
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				int eq = line.IndexOf('=');
				if (line.TrimStart().StartsWith("#") || eq <= 0) continue;
				t[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
		tables[code] = t;
		return t;
	}
}
