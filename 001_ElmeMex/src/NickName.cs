using System.Text;

/// <summary>
/// Nickname rules: letters, digits and Hangul syllables only; SIZE.NICKNAME_MIN to
/// SIZE.NICKNAME_CLI_MAX bytes, where a Hangul syllable counts two.
/// </summary>
public static class NickName
{
	static bool IsAllowed(char c)
	{
		return (c < 128 && char.IsLetterOrDigit(c)) || (c >= '\uAC00' && c <= '\uD7A3');
	}

	public static bool CheckCharset(string name)
	{
		if (name == null)
		{
			return false;
		}
		foreach (char c in name)
		{
			if (!IsAllowed(c))
			{
				return false;
			}
		}
		return true;
	}

	public static bool CheckLength(string name)
	{
		int size = 0;
		foreach (char c in name ?? string.Empty)
		{
			size += c < 128 ? 1 : 2;
		}
		return size >= (int)ElmeMex.Game.BigFish2.SIZE.NICKNAME_MIN && size <= (int)ElmeMex.Game.BigFish2.SIZE.NICKNAME_CLI_MAX;
	}

	/// <summary>
	/// The name as the game's font can draw it: control characters and characters beyond the
	/// basic plane (two UTF-16 units, such as emoji) become '?'.
	/// </summary>
	public static string MakeUserNameForFont(string name)
	{
		StringBuilder text = new StringBuilder();
		foreach (Rune rune in (name ?? string.Empty).EnumerateRunes())
		{
			text.Append(rune.IsBmp && !Rune.IsControl(rune) ? (char)rune.Value : '?');
		}
		return text.ToString();
	}
}
