/*
 * Holds one stage row of the table. Load reads two optional item info blocks (shop and
 * tournament), the fixed stage fields, five localized strings, a data block, and finally the base
 * data. Most other members work out facts from digits of UIID: theme, folder, world stage number,
 * map kind, minigame type, guide book and tournament ticket IDs. The unlock checks first move from
 * a variant ID (last digit non-zero) to its base stage (last digit 0). They then check the
 * previous stage's clear count and map ownership through the user data singletons.
 */
using UnityEngine;

public class BF2TableElementStage : BF2TableResElement, TableStageElementData {
    uint uiRequireExp;
    uint uiClearExp;
    uint uiTheme;
    uint uiStage;
    uint uiRequireSClassPerfectCnt;
    ushort usCloseUpAniIdx;
    byte byDifficult;
    byte byClearGrade;
    uint uiPrevStage;
	BF2TableElementItemInfo itemInfo = null;
	BF2TableElementItemInfo itemInfo_Tournament = null;

	/// <summary>
	/// This is a shared static slot, and nothing in this class assigns it.
	/// </summary>
	public static BF2TableElementStage currentStageTable;

    BF2TableElementString eleStrPlayExplain = new BF2TableElementString();
    BF2TableElementString eleStrExplain = new BF2TableElementString();
    BF2TableElementString eleStrName = new BF2TableElementString();
    BF2TableElementString eleStrDifficultInGame = new BF2TableElementString();
    BF2TableElementString eleStrNameInGame = new BF2TableElementString();
    BF2TableElementData eleDATA = new BF2TableElementData();

    public BF2TableElementStage() {
        uiRequireExp = 0;
        uiClearExp = 0;
        uiTheme = 0;
        uiStage = 0;
        uiRequireSClassPerfectCnt = 0;
        usCloseUpAniIdx = 0;
        byDifficult = 0;
        byClearGrade = 0;
        uiPrevStage = 0;
    }
	
	public void SetItemInfo(BF2TableElementItemInfo itemInfo_) { itemInfo = itemInfo_; }
	public override BF2TableElementItemInfo ItemInfo { get { return itemInfo; } }
	public BF2TableElementItemInfo ItemInfo_Tournament { get { return itemInfo_Tournament; } }

	public override bool HasItemInfo {
		get {
			return !( itemInfo == null );
		}
	}

    public uint UITheme {
        // The theme comes from the ID, not from the uiTheme field read in Load. For example,
        // 301010090 / 1000000 = 301.
        get { return UIID / 1000000; }
    }

    public uint UIStage {
        get { return uiStage; }
        set { uiStage = value; }
    }

    public uint UIRequireExp {
        get { return uiRequireExp; }
        set { uiRequireExp = value; }
    }

    public uint UIClearExp {
        get { return uiClearExp; }
        set { uiClearExp = value; }
    }

	public uint UIRequireSClassPerfectCnt {
		get { return uiRequireSClassPerfectCnt; }
		set { uiRequireSClassPerfectCnt = value; }
	}

    public ushort USCloseUpAniIdx {
        get { return usCloseUpAniIdx; }
        set { usCloseUpAniIdx = value; }
    }

    public byte BYDifficult {
        get { return byDifficult; }
        set { byDifficult = value; }
    }

    public byte BYClearGrade {
        get { return byClearGrade; }
        set { byClearGrade = value; }
    }

    public uint UIPrevStage {
        get { return uiPrevStage; }
        set { uiPrevStage = value; }
    }

    public BF2TableElementString GetElementStringPlayExplain() { return eleStrPlayExplain; }
    public BF2TableElementString GetElementStringExplain() { return eleStrExplain; }
    public BF2TableElementString GetStringName() { return eleStrName; }
    public BF2TableElementString GetStringDifficultInGame() { return eleStrDifficultInGame; }
    public BF2TableElementString GetStringNameInGame() { return eleStrNameInGame; }

