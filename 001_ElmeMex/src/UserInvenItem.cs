using System.IO;

/// <summary>
/// One inventory slot record. Save and Load persist only id and count.
/// </summary>
public class UserInvenItem
{
	public	uint						id;
	protected	int							count;
	public int							enchantCount ;

	// 서버와의 동기화 체크 및 통신을 위한 변수
	//////////////////////////////
	
	public int		usedCountForSync ;		// inventory에서 사용한 아이템의 갯수( 사용하고 서버와 동기화 하기 전에는 -- )
	
	// 위치 정보 ( 어항, 인벤 ) => 서버를 보낼 때 사용
	public int			realTab ;		// -9999 일 경우 배치, 100 이상은 인벤
	public int			realSlot ;		// -1일 경우 배치,  슬롯
	
	//////////////////////////////
  
	public	UserInvenItem(uint id_, int count_ = 0)	
	{
		// realTab and realSlot stay 0 with this constructor.
		id		= id_ ;
		count	= count_ ;
	}
	
	public	UserInvenItem(uint id_, int count_, int tab_, int slot_)	
	{
		Set(id_, count_, tab_, slot_) ;
	}
	
	public uint GetID()
	{
		return id ;
	}
	
		
	public BF2TableElementEquip GetTableEquip()
	{
		return BF2Table.shared.GetElement_EQUIP(id); 
	}
    public BF2TableElement GetTable()
    {
        return BF2Table.shared.GetElement(id);
    }	
	
	/// <summary>
	/// 아이템의 갯수를 반환한다.
	/// </summary>
	public int Count
	{
		get { return count ; }
	}
	
	public void Set(uint id_, int count_, int tab_, int slot_)		{ id = id_ ; count = count_ ; realTab = tab_ ; realSlot = slot_; }
	
	public void SetUpgradeLevel(int enchantCount_)							{ enchantCount = enchantCount_; }
	/// <summary>
	/// Returns false and changes nothing when count is already 0. Otherwise one use is recorded for
	/// sync. Without bUseItemImmediate an emptied item keeps its id with count 0.
	/// </summary>
	public bool UseCount(bool bUseItemImmediate)
	{
		if(count <= 0)
			return false ;
		
		--count ;
		++usedCountForSync ;	// 서버와 동기화 요청 전까지 갯수 유지
		
		if(bUseItemImmediate)
		{
			if(count == 0)
			{
				// 사용한 아이템은 지운다.
				Clear_ID_Count() ;
			}
		}
		
		// Inventory에서 사용한 경우 갱신
		if(GUIInventory_Tabs.shared != null)
		{
			GUIInventory_Tabs.shared.RefreshInventoryItemImage(this, false) ;
		}
		
		return true ;

	}
	
	public void Clear_ID_Count()
	{
		id		= 0;
		count	= 0;
	}
		
	public static void Swapped(ref UserInvenItem src, ref UserInvenItem dest)
	{
		// C#에서는 temp를 출력인자로 소스에서 넣을 필요가 없어.
		UserInvenItem temp = dest ;
		dest = src ;
		src = temp ;
		
		// 객체타입이 아닌 일반 타입은 참조가 아닌 복사를 하는 rule.
		// 그래서 다시 temp에 값을 복원 해 위치정보를 정확하게 맞게 처리해야 한다.
		int tempTab = dest.realTab ;
		int tempSlot = dest.realSlot ;
		dest.realTab = src.realTab ;
		dest.realSlot = src.realSlot ;
		src.realTab = tempTab ;
		src.realSlot = tempSlot ;
	}
	
	/// <summary>
	/// Field order must match Load.
	/// </summary>
	public void Save(BinaryWriter binaryWriter)
	{
		binaryWriter.Write(id) ;
		binaryWriter.Write(count) ;
	}
	
	public void Load(SEBinaryReader binaryReader)
	{
		id		= binaryReader.ReadUInt32() ;
		count	= binaryReader.ReadInt32() ;
	}
	
	
	// Sync to Server
	public void SaveSyncInfo(System.IO.BinaryWriter binaryWriter)
	{
		// Only the pending use count is written, and LoadSyncInfo reads it back.
		binaryWriter.Write(usedCountForSync) ;
	}
	
	public void InitSyncInfo(int tab, int slot)
	{
		usedCountForSync	= 0 ;
	}
	
	public void LoadSyncInfo(SEBinaryReader binaryReader)
	{
		usedCountForSync		= binaryReader.ReadInt32() ;
	}	
}

public class LocalEquipInfoForSync
{
	public enTABLE_EQUIP_SUB		nEquipSubType ;
	public uint						id;
	public int						tab ;		// -9999 일 경우 배치, 100 이상은 인벤
	public int						slot;		// -1일 경우 배치, 슬롯
}
