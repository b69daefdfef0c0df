/*
 * Reads the whole binary table at startup, in order: a header, the element folders, the current
 * language's string data, the category item lists, and finally extra stage entries for
 * tournaments. AddFolder indexes each folder's elements and subfolders into the per-type
 * hashtables. The goods and category dictionaries are static, so they are cleared before being
 * refilled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial 	class BF2Table : MonoBehaviour {

	//////////////////////
	// table element들을 불러옴.
	public void Load()
	{
		// Reader 생성
		SEBinaryReader br = SEBinaryReader.GetBinaryReaderFromResources(BF2Global.shared.textAsset_table);
		if(br == null)
			return;
		
		// 보유 차일드 정보
		{
						// Three header integers come before the folder count and are read only to
						// advance the stream.
						br.ReadInt32();
						br.ReadInt32();
						br.ReadInt32();
			int folders = br.ReadInt32();
			
			dicGoodsInfo.Clear();
			
			// 테이블 hash을 만듬
			hashTableElement 	= new Hashtable[(int)TABLE_ELEMENT_TYPE.MAX];
			hashTableFolder		= new Hashtable[(int)TABLE_ELEMENT_TYPE.MAX];
			for(int folderCount = 0; folderCount < folders; folderCount ++)
			{
				int foldersType = br.ReadInt32();
				
				// The type number read from the file indexes these arrays, so it must be below
				// TABLE_ELEMENT_TYPE.MAX; types absent from the file keep null slots.
				hashTableElement[foldersType]	= new Hashtable();
				hashTableFolder[foldersType]	= new Hashtable();
				
				BF2TableFolder folder = new BF2TableFolder();
				
				if(foldersType == 0)
					folder.Load<BF2TableElement>		(br);
				else if(foldersType == 1)
					folder.Load<BF2TableElementObjEnv>	(br);
				else if(foldersType == 2)
					folder.Load<BF2TableElementFish>	(br);
				else if(foldersType == 3)
					folder.Load<BF2TableElementStage>	(br);
				else if(foldersType == 4)
					folder.Load<BF2TableElementString>	(br);
				else if(foldersType == 5)
					folder.Load<BF2TableElementEquip>	(br);
				else if(foldersType == 6)
					folder.Load<BF2TableElementData>	(br);
				else if(foldersType == 7)
					folder.Load<BF2TableElementAchievement>	(br);
				
				AddFolder(foldersType, folder);
			}
		}
		
		
		// 언어별 문자열 정보. 현재 언어만 읽고 나머지는 건너뛴다.
		for(int csvFormCount=0; csvFormCount<5; csvFormCount++)
		{			
			// Five language blocks follow, each prefixed by its character count. The other
			// languages are skipped by that count, so only one block ends up in stringChars.
			int			chars			= br.ReadInt32();
			
			if(csvFormCount != (int)BF2TableElementString.CurrentLanguage)
			{
				br.SeekChars(chars);
			}
			else
			{
				if( BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL )
				{
					// HANGUL language일 때는 읽어온 chars 뒤에 52개의 문자를 덧붙임
					char[]	charOriginal	= br.ReadChars(chars);
					char[]	chars2			= new char[chars+52];
					charOriginal.CopyTo(chars2, 0);
					
					// The 52 added characters are consecutive codes from this start value, with a
					// gap of six after the first 26: offsets 0 to 25, then 32 to 57.
					uint start = 57345;
					int cdwCount = 0;
					
					for( int chars2Count=charOriginal.Length; chars2Count<chars2.Length; chars2Count++ ) {
						chars2[chars2Count] = (char)(start + cdwCount);
						++cdwCount;
						
						if(cdwCount == 26)
							cdwCount += 6;
					}
					
					stringChars = new string(chars2);
				}
				else
				{
					char[]	chars2			= br.ReadChars(chars);
									
					stringChars = new string(chars2);
				}
			}
		}
		
		
		// Key item 배열 
		dicItemsByCateogry.Clear();
		// Each category record is a key, a length, then that many item IDs; a repeated key would
		// make Dictionary.Add throw.
		int itemCount = br.ReadInt32();
		for( int dicCount=0; dicCount<itemCount; dicCount++ ) {
			int iKey		= br.ReadInt32();
			int itemSize	= br.ReadInt32();
			
			dicItemsByCateogry.Add(iKey, new uint[itemSize]);
			uint[]	dicValue = dicItemsByCateogry[iKey];
			for( int v=0; v<itemSize; v++ )
				dicValue[v]	= br.ReadUInt32();
		}
		
		
		// Tournament 아이템 정보를 가진 스테이지는 UIID+1000 으로 별도 등록한다.
		List<BF2TableElementStage>	list = new List<BF2TableElementStage>();
		GetFolder(TABLE_ELEMENT_TYPE.BF_STAGE, 3).GetElementsIncludeSubFolder(list);
		foreach(BF2TableElementStage iter in list) {
			if(iter.ItemInfo_Tournament!=null) {
				BF2TableElementStage ele = new BF2TableElementStage();
				// The copy carries only the tournament item info, so a stage with ID n also
				// answers as n + 1000.
				ele.UIID = iter.UIID + 1000;
				ele.SetItemInfo(iter.ItemInfo_Tournament);
				hashTableElement[3].Add(ele.UIID, ele);
			}
		}
	}

	// 폴더와 그 하위 폴더의 element들을 해당 타입의 hash에 넣는다.
	private void AddFolder(int type, BF2TableFolder folder)
	{	
		// Recursive: the folder and its elements go in first, then each subfolder. Hashtable.Add
		// throws if a folder ID or element ID repeats within one type.
		hashTableFolder[type].Add(folder.FolderIdentity, folder);

		BF2TableElement[] Elements = folder.GetElements();
		
		if(Elements != null)
		{
			foreach(BF2TableElement ele in Elements)
			{
				hashTableElement[type].Add(ele.UIID, ele);
			}
		}
		
		BF2TableFolder[] SubFolders = folder.GetSubFolders();
		
		if(SubFolders != null)
		{
			foreach(BF2TableFolder subfolder in SubFolders)
			{
				AddFolder(type, subfolder);
			}
		}
	}
}