    public override TABLE_ELEMENT_TYPE GetElementType() { return TABLE_ELEMENT_TYPE.BF_STAGE; }
    public override void Load(SEBinaryReader br) {
		// Each item info block sits behind its own flag, first the shop one and then the
		// tournament one. The fixed fields after them must keep this exact read order.
		bool bHasItemInfo = br.ReadBoolean();
		if (bHasItemInfo) {
			itemInfo = new BF2TableElementItemInfo();
			itemInfo.ownTable = this;
			itemInfo.Load(br);
		}

		bHasItemInfo = br.ReadBoolean();
		if (bHasItemInfo) {
			itemInfo_Tournament = new BF2TableElementItemInfo();
			itemInfo_Tournament.ownTable = this;
			itemInfo_Tournament.Load(br);
		}

        uiRequireExp = br.ReadUInt32();
        uiTheme = br.ReadUInt32();
        uiStage = br.ReadUInt32();
        usCloseUpAniIdx = br.ReadUInt16();
        uiClearExp = br.ReadUInt32();
        byDifficult = br.ReadByte();
        byClearGrade = br.ReadByte();
        uiPrevStage = br.ReadUInt32();
		uiRequireSClassPerfectCnt = br.ReadUInt32();

        eleStrPlayExplain.Load(br);
        eleStrExplain.Load(br);
        eleStrName.Load(br);
        eleStrDifficultInGame.Load(br);
        eleStrNameInGame.Load(br);
        eleDATA.Load(br);
        base.Load(br);
    }

    public string GetStageFilename(bool bLow)
    {
        string name;
        // The low and normal names use different multipliers. Theme 301, stage 5 gives
        // STAGE_6020005 when low and STAGE_3010005 otherwise.
        if (bLow) {
            name = string.Format("STAGE_{0}", (UITheme * 20000 + UIStage));
        } else {
            name = string.Format("STAGE_{0}", (UITheme * 10000 + UIStage));
        }

        return name;
    }

	public static string GetDifficultString(byte byDifficult)
	{
		if (byDifficult == 0) {
			return "BEGINNER";
		} else if (byDifficult == 1) {
			return "INTERMEDIATE";
		} else if (byDifficult == 2) {
			return "ADVANCE";
		}
		// Values other than 0, 1 and 2 return null.
		return null;
	}

    public int GetCurrentWorldMaxStage()
    {
        TABLE_ELEMENT_TYPE tableType = TABLE_ELEMENT_TYPE.BF_STAGE;
        uint tableFolderID = GetTableFolderID();

        // This counts the elements of this stage's folder whose ID ends in 0, meaning the base
        // stages and not their variants. The foreach casts each element to a stage.
        BF2TableFolder folder = BF2Table.shared.GetFolder(tableType, tableFolderID);
        var eles = folder.GetElements();

        int maxStage = 0;

        foreach( BF2TableElementStage ele in eles )
        {
            if( ele.UIID % 10 == 0 )
                maxStage++;
        }

        return maxStage;
    }

