/*
 * Holds a localized text element. Load reads colors, styles and flags, then walks five
 * per-language blocks. It keeps only the block for the static current language, or the English
 * block when the element's flag is set, and skips the others. Setting the static language also
 * sends a matching numeric locale code to the notification manager. The accessors return the
 * first, an indexed, a random, a split or a formatted string, and fall back to empty results when
 * the array is empty.
 */
using UnityEngine;

using System;
using System.Runtime.InteropServices;	// [FieldOffset]

public class BF2TableElementString : BF2TableElement
{
    string[] strings;
    public sbyte fontIndex;
    public int fontSize;
    public bool bRichText;
    public Color color;			// font color
    public Color colorOutline;
    public float fOutlineThickness;
	public STRING_STYLE style;
    public STRING_OUTLINE_STYLE styleOutline;

	/// <summary>
	/// Load uses this value to choose which language block to keep, so it has to be set before the
	/// tables load. Changing it later does not reload strings that are already read.
	/// </summary>
	private static STRING_LANGUAGE currentLanguage = STRING_LANGUAGE.DEFAULT;

	public static STRING_LANGUAGE CurrentLanguage
	{
		get { return currentLanguage; }
		set { 
			currentLanguage = value;
			if (SENotificationManager.shared != null) {
				SENotificationManager.shared.SetLocaleCode(LocaleCode);
			}
		}
	}

	public static byte LocaleCode {
		get {
			// Hangul maps to 1, default to 2, Japanese to 3, traditional Chinese to 4 and Chinese
			// to 5. Any other language also maps to 2.
			byte localecode = 2;
			if (CurrentLanguage == STRING_LANGUAGE.HANGUL) {
				localecode = 1;
			} else if (CurrentLanguage == STRING_LANGUAGE.DEFAULT) {
				localecode = 2;
			} else if (CurrentLanguage == STRING_LANGUAGE.JAPANESE) {
				localecode = 3;
			} else if (CurrentLanguage == STRING_LANGUAGE.CHINESE_TRADITIONAL) {
				localecode = 4;
			} else if (CurrentLanguage == STRING_LANGUAGE.CHINESE) {
				localecode = 5;
			}
			return localecode;
		}
	}

    public string[] Strings
    {
        get { return strings; }
        set { strings = value; }
    }

    /// <summary>
    /// Builds an element in memory instead of reading it from the file. It holds one string, and
    /// its colors and styles keep their default values.
    /// </summary>
    public static BF2TableElementString MakeVirtualTable(string str, int fontIndex, int size)
    {
        BF2TableElementString strElem = new BF2TableElementString();

        // 스트링
        strElem.strings = new string[1];
        strElem.strings[0] = str;
        strElem.fontIndex = (sbyte)fontIndex;        
        strElem.fontSize = size;
        // 나머지는 0

        return strElem;
    }

