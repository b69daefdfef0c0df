using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// The user's stages, by map code.
	/// </summary>
	public class StageBox
	{
		public Dictionary<uint, Stage> Stages { get; private set; }

		public StageBox()
		{
			Stages = new Dictionary<uint, Stage>();
		}

		/// <summary>
		/// Reads one stage record (map code first) into the stage it names, keeping its fish.
		/// </summary>
		internal Stage DecodeStage(ISmartStream s)
		{
			uint mapCode = s.Decode4();
			Stage stage;
			if (!Stages.TryGetValue(mapCode, out stage))
			{
				stage = new Stage() { MapCode = mapCode };
				Stages[mapCode] = stage;
			}
			stage.Decode(s);
			return stage;
		}
	}
}
