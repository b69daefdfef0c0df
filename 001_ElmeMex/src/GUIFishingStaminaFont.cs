/*
 * Shows a stamina up or down animation on the stage GUI, with the size of the change written
 * beside it. ShowFont(float) picks the animation from the value's sign and stores the request. If
 * the fishing gauge isn't showing, the request stays pending and FixedUpdate retries it each step
 * until the gauge appears. Once shown, the request is cleared by resetting fontAni to MAX, and
 * PlayEndDelegate hides both animation and text when the animation finishes.
 */
using UnityEngine;


public class GUIFishingStaminaFont : MonoBehaviour
{	public static GUIFishingStaminaFont shared;
	
	AnimationPlay aniFont;
	SETextMesh_Play textPlay;

	stGUI_FISHING_FONT_DATA fontData;
	
	void Awake()
	{
		shared = this;
		
		
		aniFont = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.EFFECT+"FISH_JUMP_FONT.ANI", 14);
		aniFont.gameObject.SetActive(false);
		aniFont.SetPosition(BF2Screen.center);
		aniFont.playEndDelegate = PlayEndDelegate;
		textPlay = SETextMesh_Play.CreateTextMeshPlay(aniFont);
		textPlay.gameObject.SetActive(false);
		textPlay.textMesh.SetAlignment(TextAlignment.Left);
		textPlay.textMesh.SetAnchor(TextAnchor.MiddleLeft);
		
		// MAX marks that no request is pending.
		fontData.fontAni = enGUI_FISHING_FONT_ANI.MAX;
	}
	
	public void PlayEndDelegate(PlayObjectBase obj)
	{
		obj.gameObject.SetActive(false);
		textPlay.gameObject.SetActive(false);
	}
	
	void FixedUpdate()
	{
		if (GUIFishingGaugeBase.IsGaugeShow() == true && fontData.fontAni != enGUI_FISHING_FONT_ANI.MAX)
		{
			ShowFont(fontData);
		}
		
		
	}
	
	
	public void ShowFont(float fValue)
	{
		// Zero counts as a decrease: it plays STAMINA_DOWN, but because fValue is 0 no text is
		// shown.
		enGUI_FISHING_FONT_ANI fontAni = enGUI_FISHING_FONT_ANI.STAMINA_DOWN;
		if (fValue > 0)
			fontAni = enGUI_FISHING_FONT_ANI.STAMINA_UP;

		if ((int)fontAni < 0 || (int)fontAni >= 1000000)
			return;
		ShowFont(new stGUI_FISHING_FONT_DATA(fontAni, 0, string.Empty, fValue, false));
	}
		
	
	void ShowFont(stGUI_FISHING_FONT_DATA fontData_)
	{
		fontData = fontData_;

		if (GUIFishingGaugeBase.IsGaugeShow() == false)
			return;

		aniFont.gameObject.SetActive(true);
		aniFont.SetAnimation(((int)fontData.fontAni));
		aniFont.bLoopEndToFirstFrame = false;
		aniFont.bEndAnimation = false;
		aniFont.SetMaxLoopCnt(1);
	
		aniFont.SetPosition(170,85);
		aniFont.SetScalePixelByWidth(100);
		aniFont.UpdateAnimationRecursively();
		
		
		
		// string
		if (fontData.fValue != 0f)
		{
			if (fontData.fValue > 0)
			{
				if (fontData.fontAni == enGUI_FISHING_FONT_ANI.STAMINA_UP)
				{
					textPlay.textMesh.SetTable(402040180);
				}
				textPlay.textMesh.SetAppendFormatInTable(0, fontData.fValue);
			}else
			if (fontData.fValue < 0)
			{
				if (fontData.fontAni == enGUI_FISHING_FONT_ANI.STAMINA_DOWN)
				{
					textPlay.textMesh.SetTable(402040190);
				}
				textPlay.textMesh.SetAppendFormatInTable(0, Mathf.Abs(fontData.fValue));
			}
			
			textPlay.gameObject.SetActive(true);
			// The text is detached and re-inserted under the animation's first track object. It is
			// then placed 80 units to the right of half the width of the animation's bounds.
			textPlay.Detach();
			aniFont.GetAniTrackPlayObjectBase(0).playObjectManager.InsertToLast(textPlay);
						
			SERect rt;
			aniFont.GetBoundaryRect(out rt, true);
			textPlay.SetPosition(rt.width/2 + 80f, 0f);
		}
		
		
		
		fontData.fontAni = enGUI_FISHING_FONT_ANI.MAX;
		
		
	}
	
	
	void OnDestroy()
	{
		shared = null;
	}
}
