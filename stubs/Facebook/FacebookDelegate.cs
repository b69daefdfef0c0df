// Stands in for the Facebook SDK: the callback every request answers through.
namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);
}
