/*
 * Keeps the loaded table in static hashtables, one pair per element type index: one maps element
 * IDs to elements, the other folder IDs to folders. Awake publishes the instance as shared and
 * then loads. The lookups take the element type from the caller, from the ID's leading digit or
 * from their own fixed type.
 */
using UnityEngine;
using System.Collections;


public partial 	class BF2Table : MonoBehaviour {
	public static BF2Table		shared;

	//////////////////////
	// table element들의 HashTable.
	public static Hashtable[]		hashTableElement;
	public static Hashtable[]		hashTableFolder;

	// table.txt(binary)에서 뽑아낸 string 글씨들의 모음.
	// EleStr.Get()으로 읽음.
	public static string		stringChars;
	/////////////////////

	void Awake()
	{
		// shared must be set before Load, because the item-gain and achievement loaders call
		// BF2Table.shared.AddGoodsInfo while the file is read.
		shared = this;
		Load();
	}

	/// <summary>
	/// 읽어온 테이티에서 폴더를 가져옴
	/// </summary>
	public BF2TableFolder GetFolder(TABLE_ELEMENT_TYPE FolderType, uint FolderID)
	{
		// The type slot must have been created by Load; an unknown folder ID gives null.
		return (BF2TableFolder)hashTableFolder[(int)FolderType][FolderID];
	}

	// ID를 가지고 폴더의 타입을 알아냄 eg. (509001) = (5)
	TABLE_ELEMENT_TYPE GetFolderType(uint id)
	{
		// Divides by 10 until one digit is left, so 509001 gives 5 and 603000020 gives 6.
		while(id>=10) {
			id /= 10;
		}
		
		return (TABLE_ELEMENT_TYPE)id;
	}
	
	// 해트 안에 있는 개별 유닛
	public BF2TableElement GetElement(uint uiID)
	{
		TABLE_ELEMENT_TYPE	type		= GetFolderType(uiID);
		
		return GetElement((uint)type, uiID);
		
	}
	// 각 타입 별로 나뉘어져 있는 해쉬 안에 있는 개별 유닛
	public BF2TableElement GetElement(uint FolderType, uint uiID)
	{
		// A type index past the array returns null instead of throwing.
		if( FolderType >= hashTableElement.Length)
		{
			return null;
		}
		
		if(uiID == 0 || hashTableElement[ FolderType ].ContainsKey(uiID) == false)
		{
			return null;
		}
		
		BF2TableElement e = (BF2TableElement)hashTableElement[FolderType][uiID];
		
		return e;
	}

	public BF2TableElementObjEnv GetElement_ENV(uint uiID)
	{
		if(uiID == 0 || hashTableElement[ (int)TABLE_ELEMENT_TYPE.OBJ_ENV ].ContainsKey(uiID) == false)
		{
			return null;
		}
		
		BF2TableElementObjEnv e = (BF2TableElementObjEnv)hashTableElement[(int)TABLE_ELEMENT_TYPE.OBJ_ENV][uiID];
		
		return e;
	}
	public BF2TableElementFish GetElement_FISH(uint uiID)
	{
		if(uiID == 0 || hashTableElement[ (int)TABLE_ELEMENT_TYPE.BF_FISH ].ContainsKey(uiID) == false)
		{
			return null;
		}
		
		BF2TableElementFish e = (BF2TableElementFish)hashTableElement[(int)TABLE_ELEMENT_TYPE.BF_FISH][uiID];
		
		return e;
	}
	public BF2TableElementStage GetElement_STAGE(uint uiID)
	{
		if(uiID == 0 || hashTableElement[ (int)TABLE_ELEMENT_TYPE.BF_STAGE ].ContainsKey(uiID) == false)
		{
			return null;
		}
		
		BF2TableElementStage e = (BF2TableElementStage)hashTableElement[(int)TABLE_ELEMENT_TYPE.BF_STAGE][uiID];
		
		return e;
	}
	public BF2TableElementString GetElement_STRING(uint uiID)
	{
		if(uiID == 0 || hashTableElement[ (int)TABLE_ELEMENT_TYPE.BF_STRING ].ContainsKey(uiID) == false)
		{
			return null;
		}
		
		BF2TableElementString e = (BF2TableElementString)hashTableElement[(int)TABLE_ELEMENT_TYPE.BF_STRING][uiID];
		
		return e;
	}
	public BF2TableElementEquip GetElement_EQUIP(uint uiID)
	{
		if(uiID == 0 || hashTableElement[ (int)TABLE_ELEMENT_TYPE.EQUIP ].ContainsKey(uiID) == false)
		{
			return null;
		}
		
		BF2TableElementEquip e = (BF2TableElementEquip)hashTableElement[(int)TABLE_ELEMENT_TYPE.EQUIP][uiID];
		
		return e;
	}
	public BF2TableElementData GetElement_DATA(uint uiID)
	{
		// There is no zero or ContainsKey test here, but the Hashtable indexer returns null for a
		// missing key, so an absent ID still gives null.
		BF2TableElementData e = (BF2TableElementData)hashTableElement[(int)TABLE_ELEMENT_TYPE.DATA][uiID];
		
		return e;
	}

	public BF2TableElementAchievement GetElement_ACHIEVEMENT(uint uiID)
	{
		if(uiID == 0 || hashTableElement[ (int)TABLE_ELEMENT_TYPE.ACHIEVEMENT ].ContainsKey(uiID) == false)
			return null;
		
		BF2TableElementAchievement e = (BF2TableElementAchievement)hashTableElement[(int)TABLE_ELEMENT_TYPE.ACHIEVEMENT][uiID];
		
		return e;
	}
}
