/*
 * Shared base for character tabs, holding the icon sprite and the owned flag; tabs are shown,
 * hidden or moved through it, and subclasses call the protected Clear.
 */
using UnityEngine;

public class GUIInventory_Char_Tab_Base {
	protected SpritePlay sprIcon;
	protected bool buyChar;

	public GUIInventory_Char_Tab_Base () {

	}

	protected void Clear ()
	{
		if( sprIcon != null )
		{
			sprIcon.Destroy();
			sprIcon = null;
		}
	}
	
	public void ActiveTab(int sprIndex)
	{
		if( sprIcon != null )
		{
			sprIcon.Active();
			sprIcon.SetMotion(sprIndex);
		}
	}
	
	public void InActiveTab()
	{
		if( sprIcon != null )
		{
			sprIcon.InActive();
		}
	}
	
	public void SetTabPosition (Vector2 pos) { 
		sprIcon.SetPosition(pos);
		sprIcon.UpdateAnimationRecursively();
	}
}