	/// <summary>
	/// For example, 301010090 % 1000 = 90, and 90 / 10 = 9.
	/// </summary>
	public int GetCurrentWorldStage() { return (int)(UIID % 1000 / 10); }
	/// <summary>
	/// These check the ten-thousands digit: 1 means a local map and 2 means a minigame map. For
	/// example, 301010090 % 100000 = 10090, and 10090 / 10000 = 1.
	/// </summary>
	public bool isLocalMap() { return UIID % 100000 / 10000 == 1; }
	public bool isMinigameMap() { return UIID % 100000 / 10000 == 2; }
	public enMINIGAME_TYPE GetMinigameType() {
		if (!isMinigameMap()) {
			return enMINIGAME_TYPE.NONE;
		}
		// The type value is the ID's last four digits with the units digit cleared. An ID ending
		// in 3452 gives 3450.
		return (enMINIGAME_TYPE)(int)(UIID % 10000 - UIID % 10);
	}
	public int GetMinigameNeedCoin() {
		// This reads a fixed data row whose entries 0 to 4 hold the cost for each minigame type.
		// Any other type uses entry 0.
		BF2TableElementData tableElementData = BF2Table.shared.GetElement_DATA( 601000030 );
		switch(GetMinigameType()) {
		case enMINIGAME_TYPE.CASTING: return (tableElementData.datas[ 0 ] as TableElementDataInt).iValue;
		case enMINIGAME_TYPE.LONGCAST: return (tableElementData.datas[ 1 ] as TableElementDataInt).iValue;
		case enMINIGAME_TYPE.TREASURE: return (tableElementData.datas[ 2 ] as TableElementDataInt).iValue;
		case enMINIGAME_TYPE.SHARK: return (tableElementData.datas[ 3 ] as TableElementDataInt).iValue;
		case enMINIGAME_TYPE.VSMODE: return (tableElementData.datas[ 4 ] as TableElementDataInt).iValue;
		default: return (tableElementData.datas[ 0 ] as TableElementDataInt).iValue;
		}
	}

	public uint GetTableFolderID() {
		// This drops the last four digits, so 301010090 gives folder 30101.
		return (UIID - UIID % 10000) / 10000; 
	}

	public BF2TableElementStage GetPrevStageElement() {
		return BF2Table.shared.GetElement_STAGE(UIPrevStage);
	}

	public bool IsCanPlay_PrevStageCheck() {

		// A variant stage takes its answer from its base stage (same ID with the last digit set to
		// 0). It gives false if that base stage is missing.
		if( UIID % 10 != 0 ) {
			if( BF2Table.shared.GetElement_STAGE( UIID - UIID % 10 ) == null ) {
				return false;
			}
			return BF2Table.shared.GetElement_STAGE( UIID - UIID % 10 ).IsCanPlay_PrevStageCheck();
		}
		BF2TableElementStage prevTableStage = GetPrevStageElement();
		if( prevTableStage == null ) {
			// A stage with no previous stage counts as playable.
			return true;
		}

		return UserStageInfo.shared.GetStageInfo( prevTableStage.UIID ).clearCount > 0;
	}

	public bool IsCanPlay() { return IsCanPlay(true); }
	public bool IsCanPlay(bool bMapCheck) {
		// The redirect calls the overload without arguments, so the base stage is always checked
		// with the map check switched on.
		if( UIID % 10 != 0 ) {
			if( BF2Table.shared.GetElement_STAGE( UIID - UIID % 10 ) == null ) {
				return false;
			}
			return BF2Table.shared.GetElement_STAGE( UIID - UIID % 10 ).IsCanPlay();
		}
		BF2TableElementStage prevTableStage = GetPrevStageElement();
		
		// In theme 301, a first stage is open without any map ownership check.
		if( UITheme == 301 && prevTableStage == null ) {
			return true;
		}

		if( prevTableStage == null ) {
			// maptable check.
			if (bMapCheck == true && !hasMapItem()) return false;
			return true;
		}

		// Minigame maps skip the map check and depend only on clearing the previous stage.
		if( isMinigameMap() ) {
			return UserStageInfo.shared.GetStageInfo( prevTableStage.UIID ).clearCount > 0;
		}

		if (bMapCheck == true && !hasMapItem()) return false;
		return UserStageInfo.shared.GetStageInfo( prevTableStage.UIID ).clearCount > 0;
	}

	public bool hasMapItem() { //맵을 보유 하고 있는가.
		// 얻을 수 없는 맵일 경우 검증을 필요로 하지 않음.
		if (ItemInfo == null) {
			return true;
		}

		// This one stage ID always counts as owned.
		if (UIID == 301010090) {
			return true;
		}

		return UserInventoryInfo.shared.isHasMap(UIID);
	}

