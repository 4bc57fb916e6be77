// Stand-in for NGUI's Localization: the strings of Resources/Localization/English.txt
// (`key = value`); an unknown key comes back as the key.
using System;
using System.Collections.Generic;
using System.IO;

public class Localization {
	static Localization loaded;
	Dictionary<string, string> strings = new Dictionary<string, string>();

	public static Localization instance {
		get {
			if (loaded == null) {
				loaded = new Localization();
				foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", "English.txt"))) {
					int split = line.IndexOf('=');
					if (split > 0) loaded.strings[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
				}
			}
			return loaded;
		}
	}

	public string Get (string key) {
		return strings.ContainsKey(key) ? strings[key] : key;
	}
}
