/*
 * Creates and swaps the character animation shown on the inventory panel. The constructor loads an
 * animation file picked from the angler, UI_SELECT_CHR.ANI for the three regular anglers and
 * UI_SELECT_CHR_HALLO.ANI for their Halloween variants, starting at that character's action index.
 * SetMotionImage either changes the clip inside the loaded file or destroys it and loads again,
 * using currentAngler to tell which case applies. Clear destroys the animation.
 */
using UnityEngine;

public class GUIInventory_Char_Image
{
	private AnimationPlay aniIcon;
	/// <summary>
	/// Holds the angler whose file is loaded; SetMotionImage compares it with the new angler to
	/// decide whether to rebuild.
	/// </summary>
	private enANGLER currentAngler = enANGLER.NONE;

	public GUIInventory_Char_Image( enANGLER angler ) 
		:base () 
	{
		InitInventoryCharImage(angler);
		currentAngler = angler;
	}

	private void InitInventoryCharImage ( enANGLER angler )
	{
		// An angler outside the six listed, such as NONE, loads nothing and leaves aniIcon null,
		// which SetMotionImage and Clear check for.
		if( angler == enANGLER.BRANDEN )
			SetGUIInventoryCharImage( "UI_SELECT_CHR.ANI" , INVEN_CHARACTER_IDX.BRENDAN_ACTION );
		else if( angler == enANGLER.JOE )
			SetGUIInventoryCharImage( "UI_SELECT_CHR.ANI" , INVEN_CHARACTER_IDX.JOE_ACTION );
		else if( angler == enANGLER.ARIEL )
			SetGUIInventoryCharImage( "UI_SELECT_CHR.ANI" , INVEN_CHARACTER_IDX.ARIEL_ACTION );
		else if( angler == enANGLER.BRANDEN_HALLOWEEN )
			SetGUIInventoryCharImage("UI_SELECT_CHR_HALLO.ANI", INVEN_CHARACTER_IDX.BRENDAN_ACTION);
		else if( angler == enANGLER.JOE_HALLOWEEN )
			SetGUIInventoryCharImage("UI_SELECT_CHR_HALLO.ANI", INVEN_CHARACTER_IDX.JOE_ACTION);
		else if( angler == enANGLER.ARIEL_HALLOWEEN )
			SetGUIInventoryCharImage("UI_SELECT_CHR_HALLO.ANI", INVEN_CHARACTER_IDX.ARIEL_ACTION);
	}

	public void SetGUIInventoryCharImage ( string filePath , INVEN_CHARACTER_IDX charIdx )
	{
		aniIcon = AnimationPlay.CreateAnimationPlay( GUIInventory.shared.GetPanel() as PlayObjectBase , BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_STATUS/" + filePath,(int)charIdx);
		aniIcon.SetScale(0.65f,0.65f);
		aniIcon.SetPosition(new Vector2(-235.0f,30.0f));
		// 어차피 판넬에 속해있는 놈이니 안해줘도되나 형식상 해놓는다.
		aniIcon.UpdateAnimationRecursively();
	}

	public void SetMotionImage( enANGLER angler )
	{
		// The table is indexed by (int)angler and has six entries, so the angler's integer value
		// must be 0 to 5; the three values repeat for each group of three.
		int[] aniIndex = {4,1,7,4,1,7};
		SetMotionImage( (INVEN_CHARACTER_IDX)aniIndex[(int)angler] , angler );
	}

	public void SetMotionImage ( INVEN_CHARACTER_IDX invenCharIdx, enANGLER angler )
	{
		bool isCurrentSpecial = UserInventoryItemID.IsSpecialCharacter(currentAngler);
		bool isWillChangeSpecial = UserInventoryItemID.IsSpecialCharacter(angler);

		// When the two anglers differ in special status, the animation is rebuilt through
		// InitInventoryCharImage, which chooses the file and starting index from the angler alone,
		// so invenCharIdx is not used on this path.
		if( isCurrentSpecial != isWillChangeSpecial ) {
			if( aniIcon != null ) {
				aniIcon.Detach();
				aniIcon.Destroy();
			}
			InitInventoryCharImage( angler );
		}
		else if( aniIcon != null )
			aniIcon.SetAnimation((int)invenCharIdx);
		// Updated on both paths so the next call compares against the angler now shown.
		currentAngler = angler;
	}

	public enANGLER GetCurrentAngler()
	{
		return currentAngler;
	}

	public void Clear()
	{
		if( aniIcon != null )
		{
			aniIcon.Destroy();
			aniIcon = null;
		}
	}
}
