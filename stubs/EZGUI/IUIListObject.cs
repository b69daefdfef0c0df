// Stands in for EZ GUI's IUIListObject: an item a UIScrollList holds, with its place in the list.
public interface IUIListObject : IUIObject
{
	int Index { get; set; }
}
