/*
 * Draws the hooked fish's silhouette at the lure during the fight, and starts and stops the
 * stamina gauge and state label that ride along with it. Awake registers the single shared
 * instance, hides it and loads the theme's silhouette animation as a transparent child. Show picks
 * the animation for the biting fish's silhouette kind, fades in either itself or the multi-item
 * animation, and shows the gauge and label. Each FixedPlay follows the lure and spawns a water
 * splash about every two seconds. The Set* methods swap the animation by kind, theme and steal
 * state. FadeHide and Hide end the silhouette together with the gauge and label.
 */
using System;
using UnityEngine;

public class FishingSilhouetteAni : AnimationPlay
{
	public AnimationPlay aniNormalSilhouette;

	public static FishingSilhouetteAni shared;

	/// <summary>
	/// Per-fish scale factor copied from the bite table in Show and multiplied into the
	/// lure-distance scale by UpdateTRS.
	/// </summary>
	private float fRatio;

	/// <summary>
	/// True while a fade-out started by FadeHide runs. FixedPlay then stops following the lure so
	/// the silhouette fades where it is, and the transition end callback clears it.
	/// </summary>
	private bool bFadeHide;

	/// <summary>
	/// Seconds since the last splash. FixedPlay fires once this passes 2, so starting at 2 makes
	/// the first splash come on the first frame after Show.
	/// </summary>
	private float fWaterSplashEffectTime = 2f;

