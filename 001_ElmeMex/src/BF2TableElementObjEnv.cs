/*
 * Represents an environment/decoration element. Its item type comes from the ID prefix, and an
 * optional item info block is loaded ahead of the base data.
 */
using UnityEngine;


public class BF2TableElementObjEnv : BF2TableResElement {
	BF2TableElementItemInfo itemInfo = null;

	public BF2TableElementObjEnv() {
	}

	public AQUA_ITEM_TYPE GetAquaItemType() { return GetAquaItemType(UIID); }
	public static AQUA_ITEM_TYPE GetAquaItemType(uint id) {
		// The type is decided by the digits above the hundred-thousands place. For example,
		// 140212345 / 100000 = 1402, which gives BG. Any other prefix gives NONE.
		uint test = id / 100000;
		if (test == 1401) {
			return AQUA_ITEM_TYPE.OBJECT;
		} else if (test == 1402) {
			return AQUA_ITEM_TYPE.BG;
		} else if (test == 1403) {
			return AQUA_ITEM_TYPE.PATTERN_OBJECT;
		} else if (test == 1405) {
			return AQUA_ITEM_TYPE.SHINE;
		} else if (test == 1406) {
			return AQUA_ITEM_TYPE.AQUA_MANAGER;
		}
		return AQUA_ITEM_TYPE.NONE;
	}

	public override BF2TableElementItemInfo ItemInfo { get { return itemInfo; } }

	public override bool HasItemInfo {
		get {
			return !( itemInfo == null );
		}
	}

	public override TABLE_ELEMENT_TYPE GetElementType() { return TABLE_ELEMENT_TYPE.OBJ_ENV; }
	public override void Load(SEBinaryReader br) {
		// A leading flag says whether an item info block comes before the base data. The owner
		// link is set before that block loads.
		bool bHasItemInfo = br.ReadBoolean();
		if (bHasItemInfo) {
			itemInfo = new BF2TableElementItemInfo();
			itemInfo.ownTable = this;
			itemInfo.Load(br);
		}
		base.Load(br);
	}
}
