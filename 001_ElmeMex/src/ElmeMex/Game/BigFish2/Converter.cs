using System;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// Dates go to the server as the fourteen digits yyyyMMddHHmmss (SIZE.DATETIME) in one number.
	/// </summary>
	public static class Converter
	{
		public static ulong GetUlong(DateTime time)
		{
			return ulong.Parse(time.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// 0 or a number that isn't a date gives default(DateTime).
		/// </summary>
		internal static DateTime GetDateTime(ulong value)
		{
			DateTime time;
			DateTime.TryParseExact(value.ToString("D14"), "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time);
			return time;
		}
	}
}
