/*
 * Builds and animates one player's row on the in-stage multiplayer scoreboard: an activity
 * indicator, nickname, angler icon, a capsule gauge with a sweeping highlight, five item slots and
 * floating experience texts. SetGauge sets a target and the owner's FixedUpdate, which calls this
 * class's FixedUpdate every physics step, moves the shown position toward it while counting up the
 * gained value and pulsing the panel's scale. SetIndicator changes the indicator animation and,
 * for the local player's own server entry, reports fishing start or end to the proxy server. Items
 * go into the first free slot, and items that find no free slot wait in listHideItem until a
 * fade-out frees one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ElmeMex.DataStorage;
using ElmeMex.Datadefine;
using ElmeMex.Game.BigFish2;
using BF2STEP = ElmeMex.DataStorage.BigFish2Server_EncodedPersonalStep;
using ElmeMex.DataStorage.BigFish2;

/// <summary>
/// Order matters: Awake picks a random angler by casting an int in 0..BRANDEN_HALLOWEEN, so new
/// values must go after it or the range must change. The first three are the world map panels'
/// angler slots 0-2 (Joe, Brendan, Ariel).
/// </summary>
public enum enANGLER
{
	NONE				= -1,
	JOE					= 0,
	BRANDEN,
	ARIEL,
	JOE_HALLOWEEN,
	ARIEL_HALLOWEEN,
	BRANDEN_HALLOWEEN,
};

public class GUIStageMultiUser
{
	// Animation index of each angler in UI_MULTI_CHARACTER.ANI.
	enum eAni { JOE, ARIEL, BRANDEN, JOE_HALLOWEEN, ARIEL_HALLOWEEN, BRANDEN_HALLOWEEN }

	public			PlayObjectPanel				panel;
	public			AnimationPlay				aniIndicator;		
	public			SETextMesh_Play				textNickName;
	public			SpritePlay					sprGaugeBG;
	public			SpritePlay					sprGauge;			// 왼쪽 캡슐
	public			SpritePlay					sprGaugeCap;		// 오른쪽 캡슐
	public			SpritePlay					sprGauge_Effect;
	public			SpritePlay					sprGaugeCap_Effect;
	private			float						fEffect_Gauge = 0.0f;
	private			float						fEffectTime = 0.0f;
	public			AnimationPlay				aniIcon;
	public			enANGLER					angler = enANGLER.ARIEL;
	/// <summary>
	/// sprItems, items and bItemFadeOut are parallel arrays indexed by slot. A slot counts as
	/// occupied while its sprite is active, including while it is fading out.
	/// </summary>
	public			SpritePlay[]				sprItems = new SpritePlay[5];
	public			enMULTI_ITEM[]				items = new enMULTI_ITEM[5];
	public			bool[]						bItemFadeOut = new bool[5];
	/// <summary>
	/// Items waiting for a free slot, oldest first; AddItem keeps duplicates out of it.
	/// </summary>
	public			List<enMULTI_ITEM>			listHideItem = new List<enMULTI_ITEM>();
	public			MultiplayUser				multiUser = null;
	private			SETextMesh_Play				textAddExp;
	private			SETextMesh_Play				textFishExp = null;
	private			SERect						rcMiddle;	// 캡슐의 MIDDLE 영역
	/// <summary>
	/// fGaugePos is the shown fill from 0 to 1 and fToGaugePos is the target it animates toward;
	/// the owning scoreboard reads both to detect movement.
	/// </summary>
	protected internal	float					fGaugePos = 0.0f;
	protected internal	float					fToGaugePos = 0.0f;
	public			bool						bItsMe;
	private			float						fFishWeight;
	private			float						fAddExp;
	/// <summary>
	/// Fill position when the current animation began, used to turn progress into a 0..1 ratio.
	/// </summary>
	private			float						fSetGauge_PrevGaugePos = 0.0f;

	public GUIStageMultiUser(PlayObjectPanel panelParent, MultiplayUser multiUser_, enANGLER angler_)
	{
		angler = angler_;
		multiUser = multiUser_;
		panel = PlayObjectPanel.CreatePanel( panelParent, "MultiUser : "+multiUser.serverUserInfo.Nickname );

		aniIndicator = AnimationPlay.CreateAnimationPlay( panel, BF2FilePath.BUILTIN_UI_SPLIT+"MULTIPLAY/MULTI_INDICATE.ANI", 0 );
		aniIndicator.SetPosition( 20, 0 );

		textNickName = SETextMesh_Play.CreateTextMeshPlay( panel, (uint)StringManager.eSTRING.KOREAN__2_5_PORT_CD_COM__XDT2__FONTNCODINGUTF_8__SUBSCRIBE_ );
		textNickName.SetLeftCenterAlignment();
		textNickName.textMesh.SetText( NickName.MakeUserNameForFont(multiUser.serverUserInfo.Nickname) );
		textNickName.SetPosition( 40, 0 );

		sprGaugeBG = SpritePlay.CreateSpritePlay(panel, BF2FilePath.HUD+"UI_INGAME_FISH.ISP", 8);
		sprGaugeBG.SetPosition(100, 35);
		sprGaugeBG.SetScale(3 / 4.0f, 1 / 2.0f);

		sprGauge_Effect = SpritePlay.CreateSpritePlay(sprGaugeBG, BF2FilePath.HUD+"UI_INGAME_FISH.ISP", 10);
		sprGauge_Effect.SetColor(new Color(1, 1, 1, 0.5f));
		sprGauge_Effect.SetPosition(1, 2);
		sprGauge_Effect.gameObject.SetActive(false);

		sprGaugeCap_Effect = SpritePlay.CreateSpritePlay(sprGaugeBG, BF2FilePath.HUD+"UI_INGAME_FISH.ISP", 10);
		sprGaugeCap_Effect.SetColor(new Color(1, 1, 1, 0.5f));
		sprGaugeCap_Effect.SetPosition(1, 2);
		sprGaugeCap_Effect.gameObject.SetActive(false);

		sprGauge = SpritePlay.CreateSpritePlay(sprGaugeBG, BF2FilePath.HUD+"UI_INGAME_FISH.ISP", 10);
		// Collision box 100 of the gauge sprite marks the stretchable middle of the capsule, and
		// its width is the full travel of the fill.
		rcMiddle = sprGauge.getCollisionBoxWithID( 100, false ).GetBoundaryRect(); 
		rcMiddle.Translate( sprGauge.GetCurrSprWidth() / 2, sprGauge.GetCurrSprHeight() / 2 );
		sprGauge.SetPosition(1, 2);

		sprGaugeCap = SpritePlay.CreateSpritePlay(sprGaugeBG, BF2FilePath.HUD+"UI_INGAME_FISH.ISP", 10);
		sprGaugeCap.SetPosition(1, 2);

		aniIcon = AnimationPlay.CreateAnimationPlay( panel, BF2FilePath.BUILTIN_UI_SPLIT+"MULTIPLAY/UI_MULTI_CHARACTER.ANI", 1 );
		aniIcon.SetPosition( 40, 35 );
		aniIcon.SetScale(1, 1);
		aniIcon.bEndAnimation = true;
		// An angler outside these six values, such as NONE, leaves the icon on the animation it
		// was created with.
		if( angler == enANGLER.JOE )
		{
			aniIcon.SetAnimation( (int)eAni.JOE );
		}
		else if( angler == enANGLER.ARIEL )
		{
			aniIcon.SetAnimation( (int)eAni.ARIEL );
		}
		else if( angler == enANGLER.BRANDEN )
		{
			aniIcon.SetAnimation( (int)eAni.BRANDEN );
		}
		else if( angler == enANGLER.JOE_HALLOWEEN )
		{
			aniIcon.SetAnimation( (int)eAni.JOE_HALLOWEEN );
		}
		else if( angler == enANGLER.ARIEL_HALLOWEEN )
		{
			aniIcon.SetAnimation( (int)eAni.ARIEL_HALLOWEEN );
		}
		else if( angler == enANGLER.BRANDEN_HALLOWEEN )
		{
			aniIcon.SetAnimation( (int)eAni.BRANDEN_HALLOWEEN );
		}

		for( int i = 0; i < sprItems.Length; i++ )
		{
			sprItems[i] = SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN_UI_SPLIT+"MULTIPLAY/UI_MULTI_BUTTON.ISP", 0 );
			sprItems[i].SetScalePixel(24, 24);
			sprItems[i].SetPosition( 35 + 30 * i, 65 );
			sprItems[i].gameObject.SetActive(false);
		}

		// Only the local player's row gets textFishExp; on other rows it stays null and
		// SetFishBonus returns early.
		bItsMe = multiUser.serverUserInfo.Nickname.Equals( UserProfileInfo.shared.GetUserName() );

		if( bItsMe )
		{
			textFishExp = SETextMesh_Play.CreateTextMeshPlay( panel, (uint)StringManager.eSTRING.KOREAN__UI__WINDOW__POINT__EXP___ );
			textFishExp.textMesh.SetAppendFormatInTable( 0, 0 );
			textFishExp.SetCenterAlignment();
			textFishExp.SetPosition( 96, 57 );
			textFishExp.SetColor( new Color( 1.0f, 1.0f, 1.0f, 0.0f ) );
			textFishExp.gameObject.SetActive(false);
		}

		textAddExp = SETextMesh_Play.CreateTextMeshPlay( panel, (uint)StringManager.eSTRING.KOREAN__UI__EXP_EARN__PER );
		textAddExp.SetCenterAlignment();
		textAddExp.SetPosition( sprGauge.GetPosition() + new Vector2(96, 52) );
		textAddExp.SetColor( new Color( 1.0f, 1.0f, 1.0f, 0.0f ) );
		textAddExp.gameObject.SetActive(false);
		SetGauge( 0.0f, true );

		if( multiUser.bOffline )
			SetOffline();
	}

	public void SetIndicator( enMULTI_USER_INDICATOR indicator )
	{
		aniIndicator.SetAnimation( (int)indicator );

		switch( indicator )
		{
		case enMULTI_USER_INDICATOR.NONE:
			aniIndicator.bEndAnimation = true;

			// The server is only notified for the row whose server info is the same object as the
			// cached room's user, meaning the local player.
			if( multiUser.serverUserInfo == BFProxyServer.shared.CachedMultiRoom.User )
			{
				CaughtFishInMulti Fish = new CaughtFishInMulti();
				Fish.FishCode = SmartFish.shared.userFishInfo.fishID;

				// With no multi item in use, the real catch is sent: grade is stored plus one, and
				// weight and length are scaled by 100 and truncated to integers. Weight is first
				// capped at GetfExpValueBy100Per(30), so a raw 12.345 under the cap is sent as
				// 1234. With an item in use, a placeholder of grade 1 and zero size is sent.
				if( SmartFish.shared.multiItem == enMULTI_ITEM.NONE )
				{
					Fish.FishGrade = (byte)(SmartFish.shared.userFishInfo.grade + 1);

					float	fWeight = SmartFish.shared.userFishInfo.fWeight;
							if( fWeight >= StageManager.shared.GetfExpValueBy100Per(30) )
								fWeight = StageManager.shared.GetfExpValueBy100Per(30);

					Fish.Weight = (uint)( fWeight * 100 );
					Fish.Length = (uint)( SmartFish.shared.userFishInfo.fLength * 100 );
				}
				else
				{
					Fish.FishGrade = 1;
					Fish.Weight = 0;
					Fish.Length = 0;
				}
				
				BFProxyServer.shared.CachedMultiRoom.PlayMultiEnd( false
									, Fish
									, MultiplayData.shared.fishing_bonus
									, MultiplayData.shared.fishing_controlPoint );

				// Clears the stored weight and the shown bonus once the result has been sent.
				SetFishWeight( 0 );
				SetFishBonus( 0 );
			}
			break;

		case enMULTI_USER_INDICATOR.FISHING:
			aniIndicator.bLoopEndToFirstFrame = false;
			aniIndicator.bEndAnimation = false;
			aniIndicator.SetMaxLoopCnt( 0 );

			if( multiUser.serverUserInfo == BFProxyServer.shared.CachedMultiRoom.User )
			{
				BFProxyServer.shared.CachedMultiRoom.PlayMultiStart();
			}
			break;

		case enMULTI_USER_INDICATOR.MISSING:
			aniIndicator.bLoopEndToFirstFrame = true;		// 끝 프랫레임에서 처음 프레임으로 재생
			aniIndicator.bEndAnimation = false;
			// Plays from the end frame back to the first, with its looping limited by a time value
			// of 3.0.
			aniIndicator.SetMaxLoopCntByTime( 3.0f );

			if( multiUser.serverUserInfo == BFProxyServer.shared.CachedMultiRoom.User )
			{
				// A missed fish ends the round with the first flag set and no fish.
				BFProxyServer.shared.CachedMultiRoom.PlayMultiEnd( true, null
									, MultiplayData.shared.fishing_bonus
									, MultiplayData.shared.fishing_controlPoint );

				SetFishWeight( 0 );
				SetFishBonus( 0 );
			}
			break;
		}
	}

	private void PlayObjectTransitionEndDelegate_Text
	(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// Runs after a text fades out: hides it and resets its formatted value to 0 so it starts
		// clean next time.
		playObjectBase.gameObject.SetActive( false );
		(playObjectBase as SETextMesh_Play).textMesh.SetAppendFormatInTable( 0, 0 );
	}

	public void SetFishWeight( float fFishWeight_ )
	{
		fFishWeight = fFishWeight_;
	}

	/// <summary>
	/// The shown total is the given bonus plus the stored fish weight. It fades in when the total
	/// becomes non-zero while hidden, and fades out when it becomes zero while shown. Pending
	/// transitions are removed first so two fades never run on the text at once. The value is only
	/// rewritten when non-zero, so a fading-out text keeps its last number.
	/// </summary>
	public void SetFishBonus( float fFishBonus )
	{
		fFishBonus += fFishWeight;

		if( textFishExp == null )
			return;

		if( textFishExp.gameObject.activeSelf == false )
		{
			if( fFishBonus != 0.0f )
			{
				PlayObjectTransitionManager.shared.Remove( textFishExp );
				PlayObjectTransitionColor.CreateTransition( textFishExp, new Color( 1.0f, 1.0f, 1.0f, 1.0f ), 0.25f, 0 );
				textFishExp.gameObject.SetActive(true);
			}
		}
		else if( fFishBonus == 0.0f )
		{
			PlayObjectTransitionManager.shared.Remove( textFishExp );
			PlayObjectTransitionColor.CreateTransition( textFishExp, new Color( 1.0f, 1.0f, 1.0f, 0.0f ), 0.25f, 0
									, new PlayObjectTransitionEndDelegate( PlayObjectTransitionEndDelegate_Text ) );
		}

		if( fFishBonus != 0.0f )
			textFishExp.textMesh.SetAppendFormatInTable( 0, fFishBonus );
	}

	public void SetGauge( float fToGaugePos_, bool bImmediate )
	{
		if (fToGaugePos_ == 0.0f)
			fToGaugePos_ = 0.0f;

		// An immediate set jumps both positions and redraws without animation; the constructor
		// uses it to start at an empty gauge.
		if( bImmediate )
		{
			fGaugePos = fToGaugePos = fToGaugePos_;
			UpdateGauge();
		}
		else
		{
			// Only an increase replays the angler icon once.
			if( fToGaugePos < fToGaugePos_ )
			{
				aniIcon.bLoopEndToFirstFrame = true;		// 끝 프랫레임에서 처음 프레임으로 재생
				aniIcon.bEndAnimation = false;
				aniIcon.SetMaxLoopCnt(1);
			}

			fSetGauge_PrevGaugePos = fGaugePos;
			fToGaugePos = fToGaugePos_;
			// The gained amount shown while the gauge moves, in percent of the gauge. For example,
			// going from 0.2 to 0.5 gives 30.
			fAddExp = (fToGaugePos - fGaugePos) * 100.0f;

			if( textAddExp != null )
			{
				textAddExp.SetColor( new Color( 1.0f, 1.0f, 1.0f, 0.0f ) );
				textAddExp.gameObject.SetActive(true);
				textAddExp.textMesh.SetText( "0" );
			}
		}
	}

	/// <summary>
	/// Draws the highlight like UpdateGauge does, but at fEffect_Gauge instead of the fill
	/// position.
	/// </summary>
	private void UpdateGauge_Effect()
	{
		float	fCurrCenterMove		= rcMiddle.width * fEffect_Gauge;
		float	fCurrLeftMove		= rcMiddle.width * (1 - fEffect_Gauge);

		sprGauge_Effect.ClipRectPixel( 0, rcMiddle.left + fCurrCenterMove, 0, sprGauge_Effect.GetCurrSprHeight() );

		Vector2 pos = sprGauge_Effect.GetPosition();
		pos.x -= fCurrLeftMove;
		sprGaugeCap_Effect.SetPosition( pos );
		
		sprGaugeCap_Effect.ClipRectPixel( rcMiddle.right, sprGauge_Effect.GetCurrSprWidth(), 
									0, sprGauge_Effect.GetCurrSprHeight() );
	}

	/// <summary>
	/// Starts the highlight sweep from a full gauge. fTime is how long the sweep keeps repeating
	/// before FixedUpdate hides it.
	/// </summary>
	public void ShowEffect( float fTime )
	{
		fEffectTime = fTime;
		
		fEffect_Gauge = 1.0f;
		UpdateGauge_Effect();

		sprGauge_Effect.gameObject.SetActive( true );
		sprGaugeCap_Effect.gameObject.SetActive( true );

		sprGauge_Effect.UpdateAniMatrix();
		sprGaugeCap_Effect.UpdateAniMatrix();
	}

	public void HideEffect()
	{
		fEffectTime			= 0.0f;
		
		sprGauge_Effect.gameObject.SetActive( false );
		sprGaugeCap_Effect.gameObject.SetActive( false );
	}

	/// <summary>
	/// Clips the left part of the capsule to rcMiddle.left plus width × fill, then slides the cap
	/// left by width × (1 − fill) and shows it from rcMiddle.right, so the capsule's end follows
	/// the fill. With a width of 100 and a fill of 0.3, the fill ends 30 px past the middle's left
	/// edge and the cap is shifted 70 px left.
	/// </summary>
	private void UpdateGauge()
	{
		float	fCurrCenterMove		= rcMiddle.width * fGaugePos;
		float	fCurrLeftMove		= rcMiddle.width * (1 - fGaugePos);

		sprGauge.ClipRectPixel( 0, rcMiddle.left + fCurrCenterMove, 0, sprGauge.GetCurrSprHeight() );

		Vector2 pos = sprGauge.GetPosition();
		pos.x -= fCurrLeftMove;
		sprGaugeCap.SetPosition( pos );
		sprGaugeCap.ClipRectPixel( rcMiddle.right, sprGaugeCap.GetCurrSprWidth(), 
									0, sprGauge.GetCurrSprHeight() );
	}

	public void FixedUpdate()
	{
		if( sprGauge_Effect.gameObject.activeSelf == true )
		{
			fEffectTime			-= Time.deltaTime;
			// The highlight falls at 2 gauge units per second. Each time it reaches the fill level
			// it restarts from the top, and it is hidden at that point once fEffectTime has run
			// out.
			fEffect_Gauge		-= Time.deltaTime * 2.0f;

			if( fGaugePos >= fEffect_Gauge )
			{
				// 값을 읽어온 이후에 0보다 작아지면
				if( fEffectTime <= 0.0f )
				{
					fEffectTime = 0.0f;
					HideEffect();
				}

				fEffect_Gauge = 1.0f;
			}

			UpdateGauge_Effect();
		}

		float	fPrevGaugePos = fGaugePos;
		float	fChangeRatio = 0.0f;

		if( fGaugePos < fToGaugePos )
		{
			// The gauge moves at 0.1 per second, so a full gauge takes 10 seconds. It snaps to the
			// target instead of overshooting.
			fGaugePos += Time.deltaTime / 10;

			if( fToGaugePos <= fGaugePos )
				fGaugePos = fToGaugePos;

			// Progress since the last SetGauge, from 0 to 1. For example, a start of 0.2, a target
			// of 0.5 and a current fill of 0.35 give 0.5.
			fChangeRatio = (fGaugePos - fSetGauge_PrevGaugePos) / (fToGaugePos - fSetGauge_PrevGaugePos);
		}
		else if( fGaugePos > fToGaugePos )
		{
			fGaugePos -= Time.deltaTime / 10;

			if( fToGaugePos >= fGaugePos )
				fGaugePos = fToGaugePos;

			fChangeRatio = (fSetGauge_PrevGaugePos - fGaugePos) / (fSetGauge_PrevGaugePos - fToGaugePos);
		}

		if( fPrevGaugePos != fGaugePos )
		{
			// At a ratio of 0.5 with fAddExp 30, the text reads "15.0" at alpha 0.5 and scale
			// 1.15; it fades out and grows from 0.9 toward 1.4 as the ratio reaches 1.
			float fCurrAdd = fChangeRatio * fAddExp;

			if( textAddExp != null )
			{
				textAddExp.textMesh.SetText( fCurrAdd.ToString("0.0") );
				textAddExp.SetColor( new Color( 1.0f, 1.0f, 1.0f, (1.0f - fChangeRatio) ) );
				textAddExp.SetScale( 0.9f + fChangeRatio * 0.5f );
			}

			// The panel swells by 0.5 per second up to 1.15 while the gauge moves, and shrinks
			// back toward 1.0 at the same rate once it stops.
			float	fScale = panel.GetScale().x;
					fScale += Time.deltaTime / 2;
					if( fScale >= 1.15f )
						fScale = 1.15f;

			panel.SetScale( fScale, fScale );

			UpdateGauge();
		}
		else
		{
			float	fScale = panel.GetScale().x;
					fScale -= Time.deltaTime / 2;
					if( fScale <= 1.0f )
						fScale = 1.0f;

			if( textAddExp != null )
				textAddExp.gameObject.SetActive(false);

			panel.SetScale( fScale, fScale );
		}
	}

	/// <summary>
	/// An item already shown is never added twice: if its slot is fading out, the fade-out is
	/// cancelled and the item fades back in. An item already waiting in listHideItem is ignored.
	/// </summary>
	public void AddItem( enMULTI_ITEM multiItem )
	{
		for( int i = 0; i < sprItems.Length; i++ )
		{
			if( sprItems[i].gameObject.activeSelf == false )
				continue;

			if( items[i] == multiItem )
			{
				if( bItemFadeOut[i] == true )
				{
					bItemFadeOut[i] = false;
					PlayObjectTransitionManager.shared.Remove( sprItems[i] );
					PlayObjectTransitionColor.CreateTransitionFadeIn( sprItems[i], 0.5f, null );
				}

				return;
			}
		}

		if( listHideItem.Contains( multiItem ) == true )
			return;

		// The item goes into the first inactive slot. When all five slots are active, including
		// ones still fading out, it is queued instead.
		for( int i = 0; i < sprItems.Length; i++ )
		{
			if( sprItems[i].gameObject.activeSelf == false )
			{
				bItemFadeOut[i] = false;
				sprItems[i].gameObject.SetActive(true);
				sprItems[i].SetMotion( (int)multiItem );
				items[i] = multiItem;
				PlayObjectTransitionColor.CreateTransitionFadeIn( sprItems[i], 0.5f, null );

				sprItems[i].UpdateAniMatrix();

				return;
			}
		}

		listHideItem.Add( multiItem );
	}

	/// <summary>
	/// Frees the slot once its fade-out ends and moves the oldest queued item into a slot through
	/// AddItem.
	/// </summary>
	public void PlayObjectTransitionEndDelegate_ItemFadeOut
	(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		playObjectBase.gameObject.SetActive( false );

		if( listHideItem.Count > 0 )
		{
			enMULTI_ITEM multiItem = listHideItem[0];
			listHideItem.RemoveAt(0);
			AddItem( multiItem );
		}
	}

	/// <summary>
	/// An item shown in a slot is marked and faded out, and the slot is freed in the fade-out
	/// callback. Otherwise the item is only dropped from the waiting queue.
	/// </summary>
	public void RemoveItem( enMULTI_ITEM multiItem )
	{
		for( int i = 0; i < sprItems.Length; i++ )
		{
			if(		sprItems[i].gameObject.activeSelf == true
				&&	items[i] == multiItem )
			{
				bItemFadeOut[i] = true;
				PlayObjectTransitionManager.shared.Remove( sprItems[i] );
				PlayObjectTransitionColor.CreateTransitionFadeOut( sprItems[i], 0.5f, 
										new PlayObjectTransitionEndDelegate(PlayObjectTransitionEndDelegate_ItemFadeOut) );
				return;
			}
		}

		for( int i = 0; i < listHideItem.Count; i++ )
		{
			if( listHideItem[i] == multiItem )
			{
				listHideItem.RemoveAt(i);
				return;
			}
		}
	}

	/// <summary>
	/// Dims the whole row to half brightness; the constructor calls it when the user is already
	/// offline.
	/// </summary>
	public void SetOffline()
	{
		if( panel != null )
			panel.SetColor( new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
	}
}
