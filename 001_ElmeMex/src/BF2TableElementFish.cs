/*
 * Holds one fish row of the table, read from a binary stream. Load reads seven weight ranges and
 * seven length ranges (one per size grade), two localized strings and the numeric stats, then
 * hands the rest of the stream to the base loader. The other members answer questions from that
 * loaded data: a min/max range for a grade index, the sell price for a grade's size class, a point
 * value, and a fish kind taken from two digits of the ID.
 */
using UnityEngine;
using UnityEngine.UI;


public class BF2TableElementFish : BF2TableResElement
{
	public const byte SIZE_GRADE_MAX = 7;

	int sizeRatio;
	string strDesc;
	public int plusDifficult;
	public float maxStamina;
	public float fSilhouetteRatio;
	public int silhouetteKind;
	public bool bKeyFish;
	public bool bHardMovement;
	public int addTension;
	public int bonusExp;

	int bigCoin;
	int smallCoin;
	
	/// <summary>
	/// There is one range per size grade, indexed 0 to SIZE_GRADE_MAX - 1. The slots stay null
	/// until Load fills them.
	/// </summary>
	BF2TableElementFish_Size[] weight = new BF2TableElementFish_Size[ SIZE_GRADE_MAX ];
	BF2TableElementFish_Size[] length = new BF2TableElementFish_Size[ SIZE_GRADE_MAX ];

	BF2TableElementString eleStrExplain = new BF2TableElementString();
	BF2TableElementString eleStrName = new BF2TableElementString();

	public BF2TableElementFish()
	{
	}

	public int GetSellCoin(enFISH_GRADE fishGrade)
	{
		if (FishGrade.isBigFish(fishGrade)) {
			return bigCoin;
		} else {
			return smallCoin;
		}
	}

	public int SizeRatio
	{
		get { return sizeRatio; }
		set { sizeRatio = value; }
	}

	public string StrDesc
	{
		get { return strDesc; }
		set { strDesc = value; }
	}

	public ulong GetFishPoint(enFISH_GRADE grade, float fWeight) {
		return GetFishPoint(UIID, grade, fWeight);
	}

	public bool IsSpecialFish()
	{
		// This keeps the ten-thousands and hundred-thousands digits of the ID. For example,
		// 210050001 % 1000000 = 50001, and 50001 / 10000 = 5, so the fish is special. IsGoldenFish
		// and IsAncientFish use the same digits with 2 and 6.
		uint uiFishType = UIID % 1000000 / 10000;

		if (uiFishType == 5) {
			return true;
		} else {
			return false;
		}
	}

	public bool IsGoldenFish()
	{
		uint uiFishType = UIID % 1000000 / 10000;

		if (uiFishType == 2) {
			return true;
		} else {
			return false;
		}
	}

	public bool IsAncientFish()
	{
		uint uiFishType = UIID % 1000000 / 10000;
		
		if (uiFishType == 6) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// A fish missing from the table scores grade × 100. A fish in the table scores (grade +
	/// bonusExp) × 100, so grade 3 with bonusExp 2 gives 500.
	/// </summary>
	public static ulong GetFishPoint(uint fishID, enFISH_GRADE grade, float fWeight)
	{
		const ulong eachPoint = 100;

		BF2TableElementFish fishElement = BF2Table.shared.GetElement_FISH(fishID);

		if (fishElement == null) {
			return (ulong) grade * eachPoint;
		}

		ulong point = 0;

		point = (ulong)((int)grade + fishElement.bonusExp) * eachPoint;

		return point;
	}

	public BF2TableElementFish_Size GetWeight(int sizevalue)
	{
		// An index outside 0..6 returns null instead of throwing. GetLength below does the same.
		if (sizevalue < 0 || sizevalue >= weight.Length) {
			return null;
		}

		return weight[ sizevalue ];
	}
	
	public BF2TableElementFish_Size GetLength(int lenvalue)
	{
		if (lenvalue < 0 || lenvalue >= length.Length) {
			return null;
		}

		return length[ lenvalue ];
	}

	public BF2TableElementFish_Size[] GetWeightArray() { return weight; }
	public BF2TableElementFish_Size[] GetLengthArray() { return length; }

	public BF2TableElementString GetElementStrExplain() { return eleStrExplain; }
	public BF2TableElementString GetElementStrName() { return eleStrName; }

	public int AdjustFishSize()
	{
		return 0;
	}

	public override TABLE_ELEMENT_TYPE GetElementType() { return TABLE_ELEMENT_TYPE.BF_FISH; }

	public override void Load(SEBinaryReader br)
	{
		// Every read here must follow the file's field order exactly. The base data comes last in
		// the stream.
		int index = 0;

		index = 0;
		for (; index < SIZE_GRADE_MAX; index++) {
			weight[ index ] = new BF2TableElementFish_Size();
			weight[ index ].min = br.ReadSingle();
			weight[ index ].max = br.ReadSingle();
		}
		
		index = 0;
		for (; index < SIZE_GRADE_MAX; index++) {
			length[ index ] = new BF2TableElementFish_Size();
			length[ index ].min = br.ReadSingle();
			length[ index ].max = br.ReadSingle();
		}
		
		eleStrExplain.Load(br);
		eleStrName.Load(br);

		sizeRatio = br.ReadInt32();
		plusDifficult = br.ReadInt32();

		// The stored value packs two numbers. The tens and higher digits become maxStamina and the
		// last digit stays as plusDifficult, so 1234 gives maxStamina 1230 and plusDifficult 4.
		maxStamina = plusDifficult - plusDifficult % 10;
		plusDifficult = plusDifficult % 10;

		// The stream stores a percentage, so 150 becomes 1.5.
		fSilhouetteRatio = br.ReadInt32() / 100.0f;
		silhouetteKind = br.ReadInt32();
		// A stored kind of zero or less is raised to 1.
		if( silhouetteKind < 1 ){
			silhouetteKind = 1;
		}
		
		bKeyFish = br.ReadBoolean();
		// The small-fish coin comes before the big-fish coin in the stream.
		smallCoin = br.ReadInt32();
		bigCoin = br.ReadInt32();

		bHardMovement = br.ReadBoolean();		// flags
		addTension = br.ReadInt32();			// 증가율 %

		bonusExp = br.ReadInt32();

		base.Load(br);
	}
}
