/// <summary>
/// Loads an achievement by reading three localized strings, the coin and point rewards, a list of
/// reward item IDs with counts and a goods code, and only then the base name and ID. Each nonzero
/// reward is registered with BF2Table.shared under the goods code. The achievement's class and kind
/// are decoded from digits of its ID, and GetRewardItemString turns the rewards into one
/// comma-separated line by looking each item up in the shared table.
/// </summary>
public class BF2TableElementAchievement : BF2TableElement
{
	public stRewardItem[]		rewardItems;
	public int					coin;
	public ulong				point;
	public int					goodsCode;

	private BF2TableElementString eleStrExplain		= new BF2TableElementString();
	private BF2TableElementString eleStrExplain_Complete= new BF2TableElementString();
	private BF2TableElementString eleStrName			= new BF2TableElementString();
	
	public BF2TableElementAchievement() { }
	
	public BF2TableElementString EleStrExplain {
		get { return this.eleStrExplain; }
		set { this.eleStrExplain = value; }
	}
	
	public BF2TableElementString EleStrExplain_Complete {
		get { return this.eleStrExplain_Complete; }
		set { this.eleStrExplain_Complete = value; }
	}
	
	public BF2TableElementString EleStrName {
		get { return this.eleStrName; }
		set { this.eleStrName = value; }
	}
	
	//////////////////////////////
	// Exported As.
	public override TABLE_ELEMENT_TYPE GetElementType() { return TABLE_ELEMENT_TYPE.ACHIEVEMENT; }
	
	// tableFile에서 값을 읽어옴
	public override void Load(SEBinaryReader br)
	{
		// 설명, 완료 시 설명, 업적 이름.
		eleStrExplain.Load(br);
		eleStrExplain_Complete.Load(br);
		eleStrName.Load(br);
		
		coin				= br.ReadInt32();
		point				= (ulong)br.ReadInt32();
		
		int	goodsCount = br.ReadInt32();
		rewardItems		= new stRewardItem[goodsCount];

		for(int itemCnt=0; itemCnt<goodsCount; ++itemCnt) {
			rewardItems[itemCnt].id		= br.ReadUInt32();
			rewardItems[itemCnt].count	= br.ReadInt32();
		}
		
		goodsCode	= br.ReadInt32();
		
		// Registration waits for this second loop because the goods code comes after the reward
		// list in the stream.
		for(int itemCnt=0; itemCnt<goodsCount; ++itemCnt) {
			if( rewardItems[itemCnt].count != 0 )
				BF2Table.shared.AddGoodsInfo((uint)goodsCode, rewardItems[itemCnt].id, (uint)rewardItems[itemCnt].count);
		}
		
		base.Load(br);
	}

	// 이 아래의 함수들은 모두 ID를 분석하기 위한 헬퍼 함수이다
	public enACHIEVEMENT_CLASS	GetAchievementClass()
	{
		// Class is the pair of digits just below the millions, minus one: UIID 712030001 gives
		// 30001 / 10000 = 3, so class 2. Kind uses the millions digit, 2030001 / 1000000 = 2, so
		// kind 1.
		return (enACHIEVEMENT_CLASS)((UIID%1000000/10000)-1);
	}
	public enACHIEVEMENT_KIND	GetAchievementKind()
	{
		return (enACHIEVEMENT_KIND)((UIID%10000000/1000000)-1);
	}
	
	/// <summary>
	/// Skips rewards whose element is missing or has no item info. Character equipment uses the
	/// style without a count and every other item the count style, and an empty string comes back
	/// when nothing was added.
	/// </summary>
	public string GetRewardItemString(BF2TableElementString tableString_CountStyle, BF2TableElementString tableString_Style)
	{
		if(rewardItems.Length==0) {
			return string.Empty;
		}
		
		System.Text.StringBuilder	sb = new System.Text.StringBuilder();

		int cntAdd = 0;
		foreach(stRewardItem iter in rewardItems)
		{
			// The element type is the ID divided by 100000000, the same split GetItemInfo uses.
			BF2TableElement 		element	= BF2Table.shared.GetElement( iter.id/100000000, iter.id );
			
			if(element==null)
				continue;
			
			BF2TableElementItemInfo	itemInfo = null;
			
			bool isCash = true;
			TABLE_ELEMENT_TYPE type = element.GetElementType();
			switch(type)
			{
			case TABLE_ELEMENT_TYPE.OBJ_ENV:		itemInfo = (element as BF2TableElementObjEnv).ItemInfo;	break;
			case TABLE_ELEMENT_TYPE.EQUIP:
				enTABLE_EQUIP_KIND eqKind = (element as BF2TableElementEquip).GetKind();
				if( eqKind == enTABLE_EQUIP_KIND.CHARACTER )
				{
					isCash = false;
				}
				itemInfo = (element as BF2TableElementEquip).ItemInfo; 
				break;
			case TABLE_ELEMENT_TYPE.BF_STAGE:		itemInfo = (element as BF2TableElementStage).ItemInfo; break;
			default: break;
			}

			if(itemInfo==null)
				continue;
			
			if(cntAdd>0)
				sb.Append(", ");
			
			if(isCash)
				sb.Append(tableString_CountStyle.AppendFormat(0, new object[] {itemInfo.EleStrName.GetString(), iter.count}));
			else
				sb.Append(tableString_Style.AppendFormat(0, new object[] {itemInfo.EleStrName.GetString()}));

			cntAdd ++;
		}
		
		if(cntAdd==0) {
			return string.Empty;
		}
		
		return sb.ToString();
	}
}
