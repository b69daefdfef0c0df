/*
 * Defines the element types read from the binary game table, each loading its fields from an
 * SEBinaryReader in a fixed stream order. Subclasses call base.Load to read the shared name and ID
 * around their own fields. A data element reads a count, then for each entry an integer type tag
 * that picks the small value class that reads the payload. Equipment elements add a long run of
 * stats and an optional item info block. Item-gain entries register their rewards in
 * BF2Table.shared while loading, and the fish size class draws a random size scaled by a
 * catch-count bonus taken from a data element.
 */
using UnityEngine;

// BF2Table 전체에서 사용하는 기본 단위의 테이블 정보
public class BF2TableElement
{
	// Element를 구분하는 string 정보(외부에서 Set/Get을 사용하지 않고, FolderElementGet.txt에 정의된 문자열 코드를 사용해야 한다.
	private string			strName;
	// Element를 구분하는 고유 아이디
	private uint			uiID;
	
	/// <summary>
	/// Reads the name string, then the 32-bit ID. The Res, Data and Equip loaders call this before
	/// their own fields and the achievement loader calls it after them, so where base.Load sits
	/// decides the stream layout of each element type.
	/// </summary>
	public virtual void Load(SEBinaryReader br)
	{
		strName 	= br.ReadBinaryString();
		uiID		= br.ReadUInt32();
	}
	
	// get / set
	public string STRNAME
	{
		get { return strName; }
		set { strName = value; }
	}
	public uint UIID
	{
		get { return uiID; }
		set { uiID  = value; }
	}
	
	/// <summary>
	/// Elements without purchasable item info keep these defaults. Equipment overrides both, so
	/// HasItemInfo is true only when its optional item info block was in the file.
	/// </summary>
	public virtual BF2TableElementItemInfo ItemInfo
	{
		get { return null; }
	}
	public virtual bool HasItemInfo
	{
		get { return false; }
	}

	////////////////////////////////
	// 이 아래의 함수들은 모두 ID를 분석하기 위한 헬퍼 함수이다
	public enTABLE_EQUIP_KIND GetKind()
	{
		return GetKind(this.UIID);
	}
	/// <summary>
	/// Kind is the ID with its last six digits dropped, so 501020003 / 1000000 gives 501.
	/// </summary>
	public static enTABLE_EQUIP_KIND GetKind(uint ID)
	{
		return (enTABLE_EQUIP_KIND)(ID/1000000);
	}
	public enTABLE_EQUIP_SUB GetEquipSub()
	{
		return GetEquipSub(this.UIID);
	}
	/// <summary>
	/// Sub-kind drops the last four digits, so 501020003 / 10000 gives 50102, whose leading digits
	/// repeat the kind; IsKindType tests exactly that.
	/// </summary>
	public static enTABLE_EQUIP_SUB GetEquipSub(uint ID)
	{
		return (enTABLE_EQUIP_SUB)(ID/10000);
	}
	
	// 이하 Res를 참조하게 될때를 판단하기 위한 함수들
	public virtual bool IsResType()	{ return false; }
	/// <summary>
	/// The base returns NONE. Concrete element types return the type they are stored under, and
	/// callers switch on it before casting.
	/// </summary>
	public virtual TABLE_ELEMENT_TYPE GetElementType() { return TABLE_ELEMENT_TYPE.NONE; }
}



// 구글Res를 이용하여 외부에서 참조하는 게임 요소들을 Table화 할 때 사용하는 함수
public class BF2TableResElement : BF2TableElement
{
	private string			strName;		// 실제 Resources.Load에서 사용된다.
	private byte			motionIndex;	// 테이블에서 필요한 모션의 index를 넘겨줌
	
	public override bool IsResType()	{ return true; }
	
	public string	GetResName()		{ return strName; }
	public byte		GetMotionIndex()	{ return motionIndex; }

	/// <summary>
	/// Stream layout is the base name and ID, then the resource name, then one motion index byte.
	/// The resource name goes into this class's own strName, which is separate from the base
	/// class's private field of the same name.
	/// </summary>
	public override void Load(SEBinaryReader br)
	{
		base.Load(br);
		
		strName 		= br.ReadBinaryString();
		motionIndex		= br.ReadByte();
	}
}

