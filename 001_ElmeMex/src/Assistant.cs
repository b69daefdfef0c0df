using UnityEngine;

/// <summary>
/// Start and Update are empty, so this component does nothing by itself.
/// </summary>
public class Assistant : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
