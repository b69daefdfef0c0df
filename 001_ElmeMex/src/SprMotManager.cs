using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Loads sprite (.ISP) and animation (.ANI) files once and hands out their shared data by index.
/// The first argument of every call picks a separate set; the game uses set 0. A path of another
/// kind gives index -1 and a null data; a kind's file that is not there loads as a blank
/// placeholder. Files are found as the game's other data is: the path upper-cased, ".BYTES"
/// dropped, as a TextAsset from SEWebStreaming or else from Resources (so "DATA/07_UI/HUD/A.ISP"
/// is the resources file DATA/07_UI/HUD/A.ISP, or A.ISP.txt / A.ISP.bytes beside it). Their text
/// format is described in SPRITE_DATA/SpriteData.cs and AnimationData.cs.
/// </summary>
public static class SprMotManager
{
	static Dictionary<int, List<SPRITE_DATA.SpriteData>> dicSprite = new Dictionary<int, List<SPRITE_DATA.SpriteData>>();
	static Dictionary<int, List<AnimationData>> dicAni = new Dictionary<int, List<AnimationData>>();

	static string GetKey(string strPath)
	{
		string strKey = strPath.Replace('\\', '/').ToUpperInvariant();
		if(strKey.EndsWith(".BYTES"))
			strKey = strKey.Substring(0, strKey.Length - 6);
		return strKey;
	}

	static List<T> GetSet<T>(Dictionary<int, List<T>> dic, int nSet)
	{
		List<T> list;
		if(dic.TryGetValue(nSet, out list) == false)
		{
			list = new List<T>();
			dic[nSet] = list;
		}
		return list;
	}

	public static int GetSpriteDataIdx(int nSet, string strPath)
	{
		if(strPath == null)
			return -1;
		string strKey = GetKey(strPath);
		if(strKey.EndsWith(".ISP") == false)
			return -1;

		List<SPRITE_DATA.SpriteData> list = GetSet(dicSprite, nSet);
		for(int i = 0; i < list.Count; i++)
		{
			if(list[i].strPath == strKey)
				return i;
		}

		SPRITE_DATA.SpriteData data = new SPRITE_DATA.SpriteData();
		data.strPath = strKey;
		list.Add(data);
		List<string[]> lines = ReadTextLines(strKey);
		if(lines != null)
			data.Load(lines);
		else
			data.textures = new Texture2D[] { new Texture2D(1, 1) };
		return list.Count - 1;
	}

	public static SPRITE_DATA.SpriteData GetSprPtr(int nSet, int idx)
	{
		List<SPRITE_DATA.SpriteData> list = GetSet(dicSprite, nSet);
		if(idx < 0 || idx >= list.Count)
			return null;
		return list[idx];
	}

	public static int GetAniDataIdx(int nSet, string strPath)
	{
		if(strPath == null)
			return -1;
		string strKey = GetKey(strPath);
		if(strKey.EndsWith(".ANI") == false)
			return -1;

		List<AnimationData> list = GetSet(dicAni, nSet);
		for(int i = 0; i < list.Count; i++)
		{
			if(list[i].strPath == strKey)
				return i;
		}

		// Registered before loading, so a file naming itself in its library finds this entry.
		AnimationData data = new AnimationData();
		data.strPath = strKey;
		list.Add(data);
		int idx = list.Count - 1;
		List<string[]> lines = ReadTextLines(strKey);
		if(lines != null)
			data.Load(lines);
		return idx;
	}

	public static AnimationData GetAniDataPtr(int nSet, int idx)
	{
		List<AnimationData> list = GetSet(dicAni, nSet);
		if(idx < 0 || idx >= list.Count)
			return null;
		return list[idx];
	}

	/// <summary>
	/// The file split into lines of tokens, without blank lines and comments; null when there is
	/// no such file.
	/// </summary>
	public static List<string[]> ReadTextLines(string strKey)
	{
		TextAsset textAsset = null;
		if(SEWebStreaming.shared != null)
			textAsset = SEWebStreaming.shared.GetResource(strKey) as TextAsset;
		if(textAsset == null)
			textAsset = Resources.Load(strKey) as TextAsset;
		if(textAsset == null)
			return null;

		List<string[]> lines = new List<string[]>();
		foreach(string strLine in textAsset.text.Split('\n'))
		{
			string[] tokens = Tokenize(strLine);
			if(tokens.Length > 0)
				lines.Add(tokens);
		}
		return lines;
	}

	static string[] Tokenize(string strLine)
	{
		List<string> tokens = new List<string>();
		StringBuilder sb = new StringBuilder();
		bool bQuote = false, bToken = false;
		foreach(char c in strLine)
		{
			if(bQuote)
			{
				if(c == '"')
					bQuote = false;
				else
					sb.Append(c);
			}
			else if(c == '"')
			{
				bQuote = true;
				bToken = true;
			}
			else if(c == '#')
			{
				break;
			}
			else if(char.IsWhiteSpace(c))
			{
				if(bToken)
					tokens.Add(sb.ToString());
				sb.Length = 0;
				bToken = false;
			}
			else
			{
				sb.Append(c);
				bToken = true;
			}
		}
		if(bToken)
			tokens.Add(sb.ToString());
		return tokens.ToArray();
	}

	public static int ToInt(string[] tokens, int idx)
	{
		int nValue;
		if(idx < tokens.Length && int.TryParse(tokens[idx], NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue))
			return nValue;
		return (int)ToFloat(tokens, idx, 0.0f);
	}

	public static float ToFloat(string[] tokens, int idx)
	{
		return ToFloat(tokens, idx, 0.0f);
	}

	public static float ToFloat(string[] tokens, int idx, float fDefault)
	{
		float fValue;
		if(idx < tokens.Length && float.TryParse(tokens[idx], NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
			return fValue;
		return fDefault;
	}
}