// 데이터 type
public class TableElementDataBase
{
	/// <summary>
	/// MAX marks the base type, which reads nothing from the stream; only subclasses consume bytes.
	/// </summary>
	public virtual enTABLE_ELEMENT_DATA_TYPE GetDATAType()	{ return enTABLE_ELEMENT_DATA_TYPE.MAX; }
	public virtual void Load(SEBinaryReader br)				{ }
}

// 공용 태이블
public class TableElementDataInt : TableElementDataBase
{
	public int iValue;
	
	public override enTABLE_ELEMENT_DATA_TYPE GetDATAType() { return enTABLE_ELEMENT_DATA_TYPE.INT; }
	public override void Load(SEBinaryReader br)
	{
		iValue = br.ReadInt32();
	}
}
public class TableElementDataFloat : TableElementDataBase
{
	public float fValue;
	
	public override enTABLE_ELEMENT_DATA_TYPE GetDATAType() { return enTABLE_ELEMENT_DATA_TYPE.FLOAT; }
	public override void Load(SEBinaryReader br)
	{
		fValue = br.ReadSingle();
	}
}
public class TableElementDataRangeInt : TableElementDataBase
{
	public int iMin;
	public int iMax;

	public override enTABLE_ELEMENT_DATA_TYPE GetDATAType() { return enTABLE_ELEMENT_DATA_TYPE.RANGE_INT; }
	public override void Load(SEBinaryReader br)
	{
		iMin = br.ReadInt32();
		iMax = br.ReadInt32();
	}
}
public class TableElementDataRangeFloat : TableElementDataBase
{
	public float fMin;
	public float fMax;

	public override enTABLE_ELEMENT_DATA_TYPE GetDATAType() { return enTABLE_ELEMENT_DATA_TYPE.RANGE_FLOAT; }
	public override void Load(SEBinaryReader br)
	{
		fMin = br.ReadSingle();
		fMax = br.ReadSingle();
	}
}
public class TableElementDataSID : TableElementDataBase
{
	public string sid;
	
	public override enTABLE_ELEMENT_DATA_TYPE GetDATAType() { return enTABLE_ELEMENT_DATA_TYPE.SID; }
	public override void Load(SEBinaryReader br)
	{
		sid = br.ReadBinaryString();
	}
}
public class TableElementDataLocalize : TableElementDataBase
{
	/// <summary>
	/// Created up front so Load fills it in place, using the same loader as string table elements.
	/// </summary>
	public BF2TableElementString	localize = new BF2TableElementString();
	
	public override enTABLE_ELEMENT_DATA_TYPE GetDATAType() { return enTABLE_ELEMENT_DATA_TYPE.LOCALIZE; }
	public override void Load(SEBinaryReader br)
	{
		localize.Load(br);
	}
}
// 추첨권 type
public class TableElementDataItemGain : TableElementDataBase
{
	public float	fPercent;
	public int		goodsCode;
	/// <summary>
	/// Two reward slots, each an item ID with a count; a slot whose count is 0 is not registered as
	/// goods.
	/// </summary>
	public uint[]	itemID	= new uint[2];
	public int[]	count	= new int[2];
	
	public override enTABLE_ELEMENT_DATA_TYPE GetDATAType() { return enTABLE_ELEMENT_DATA_TYPE.ITEM_GAIN; }
	/// <summary>
	/// Stream layout is item 1 ID and count, item 2 ID and count, the percent, then the goods code.
	/// Each nonzero slot is appended under the goods code in BF2Table.shared, so the shared table
	/// must already be set, and loading again appends duplicates unless the goods dictionary is
	/// cleared first, as BF2Table.Load does.
	/// </summary>
	public override void Load(SEBinaryReader br)
	{
		itemID[0] 	= br.ReadUInt32();
		count[0]	= br.ReadInt32();
		itemID[1]	= br.ReadUInt32();
		count[1]	= br.ReadInt32();
		fPercent	= br.ReadSingle();
		goodsCode	= br.ReadInt32();
		if( count[0] != 0 )
			BF2Table.shared.AddGoodsInfo((uint)goodsCode, itemID[0], (uint)count[0]);
		if( count[1] != 0 )
			BF2Table.shared.AddGoodsInfo((uint)goodsCode, itemID[1], (uint)count[1]);
	}
	
