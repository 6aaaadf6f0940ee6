// Stand-in for the PreviewLabs.PlayerPrefs plug-in: the game's settings and scores, held in memory and
// written on Flush to one file under Application.persistentDataPath, which the first call after a start
// reads back.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;

		static PlayerPrefs()
		{
			Application.quitting += delegate { s_values = null; };
		}

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		/// <summary>
		/// Every value is kept as text, so one written as a number reads back as its digits.
		/// </summary>
		static Dictionary<string, string> Values()
		{
			if(s_values == null)
			{
				s_values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
			}
			return s_values;
		}

		public static void SetInt(string key, int value)
		{
			Values()[key] = value.ToString();
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return int.TryParse(GetString(key), out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values()[key] = value;
		}

		/// <summary>
		/// A key never set reads as an empty string, as in the engine's own PlayerPrefs.
		/// </summary>
		public static string GetString(string key)
		{
			string value;
			return Values().TryGetValue(key, out value) ? value : "";
		}

		public static void Flush()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values()));
		}
	}
}
