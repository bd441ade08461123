using System.Collections.Generic;
using System.IO;

/// <summary>
/// Texts in the player's language (English only): a key with no entry is its own text.
/// </summary>
public class TextManager
{
	public static readonly TextManager translate = new TextManager("en.txt");

	Dictionary<string, string> texts = new Dictionary<string, string>();

	TextManager(string resource)
	{
		using (var reader = new StreamReader(typeof(TextManager).Assembly.GetManifestResourceStream(resource)))
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				int eq = line.IndexOf('=');
				if (eq > 0) texts[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
		}
	}

	public string this[string key]
	{
		get
		{
			string s;
			return key != null && texts.TryGetValue(key, out s) ? s : key;
		}
	}
}
