using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// One aquarium of a user: its size grade (5 is the smallest), its items and its fish.
	/// </summary>
	public class Aquarium
	{
		public byte AquaNum { get; internal set; }
		public byte Grade { get; internal set; }
		public Dictionary<ulong, PositionedObject> PositionedItems { get; private set; }
		public Dictionary<ulong, CaughtFish> CaughtFishes { get; private set; }

		public Aquarium()
		{
			PositionedItems = new Dictionary<ulong, PositionedObject>();
			CaughtFishes = new Dictionary<ulong, CaughtFish>();
		}

		/// <summary>
		/// Replaces the items and fish with the ones the stream lists.
		/// </summary>
		internal void DecodeDetail(ISmartStream s)
		{
			PositionedItems.Clear();
			CaughtFishes.Clear();
			for (int i = s.Decode2(); i > 0; --i)
			{
				PositionedObject item = PositionedObject.Decode(s);
				PositionedItems[item.SN] = item;
			}
			for (int i = s.Decode2(); i > 0; --i)
			{
				CaughtFish fish = CaughtFish.Decode(s);
				CaughtFishes[fish.SN] = fish;
			}
		}
	}
}
