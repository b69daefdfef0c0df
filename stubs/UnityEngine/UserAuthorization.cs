// Stands in for the engine's UserAuthorization: what Application.RequestUserAuthorization asks for.
namespace UnityEngine
{
	public enum UserAuthorization
	{
		WebCam = 1,
		Microphone = 2
	}
}
