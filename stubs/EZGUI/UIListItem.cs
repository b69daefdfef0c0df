// Stands in for EZ GUI's UIListItem: a button that is itself an item of a UIScrollList.
public class UIListItem : UIButton, IUIListObject
{
	private int iIndex;

	public int Index
	{
		get { return iIndex; }
		set { iIndex = value; }
	}
}
