// Stands in for the Facebook SDK: called when FB.Init completes.
namespace Facebook
{
	public delegate void InitDelegate();
}
