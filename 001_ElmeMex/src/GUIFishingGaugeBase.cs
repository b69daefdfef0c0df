using UnityEngine;

/// <summary>
/// One bar of the fishing HUD. The stamina, good and bad bars share one layout animation and each
/// sits on the layout track named after it; the tension bar and the depth gauge sit on a second
/// layout shown while fighting a fish. A bar eases toward its value at half a bar per second and
/// can blink its track red.
/// </summary>
public class GUIFishingGaugeBase : MonoBehaviour
{
	const string	LAYOUT_FILE = "UI_INGAME_GAGE.ANI";
	// Layout motions: bars in, bars out, tension in, tension out.
	const int		MOTION_SHOW = 0;
	const int		MOTION_HIDE = 1;
	const int		MOTION_SHOW_TENSION = 2;
	const int		MOTION_HIDE_TENSION = 3;
	// Icon motions follow the bar motions, one per enFISHING_GAUGE_TYPE.
	const int		MOTION_ICON = 4;

	static AnimationPlay						aniLayout;
	static AnimationPlay						layoutTension;
	static enFISHING_GAUGE_LAYOUT_STATE			layoutState = enFISHING_GAUGE_LAYOUT_STATE.NONE;

	protected string							strGaugeName = string.Empty;
	protected enFISHING_GAUGE_TYPE				gaugeType;
	protected internal SpritePlay				sprGauge;
	protected internal AnimationPlay			aniIcon;
	protected PlayObjectBase					trackGauge;

	float										fGauge;
	float										fToGauge;
	bool										bProgressSound;
	PlayObjectBlink								blink;
	float										fBlinkRemainTime;

	public static AnimationPlay aniLayout_Tension
	{
		get
		{
			if(layoutTension == null)
			{
				layoutTension = CreateLayout(MOTION_HIDE_TENSION);
			}
			return layoutTension;
		}
	}

	static AnimationPlay CreateLayout(int motion)
	{
		AnimationPlay layout = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.HUD + LAYOUT_FILE, motion);
		layout.bAlwaysChildPlay = true;
		layout.bEndAnimation = true;
		layout.playEndDelegate = PlayEndDelegate_Layout;
		layout.gameObject.SetActive(false);
		return layout;
	}

	static void PlayEndDelegate_Layout(PlayObjectBase obj)
	{
		AnimationPlay layout = obj as AnimationPlay;
		if(layout.CurrAniIdx == MOTION_HIDE || layout.CurrAniIdx == MOTION_HIDE_TENSION)
		{
			layout.gameObject.SetActive(false);
		}
	}

	static void PlayLayout(AnimationPlay layout, int motion)
	{
		layout.gameObject.SetActive(true);
		layout.SetAnimation(motion);
		layout.bEndAnimation = false;
		layout.SetMaxLoopCnt(1);
		layout.UpdateAnimationRecursively();
	}

	/// <summary>
	/// Slides the bars in. Without bars (multiplay) there is nothing to show.
	/// </summary>
	public static void Show()
	{
		if(aniLayout == null || layoutState == enFISHING_GAUGE_LAYOUT_STATE.SHOW)
		{
			return;
		}
		layoutState = enFISHING_GAUGE_LAYOUT_STATE.SHOW;
		PlayLayout(aniLayout, MOTION_SHOW);
	}

	public static void Hide()
	{
		if(aniLayout == null || layoutState != enFISHING_GAUGE_LAYOUT_STATE.SHOW)
		{
			return;
		}
		layoutState = enFISHING_GAUGE_LAYOUT_STATE.HIDE;
		PlayLayout(aniLayout, MOTION_HIDE);
	}

	public static bool IsGaugeShow()
	{
		return layoutState == enFISHING_GAUGE_LAYOUT_STATE.SHOW;
	}

	/// <summary>
	/// Slides the tension layout in and moves the tension bar and the depth gauge onto it.
	/// </summary>
	public static void Show_Tension()
	{
		PlayLayout(aniLayout_Tension, MOTION_SHOW_TENSION);
		if(GUIFishingTension.shared != null)
		{
			GUIFishingTension.shared.AttachToLayout();
		}
		if(GUIFishingDepth.shared != null)
		{
			GUIFishingDepth.shared.AttachToLayout();
		}
	}

	public static void Hide_Tension()
	{
		if(layoutTension == null || layoutTension.gameObject.activeSelf == false)
		{
			return;
		}
		PlayLayout(layoutTension, MOTION_HIDE_TENSION);
	}

	/// <summary>
	/// Subclasses set strGaugeName and gaugeType before calling this.
	/// </summary>
	protected virtual void Awake()
	{
		if(aniLayout == null)
		{
			aniLayout = CreateLayout(MOTION_HIDE);
			layoutState = enFISHING_GAUGE_LAYOUT_STATE.NONE;
		}
		trackGauge = aniLayout.GetAniTrackPlayObjectBaseForName(strGaugeName);
		if(trackGauge == null)
		{
			trackGauge = aniLayout;
		}
		sprGauge = SpritePlay.CreateSpritePlay(trackGauge, BF2FilePath.HUD + "UI_INGAME_GAGE.ISP", (int)gaugeType);
		aniIcon = AnimationPlay.CreateAnimationPlay(trackGauge, BF2FilePath.HUD + LAYOUT_FILE, MOTION_ICON + (int)gaugeType);
		aniIcon.bEndAnimation = true;
	}

	public void SetGauge(float fValue, bool bImmediate)
	{
		SetGauge(fValue, bImmediate, false);
	}

	/// <summary>
	/// fValue is the filled part, 0 to 1. With bProgressSound the rising bar plays its sound.
	/// </summary>
	public void SetGauge(float fValue, bool bImmediate, bool bProgressSound_)
	{
		fToGauge = Mathf.Clamp01(fValue);
		bProgressSound = bProgressSound_;
		if(bImmediate)
		{
			fGauge = fToGauge;
			UpdateGauge();
		}
	}

	/// <summary>
	/// Blinks the bar's track. count blinks of fSpeed seconds each way, or without end for 0.
	/// </summary>
	public void SetBlink(int count, float fSpeed)
	{
		SetBlinkStop();
		blink = new PlayObjectBlink(trackGauge, fSpeed, new Color(1f, 0.3f, 0.3f, 1f));
		fBlinkRemainTime = count > 0 ? count * fSpeed * 2f : -1f;
	}

	public void SetBlinkStop()
	{
		if(blink != null)
		{
			blink.End(true);
			blink = null;
		}
	}

	void UpdateGauge()
	{
		sprGauge.ClipRectPixel(0, sprGauge.GetCurrSprWidth() * fGauge, 0, sprGauge.GetCurrSprHeight());
	}

	protected virtual void FixedUpdate()
	{
		if(fGauge != fToGauge)
		{
			if(fGauge < fToGauge && bProgressSound && SESoundManager.shared.isPlaying(SESoundTable.shared.GetSoundInfo(enSoundType.OBJECT, 9)) == false)
			{
				SESoundManager.shared.PlayClip(enSoundType.OBJECT, 9);
			}
			fGauge = Mathf.MoveTowards(fGauge, fToGauge, Time.deltaTime / 2f);
			UpdateGauge();
		}

		if(blink != null)
		{
			blink.FixedUpdate();
			if(fBlinkRemainTime > 0)
			{
				fBlinkRemainTime -= Time.deltaTime;
				if(fBlinkRemainTime <= 0)
				{
					SetBlinkStop();
				}
			}
		}
	}

	protected virtual void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
		{
			return;
		}
		layoutState = enFISHING_GAUGE_LAYOUT_STATE.NONE;
	}
}