	public BF2TableElementEquip GetTableGuideBook() { 
		// The guide book ID is 502000000 + (theme % 100) × 10000 + the stage's last three digits
		// with the units digit cleared. For example, 301010090 gives 502000000 + 10000 + 90 =
		// 502010090.
		uint resIndex = UITheme % 100 * 10000;
		return BF2Table.shared.GetElement_EQUIP( 502000000 + resIndex + UIID % 1000 - UIID % 10 );
	}

	public BF2TableElementStage GetTableTournamentTicket() {
		// The ancient theme has no ticket. For other themes the ticket stage is the ID plus 1000.
		if (UITheme == StaticUserData.THEME.ANCIENT) {
			return null;
		}
		return BF2Table.shared.GetElement_STAGE(UIID + 1000);
	}
	public bool IsTournamentTicket() {
		// This is true when the thousands digit is exactly 1. For example, 301011090 % 10000 =
		// 1090 and 1090 - 90 = 1000.
		return (UIID % 10000 - UIID % 1000 == 1000);
	}
	
	public static string GetLocalResPath(uint uiid) {
		// The checks run in order and the first match wins. Each branch matches a theme prefix
		// (uiid / 100000) or a few exact IDs. For example, 110512345 has prefix 1105 and gives the
		// lighthouse folder. An ID that matches nothing returns an empty string.
		uint themeid = uiid / 100000;
		string res = string.Empty;
		if (themeid == 1101 || themeid == 1151 || uiid == 301010010 || uiid == 301020010) {
			res = "DATA/02_LOCALMAP/LOCAL_01_BEACH/";
		} else if (themeid == 1102 || themeid == 1152 || uiid == 301010020) {
			res = "DATA/02_LOCALMAP/LOCAL_02_BRIDGE/";
		} else if (themeid == 1103 || themeid == 1153 || uiid == 301010030) {
			res = "DATA/02_LOCALMAP/LOCAL_03_BLUFFS/";
		} else if (themeid == 1104 || themeid == 1154 || uiid == 301010040 || uiid == 301020030) {
			res = "DATA/02_LOCALMAP/LOCAL_04_RIVER/";
		} else if (themeid == 1105 || themeid == 1155 || uiid == 301010050) {
			res = "DATA/02_LOCALMAP/LOCAL_05_LIGHTHOUSE/";
		} else if (themeid == 1107 || themeid == 1157 || uiid == 301010060 || uiid == 301020070) {
			res = "DATA/02_LOCALMAP/LOCAL_07_ICEBERG/";
		} else if (themeid == 1106 || themeid == 1156 || uiid == 301010070) {
			res = "DATA/02_LOCALMAP/LOCAL_06_SHARK/";
		} else if (themeid == 1108 || themeid == 1158 || uiid == 301010080) {
			res = "DATA/02_LOCALMAP/LOCAL_08_BLUEHOLE/";
		} else if (themeid == 1109 || uiid == 301010090) {
			res = "DATA/02_LOCALMAP/LOCAL_09_CAVE/";
		} else if (themeid == 1110 || uiid == 301010091) {
			res = "DATA/02_LOCALMAP/LOCAL_10_CAVE2/";
		} else if (themeid == 1111 || uiid == 302010010) {
			res = "DATA/02_LOCALMAP/LOCAL_31_ANCIENTBEACH/";
		} else if (themeid == 1112 || uiid == 302010020) {
			res = "DATA/02_LOCALMAP/LOCAL_32_VOLCANO/";
		} else if (themeid == 1113 || uiid == 302010030) {
			res = "DATA/02_LOCALMAP/LOCAL_33_GEYSER/";
		} else if (themeid == 1114 || uiid == 302010040) {
			res = "DATA/02_LOCALMAP/LOCAL_34_MEGAFIELD/";
		} else if (themeid == 1115 || uiid == 302010050) {
			res = "DATA/02_LOCALMAP/LOCAL_35_ANCIENTCAVE/";
		} else if (themeid == 1116 || uiid == 302010060) {
			res = "DATA/02_LOCALMAP/LOCAL_36_ICECAVE/";
		}

		return res;
	}
}
