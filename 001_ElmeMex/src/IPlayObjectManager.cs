using UnityEngine;

/// <summary>
/// A node that a PlayObjectManager can hold: it has a GameObject, its own child manager, a layer
/// that orders it among its siblings, and a fixed step.
/// </summary>
public interface IPlayObjectManager
{
	GameObject GetGameObject();
	PlayObjectManager GetPlayObjectManager();
	void SetLayerInManager(int nLayer);
	int GetLayerInManager();
	void FixedPlay();
}
