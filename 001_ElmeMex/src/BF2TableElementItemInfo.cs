/*
 * Holds the shop and inventory data attached to a table element. Load reads prices, three
 * localized strings, an icon, counts and flags. Entries with a non-zero count are also registered
 * with the shared table as a goods bundle. After Load the values are only exposed through getters.
 */
using UnityEngine;

public class BF2TableElementItemInfo {
	/// <summary>
	/// This must be set before Load, because Load reads ownTable.UIID whenever count is non-zero.
	/// </summary>
	public BF2TableElement ownTable;
	int buyPrice;
	int buyTitanium;
	string strIconPath;
	int iconIndex;
	int sellPrice;
	int count;
	bool bGift;
	bool bSpend;
	bool bEvent;
	bool bHotItem;
	bool bNewItem;
	int categoryCode;
	uint goodsCode;

	BF2TableElementString eleStrExplain = new BF2TableElementString();
	BF2TableElementString eleStrInvenExplain = new BF2TableElementString();
	BF2TableElementString eleStrName = new BF2TableElementString();

	public int BuyPrice {
		get { 
			if (UserProfileInfo.shared.IsPaid) {
				// Paid users see half the price, using integer division, so 15 becomes 7.
				return buyPrice / 2;
			} else {
				return buyPrice;
			}
		}
	}
	public int BuyTitanium { get { return buyTitanium; } }
	public string IconPath { get { return strIconPath; } }
	public int IconIndex { get { return iconIndex; } }
	public int SellPrice { get { return sellPrice; } }
	public int Count { get { return count; } }

	public bool IsGiftAble { get { return bGift; } }
	public bool IsSpendAble { get { return bSpend; } }

	public bool IsEvent { get { return bEvent; } }
	public bool IsHotItem { get { return bHotItem; } }
	public bool IsNewItem { get { return bNewItem; } }

	public int CategoryCode { get {return categoryCode;} }
	public uint GoodsCode { get { return goodsCode; } }

	public BF2TableElementString EleStrExplain { get { return eleStrExplain;  } }
	public BF2TableElementString EleStrInvenExplain { get { return eleStrInvenExplain;  } }
	public BF2TableElementString EleStrName { get { return eleStrName;  } }

	public void Load(SEBinaryReader br) {
		buyPrice = br.ReadInt32();
		buyTitanium = br.ReadInt32();
		eleStrExplain.Load(br);
		eleStrInvenExplain.Load(br);
		eleStrName.Load(br);
		strIconPath = br.ReadBinaryString();
		iconIndex = br.ReadInt32();

		sellPrice = br.ReadInt32();
		count = br.ReadInt32();

		bGift = br.ReadBoolean();
		bSpend = br.ReadBoolean();
		bEvent = br.ReadBoolean();
		// In the stream the new-item flag comes before the hot-item flag.
		bNewItem = br.ReadBoolean();
		bHotItem = br.ReadBoolean();

		categoryCode = br.ReadInt32();
		// The code is read as a signed int and reinterpreted as unsigned.
		goodsCode = (uint)br.ReadInt32();
		// Only entries with a count are registered, keyed by goods code, together with the owner's
		// ID and the count.
		if (count != 0) {
			BF2Table.shared.AddGoodsInfo(goodsCode, ownTable.UIID, (uint)count);
		}
	}
}
