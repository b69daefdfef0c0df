// Stands in for the Facebook SDK's IFacebook namespace, which WorldMapTopRankerPicture.cs imports
// without using anything from it; the SDK's interface of the same name marks it.
namespace IFacebook
{
	public interface IFacebook
	{
	}
}
