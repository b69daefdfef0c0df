/*
 * Holds one folder of a table tree. Load reads a name, an ID, the element entries (each created as
 * T and loaded), then the subfolders, each loaded recursively with the same T. The collectors walk
 * the tree depth-first, appending this folder's elements before its subfolders' elements to a list
 * owned by the caller. The arrays are null until Load runs, so Load has to come before any walk.
 */
using UnityEngine;
using System.Collections.Generic;

public class BF2TableFolder
{
    string strFolderName;
    uint uiFolderIdentity;

    BF2TableElement[] elements;
    BF2TableFolder[] subfolders;

    public BF2TableFolder()
    {
        strFolderName        = null;
        uiFolderIdentity     = 0;
        elements             = null;
        subfolders           = null;
    }

    public uint FolderIdentity { get { return uiFolderIdentity; } }

    public void GetElementsIncludeSubFolder<T>(List<T> listElement) where T : BF2TableElement
    {
        for (int i = 0; i < elements.Length; ++i)
        {
            // An element that is not a T is added as null.
            listElement.Add(elements[i] as T);
        }

        for (int i = 0; i < subfolders.Length; ++i)
        {
            subfolders[i].GetElementsIncludeSubFolder<T>(listElement);
        }
    }

	public void GetElementsIncludeSubFolder(List<BF2TableElement> listElement) {
		for (int i = 0; i < elements.Length; ++i)
		{
			listElement.Add(elements[i]);
		}
		
		for (int i = 0; i < subfolders.Length; ++i)
		{
			subfolders[i].GetElementsIncludeSubFolder(listElement);
		}
	}

	public void GetElementsIncludeSubFolder_Reverse(List<BF2TableElement> listElement) {
		this.GetElementsIncludeSubFolder(listElement);
		// This reverses the whole list, including any entries the caller had already put in it.
		listElement.Reverse();
	}

	/// <summary>
	/// Elements without item info are dropped. Every requested property must hold, so asking for
	/// EVENT and GIFT keeps only event items that are also giftable. With no properties given,
	/// every element that has item info is kept.
	/// </summary>
	public List<BF2TableElement> GetReAlignmentTableElement(List<BF2TableElement> listTableElement, params ITEMINFO_PROPERTY[] itemInfoPropertys) {
		
		List<ITEMINFO_PROPERTY> collPropertys = new List<ITEMINFO_PROPERTY>();
		foreach (ITEMINFO_PROPERTY itemInfoProperty in itemInfoPropertys) {
			collPropertys.Add(itemInfoProperty);
		}
		
		List<BF2TableElement> listReturn = new List<BF2TableElement>();
		foreach (BF2TableElement element in listTableElement) {
			if (element.ItemInfo != null) {
				if (collPropertys.Contains(ITEMINFO_PROPERTY.EVENT)) {
					if (element.ItemInfo.IsEvent == false) {
						continue;
					}
				}
				if (collPropertys.Contains(ITEMINFO_PROPERTY.GIFT)) {
					if (element.ItemInfo.IsGiftAble == false) {
						continue;
					}
				}
				if (collPropertys.Contains(ITEMINFO_PROPERTY.HOTITEM)) {
					if (element.ItemInfo.IsHotItem == false) {
						continue;
					}
				}
				if (collPropertys.Contains(ITEMINFO_PROPERTY.NEWITEM)) {
					if (element.ItemInfo.IsNewItem == false) {
						continue;
					}
				}
				if (collPropertys.Contains(ITEMINFO_PROPERTY.SPEND)) {
					if (element.ItemInfo.IsSpendAble == false) {
						continue;
					}
				}
				listReturn.Add(element);
			}
		}
		return listReturn;
	}

	public void GetElementsIncludeSubFolder_Equip_ExceptionEvent(List<BF2TableElement> listElement) {
		BF2TableElementEquip tableEquip = null;
		for (int i = 0; i < elements.Length; ++i) {
			tableEquip = elements[i] as BF2TableElementEquip;
			// Keeps only elements that have item info and are not event items, then repeats this
			// in the subfolders.
			if (tableEquip.ItemInfo != null && tableEquip.ItemInfo.IsEvent == false) {
				listElement.Add(elements[i]);
			}
		}

		for (int i = 0; i < subfolders.Length; ++i)
		{
			subfolders[i].GetElementsIncludeSubFolder_Equip_ExceptionEvent(listElement);
		}
	}

	public void GetElementsIncludeSubFolder_OBJENV_ExceptionEvent(List<BF2TableElement> listElement) {
		BF2TableElementObjEnv tableObj = null;
		for (int i = 0; i < elements.Length; ++i) {
			tableObj = elements[i] as BF2TableElementObjEnv;
			if (tableObj.ItemInfo != null && tableObj.ItemInfo.IsEvent == false) {
				listElement.Add(elements[i]);
			}
		}
		
		for (int i = 0; i < subfolders.Length; ++i)
		{
			subfolders[i].GetElementsIncludeSubFolder_OBJENV_ExceptionEvent(listElement);
		}
	}

	public void GetElementsIncludeSubFolder_OBJENV_AddContainString(List<BF2TableElement> list, string addContainString) {
		BF2TableElementObjEnv tableObj = null;
		for (int i = 0; i < elements.Length; ++i) {
			tableObj = elements[i] as BF2TableElementObjEnv;
			// The element's name must also contain the given text. An empty text matches every
			// name, because IndexOf returns 0 for it.
			if (tableObj.ItemInfo != null && tableObj.ItemInfo.IsEvent == false && tableObj.STRNAME.IndexOf(addContainString) > -1) {
				list.Add(elements[i]);
			}
		}
		
		for (int i = 0; i < subfolders.Length; ++i)
		{
			subfolders[i].GetElementsIncludeSubFolder_OBJENV_AddContainString(list, addContainString);
		}
	}

    public BF2TableElement[] GetElements()
    {
        return elements;
    }

    public BF2TableFolder[] GetSubFolders()
    {
        return subfolders;
    }

    public void Load<T>(SEBinaryReader br) where T : new()
    {
        // The length is read only to move the reader past it. The name that follows is read on its
        // own.
        int nameLength = br.ReadInt32();
        // file format 변경으로 인해 length 를 읽지 않고 문자열 검색
        strFolderName = br.ReadBinaryString();        
        
        uiFolderIdentity   = br.ReadUInt32();

        int nEleCount = br.ReadInt32();
        elements = new BF2TableElement[nEleCount];

        for (int i = 0; i < nEleCount; ++i)
        {
			// A new T is created for each entry and used as a BF2TableElement. Each element reads
			// its own bytes in sequence.
			elements[i] = new T() as BF2TableElement;
			elements[i].Load(br);
        }

        int nSubFolderCount = br.ReadInt32();
        subfolders = new BF2TableFolder[nSubFolderCount];

        for (int i = 0; i < nSubFolderCount; ++i)
        {
            subfolders[i] = new BF2TableFolder();
            // Subfolders come after all of this folder's elements in the stream, and each one is
            // read with the same element type.
            subfolders[i].Load<T>(br);
        }
    }
}
