/*
 * Shows fishing result fonts one at a time on a single reusable animation. Requests that arrive
 * while a font is on screen are queued, and the queue is drained from the animation's end
 * callback. The public ShowFont overloads funnel into one filter: it sends HOOK_IT elsewhere, lets
 * pause requests and RAMPAGE flush the queue, then queues or shows the request. The private
 * ShowFont picks the animation, the position, an optional stage pause and a table-driven text line
 * attached to the font's TEXT track. When the queue runs dry, a one-shot fishingFontEnd callback
 * fires and is cleared, and OnDestroy releases any pause still held.
 */
using System.Collections.Generic;

using UnityEngine;

using muy;

/// <summary>
/// The returned bool is ignored where PlayEndDelegate invokes it.
/// </summary>
public delegate bool DelegateMethod_FishingFontEnd();

public class GUIFishingFont : MonoBehaviour
{
	public static GUIFishingFont	shared;

	// State
	protected internal List<stGUI_FISHING_FONT_DATA>	listFontData		= new List<stGUI_FISHING_FONT_DATA>();
	/// <summary>
	/// Data of the font on screen; its fontAni is reset to MAX when that font ends.
	/// </summary>
	protected internal stGUI_FISHING_FONT_DATA	currentFontData	;

	AnimationPlay			aniFont;
	protected internal AnimationPlay aniFontShaking;
	protected internal AnimationPlay			aniFireworks;	// 특별 컨디션 달성을 알리는 animation

	SETextMesh_Play			textPlay;
	SETextMesh_Play			textPlay_ForMiniGame;

	/// <summary>
	/// One-shot: it is invoked and cleared only when a font ends with nothing left to show, so it
	/// must be reassigned for each wait. Assigning it while idle does nothing until some later font
	/// ends.
	/// </summary>
	public DelegateMethod_FishingFontEnd	fishingFontEnd;

	/// <summary>
	/// True while this component holds a stage pause; it keeps Pause and UnPause calls paired so
	/// only one pause is outstanding.
	/// </summary>
	bool bPause;

	void	Awake()
	{
		shared	= this;

		// 폰트
		aniFont			= AnimationPlay.CreateAnimationPlay( GUIStageCustum.shared, BF2FilePath.EFFECT+"FISH_JUMP_FONT.ANI", (int)enGUI_FISHING_FONT_ANI.HOOK_IT);
		aniFont.gameObject.SetActive( false);
		aniFont.SetPosition( BF2Screen.center);
		// Only aniFont reports its end here; the shaking and fireworks animations are not wired to
		// the queue.
		aniFont.playEndDelegate	= PlayEndDelegate;

		aniFontShaking = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.EFFECT + "FISH_JUMP_FONT.ANI", (int)enGUI_FISHING_FONT_ANI.SHAKING);
		aniFontShaking.gameObject.SetActive(false);
		aniFontShaking.SetPosition(480.0f, 150.0f);


