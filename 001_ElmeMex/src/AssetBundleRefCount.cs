/// <summary>
/// One asset bundle held by SEWebStreaming, with the number of requests holding it.
/// </summary>
public class AssetBundleRefCount
{
	public string	name;
	public int		iRefCount;

	public AssetBundleRefCount(string name_)
	{
		name = name_;
		iRefCount = 0;
	}
}
