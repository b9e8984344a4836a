using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class LocalisedString
{
	public enum language
	{
		English,
		French,
		German,
		Spanish,
	}

	//Key to its text in each language, in the enum's order
	static Dictionary<string, string[]> table = null;

	string key;
	Action<int> on_change;
	int index;

	public static void Init()
	{
		// Text calls this every time, so the file is read once per process. Later calls return at
		// once.
		if (table != null)
		{
			return;
		}

		table = new Dictionary<string, string[]>();

		TextAsset asset = Resources.Load<TextAsset>("Localisation");
		foreach (string line in asset.text.Split('\n'))
		{
			// The '\r' is trimmed so CRLF files do not leave it on the last language's text.
			string[] columns = line.TrimEnd('\r').Split('\t');
			if (columns.Length > 1)
			{
				// Column 0 is the key, so language n sits at column n+1. Lines with no tab are
				// skipped, and a repeated key keeps its last line.
				table[columns[0]] = columns;
			}
		}
	}

	public void LocalisedString_(string key, Action<int> on_change = null, int index = -1)
	{
		this.key = key;
		this.on_change = on_change;
		this.index = index;
		LocalisationController.instance.localised_strings.Add(this);
	}

	public string Text()
	{
		Init();

		string[] columns;
		if (!table.TryGetValue(key, out columns))
		{
			return key;
		}

		language lang;
		int column = 1;
		// A system language missing from the enum, or with no column on its line, falls back to
		// column 1, English. German gives 2 + 1 = 3.
		if (Enum.TryParse(Application.systemLanguage.ToString(), out lang) && (int)lang + 1 < columns.Length)
		{
			column = (int)lang + 1;
		}
		return columns[column];
	}

	public void UpdateString()
	{
		if (on_change != null)
		{
			on_change(index);
		}
	}
}
