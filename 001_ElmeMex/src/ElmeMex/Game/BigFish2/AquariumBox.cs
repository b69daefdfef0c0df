using System.Collections.Generic;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// The user's aquariums by number and the aquarium items in stock (item code, quantity).
	/// </summary>
	public class AquariumBox
	{
		ProxyServer m_server;

		internal AquariumBox(ProxyServer server)
		{
			m_server = server;
			Aquariums = new Dictionary<byte, Aquarium>();
			Items = new Dictionary<uint, ushort>();
		}

		public Dictionary<byte, Aquarium> Aquariums { get; private set; }
		public Dictionary<uint, ushort> Items { get; internal set; }

		/// <summary>
		/// Uses a quantity of an item in stock, such as fish food.
		/// </summary>
		public void UseItem(uint itemCode, ushort quantity)
		{
			m_server.UseAquariumItem(itemCode, quantity);
		}

		public void PositionItem(byte aquaNum, ulong itemSN, int posX, int posY, int scale, int layerAndSeq)
		{
			m_server.PositionItem(aquaNum, itemSN, posX, posY, (byte)scale, layerAndSeq);
		}

		public void MakeBait(byte aquaNum, ulong fishSN)
		{
			m_server.MakeBait(aquaNum, fishSN);
		}

		internal Aquarium Get(byte aquaNum)
		{
			Aquarium aquarium;
			return Aquariums.TryGetValue(aquaNum, out aquarium) ? aquarium : null;
		}
	}
}