	/// <summary>
	/// Comparison for List.Sort that orders entries by their first item ID, ascending, and ignores
	/// every other field, so equal first IDs compare as 0.
	/// </summary>
	public static int SortItemCode(TableElementDataItemGain a, TableElementDataItemGain b)
	{
		if(a.itemID[0]==b.itemID[0]) {
			return 0;
		}
		else if(a.itemID[0]<b.itemID[0]) {
			return -1;
		}
		return 1;
	}
}

// TABLE_ELEMENT_TYPE.DATA : 6
public class BF2TableElementData : BF2TableElement
{
	public TableElementDataBase[]	datas;
	
	public override TABLE_ELEMENT_TYPE GetElementType() { return TABLE_ELEMENT_TYPE.DATA; }
	/// <summary>
	/// Stream layout is the base name and ID, an entry count, then for each entry a 32-bit type tag
	/// followed by that type's payload. Entries keep file order, so callers read them by position,
	/// as GetfRandom does with indexes 0 to 2.
	/// </summary>
	public override void Load(SEBinaryReader br)
	{
		base.Load(br);
		
		int dataCount = br.ReadInt32();
		
		datas = new TableElementDataBase[dataCount];
		for(int dataCnt=0; dataCnt<dataCount; dataCnt++)
		{
			// The tag picks the class whose Load reads the payload; for example, RANGE_FLOAT reads
			// two floats, min then max.
			enTABLE_ELEMENT_DATA_TYPE	type = (enTABLE_ELEMENT_DATA_TYPE)br.ReadInt32();
			
			switch(type)
			{
			case enTABLE_ELEMENT_DATA_TYPE.INT:
				datas[dataCnt] = new TableElementDataInt();
				break;
			
			case enTABLE_ELEMENT_DATA_TYPE.FLOAT:
				datas[dataCnt] = new TableElementDataFloat();
				break;
			
			case enTABLE_ELEMENT_DATA_TYPE.RANGE_INT:
				datas[dataCnt] = new TableElementDataRangeInt();
				break;
			
			case enTABLE_ELEMENT_DATA_TYPE.RANGE_FLOAT:
				datas[dataCnt] = new TableElementDataRangeFloat();
				break;
			
			case enTABLE_ELEMENT_DATA_TYPE.SID:
				datas[dataCnt] = new TableElementDataSID();
				break;
			
			case enTABLE_ELEMENT_DATA_TYPE.LOCALIZE:
				datas[dataCnt] = new TableElementDataLocalize();
				break;
			
			case enTABLE_ELEMENT_DATA_TYPE.ITEM_GAIN:
				datas[dataCnt] = new TableElementDataItemGain();
				break;
			}
			
			datas[dataCnt].Load(br);
		}
		
		br.SeekBinaryString();
	}
}


// 공용 장비 테이블
// unique tag : UIID
public class BF2TableElementEquip : BF2TableResElement
{
	// 받아놓은 아이템 정보를 가지고 있는다.
	private BF2TableElementItemInfo		itemInfo;
	
