using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// English texts by key, read once from Resources/StringTable.txt (one KEY=text line each).
/// </summary>
public static class StringTable
{
	private static Dictionary<string, string> texts;

	private static Dictionary<string, string> Texts
	{
		get
		{
			if(texts == null)
			{
				texts = new Dictionary<string, string>();
				foreach(string line in Resources.Load<TextAsset>("StringTable").text.Split('\n'))
				{
					int separator = line.IndexOf('=');
					if(separator > 0)
					{
						texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
					}
				}
			}
			return texts;
		}
	}

	/// <summary>
	/// An unknown key comes back as it is.
	/// </summary>
	public static string GetText(string key)
	{
		string text;
		return key != null && Texts.TryGetValue(key, out text) ? text : key;
	}

	/// <summary>
	/// Puts each Text below the object whose text is a key into its string. Texts already replaced
	/// are no keys, so calling it again keeps them.
	/// </summary>
	public static void ReplaceTextsInChildren(GameObject parent)
	{
		foreach(Text label in parent.GetComponentsInChildren<Text>(true))
		{
			label.text = GetText(label.text);
		}
	}
}
