// Stands in for EZ GUI's UIListItemContainer: an item of a UIScrollList made of the controls under
// it, carrying a value of the caller's.
using UnityEngine;

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	private int iIndex;
	private object objData;

	public int Index
	{
		get { return iIndex; }
		set { iIndex = value; }
	}

	public object Data
	{
		get { return objData; }
		set { objData = value; }
	}
}