	private int		iBreakPointCount;			// 대낚시터 한판 안에서 내구도 감소된 횟수
	private float	fBreakPointRecover;			// 내구도 감소를 방어하는  %
	private float	fRecoverStamina;			// 스테미너 회복	0~100 이상
	private float	fReelingTension;			// 레일 사이, 로드만 장착해야 발연 설령 설정이 있더라도 찌의 체커링을 증가하거나 스플린트를 감소시킴.	0~100 이상
	private float	fExpandAcc1Step;			// 장력 1단계 발생 시간 연장
	private float	fExpandAcc2Step;			// 장력 2단계 발생 시간 연장
	private float	fCastingSpeed;				// 캐스팅 이동속도 / 시간 단축됨.			0~100 이상
	private float	fCastingRange;				// 캐스팅 거리 / 사거리 증가됨.				0~100%	
	private float	fHighTensionZone;			// 릴링할 때 장력 증가율.	정의 : 낚시바늘 만나 낚싯줄 당겨올 때 과도한 힘.
	private float	fControlBad_Tension;		// 가이드에 밀림때 장력 증가율.				0~100 이상
	private float	fNibbleTime;				// 찌의 움직임 감지 시간					0~100(초)
	private float	fStaminaReducePeriodTime;	// 스테미너 감소 주기					0~100 이상
	private float	fReelingSpeed;				// 릴링 속도						0~100 초과
	private float	fFishStamina;				// 물고기의 스테미너
	private float	fGoldenFish;				// 황금어류 물리
	private float	fKeyFish;					// 감지횟수, 키 피쉬(고확률 물고기)만 감지하게조절.	0~100 이상
	private float	fImmediateBite;				// 즉 찌/스킨은 미끼 간섭 외에 다른 수치 간섭 안함. 이거 와 낚시대나 보호색은 별개임. 감지 횟수(감지 가능 횟수/증가가능 수치) %
	private float	fUpgradeMastery;			// 모든 업그레이드 수치					0~100
	private int		iFishGroupAddCount;			// 어종 감지 숫자					2~100 + @
	private float	fGroggy;					// 대낚시터 head off memory를 감소시킴
	private float	fTreasure;					// 보물
	private float	fExpUP;						// 배 차안에서 exp가 상승
	private float	fItemUpgrade;				// 강화 레벨
	private float	fHookingTime;				// 훈 타임
	private float	fJumpingTime;				// 도약 초기 콘트롤 시간
	private float	fTotalStamina;				// 기본 스테미나
	private float	fBonusExpPer;				// exp % 로 증가함

	public float		BonusExpPer {
		get			{ return this.fBonusExpPer; }
		set			{ this.fBonusExpPer = value; }
	}
	public float		TotalStamina {
		get			{ return this.fTotalStamina; }
		set			{ this.fTotalStamina = value; }
	}
	public float		JumpingTime {
		get			{ return this.fJumpingTime; }
		set			{ this.fJumpingTime = value; }
	}
	public float		HookingTime {
		get			{ return this.fHookingTime; }
		set			{ this.fHookingTime = value; }
	}
	public float		ItemUpgrade {
		get			{ return this.fItemUpgrade; }
		set			{ this.fItemUpgrade = value; }
	}
	public float 		ExpUP {
		get			{ return this.fExpUP; }
		set			{ this.fExpUP = value; }
	}
	public float 		FishStamina
	{
		get			{ return this.fFishStamina; }
		set			{ this.fFishStamina = value; }
	}
	public float 		GoldenFish
	{
		get 		{ return this.fGoldenFish; }
		set			{ this.fGoldenFish = value; }
	}
	public int		BreakPointCount
	{
		get			{ return this.iBreakPointCount; }
		set			{ this.iBreakPointCount = value; }
	}
	public float		BreakPointRecover
	{
		get			{ return this.fBreakPointRecover; }
		set			{ this.fBreakPointRecover = value; }
	}
	public float		RecoverStamina
	{
		get			{ return this.fRecoverStamina; }
		set			{ this.fRecoverStamina = value; }
	}
	public float		ReelingTension
	{
		get			{ return this.fReelingTension; }
		set			{ this.fReelingTension = value; }
	}
	public float		ExpandAcc1Step
	{
		get			{ return this.fExpandAcc1Step; }
		set			{ this.fExpandAcc1Step = value; }
	}
	public float		ExpandAcc2Step
	{
		get			{ return this.fExpandAcc2Step; }
		set			{ this.fExpandAcc2Step = value; }
	}
	public float		CastingSpeed
	{
		get			{ return this.fCastingSpeed; }
		set			{ this.fCastingSpeed = value; }
	}
	public float		CastingRange
	{
		get			{ return this.fCastingRange; }
		set			{ this.fCastingRange = value; }
	}
	public float		HighTensionZone
	{
		get			{ return this.fHighTensionZone; }
		set			{ this.fHighTensionZone = value; }
	}
	public float		ControlBad_Tension
	{
		get			{ return this.fControlBad_Tension; }
		set			{ this.fControlBad_Tension = value; }
	}
	public float		NibbleTime
	{
		get			{ return this.fNibbleTime; }
		set			{ this.fNibbleTime = value; }
	}
	public float		StaminaReducePeriodTime
	{
		get			{ return this.fStaminaReducePeriodTime; }
		set			{ this.fStaminaReducePeriodTime = value; }
	}
	public float		ReelingSpeed
	{
		get			{ return this.fReelingSpeed; }
		set			{ this.fReelingSpeed = value; }
	}
	public float		KeyFish
	{
		get			{ return this.fKeyFish; }
		set			{ this.fKeyFish = value; }
	}
	public float		ImmediateBite
	{
		get			{ return this.fImmediateBite; }
		set			{ this.fImmediateBite = value; }
	}
	public float		UpgradeMastery
	{
		get			{ return this.fUpgradeMastery; }
		set			{ this.fUpgradeMastery = value; }
	}
	public int		FishGroupAddCount
	{
		get			{ return this.iFishGroupAddCount; }	
		set			{ this.iFishGroupAddCount = value; }	
	}
	public float		Groggy
	{
		get			{ return this.fGroggy; }
		set			{ this.fGroggy = value; }
	}
	public float		Treasure
	{
		get			{ return this.fTreasure; }
		set			{ this.fTreasure = value; }
	}
	
