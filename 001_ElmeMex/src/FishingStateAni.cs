/*
 * Shows a state label over a corner of the fish silhouette, mirrored to match the fish's swim
 * direction. Each Set* call plays an intro animation with a loop count of 1. Its end callback then
 * switches to the next index with a loop count of 0, so intro and follow-up come in pairs (2→3,
 * 0→1, 4→5, 6→7). Show starts directly on index 5 and fades in. FadeHide and Hide mirror those of
 * the silhouette.
 */
using UnityEngine;

public class FishingStateAni : AnimationPlay
{
	public static FishingStateAni shared;

	private bool bFadeHide;

	protected override void Awake()
	{
		FishingStateAni.shared = this;
		base.Awake();
		base.gameObject.SetActive(false);
	}

	private void PlayEndDelegate_Set(PlayObjectBase obj)
	{
		this.SetAnimation(this.CurrAniIdx + 1);
		this.SetMaxLoopCnt(0);
		// Clearing the callback keeps the follow-up animation from advancing the index again.
		this.playEndDelegate = null;
	}

	public void Show()
	{
		this.SetAnimation(5);
		this.SetMaxLoopCnt(0);
		this.playEndDelegate = null;
		this.SetColor(new Color(1f, 1f, 1f, 0f));
		PlayObjectTransitionColor.CreateTransition(this, new Color(1f, 1f, 1f, 1f), 1f, -1000);
		base.gameObject.SetActive(true);
	}

	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		base.gameObject.SetActive(false);
		this.bFadeHide = false;
	}

	public void FadeHide(float fTime)
	{
		PlayObjectTransitionColor.CreateTransition(this, new Color(1f, 1f, 1f, 0f), fTime, 1000, new PlayObjectTransitionEndDelegate(this.PlayObjectTransitionEndDelegate));
		this.bFadeHide = true;
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public void SetFury()
	{
		this.SetAnimation(2);
		this.SetMaxLoopCnt(1);
		this.playEndDelegate = new PlayEndDelegate(this.PlayEndDelegate_Set);
	}

	public void SetRampage()
	{
		this.SetAnimation(0);
		this.SetMaxLoopCnt(1);
		this.playEndDelegate = new PlayEndDelegate(this.PlayEndDelegate_Set);
	}

	public void SetNormal()
	{
		this.SetAnimation(4);
		this.SetMaxLoopCnt(1);
		this.playEndDelegate = new PlayEndDelegate(this.PlayEndDelegate_Set);
	}

	public void SetGroggy()
	{
		this.SetAnimation(6);
		this.SetMaxLoopCnt(1);
		this.playEndDelegate = new PlayEndDelegate(this.PlayEndDelegate_Set);
	}

	private void UpdateTRS()
	{
		SERect silhouetteRect;
		FishingSilhouetteAni.shared.aniNormalSilhouette.GetBoundaryRectThisOnly(out silhouetteRect);
		Matrix2D matAniMatrix_Inverse = BF2Stage.shared.GetCurrentMap().stageTransform.matAniMatrix_Inverse;
		silhouetteRect.MultplyMatrix(matAniMatrix_Inverse);
		// Facing left flips the label and anchors it near the rect's right and top edges.
		// Otherwise it anchors near the left edge, with slightly different offsets.
		if (SmartFish.shared.direction == enSMART_FISH_DIRECTION.LEFT)
		{
			base.SetPosition(new Vector2(silhouetteRect.right - 2f, silhouetteRect.top - 15f));
			base.SetScale(-1f, 1f);
		}
		else
		{
			base.SetPosition(new Vector2(silhouetteRect.left + 5f, silhouetteRect.top - 20f));
			base.SetScale(1f, 1f);
		}
	}

	public override void FixedPlay()
	{
		if (!this.bFadeHide)
		{
			this.UpdateTRS();
		}
		base.FixedPlay();
	}

	protected override void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit)
		{
			return;
		}
		FishingStateAni.shared = null;
		base.OnDestroy();
	}
}
