/*
 * Serves as a stage panel that mirrors itself for left-handed play and drives a full-screen flash
 * overlay sprite. Two flash modes share the sprite: SetFlashEffect runs a white flash that rises,
 * holds for a given time and then fades, while SetFlashEffectForEscape runs a set number of
 * colored blinks. FixedPlay advances whichever mode is active on each step before the base panel
 * update. The GUIFloatCamera effect is faded out when a white flash starts and faded back in as it
 * fades.
 */
using UnityEngine;

public class StageLeftMode : PlayObjectPanel
{
	public static StageLeftMode shared;

	private bool bLeftHand;

	private SpritePlay sprFlash;

	private float fFlashEffectTime;

	private int flashCountForEscape;

	private bool bFlashEffectForEscape;

	private float fFlashEffectTimeForEscape_Flow;

	private Color flashColor;

	private float fFlashEffectBlinkTimeForEscape;

	protected override void Awake()
	{
		base.Awake();
		shared = this;
		bLeftHand = !StageManager.shared.bRightHand;
		sprFlash = SpritePlay.CreateEntireImage(this);
		sprFlash.gameObject.SetActive(value: false);
	}

	private void Start()
	{
		if (bLeftHand)
		{
			Matrix2D mirrorMatrix = Matrix2D.Identity;
			mirrorMatrix.SetScale(-1f, 1f);
			// The horizontal flip is combined with a 960-unit x shift, multiplied into localMatrix
			// in that order.
			localMatrix *= mirrorMatrix;
			Matrix2D shiftMatrix = Matrix2D.Identity;
			shiftMatrix.SetTranslate(960f, 0f);
			localMatrix *= shiftMatrix;
		}
	}

	public void SetFlashEffectForEscapeOff(bool bImmediate)
	{
		// With the count at zero, a running blink finishes its current cycle and then stops;
		// bImmediate ends blink mode at once and leaves any visible sprite to the white-flash
		// fade-out in FixedPlay.
		flashCountForEscape = 0;
		if (bImmediate)
		{
			bFlashEffectForEscape = false;
		}
	}

	public void SetFlashEffectForEscape(Color dstColor, int flashCountForEscape_, float fFlashEffectBlinkTimeForEscape_)
	{
		// Ignored while a white flash still has time left or a blink sequence is already running.
		if (!(fFlashEffectTime <= 0f))
		{
			return;
		}
		if (bFlashEffectForEscape)
		{
			return;
		}
		fFlashEffectBlinkTimeForEscape = fFlashEffectBlinkTimeForEscape_;
		flashCountForEscape = flashCountForEscape_;
		flashColor = dstColor;
		if (!sprFlash.gameObject.activeSelf)
		{
			sprFlash.gameObject.SetActive(value: true);
			sprFlash.SetColor(new Color(dstColor.r, dstColor.g, dstColor.b, 0f));
		}
		fFlashEffectTimeForEscape_Flow = 0f;
		bFlashEffectForEscape = true;
	}

	public void SetFlashEffect(float fTime)
	{
		flashColor = Color.white;
		if (!sprFlash.gameObject.activeSelf)
		{
			sprFlash.gameObject.SetActive(value: true);
			sprFlash.SetColor(new Color(1f, 1f, 1f, 0f));
			if (GUIFloatCamera.shared != null)
			{
				GUIFloatCamera.shared.EffectFadeOut();
			}
		}
		else if (bFlashEffectForEscape && GUIFloatCamera.shared != null)
		{
			GUIFloatCamera.shared.EffectFadeOut();
		}
		fFlashEffectTime = fTime;
	}

	public override void FixedPlay()
	{
		if (sprFlash.gameObject.activeSelf)
		{
			// On each step the color moves halfway toward flashColor.
			Color color = Color.Lerp(sprFlash.GetColor(), flashColor, 0.5f);
			if (bFlashEffectForEscape)
			{
				fFlashEffectTimeForEscape_Flow += Time.deltaTime;
				float fBlinkTime = fFlashEffectBlinkTimeForEscape;
				// Each blink lasts fBlinkTime: alpha rises linearly to flashColor.a over the first
				// half and falls back to 0 over the second. With fBlinkTime 1 and alpha 0.8, alpha
				// is 0.4 at 0.25 s, 0.8 at 0.5 s and 0.4 at 0.75 s.
				if (fFlashEffectTimeForEscape_Flow < fBlinkTime / 2f)
				{
					float fAlpha = flashColor.a * (fFlashEffectTimeForEscape_Flow / (fBlinkTime / 2f));
					sprFlash.SetColor(new Color(color.r, color.g, color.b, fAlpha));
				}
				else if (fFlashEffectTimeForEscape_Flow >= fBlinkTime)
				{
					flashCountForEscape--;
					if (flashCountForEscape <= 0)
					{
						bFlashEffectForEscape = false;
						sprFlash.gameObject.SetActive(value: false);
					}
					else
					{
						fFlashEffectTimeForEscape_Flow = 0f;
						sprFlash.SetColor(new Color(color.r, color.g, color.b, 0f));
					}
				}
				else
				{
					float fAlpha = flashColor.a * (0f - (fFlashEffectTimeForEscape_Flow - fBlinkTime) / (fBlinkTime / 2f));
					sprFlash.SetColor(new Color(color.r, color.g, color.b, fAlpha));
				}
			}
			else
			{
				// Alpha climbs 4 per second up to 1, reaching full a quarter second after starting
				// at 0, and holds while time remains. It then drops by a third per second, so a
				// full flash fades over about 3 seconds.
				fFlashEffectTime -= Time.deltaTime;
				if (fFlashEffectTime > 0f)
				{
					float fAlpha = sprFlash.GetColor().a;
					fAlpha += Time.deltaTime * 4f;
					if (fAlpha > 1f)
					{
						fAlpha = 1f;
					}
					sprFlash.SetColor(new Color(1f, 1f, 1f, fAlpha));
				}
				else if (fFlashEffectTime < 4f)
				{
					if (GUIFloatCamera.shared != null)
					{
						GUIFloatCamera.shared.EffectFadeIn();
					}
					float fAlpha = sprFlash.GetColor().a;
					fAlpha -= Time.deltaTime / 3f;
					if (fAlpha < 0f)
					{
						fAlpha = 0f;
						sprFlash.gameObject.SetActive(value: false);
					}
					sprFlash.SetColor(new Color(1f, 1f, 1f, fAlpha));
				}
			}
		}
		base.FixedPlay();
	}

	protected override void OnDestroy()
	{
		if (!BF2Global.bOnApplicationQuit)
		{
			base.OnDestroy();
			shared = null;
		}
	}
}
