/*
 * Holds one user's record for a stage and fills it from a stream in two separate steps: Decode
 * reads the fixed counters and scores, and DecodeRepFishes rebuilds the fish table keyed by
 * FishCode.
 */
using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// A user's record on one stage (map). RepFishes is filled by GetStageDetail.
	/// </summary>
	public class Stage
	{
		public uint MapCode { get; internal set; }
		public uint MapPoint { get; internal set; }
		public uint CntClear { get; internal set; }
		public uint CntFailed { get; internal set; }
		public byte ScoreSimulation { get; internal set; }
		public byte ScoreArcade { get; internal set; }
		public byte FailStSimulation { get; internal set; }
		public byte FailStArcade { get; internal set; }
		public Dictionary<uint, RepFish> RepFishes { get; private set; }

		public Stage()
		{
			RepFishes = new Dictionary<uint, RepFish>();
		}

		internal void Decode(ISmartStream s)
		{
			// Reads every field except MapCode, in this fixed order: three 4-byte counts, then
			// four single bytes. The order must match the sender's layout.
			MapPoint = s.Decode4();
			CntClear = s.Decode4();
			CntFailed = s.Decode4();
			ScoreSimulation = s.Decode1();
			ScoreArcade = s.Decode1();
			FailStSimulation = s.Decode1();
			FailStArcade = s.Decode1();
		}

		internal void DecodeRepFishes(ISmartStream s)
		{
			// Clearing first makes a second call replace the table rather than merge into it. A
			// 2-byte count comes before the fish, and a repeated FishCode keeps the last fish
			// read.
			RepFishes.Clear();
			for (int i = s.Decode2(); i > 0; --i)
			{
				RepFish fish = RepFish.Decode(s);
				RepFishes[fish.FishCode] = fish;
			}
		}
	}
}
