/*
 * Pairs a sprite with a text mesh; the constructor centres the text, and SetZTest applies to both.
 */
using UnityEngine;

public class SpritePlaySETextMesh_Play
{
	public SpritePlay spr;
	public SETextMesh_Play txt;

	public SpritePlaySETextMesh_Play(SpritePlay spr_, SETextMesh_Play txt_)
	{
		spr = spr_;
		txt = txt_;
		txt.SetCenterAlignment();
	}

	public void SetZTest()
	{
		spr.SetZTest();
		txt.textMesh.SetZTest();
	}
}
