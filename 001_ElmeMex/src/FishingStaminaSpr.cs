/*
 * Shows the biting fish's stamina as a horizontal bar that sits under the FishingSilhouetteAni
 * silhouette and follows it each frame. The bar is a clipped body sprite plus a cap sprite slid
 * left by the empty width. A second, half-transparent pair draws a recovery overlay that sweeps
 * toward full. SetGauge sets a target that FixedPlay eases toward. Show sizes the bar by the
 * fish's maximum stamina, picks a motion by grade or golden status, and may add a treasure-box
 * icon. Shake jiggles the bar sideways for a number of swings.
 */
using UnityEngine;

public class FishingStaminaSpr : SpritePlay
{
	protected internal SpritePlay sprGauge;

	protected SpritePlay sprGaugeCap;

	protected SpritePlay sprGauge_RecoverEffect;

	protected SpritePlay sprGaugeCap_RecoverEffect;

	protected AnimationPlay aniTreasureBox;

	/// <summary>
	/// Extra horizontal scale between -0.5 and 0.5 set by Show, so the bar's x scale runs from 0.5
	/// to 1.5.
	/// </summary>
	private float fPlusSize;

	/// <summary>
	/// Displayed fill fraction, eased toward fToGauge on each FixedPlay.
	/// </summary>
	private float fGauge;

	private float fToGauge;

	/// <summary>
	/// Fill of the recovery overlay. It climbs one unit per second toward fRecoverEffect_ToGauge.
	/// </summary>
	private float fRecoverEffect_Gauge;

	private float fRecoverEffect_ToGauge = 1f;

	private bool bRecoverEffect;

	/// <summary>
	/// Fillable span of the gauge sprite, taken from collision box 100 and shifted by half the
	/// sprite's width and height before it is used as clip bounds.
	/// </summary>
	private SERect rcMiddle;

	public static FishingStaminaSpr shared;

	private bool bFadeHide;

	/// <summary>
	/// Remaining shake swings. UpdateTRS counts one down each time the offset returns to 0 from the
	/// left.
	/// </summary>
	private int shakeCount;

	private int shakeDirection = 1;

	/// <summary>
	/// Sideways offset in pixels, moved 4 per frame between -4 and +4.
	/// </summary>
	private float fShakeSize;

