// Stand-in for Unity's PlayerPrefs (ints only): kept in UnityHost.PrefsFile as key=value lines, or in memory when that is null.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		static bool loaded;
		static string loadedFrom;

		static Dictionary<string, int> Values()
		{
			string file = UnityHost.PrefsFile;
			if (loaded && file == loadedFrom) return values;
			loaded = true;
			loadedFrom = file;
			values.Clear();
			if (file != null && File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
				{
					int at = line.LastIndexOf('='), v;
					if (at > 0 && int.TryParse(line.Substring(at + 1), out v)) values[line.Substring(0, at)] = v;
				}
			return values;
		}

		static void Save()
		{
			if (loadedFrom == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedFrom)));
			File.WriteAllLines(loadedFrom, values.Select(p => p.Key + "=" + p.Value));
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return Values().TryGetValue(key, out v) ? v : defaultValue;
		}

		/// <summary>
		/// Rewrites the whole file on every change, whereas Unity keeps changes in memory until
		/// PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetInt(string key, int value) { Values()[key] = value; Save(); }
		public static void DeleteKey(string key) { if (Values().Remove(key)) Save(); }
	}
}
