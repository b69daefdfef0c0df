// Stands in for EZ GUI's SpriteText: a text drawn with a bitmap font; it holds what is set on it
// and draws nothing.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos
	{
		Middle_Center
	}

	public string text = "";
	public float characterSize = 1f;
	public Anchor_Pos anchor;

	private TextAsset fontDef;

	private void Awake()
	{
		if (GetComponent<Renderer>() == null)
		{
			gameObject.AddComponent<MeshRenderer>();
		}
	}

	public void SetFont(TextAsset newFont, Material fontMaterial)
	{
		fontDef = newFont;
		renderer.material = fontMaterial;
	}
}