    public override TABLE_ELEMENT_TYPE GetElementType() { return TABLE_ELEMENT_TYPE.STRING; }
    public override void Load(SEBinaryReader br)
    {
        base.Load(br);
		STRING_LANGUAGE eLanguage = BF2TableElementString.currentLanguage;

        bool isEnglish = br.ReadBoolean();
        // The main color is stored as ARGB: bits 16–23 are red, 8–15 green, 0–7 blue and 24–31
        // alpha. The outline color below takes red from the low byte instead.
        uint colorvalue = br.ReadUInt32();
        color = new Color(((colorvalue >> 16) & 0xff) / 255f,
                          ((colorvalue >> 8) & 0xff) / 255f,
                          ((colorvalue >> 0) & 0xff) / 255f,
                          ((colorvalue >> 24) & 0xff) / 255f);
        colorvalue = br.ReadUInt32();
        colorOutline = new Color(((colorvalue >> 0) & 0xff) / 255f,
                                 ((colorvalue >> 8) & 0xff) / 255f,
                                 ((colorvalue >> 16) & 0xff) / 255f,
                                 ((colorvalue >> 24) & 0xff) / 255f);
        style = (STRING_STYLE)br.ReadUInt32();
		// The stored style is consumed so the reader stays aligned, but the field always ends up
		// as NONE.
		style = STRING_STYLE.NONE;
        styleOutline = (STRING_OUTLINE_STYLE)br.ReadUInt32();
        bRichText = br.ReadBoolean();
        // An integer is read and stored as a float thickness.
        fOutlineThickness = br.ReadUInt32();
        br.SeekUInt32();

		STRING_LANGUAGE eReadLanguage = BF2TableElementString.currentLanguage;
		// The English flag makes the English block the one kept, whatever the current language is.
		if (isEnglish) {
			eReadLanguage = STRING_LANGUAGE.ENGLISH;
		}
		try {
			// There are five blocks in enum order, each laid out as: count, font size as a float,
			// the strings, then the font index. Blocks for other languages are skipped field by
			// field so the next block starts at the right offset.
			for (int i = 0; i < 5; ++i) {
				if (i == (int)eReadLanguage) {
					int strcnt = br.ReadInt32();
					strings = new string[strcnt];
					fontSize = (int)br.ReadSingle();
					for (int j = 0; j < strcnt; ++j) {
						strings[j] = br.ReadBinaryString();
					}
					fontIndex = br.ReadSByte();
				} else {
					int strcnt = br.ReadInt32();
					br.SeekSingle();
					for (int j = 0; j < strcnt; ++j) {
						br.SeekBinaryString();
					}
					br.SeekSByte();
				}
			}
		} catch {
		}
    }

    public int GetRandomIndex()
    {
        if( strings.Length == 0 ) {
			return 0;
		}

		// Unity's integer Range excludes its upper bound, so every index of the array can come
		// back.
		return UnityEngine.Random.Range(0, strings.Length);
    }

	public string GetRandomString()
	{
		if ( strings.Length == 0 ) {
			return string.Empty;
		}
		int index = UnityEngine.Random.Range(0, strings.Length);
		return strings[index];
	}

	public static string GetRichColorString(string str, Color color) {
		// The result is in RRGGBBAA order, so opaque red gives <color=#ff0000ff>.
		string sColorA = ((int)(color.a * 255f)).ToString("x02");
		string sColorR = ((int)(color.r * 255f)).ToString("x02");
		string sColorG = ((int)(color.g * 255f)).ToString("x02");
		string sColorB = ((int)(color.b * 255f)).ToString("x02");

		return "<color=#" + sColorR + sColorG + sColorB + sColorA + ">" + str + "</color>";
	}

	public string[] GetString_Split_LineDelimiter() {
		if (strings.Length == 0) {
			string[] ret = new string[1];
			ret[0] = string.Empty;
			return ret;
		}
		// Only the first string is split on newline characters.
		return strings[0].Split( new char[] { '\n' } );
	}
	public string GetString_Without_LineDelimiter() {
		if (strings.Length == 0) {
			return string.Empty;
		}
		return strings[0].Replace("\n", string.Empty);
	}

	public string GetString() {
        if( strings.Length == 0 )
            return string.Empty;

		return strings[ 0 ];
	}

	public string GetString(int index) {
        if( index < 0 || index >= strings.Length )
            return string.Empty;

		return strings[ index ];
	}

    public static BF2TableElementString GetTable(uint tableID)
    {
        return BF2Table.shared.GetElement_STRING( tableID );
    }

	public void SetAppendFormatString(byte index, params object[] objs) {
		// The string is overwritten in place, so later GetString calls return the formatted text.
		strings[index] = AppendFormat(index, objs);
	}
	public string AppendFormat(byte index, params object[] objs) {
		try {
			string format = strings[ index ];
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.AppendFormat(format, objs);
			return stringBuilder.ToString();
		} catch {
			// A bad format or an index past the end falls back to GetString(index), which returns
			// an empty string for an out-of-range index.
			return GetString(index);
		}
	}
}
