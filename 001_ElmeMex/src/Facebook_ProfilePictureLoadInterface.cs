using UnityEngine;

/// <summary>
/// Waits for a Facebook profile picture; it is called with the user's id and the loaded texture.
/// </summary>
public interface Facebook_ProfilePictureLoadInterface
{
	void FacebookProfilePictureLoaded(string facebookID, Texture tex);
}
