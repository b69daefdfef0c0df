/*
 * Adds a PlayObjectRoot component to its own GameObject on Awake.
 */
using UnityEngine;

public class PlayObjectRootCreate : MonoBehaviour
{

	private void Awake()
	{
		gameObject.AddComponent<PlayObjectRoot>();
	}
}