	// 겹치는 장비
	public void Merge(BF2TableElementEquip tableEquip)
	{
		// Adds every stat of the other piece into this one, so merging several pieces gives their
		// totals. Name, ID and item info are untouched, and a null argument changes nothing.
		if( tableEquip == null )
			return;

		// merging
		this.BreakPointCount += tableEquip.BreakPointCount;
		this.BreakPointRecover+= tableEquip.BreakPointRecover;
		this.RecoverStamina += tableEquip.RecoverStamina;
		this.ReelingTension += tableEquip.ReelingTension;
		this.ExpandAcc1Step += tableEquip.ExpandAcc1Step;
		this.ExpandAcc2Step += tableEquip.ExpandAcc2Step;
		this.CastingSpeed += tableEquip.CastingSpeed;
		this.CastingRange += tableEquip.CastingRange;
		this.HighTensionZone += tableEquip.HighTensionZone;
		this.ControlBad_Tension += tableEquip.ControlBad_Tension;
		this.NibbleTime += tableEquip.NibbleTime;
		this.StaminaReducePeriodTime += tableEquip.StaminaReducePeriodTime;
		this.ReelingSpeed += tableEquip.ReelingSpeed;
		this.KeyFish += tableEquip.KeyFish;
		this.ImmediateBite += tableEquip.ImmediateBite;
		this.UpgradeMastery += tableEquip.UpgradeMastery;
		this.FishGroupAddCount += tableEquip.FishGroupAddCount;
		this.Groggy += tableEquip.Groggy;
		this.Treasure += tableEquip.Treasure;
		this.FishStamina += tableEquip.FishStamina;
		this.GoldenFish += tableEquip.GoldenFish;
		this.ExpUP += tableEquip.ExpUP;
		this.ItemUpgrade += tableEquip.ItemUpgrade;
		this.HookingTime += tableEquip.HookingTime;
		this.JumpingTime += tableEquip.JumpingTime;
		this.TotalStamina += tableEquip.TotalStamina;
		this.BonusExpPer += tableEquip.BonusExpPer;
	}

	public override BF2TableElementItemInfo ItemInfo
	{
		get { return itemInfo; }
	}
	public override bool HasItemInfo
	{
		get { return ( itemInfo != null ); }
	}
	
	/// <summary>
	/// True when the sub-kind divided by 100 equals the kind: kind 501 with sub 50102 gives 501, a
	/// match, while sub 50203 gives 502, no match.
	/// </summary>
	public static bool IsKindType(enTABLE_EQUIP_KIND kind, enTABLE_EQUIP_SUB type)
	{
		return (int)kind == ((int)type)/100;
	}
	
	public override TABLE_ELEMENT_TYPE GetElementType() { return TABLE_ELEMENT_TYPE.EQUIP; }
	