	protected override void Awake()
	{
		FishingStaminaSpr.shared = this;
		base.Awake();
		base.gameObject.SetActive(false);
		this.sprGauge_RecoverEffect = SpritePlay.CreateSpritePlay(this, BF2FilePath.HUD + "UI_INGAME_FISH_STAMINA.ISP", 1);
		this.sprGauge_RecoverEffect.SetColor(new Color(1f, 1f, 1f, 0.5f));
		this.sprGauge_RecoverEffect.gameObject.SetActive(false);
		this.sprGaugeCap_RecoverEffect = SpritePlay.CreateSpritePlay(this, BF2FilePath.HUD + "UI_INGAME_FISH_STAMINA.ISP", 1);
		this.sprGaugeCap_RecoverEffect.SetColor(new Color(1f, 1f, 1f, 0.5f));
		this.sprGaugeCap_RecoverEffect.gameObject.SetActive(false);
		this.sprGauge = SpritePlay.CreateSpritePlay(this, BF2FilePath.HUD + "UI_INGAME_FISH_STAMINA.ISP", 1);
		this.rcMiddle = this.sprGauge.getCollisionBoxWithID(100, false).GetBoundaryRect();
		this.rcMiddle.Translate(this.sprGauge.GetCurrSprWidth() / 2f, this.sprGauge.GetCurrSprHeight() / 2f);
		// The body and cap start clipped to an empty rect, so nothing shows until UpdateGauge
		// clips them.
		this.sprGauge.ClipRectPixel(0f, 0f, 0f, 0f);
		this.sprGaugeCap = SpritePlay.CreateSpritePlay(this, BF2FilePath.HUD + "UI_INGAME_FISH_STAMINA.ISP", 1);
		this.sprGaugeCap.ClipRectPixel(0f, 0f, 0f, 0f);
		this.aniTreasureBox = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.HUD + "MINI_BONUS.ANI", 5);
		this.aniTreasureBox.SetPosition(0f, 20f);
		this.aniTreasureBox.SetScale(0.5f);
		this.aniTreasureBox.gameObject.SetActive(false);
	}

	private void PlayEndDelegate(PlayObjectBase obj)
	{
	}

	/// <summary>
	/// Starts a new shake of shakeCount_ swings from offset 0, moving right. A call during a shake
	/// restarts it.
	/// </summary>
	public void Shake(int shakeCount_)
	{
		this.shakeCount = shakeCount_;
		this.shakeDirection = 1;
		this.fShakeSize = 0f;
	}

	public void Show()
	{
		float lowRefStamina = BF2Table.shared.GetElement_FISH(201010010u).maxStamina;
		float highRefStamina = BF2Table.shared.GetElement_FISH(201010420u).maxStamina;
		// Places the fish's max stamina between two reference fish from the table, clamps the
		// result to 0..1, then shifts it by -0.5. E.g. with references 100 and 500, a fish of 300
		// gives 0.5 and then 0, so the x scale is 1.
		this.fPlusSize = (SmartFish.table.maxStamina - lowRefStamina) / (highRefStamina - lowRefStamina);
		if (this.fPlusSize < 0f)
		{
			this.fPlusSize = 0f;
		}
		if (this.fPlusSize > 1f)
		{
			this.fPlusSize = 1f;
		}
		this.fPlusSize -= 0.5f;
		base.SetScale(1f + this.fPlusSize, 1f);
		if (SmartFish.table.IsGoldenFish())
		{
			// A golden fish uses motion 6, and other fish use their grade + 1.
			this.sprGauge.SetMotion(6);
			this.sprGaugeCap.SetMotion(6);
		}
		else
		{
			this.sprGauge.SetMotion((int)(SmartFish.shared.grade + 1));
			this.sprGaugeCap.SetMotion((int)(SmartFish.shared.grade + 1));
		}
		// The span is re-read from the motion just set.
		this.rcMiddle = this.sprGauge.getCollisionBoxWithID(100, false).GetBoundaryRect();
		this.rcMiddle.Translate(this.sprGauge.GetCurrSprWidth() / 2f, this.sprGauge.GetCurrSprHeight() / 2f);
		this.SetColor(new Color(1f, 1f, 1f, 0f));
		PlayObjectTransitionColor.CreateTransition(this, new Color(1f, 1f, 1f, 1f), 1f, -1000);
		if (SmartFish.shared.treasureBoxType != enTREASURE_BOX_TYPE.NONE)
		{
			if (SmartFish.shared.treasureBoxType == enTREASURE_BOX_TYPE.BROWN)
			{
				this.aniTreasureBox.SetAnimation(5);
			}
			else if (SmartFish.shared.treasureBoxType == enTREASURE_BOX_TYPE.GRAY)
			{
				this.aniTreasureBox.SetAnimation(4);
			}
			else
			{
				this.aniTreasureBox.SetAnimation(3);
			}
			// Dividing by the bar's x scale keeps the icon's proportions. With a bar scale of 1.5,
			// the icon's x scale is 0.3/1.5 = 0.2, which draws at 0.3 overall.
			this.aniTreasureBox.SetScale(0.3f * (1f / base.GetScale().x), 0.3f);
			this.aniTreasureBox.gameObject.SetActive(true);
		}
		else
		{
			this.aniTreasureBox.gameObject.SetActive(false);
		}
		base.gameObject.SetActive(true);
		// Turns off any recovery overlay left over from a previous fish.
		this.HideRecoverEffect();
	}

	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		base.gameObject.SetActive(false);
		this.aniTreasureBox.gameObject.SetActive(false);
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

	public void SetGauge(float fNewGauge, bool bImmediate)
	{
		this.fToGauge = fNewGauge;
		// With bImmediate the bar jumps to the new value and redraws; otherwise FixedPlay eases
		// toward it.
		if (bImmediate)
		{
			this.fGauge = this.fToGauge;
			this.UpdateGauge();
		}
	}

	private void UpdateGauge_RecoverEffect()
	{
		// Same clipping as UpdateGauge, applied to the overlay pair using fRecoverEffect_Gauge.
		float fillWidth = this.rcMiddle.width * this.fRecoverEffect_Gauge;
		float emptyWidth = this.rcMiddle.width * (1f - this.fRecoverEffect_Gauge);
		this.sprGauge_RecoverEffect.ClipRectPixel(0f, this.rcMiddle.left + fillWidth, 0f, this.sprGauge_RecoverEffect.GetCurrSprHeight());
		Vector2 position = this.sprGauge_RecoverEffect.GetPosition();
		position.x -= emptyWidth;
		this.sprGaugeCap_RecoverEffect.SetPosition(position);
		this.sprGaugeCap_RecoverEffect.ClipRectPixel(this.rcMiddle.right, this.sprGauge_RecoverEffect.GetCurrSprWidth(), 0f, this.sprGauge_RecoverEffect.GetCurrSprHeight());
	}

	private void UpdateGauge()
	{
		// The body is clipped from 0 to rcMiddle.left plus the fill width. The cap is moved left
		// by the empty width and clipped to the part right of rcMiddle.right, so it sits at the
		// fill end. E.g. with width 100 and gauge 0.3, the body ends at left + 30 and the cap
		// shifts 70 left.
		float fillWidth = this.rcMiddle.width * this.fGauge;
		float emptyWidth = this.rcMiddle.width * (1f - this.fGauge);
		this.sprGauge.ClipRectPixel(0f, this.rcMiddle.left + fillWidth, 0f, this.sprGauge.GetCurrSprHeight());
		Vector2 position = this.sprGauge.GetPosition();
		position.x -= emptyWidth;
		this.sprGaugeCap.SetPosition(position);
		this.sprGaugeCap.ClipRectPixel(this.rcMiddle.right, this.sprGaugeCap.GetCurrSprWidth(), 0f, this.sprGauge.GetCurrSprHeight());
	}

	private void UpdateTRS()
	{
		SERect silhouetteRect;
		// Maps the silhouette child's bounding rect through the stage's inverse animation matrix,
		// then centres the bar on it, 10 past its bottom edge.
		FishingSilhouetteAni.shared.aniNormalSilhouette.GetBoundaryRectThisOnly(out silhouetteRect);
		Matrix2D matAniMatrix_Inverse = BF2Stage.shared.GetCurrentMap().stageTransform.matAniMatrix_Inverse;
		silhouetteRect.MultplyMatrix(matAniMatrix_Inverse);
		// One swing runs 0 → 4 (direction flips) → 0 → -4 (flips back) → 0, and shakeCount drops
		// at that last step. That makes four frames per swing.
		if (this.shakeCount > 0)
		{
			if (this.shakeDirection == 1)
			{
				if (this.fShakeSize < 0f)
				{
					this.fShakeSize += 4f;
					if (this.fShakeSize >= 0f)
					{
						this.fShakeSize = 0f;
						this.shakeCount--;
					}
				}
				else
				{
					this.fShakeSize += 4f;
					if (this.fShakeSize >= 4f)
					{
						this.shakeDirection = -1;
					}
				}
			}
			else
			{
				this.fShakeSize -= 4f;
				if (this.fShakeSize <= -4f)
				{
					this.shakeDirection = 1;
				}
			}
			base.SetPosition(new Vector2(silhouetteRect.center.x + this.fShakeSize, silhouetteRect.bottom + 10f));
		}
		else
		{
			base.SetPosition(new Vector2(silhouetteRect.center.x, silhouetteRect.bottom + 10f));
		}
	}

	public void ShowRecoverEffect()
	{
		// Starts the overlay at the current target fill, climbing to 1. Repeated calls while it is
		// shown are ignored.
		if (this.bRecoverEffect)
		{
			return;
		}
		this.bRecoverEffect = true;
		this.fRecoverEffect_Gauge = this.fToGauge;
		this.fRecoverEffect_ToGauge = 1f;
		this.UpdateGauge_RecoverEffect();
		this.sprGauge_RecoverEffect.gameObject.SetActive(true);
		this.sprGaugeCap_RecoverEffect.gameObject.SetActive(true);
		base.UpdateAnimationRecursively();
	}

	public void HideRecoverEffect()
	{
		if (!this.bRecoverEffect)
		{
			return;
		}
		this.bRecoverEffect = false;
		this.sprGauge_RecoverEffect.gameObject.SetActive(false);
		this.sprGaugeCap_RecoverEffect.gameObject.SetActive(false);
	}

	public override void FixedPlay()
	{
		if (!this.bFadeHide)
		{
			this.UpdateTRS();
		}
		float num = 0f;
		// Closes 10% of the remaining gap per call, so going from 0 toward 1 it reads 0.1, 0.19,
		// 0.271...
		this.fGauge = Mathf.Lerp(this.fGauge, this.fToGauge, 0.1f);
		if (num != this.fGauge)
		{
			this.UpdateGauge();
		}
		// After more than one knock-out, an empty target fades the bar out over 2 s once the fill
		// is at most 0.01 and the bar is fully opaque. A nonzero target fades a fully transparent
		// bar back in over 1 s.
		if (!this.bFadeHide && SmartFish.shared.knockOutCount > 1)
		{
			if (this.fToGauge == 0f)
			{
				if (this.fGauge <= 0.01f)
				{
					if (base.GetColor().a == 1f)
					{
						PlayObjectTransitionColor.CreateTransitionFadeOut(this, 2f, null);
					}
				}
			}
			else if (base.GetColor().a == 0f)
			{
				PlayObjectTransitionColor.CreateTransitionFadeIn(this, 1f, null);
			}
		}
		if (this.bRecoverEffect)
		{
			// When the overlay reaches 1 it drops back to the current fill, so it keeps sweeping
			// from the fill to full at one unit per second.
			if (this.fRecoverEffect_ToGauge == this.fRecoverEffect_Gauge)
			{
				this.fRecoverEffect_Gauge = this.fToGauge;
			}
			else
			{
				this.fRecoverEffect_Gauge += Time.deltaTime;
				if (this.fRecoverEffect_ToGauge <= this.fRecoverEffect_Gauge)
				{
					this.fRecoverEffect_Gauge = this.fRecoverEffect_ToGauge;
				}
			}
			this.UpdateGauge_RecoverEffect();
		}
		base.FixedPlay();
	}

	protected override void OnDestroy()
	{
		// On application quit, the static reference stays set and the base OnDestroy is not
		// skipped.
		if (BF2Global.bOnApplicationQuit)
		{
			return;
		}
		FishingStaminaSpr.shared = null;
		base.OnDestroy();
	}
}
