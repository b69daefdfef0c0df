// Stands in for the HOTween tween engine (namespace Holoville.HOTween). The one file that names the
// namespace (GUIFacebookWeb.cs) starts no tween, so no tween member is written.
namespace Holoville.HOTween
{
	public static class HOTween
	{
	}
}
