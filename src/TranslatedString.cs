using System;

/// <summary>
/// A text key whose str is its translation
/// </summary>
[Serializable]
public class TranslatedString
{
	public string key;

	public string str {
		get { return TextManager.translate[key]; }
	}
}
