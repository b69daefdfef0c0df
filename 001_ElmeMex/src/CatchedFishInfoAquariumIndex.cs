using UnityEngine;

// 한 번 잡은 물고기를 가진 어항 index, fish info
public class CatchedFishInfoAquariumIndex
{
	public byte aquariumIndex;
	public CatchedFishInfo catchedFish;
	
	public CatchedFishInfoAquariumIndex(byte aquariumIndex_, CatchedFishInfo catchedFish_)
	{
		aquariumIndex = aquariumIndex_;
		catchedFish = catchedFish_;
	}
}
