/*
 * Decode reads eleven fields in declaration order, all of them 4 bytes except the 2-byte
 * DrawStreak, so one record takes 42 bytes of the stream. The order must match the sender's.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// The user's multiplayer results and play statistics (User.Record), filled by GetRecord.
	/// </summary>
	public class UserRecord
	{
		public uint Win { get; internal set; }
		public uint Lose { get; internal set; }
		public uint DrawTotal { get; internal set; }
		public ushort DrawStreak { get; internal set; }
		public uint PlayedTotal { get; internal set; }
		public uint LineBreak { get; internal set; }
		public uint PerfectMov1 { get; internal set; }
		public uint PerfectMov2 { get; internal set; }
		public uint PerfectMov3 { get; internal set; }
		public uint PerfectMov4 { get; internal set; }
		public uint PerfectMov5 { get; internal set; }

		internal void Decode(ISmartStream s)
		{
			// No value survives from an earlier decode, because each call overwrites all eleven
			// fields.
			Win = s.Decode4();
			Lose = s.Decode4();
			DrawTotal = s.Decode4();
			DrawStreak = s.Decode2();
			PlayedTotal = s.Decode4();
			LineBreak = s.Decode4();
			PerfectMov1 = s.Decode4();
			PerfectMov2 = s.Decode4();
			PerfectMov3 = s.Decode4();
			PerfectMov4 = s.Decode4();
			PerfectMov5 = s.Decode4();
		}
	}
}
