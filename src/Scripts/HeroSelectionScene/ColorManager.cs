/*
 * Maps configured keys to colors and rewrites rich-text color tags that name a key into hex
 * colors. The key and color lists are parallel, matched by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorManager : MonoBehaviour
{
	public static ColorManager Instance;

	[SerializeField]
	private List<string> key = new List<string>();

	[SerializeField]
	private List<Color> color = new List<Color>();

	public void Awake()
	{
		if (Instance && Instance != this)
		{
			Object.Destroy(base.gameObject);
			return;
		}
		Instance = this;
		Object.DontDestroyOnLoad(base.gameObject);
	}

	public string ReplaceKeyWithColor(string _string, string _key)
	{
		return _string.Replace(_key, GetKeyHex(_key));
	}

	public string GetKeyHex(string _key)
	{
		int num = 0;
		foreach (string item in key)
		{
			// The match is a prefix match that ignores case and spaces, and the first stored key
			// in list order wins. For example, "fire" matches a stored "Fire Damage".
			if (IsTheKey(item, _key))
			{
				return "#" + ColorUtility.ToHtmlStringRGB(color[num]);
			}
			num++;
		}
		// An unknown key comes back unchanged, so replacing it leaves the text as it was.
		return _key;
	}

	public Color GetKeyColor(string _key)
	{
		int num = 0;
		foreach (string item in key)
		{
			if (IsTheKey(item, _key))
			{
				return color[num];
			}
			num++;
		}
		return Color.white;
	}

	private bool IsTheKey(string _source, string _key)
	{
		return _source.Replace(" ", "").ToLower().StartsWith(_key.Replace(" ", "")
			.ToLower());
	}

	public string ReplaceColorTags(string _text)
	{
		if (_text == null)
		{
			return "";
		}
		// Splits on "<color" and rewrites each piece that starts with "=". For example,
		// "<color=red>hi" gives the piece "=red>hi", and "red" is replaced by its hex, giving
		// "=#RRGGBB>hi". The pieces are then joined back with "<color".
		string[] array = _text.Split("<color");
		string text = "";
		if (_text.StartsWith("<color"))
		{
			text += "<color";
		}
		text = array[0];
		int num = 0;
		string[] array2 = array;
		foreach (string text2 in array2)
		{
			if (text2.StartsWith("="))
			{
				int num2 = text2.IndexOf(">");
				array[num] = "=" + Instance.ReplaceKeyWithColor(text2.Substring(1, num2), text2.Substring(1, num2 - 1)) + text2.Substring(num2 + 1, text2.Length - num2 - 1);
			}
			if (num > 0)
			{
				text = text + "<color" + array[num];
			}
			num++;
		}
		if (array.Length == 0)
		{
			return _text;
		}
		return text;
	}
}