	protected override void Awake()
	{
		FishingSilhouetteAni.shared = this;
		base.Awake();
		base.bAlwaysChildPlay = true;
		// Starts hidden and is activated by Show once a fish bites.
		base.gameObject.SetActive(false);
		if (StageManager.shared.tableStage.UITheme == StaticUserData.THEME.ANCIENT)
		{
			// The ancient theme loads a different animation file, and every ID formula below
			// subtracts an extra 4 from the silhouette kind under this theme.
			this.aniNormalSilhouette = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.EFFECT + "FISH_FIGHTING_PRE.ANI", 1);
		}
		else
		{
			this.aniNormalSilhouette = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.EFFECT + "FISH_FIGHTING.ANI", 1);
		}
		// The child starts fully transparent.
		this.aniNormalSilhouette.SetColor(new Color(1f, 1f, 1f, 0f));
		this.aniNormalSilhouette.linkTrackIndex = -1;
	}

	public void Show()
	{
		int animationID = 0;
		if (StageManager.shared.tableStage.UITheme == StaticUserData.THEME.ANCIENT)
		{
			// Two animations per silhouette kind, starting at 1. For example, kind 3 gives 1 + 2*2
			// = 5 normally, and under the ancient theme kind 7 gives 1 + (7-1-4)*2 = 5.
			animationID = 1 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1 - 4) * 2;
		}
		else
		{
			animationID = 1 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1) * 2;
		}
		// The child's index ignores the steal state, while SetNormal below picks this object's own
		// animation and does take it into account.
		this.aniNormalSilhouette.SetAnimation(animationID);
		this.SetNormal();
		this.bEndAnimation = false;
		// Clears the ended flag and the loop limit left from a previous showing.
		this.SetMaxLoopCnt(0);
		this.SetColor(new Color(1f, 1f, 1f, 0f));
		// With a multi item, only the multi-item animation fades in, and this object keeps the
		// alpha 0 set just above.
		if (SmartFish.shared.multiItem != enMULTI_ITEM.NONE)
		{
			SmartFish.shared.aniMultiItem.gameObject.SetActive(true);
			SmartFish.shared.aniMultiItem.SetColor(new Color(1f, 1f, 1f, 0f));
			PlayObjectTransitionColor.CreateTransition(SmartFish.shared.aniMultiItem, new Color(1f, 1f, 1f, 1f), 1f, -1000);
		}
		else
		{
			PlayObjectTransitionColor.CreateTransition(this, new Color(1f, 1f, 1f, 1f), 1f, -1000);
		}
		base.gameObject.SetActive(true);
		this.fRatio = FishingFloatAni.shared.tableBiteFish.fSilhouetteRatio;
		// Advances the fishing gut one step before UpdateTRS reads its lure position and reel
		// angle.
		WellMadeFishingGut.shared.FixedPlay();
		// Coin flip that sets the previous reel angle 0.001 below or above the current one, so the
		// gut starts with a tiny reel movement of random sign.
		if (UnityEngine.Random.Range(0, 100) < 50)
		{
			WellMadeFishingGut.shared.fReelPrevAngle = WellMadeFishingGut.shared.fReelAngle - 0.001f;
		}
		else
		{
			WellMadeFishingGut.shared.fReelPrevAngle = WellMadeFishingGut.shared.fReelAngle + 0.001f;
		}
		// Places the silhouette at the lure now rather than waiting for the first FixedPlay.
		this.UpdateTRS();
		// The stamina gauge and state label appear only for an ordinary fish, not for a multi
		// item.
		if (SmartFish.shared.multiItem == enMULTI_ITEM.NONE)
		{
			FishingStaminaSpr.shared.Show();
			if (FishingStateAni.shared != null)
			{
				FishingStateAni.shared.Show();
			}
		}
	}

	/// <summary>
	/// End callback of the FadeHide fade-out. It deactivates the silhouette and any multi-item
	/// animation and clears bFadeHide, so the next Show follows the lure again.
	/// </summary>
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		base.gameObject.SetActive(false);
		if (SmartFish.shared.aniMultiItem != null)
		{
			SmartFish.shared.aniMultiItem.gameObject.SetActive(false);
		}
		this.bFadeHide = false;
	}

	/// <summary>
	/// Fades the silhouette, gauge and state label out together over fTime seconds. Deactivation
	/// happens in the end callback, not here.
	/// </summary>
	public void FadeHide(float fTime)
	{
		// With the timer at 0.5, the next splash comes 1.5 seconds from now instead of the usual
		// 2.
		this.fWaterSplashEffectTime = 0.5f;
		PlayObjectTransitionColor.CreateTransition(this, new Color(1f, 1f, 1f, 0f), fTime, 1000, new PlayObjectTransitionEndDelegate(this.PlayObjectTransitionEndDelegate));
		this.bFadeHide = true;
		FishingStaminaSpr.shared.FadeHide(fTime);
		if (FishingStateAni.shared != null)
		{
			FishingStateAni.shared.FadeHide(fTime);
		}
	}

	public void Hide()
	{
		// Immediate hide with no fade. Restoring the timer to 2 makes the next Show splash on its
		// first frame.
		this.fWaterSplashEffectTime = 2f;
		base.gameObject.SetActive(false);
		FishingStaminaSpr.shared.Hide();
		if (FishingStateAni.shared != null)
		{
			FishingStateAni.shared.Hide();
		}
		if (SmartFish.shared.aniMultiItem != null)
		{
			SmartFish.shared.aniMultiItem.gameObject.SetActive(false);
		}
	}

	private void UpdateTRS()
	{
		Vector2 castingPower = CELL_CASTING_POWER.GetCastingPower(WellMadeFishingGut.shared.vLure);
		// Maps castingPower.y to a scale in two steps. y = 0 gives 1 then 1.0; y = 0.25 gives 0.5
		// then 0.75; y = 0.5 gives 0 then 0.5. With fRatio 1.2 at y = 0.25 the silhouette scale is
		// 0.9.
		float castingScale = 1f - castingPower.y * 2f;
		castingScale = 0.5f + castingScale * 0.5f;
		float silhouetteScale = castingScale * this.fRatio;
		// A knocked-out fish (zero stamina and knock-out count above 1) is mirrored and rotated to
		// 180 minus the reel angle. Otherwise it keeps a fixed 10 degree tilt and is mirrored only
		// when swimming left.
		if (SmartFish.shared.stamina == 0f && SmartFish.shared.knockOutCount > 1)
		{
			base.SetTRS(WellMadeFishingGut.shared.vLure, 180f - WellMadeFishingGut.shared.fReelAngle, new Vector2(-silhouetteScale, silhouetteScale));
		}
		else if (SmartFish.shared.direction == enSMART_FISH_DIRECTION.LEFT)
		{
			base.SetTRS(WellMadeFishingGut.shared.vLure, 10f, new Vector2(-silhouetteScale, silhouetteScale));
		}
		else
		{
			base.SetTRS(WellMadeFishingGut.shared.vLure, 10f, new Vector2(silhouetteScale, silhouetteScale));
		}
		// The multi-item animation tracks the same point and scale.
		if (SmartFish.shared.multiItem != enMULTI_ITEM.NONE)
		{
			SmartFish.shared.aniMultiItem.SetPosition(WellMadeFishingGut.shared.vLure);
			SmartFish.shared.aniMultiItem.SetScale(silhouetteScale);
		}
	}

	public void SetKnockOut()
	{
		int animationID = 0;
		if (StageManager.shared.tableStage.UITheme == StaticUserData.THEME.ANCIENT)
		{
			// One knock-out animation per kind. Normal theme kind 2 gives 21 + 1 = 22; the ancient
			// theme starts at 31 with the kind minus 5. The steal state is not considered here.
			animationID = 31 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1 - 4);
		}
		else
		{
			animationID = 21 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1);
		}
		// Returns early when this animation is already current, so repeated calls leave the
		// running animation alone.
		if (this.CurrAniIdx == animationID)
		{
			return;
		}
		this.SetAnimation(animationID);
	}

	public void SetFastSwim()
	{
		int animationID = 0;
		if (StageManager.shared.tableStage.UITheme == StaticUserData.THEME.ANCIENT)
		{
			// Fast swim and rampage share a pair per kind. Fast swim takes the first index (13,
			// 15, 17... normally) and rampage the second.
			animationID = 19 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1 - 4) * 2;
		}
		else
		{
			animationID = 13 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1) * 2;
		}
		// While the steal stage is stealing, indices from a later block replace the ones just
		// computed: 33/34 normally and 49/50 for the ancient theme.
		if (StageTobySteal.shared != null && StageTobySteal.shared.state == enTOBY_STEAL_STATE.STEALING)
		{
			if (StageManager.shared.tableStage.UITheme == StaticUserData.THEME.ANCIENT)
			{
				animationID = 49 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1 - 4) * 2;
			}
			else
			{
				animationID = 33 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1) * 2;
			}
		}
		if (this.CurrAniIdx == animationID)
		{
			return;
		}
		this.SetAnimation(animationID);
	}

	public void SetRampage()
	{
		int animationID = 0;
		if (StageManager.shared.tableStage.UITheme == StaticUserData.THEME.ANCIENT)
		{
			animationID = 20 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1 - 4) * 2;
		}
		else
		{
			// Second index of each pair. For example, normal theme kind 3 gives 14 + 4 = 18.
			animationID = 14 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1) * 2;
		}
		if (StageTobySteal.shared != null && StageTobySteal.shared.state == enTOBY_STEAL_STATE.STEALING)
		{
			if (StageManager.shared.tableStage.UITheme == StaticUserData.THEME.ANCIENT)
			{
				animationID = 50 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1 - 4) * 2;
			}
			else
			{
				animationID = 34 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1) * 2;
			}
		}
		if (this.CurrAniIdx == animationID)
		{
			return;
		}
		this.SetAnimation(animationID);
	}

	public void SetNormal()
	{
		int animationID = 0;
		if (StageManager.shared.tableStage.UITheme == StaticUserData.THEME.ANCIENT)
		{
			animationID = 1 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1 - 4) * 2;
		}
		else
		{
			animationID = 1 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1) * 2;
		}
		// During a steal there is one animation per kind, starting at 9 normally or 13 for the
		// ancient theme, so normal kind 2 gives 10.
		if (StageTobySteal.shared != null && StageTobySteal.shared.state == enTOBY_STEAL_STATE.STEALING)
		{
			if (StageManager.shared.tableStage.UITheme == StaticUserData.THEME.ANCIENT)
			{
				animationID = 13 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1 - 4);
			}
			else
			{
				animationID = 9 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1);
			}
		}
		if (this.CurrAniIdx == animationID)
		{
			return;
		}
		this.SetAnimation(animationID);
	}

	public void SetShaking(enSMART_FISH_SHAKE shake)
	{
		int animationID = 0;
		if (StageManager.shared.tableStage.UITheme == StaticUserData.THEME.ANCIENT)
		{
			// DOWN takes the first index of a pair per kind, and any other shake takes the second.
			// Normal theme kind 1 gives 25 or 26, and kind 2 gives 27 or 28. A steal uses 41/42
			// normally and 61/62 for the ancient theme.
			if (shake == enSMART_FISH_SHAKE.DOWN)
			{
				animationID = 37 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1 - 4) * 2;
			}
			else
			{
				animationID = 38 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1 - 4) * 2;
			}
		}
		else if (shake == enSMART_FISH_SHAKE.DOWN)
		{
			animationID = 25 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1) * 2;
		}
		else
		{
			animationID = 26 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1) * 2;
		}
		if (StageTobySteal.shared != null && StageTobySteal.shared.state == enTOBY_STEAL_STATE.STEALING)
		{
			if (StageManager.shared.tableStage.UITheme == StaticUserData.THEME.ANCIENT)
			{
				if (shake == enSMART_FISH_SHAKE.DOWN)
				{
					animationID = 61 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1 - 4) * 2;
				}
				else
				{
					animationID = 62 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1 - 4) * 2;
				}
			}
			else if (shake == enSMART_FISH_SHAKE.DOWN)
			{
				animationID = 41 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1) * 2;
			}
			else
			{
				animationID = 42 + (FishingFloatAni.shared.tableBiteFish.silhouetteKind - 1) * 2;
			}
		}
		if (this.CurrAniIdx == animationID)
		{
			return;
		}
		this.SetAnimation(animationID);
	}

	public override void FixedPlay()
	{
		// Follows the lure unless fading out, fires a splash at the silhouette's position when the
		// timer passes 2 seconds, then runs the base step.
		if (!this.bFadeHide)
		{
			this.UpdateTRS();
		}
		this.fWaterSplashEffectTime += Time.deltaTime;
		if (this.fWaterSplashEffectTime > 2f)
		{
			// The timer resets to 0 rather than having 2 subtracted, so time past the threshold is
			// dropped.
			this.fWaterSplashEffectTime = 0f;
			EffectWaterSplash.shared.WaterSplash(base.GetPosition());
		}
		base.FixedPlay();
	}

	protected override void OnDestroy()
	{
		// On application quit, the static reference stays set and the base OnDestroy is not
		// called.
		if (BF2Global.bOnApplicationQuit)
		{
			return;
		}
		// Clears the static reference so it no longer points at the destroyed object.
		FishingSilhouetteAni.shared = null;
		base.OnDestroy();
	}
}