	public override void Load(SEBinaryReader br)
	{
		//테이블에서 읽어줄 때 오류가 나지 않도록, ResTable의 실제 load를 실행시킨다.
		base.Load(br);

		fRecoverStamina					= br.ReadSingle();
		fReelingTension					= br.ReadSingle();
		fExpandAcc1Step					= br.ReadSingle();
		fExpandAcc2Step					= br.ReadSingle();
		fCastingSpeed					= br.ReadSingle();
		fCastingRange					= br.ReadSingle();
		fHighTensionZone				= br.ReadSingle();
		fControlBad_Tension				= br.ReadSingle();
		fNibbleTime						= br.ReadSingle();
		// This stat is scaled down by 100 at load, so a stored 250 becomes 2.5; the others are
		// kept as read.
		fStaminaReducePeriodTime		= ( br.ReadSingle() / 100 );

		fReelingSpeed					= br.ReadSingle();
		fKeyFish						= br.ReadSingle();
		fImmediateBite					= br.ReadSingle();
		fUpgradeMastery					= br.ReadSingle();
		FishGroupAddCount				= br.ReadInt32();
		Groggy							= br.ReadSingle();
		Treasure						= br.ReadSingle();
		// The stream order differs from the declaration order: break point count and recover come
		// after treasure.
		BreakPointCount					= br.ReadInt32();
		BreakPointRecover				= br.ReadSingle();

		// 아이템 정보를 받아놓았는지 확인합니다.
		bool	itemInfoExist	= br.ReadBoolean();
		
		// The item info block is present only when the flag is true, and it gets a back reference
		// to this element before loading. The six trailing stats follow in either case, so the
		// flag must match the stream exactly.
		if ( itemInfoExist )
		{
			itemInfo		= new BF2TableElementItemInfo();
			itemInfo.ownTable	= this;
			itemInfo.Load(br);
		}
		
		this.GoldenFish		= br.ReadSingle();
		this.FishStamina	= br.ReadSingle();
		this.HookingTime	= br.ReadSingle();
		this.JumpingTime	= br.ReadSingle();
		this.TotalStamina	= br.ReadSingle();
		this.BonusExpPer	= br.ReadSingle();
	}
}

// 물고기의 사이즈 정보를 저장할 클래스
public class BF2TableElementFish_Size
{
	public float min;
	public float max;
	
	/// <summary>
	/// The default range is exactly 1 to 1, so GetfRandom then returns 1 times the bonus
	/// multiplier.
	/// </summary>
	public BF2TableElementFish_Size() {
		min = 1f;
		max = 1f;
	}
	
	public BF2TableElementFish_Size(float min_, float max_) {
		min = min_;
		max = max_;
	}
	
	/// <summary>
	/// Returns a random size between min and max in hundredths, scaled by a catch-count bonus for
	/// MONSTER grade only and cut to two decimals. The first three entries of data element
	/// 603000020 must be an int, a float and an int, in that order, for the casts to succeed.
	/// </summary>
	public float	GetfRandom( enFISH_GRADE grade, int catchCount )
	{
		BF2TableElementData data = BF2Table.shared.GetElement_DATA(603000020);
		
		int		freeCatches	= (((TableElementDataInt)data.datas[0] ).iValue);
		float	bonusPerCatch	=	((TableElementDataFloat)data.datas[1] ).fValue;
		int		bonusCap	= (((TableElementDataInt)data.datas[2] ).iValue);
		
		// The bonus grows by bonusPerCatch per catch beyond freeCatches and is capped at bonusCap. For example,
		// freeCatches 10, bonusPerCatch 2, bonusCap 8 and 15 catches give 5 × 2 = 10, capped to 8, so the
		// multiplier is 1.08.
		int		refCount	= (catchCount - freeCatches);			if(refCount<0)			refCount	= 0;
		float	bonus		= bonusPerCatch * refCount;				if(bonus>bonusCap)		bonus		= bonusCap;
		
		// Grades other than MONSTER get no bonus, so the multiplier is exactly 1.
		if( grade != enFISH_GRADE.MONSTER )		bonus = 0;
		
		float	count		= 1f + bonus / 100f;
		// The integer Random.Range excludes its upper bound, hence the +1: min 0.5 and max 1.2
		// draw 50 to 120 inclusive, giving 0.50 to 1.20 before the multiplier.
		float	fResult		= Random.Range((int)(min*100f), (int)(max*100f)+1) / 100f * count;
		
		// Multiplying by 100 and casting to uint drops everything past two decimals, so 1.2345
		// gives 123 and then 1.23; the step is applied twice.
		uint	iResult		= (uint)(fResult*100);
		fResult = (float)iResult/100;
		iResult		= (uint)(fResult*100);
		fResult = (float)iResult/100;
		
		return fResult;
	}
}
