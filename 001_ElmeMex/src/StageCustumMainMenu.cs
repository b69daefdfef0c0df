/*
 * Awake attaches a StageCustumMainMenuTitle to the same GameObject.
 */
using UnityEngine;

[AddComponentMenu("_Scripts/SE/Stage/Custum/Main")]
public class StageCustumMainMenu : MonoBehaviour
{
	void Awake()
	{
		gameObject.AddComponent<StageCustumMainMenuTitle>();
	}
}