		// 폭죽!
		aniFireworks	= AnimationPlay.CreateAnimationPlay( GUIStageCustum.shared, BF2FilePath.EFFECT+"EFFECT_FIREWORKS.ANI", (int)enEFFECT_FIREWORKS.TOP_DOWN);
		aniFireworks.gameObject.SetActive( false);
		aniFireworks.SetPosition( BF2Screen.center);
		// Fireworks hides itself after playing, so the mastery branches only have to activate it.
		aniFireworks.SetPlayEnd_InActivate();

		
		// Table TEXT!!!
		textPlay		= SETextMesh_Play.CreateTextMeshPlay( aniFont, (int)enFISH_JUMP_FONT_ANI.TEXT);
		// Both text players hang off the font's TEXT track; they start hidden and are shown per
		// font.
		textPlay_ForMiniGame		= SETextMesh_Play.CreateTextMeshPlay( aniFont, (int)enFISH_JUMP_FONT_ANI.TEXT);
		textPlay.gameObject.SetActive( false);
		textPlay_ForMiniGame.gameObject.SetActive( false);
	}

	/// <summary>
	/// Called when aniFont finishes. It releases a pause taken for that font and hides the font and
	/// its text. It then pops queued entries until one actually activates aniFont. SHOW_TIME
	/// entries never activate it, so they are consumed without stopping the loop. Example: a queue
	/// of SHOW_TIME, GOOD, BAD plays the special effect, then shows GOOD and leaves BAD queued.
	/// </summary>
	public void	PlayEndDelegate( PlayObjectBase obj)
	{
		if( aniFont == obj  && bPause == true)
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
			bPause = false;
		}

		obj.gameObject.SetActive( false);
		textPlay.gameObject.SetActive( false);
		textPlay_ForMiniGame.gameObject.SetActive( false);

		currentFontData.fontAni = enGUI_FISHING_FONT_ANI.MAX;

		// Show queued entries in order until one is on screen; the rest stays queued until that font ends.
		while( listFontData.Count > 0 && aniFont.gameObject.activeSelf == false)
		{
			ShowFont( listFontData[0]);
			listFontData.RemoveAt( 0);
		}

		// If the font is still active here, something is on screen and the callback waits for that
		// font's end.
		if( aniFont.gameObject.activeSelf == false)
		{
			if( fishingFontEnd != null)
				fishingFontEnd();

			fishingFontEnd	= null;	// 바로 실행 되서 할당 해제!!
		}
	}

	// 폰트 보여주기!
	// 모든 폰트는 테이블의 [텍스트] 값을 쓴다
	public	bool	IsShowFont()
	{
		return aniFont.gameObject.activeSelf;
	}

	/// <summary>
	/// Convenience overloads; each forwards defaults (table 0, empty text, value 0) to the full
	/// overload.
	/// </summary>
	public	void	ShowFont( enGUI_FISHING_FONT_ANI font, uint tableID, bool bPause_ = false)		{		ShowFont( font, tableID, string.Empty, 0.0f, bPause_);	}
	public	void	ShowFont( enGUI_FISHING_FONT_ANI font, bool bPause_ = false)		{		ShowFont( font, 0, string.Empty, 0.0f, bPause_);	}
	public	void	ShowFont( enGUI_FISHING_FONT_ANI font, float fValue, bool bPause_ = false)		{		ShowFont( font, 0, string.Empty, fValue, bPause_);	}
	public	void	ShowFont( enGUI_FISHING_FONT_ANI font, uint tableID, string text, bool bPause_ = false)		{		ShowFont( font, tableID, text, 0.0f, bPause_);	}
	public	void	ShowFont( enGUI_FISHING_FONT_ANI font, uint tableID, string text, float fValue, bool bPause_)
	{
		// Values outside 0..999999 are dropped silently.
		if( (int)font<0 || (int)font>=1000000)
			return;

		// HOOK_IT never uses aniFont or the queue; the special effect handles it.
		if( font == enGUI_FISHING_FONT_ANI.HOOK_IT)
		{
			EffectSpecial.shared.ShowHookIt();
			return;
		}

		// A pausing request (except FEVERTIME) or RAMPAGE preempts. Queued entries are discarded,
		// any held pause is released and the current font is hidden, so the new one shows at once.
		// fishingFontEnd stays assigned.
		if( (font != enGUI_FISHING_FONT_ANI.FEVERTIME && bPause_) || font == enGUI_FISHING_FONT_ANI.RAMPAGE)
		{
			listFontData.Clear();

			if( bPause == true)
			{
				BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
				bPause = false;
			}

			aniFont.gameObject.SetActive( false);
			textPlay.gameObject.SetActive( false);
			textPlay_ForMiniGame.gameObject.SetActive( false);
		}


		// Still active here means a non-preempting request arrived mid-font, so it waits its turn.
		if( aniFont.gameObject.activeSelf)
		{
			listFontData.Add( new stGUI_FISHING_FONT_DATA( font, tableID, text, fValue, bPause_));
		}
		else
		{
			ShowFont( new stGUI_FISHING_FONT_DATA( font, tableID, text, fValue, bPause_));
		}
	}
	/// <summary>
	/// Shows one entry immediately, setting animation, position, pause and text.
	/// </summary>
	void	ShowFont( stGUI_FISHING_FONT_DATA fontData)
	{
		// 강제로 보여 보기라면!
		if( fontData.fontAni == enGUI_FISHING_FONT_ANI.SHOW_TIME)
		{
			// Returns before touching currentFontData or aniFont, which is why the drain loop in
			// PlayEndDelegate moves past SHOW_TIME.
			EffectSpecial.shared.ShowShowTime();
			return;
		}

		currentFontData	= fontData;

		aniFont.gameObject.SetActive( true);
		aniFont.SetAnimation( (int)fontData.fontAni);
		aniFont.bEndAnimation	= false;
		// One loop only, so the end callback that drives the queue fires once per font.
		aniFont.SetMaxLoopCnt( 1);

		// 원터치 모드의 경우 도망가는 물고기를 가림!
		if( StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH 
			&& SmartFish.shared != null && SmartFish.shared.state == enSMART_FISH_ACTION_STATE.HEAD_SHAKE	// HOOK_IT!!
			)
		{
			// Same spot as aniFontShaking.
			aniFont.SetPosition( new Vector2( 480.0f, 150.0f));
		}
		else
		{
			aniFont.SetPosition( BF2Screen.center);
		}


		// Brings the animation tree up to date with the animation and position just set.
		aniFont.UpdateAnimationRecursively();

		// Pause!!
		if( fontData.bPause == true)
		{
			// An earlier pause is released first, so the single UnPause in PlayEndDelegate or
			// OnDestroy matches the one Pause held.
			if( bPause == true)
			{
				BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
				bPause = false;
			}

			BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
			bPause	= fontData.bPause;
		}

		// --------------------------------------------------
		// 숫자 출력이 필요
		if( fontData.fValue != 0.0f || fontData.fontAni == enGUI_FISHING_FONT_ANI.MASTERY_ADEPT || fontData.fontAni == enGUI_FISHING_FONT_ANI.MASTERY_EXPERT || fontData.fontAni == enGUI_FISHING_FONT_ANI.MASTERY_MASTER
			|| fontData.fontAni == enGUI_FISHING_FONT_ANI.CUSTUM_MESSAGE_GOOD || fontData.fontAni == enGUI_FISHING_FONT_ANI.CUSTUM_MESSAGE_GOOD_LONG
			|| fontData.fontAni == enGUI_FISHING_FONT_ANI.MULTI_ITEM || fontData.fontAni == enGUI_FISHING_FONT_ANI.MULTI_RANKING)
		{
			// Defaults for the text line; most branches below override the alignment and anchor.
			textPlay.textMesh.SetAlignment(TextAlignment.Left);
			textPlay.textMesh.SetAnchor(TextAnchor.MiddleLeft);
			textPlay_ForMiniGame.SetCenterAlignment();

			// MULTI_ITEM and MULTI_RANKING ignore fValue and use the caller's table; only
			// MULTI_ITEM also sets the caller's text.
			if( fontData.fontAni == enGUI_FISHING_FONT_ANI.MULTI_ITEM)
			{
				textPlay.SetPosition( 0.0f, 0.0f);
				textPlay.textMesh.SetTable( fontData.tableID);
				textPlay.textMesh.SetAlignment(TextAlignment.Center);
				textPlay.textMesh.SetAnchor(TextAnchor.MiddleCenter);
				textPlay.textMesh.SetText( fontData.text);
			}
			else if( fontData.fontAni == enGUI_FISHING_FONT_ANI.MULTI_RANKING)
			{
				textPlay.SetPosition( 0.0f, 0.0f);
				textPlay.textMesh.SetTable( fontData.tableID);
				textPlay.textMesh.SetAlignment(TextAlignment.Center);
				textPlay.textMesh.SetAnchor(TextAnchor.MiddleCenter);
			}
			else if( fontData.fontAni == enGUI_FISHING_FONT_ANI.CUSTUM_MESSAGE_GOOD || fontData.fontAni == enGUI_FISHING_FONT_ANI.CUSTUM_MESSAGE_GOOD_LONG)
			{
				textPlay.SetPosition( 0.0f, 0.0f);
				textPlay.textMesh.SetTable( fontData.tableID);
				textPlay.textMesh.SetAlignment(TextAlignment.Center);
				textPlay.textMesh.SetAnchor(TextAnchor.MiddleCenter);

				// These two table IDs get the same two probabilities appended; other IDs show the
				// table text as is.
				if( fontData.tableID == 401020100u)
				{
					textPlay.textMesh.SetAppendFormatInTable( 0, ProAngler.shared.GetGoldenFishProbability(), ProAngler.shared.GetUpgradeFishProbability());
				}
				else if( fontData.tableID == 401020105u)
				{
					textPlay.textMesh.SetAppendFormatInTable( 0, ProAngler.shared.GetGoldenFishProbability(), ProAngler.shared.GetUpgradeFishProbability());
				}
			}
			else if( fontData.fontAni == enGUI_FISHING_FONT_ANI.MASTERY_ADEPT)
			{
				textPlay.textMesh.SetTable(401040080u);
				textPlay.textMesh.SetAppendFormatInTable( 0, SmartFish.table.GetElementStrName().GetString_Without_LineDelimiter());
				textPlay.textMesh.SetAlignment(TextAlignment.Center);
				textPlay.textMesh.SetAnchor(TextAnchor.MiddleCenter);

				// Mastery fonts also play the fireworks GROW animation once alongside the text.
				aniFireworks.gameObject.SetActive( true);
				aniFireworks.SetAnimation( (int)enEFFECT_FIREWORKS.GROW);
				aniFireworks.bEndAnimation	= false;
				aniFireworks.SetMaxLoopCnt( 1);
			}
			else if( fontData.fontAni == enGUI_FISHING_FONT_ANI.MASTERY_EXPERT)
			{
				textPlay.textMesh.SetTable(401040070u);
				textPlay.textMesh.SetAppendFormatInTable( 0, SmartFish.table.GetElementStrName().GetString_Without_LineDelimiter());
				textPlay.textMesh.SetAlignment(TextAlignment.Center);
				textPlay.textMesh.SetAnchor(TextAnchor.MiddleCenter);

				aniFireworks.gameObject.SetActive( true);
				aniFireworks.SetAnimation( (int)enEFFECT_FIREWORKS.GROW);
				aniFireworks.bEndAnimation	= false;
				aniFireworks.SetMaxLoopCnt( 1);
			}
			else if( fontData.fontAni == enGUI_FISHING_FONT_ANI.MASTERY_MASTER)
			{
				textPlay.textMesh.SetTable(401040085u);
				textPlay.textMesh.SetAppendFormatInTable( 0, SmartFish.table.GetElementStrName().GetString_Without_LineDelimiter());
				textPlay.textMesh.SetAlignment(TextAlignment.Center);
				textPlay.textMesh.SetAnchor(TextAnchor.MiddleCenter);

				aniFireworks.gameObject.SetActive( true);
				aniFireworks.SetAnimation( (int)enEFFECT_FIREWORKS.GROW);
				aniFireworks.bEndAnimation	= false;
				aniFireworks.SetMaxLoopCnt( 1);
			}

			else if( fontData.fValue > 0.0f)
			{
				// Positive values go into the table text's format slot, e.g. GOOD with 5 formats
				// table 402040160 with 5.
				if( fontData.fontAni == enGUI_FISHING_FONT_ANI.MINIGAME_CASTING_GOOD)
				{
					textPlay.textMesh.SetTable(409040101u);
					textPlay.textMesh.SetAppendFormatInTable( 0, fontData.fValue);
				}
				else if( fontData.fontAni == enGUI_FISHING_FONT_ANI.GOOD || fontData.fontAni == enGUI_FISHING_FONT_ANI.WOW)
				{
					textPlay.textMesh.SetTable(402040160u);
					textPlay.textMesh.SetAppendFormatInTable( 0, fontData.fValue);
					textPlay.textMesh.SetAlignment(TextAlignment.Left);
					textPlay.textMesh.SetAnchor(TextAnchor.MiddleLeft);
				}
				else if( fontData.fontAni == enGUI_FISHING_FONT_ANI.BAD)
				{
					textPlay.textMesh.SetTable(402040170u);
					textPlay.textMesh.SetAppendFormatInTable( 0, fontData.fValue);
				}
				else if( fontData.fontAni == enGUI_FISHING_FONT_ANI.STAMINA_UP)
				{
					textPlay.textMesh.SetTable(402040180u);
					textPlay.textMesh.SetAppendFormatInTable( 0, fontData.fValue);
				}
				else if( fontData.fontAni == enGUI_FISHING_FONT_ANI.EXP_NOVICE)
				{
					textPlay.textMesh.SetTable(401040050u);
					
					// Appends the fish name, the value and progress to the next grade as a
					// percentage, e.g. a ratio of 0.35 becomes 35.
					UserFishCatchInfo	userFCI = UserFishRecord.shared.FishRecord.GetFishCatchInfo( SmartFish.table.UIID);
					textPlay.textMesh.SetAppendFormatInTable( 0, SmartFish.table.GetElementStrName().GetString_Without_LineDelimiter(), fontData.fValue, userFCI.GetRatioExpForNextGrade() * 100.0f);
					textPlay.textMesh.SetAlignment(TextAlignment.Center);
					textPlay.textMesh.SetAnchor(TextAnchor.MiddleCenter);
				}
				else if( fontData.fontAni == enGUI_FISHING_FONT_ANI.EXP_ADEPT)
				{
					textPlay.textMesh.SetTable(401040060u);
					
					UserFishCatchInfo	userFCI = UserFishRecord.shared.FishRecord.GetFishCatchInfo( SmartFish.table.UIID);
					textPlay.textMesh.SetAppendFormatInTable( 0, SmartFish.table.GetElementStrName().GetString_Without_LineDelimiter(), fontData.fValue, userFCI.GetRatioExpForNextGrade() * 100.0f);
					textPlay.textMesh.SetAlignment(TextAlignment.Center);
					textPlay.textMesh.SetAnchor(TextAnchor.MiddleCenter);
				}
				else if( fontData.fontAni == enGUI_FISHING_FONT_ANI.EXP_EXPERT)
				{
					textPlay.textMesh.SetTable(401040065u);
					
					UserFishCatchInfo	userFCI = UserFishRecord.shared.FishRecord.GetFishCatchInfo( SmartFish.table.UIID);
					textPlay.textMesh.SetAppendFormatInTable( 0, SmartFish.table.GetElementStrName().GetString_Without_LineDelimiter(), fontData.fValue, userFCI.GetRatioExpForNextGrade() * 100.0f);
					textPlay.textMesh.SetAlignment(TextAlignment.Center);
					textPlay.textMesh.SetAnchor(TextAnchor.MiddleCenter);
				}
				else if( fontData.fontAni == enGUI_FISHING_FONT_ANI.HOOK_EXCELLENT
					|| fontData.fontAni == enGUI_FISHING_FONT_ANI.HOOK_PERFECT
					|| fontData.fontAni == enGUI_FISHING_FONT_ANI.HOOK_GREAT
					|| fontData.fontAni == enGUI_FISHING_FONT_ANI.HOOK_GOOD)
				{
					textPlay.textMesh.SetTable(402020120u);
					textPlay.textMesh.SetAppendFormatInTable( 0, fontData.fValue);
					textPlay.textMesh.SetAlignment(TextAlignment.Center);
					textPlay.textMesh.SetAnchor(TextAnchor.UpperCenter);
				}
			}
			else if( fontData.fValue < 0.0f)
			{
				// Negative values: STAMINA_DOWN shows the magnitude, e.g. -12 becomes 12.
				// MINIGAME_CASTING_BAD truncates toward zero, e.g. -3.7 becomes -3.
				if( fontData.fontAni == enGUI_FISHING_FONT_ANI.STAMINA_DOWN)
				{
					textPlay.textMesh.SetTable(402040190u);
					textPlay.textMesh.SetAppendFormatInTable( 0, Mathf.Abs( fontData.fValue));
				}
				else if( fontData.fontAni == enGUI_FISHING_FONT_ANI.MINIGAME_CASTING_BAD)
				{
					textPlay.textMesh.SetTable(409040100u);
					textPlay.textMesh.SetAppendFormatInTable( 0, (int)fontData.fValue);
				}
			}

			textPlay.gameObject.SetActive( true);


			// Re-attached on each show at the end of the font's TEXT track, so the text plays with
			// the font animation.
			textPlay.Detach();
			aniFont.GetAniTrackPlayObjectBase( (int)enFISH_JUMP_FONT_ANI.TEXT).playObjectManager.InsertToLast( textPlay);

			// 1) '물고기 잡기 실패', '멋지게 잡았어요'만 가운데 위치
			if( fontData.fontAni == enGUI_FISHING_FONT_ANI.HOOK_EXCELLENT
					|| fontData.fontAni == enGUI_FISHING_FONT_ANI.HOOK_PERFECT
					|| fontData.fontAni == enGUI_FISHING_FONT_ANI.HOOK_GREAT
					|| fontData.fontAni == enGUI_FISHING_FONT_ANI.HOOK_GOOD)
			{
				// Hook results are offset vertically by half the font's height plus 10, e.g. a
				// height of 80 gives y = 50.
				SERect	boundaryRect;
				aniFont.GetBoundaryRectThisOnly( out boundaryRect);
				textPlay.SetPosition( 0.0f, boundaryRect.height/2.0f+10.0f);
			}
			// [ENU] Good Fishing! string stick center!
 			else if( fontData.fontAni == enGUI_FISHING_FONT_ANI.CUSTUM_MESSAGE_GOOD)
			{
			}
			// 2) 나머지는 오른쪽에 텍스트~
			else
			{
				// Everything else, including CUSTUM_MESSAGE_GOOD_LONG, goes to the side by half
				// the font's width plus 10, e.g. a width of 200 gives x = 110. CUSTUM_MESSAGE_GOOD
				// keeps the (0, 0) set earlier.
				SERect	boundaryRect;
				aniFont.GetBoundaryRectThisOnly( out boundaryRect);
				textPlay.SetPosition( boundaryRect.width/2.0f+10.0f, 0.0f);
			}
		}
		// --------------------------------------------------
	}
	
	/// <summary>
	/// Clears the singleton and releases a held pause, so the stage is not left paused after this
	/// object goes away.
	/// </summary>
	void	OnDestroy()
	{
		shared	= null;

		if( bPause == true)
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
			bPause = false;
		}
	}
}
