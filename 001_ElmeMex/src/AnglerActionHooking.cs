/*
 * Runs the hook-setting step after a bite. StateOn shows a rating for the camera gauge value (0
 * best through 4), clears hook prompts and plays the hooking animation once. PlayEnd reacts when
 * that animation ends: it returns to the standing pose and either keeps the hook, falls back from
 * a nibble at a stamina cost, or switches to MISSING. The static tables turn the same gauge value
 * into a stamina reduction and a bonus score.
 */
using UnityEngine;

public class AnglerActionHooking : AnglerActionBase
{
	public enANGLER_ACTION_STATE prevState;

	/// <summary>
	/// Set once PlayEnd has resolved the hook, so later end callbacks do nothing until StateOn
	/// clears it again.
	/// </summary>
	public bool bHookingCheck;

	public int gauge;

	public AnglerActionHooking(ProAngler proAngler_) : base(proAngler_)
	{
	}

	public override enANGLER_ACTION_STATE GetState()
	{
		return enANGLER_ACTION_STATE.HOOKING;
	}

	public override void FixedUpdate()
	{
	}

	public override void PlayEnd()
	{
		if (this.bHookingCheck)
		{
			return;
		}
		this.proAngler.SetAnimation(enANGLER_ANI.STAND_FISHING);
		if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
		{
			GUIFishingHookingOneTouch.shared.Hide();
		}
		// When no hook occurs, a float still in the NIBBLE state costs stamina and goes back a
		// step instead of counting as a miss.
		if (!FishingFloatAni.shared.OccurHooking())
		{
			if (FishingFloatAni.shared.state == enFISHING_FLOAT_STATE.NIBBLE)
			{
				this.proAngler.AddStamina(-FishGaugeInfo.shared.hooking1StepFailedReduce_Stamina);
				FishingFloatAni.shared._2To1Step();
			}
			else
			{
				this.proAngler.SetState(enANGLER_ACTION_STATE.MISSING);
			}
		}
		else if (StageManager.shared.bTutorialMode)
		{
			ProAssistant.HideSpeech();
		}
		this.bHookingCheck = true;
	}

	public override void StateOn(enANGLER_ACTION_STATE prevState_)
	{
		// The gauge is read on every entry, but ratings are shown only when the previous state is
		// BITE.
		this.gauge = GUIFloatCamera.shared.gauge;
		if (prevState_ == enANGLER_ACTION_STATE.BITE)
		{
			if (EffectSpecial.shared != null)
			{
				EffectSpecial.shared.OffHookIt();
			}
			if (this.gauge == 0)
			{
				// The reduction is shown as a percent, so gauge 0 displays 10 (0.1 * 100).
				GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.HOOK_EXCELLENT, AnglerActionHooking.GetfStaminaReduce(this.gauge) * 100f, false);
			}
			else if (this.gauge == 1)
			{
				GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.HOOK_PERFECT, AnglerActionHooking.GetfStaminaReduce(this.gauge) * 100f, false);
			}
			else if (this.gauge == 2)
			{
				GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.HOOK_GREAT, AnglerActionHooking.GetfStaminaReduce(this.gauge) * 100f, false);
			}
			else if (this.gauge == 3)
			{
				GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.HOOK_GOOD, AnglerActionHooking.GetfStaminaReduce(this.gauge) * 100f, false);
			}
			else if (this.gauge == 4)
			{
				// BAD carries no number, matching GetfStaminaReduce(4) = 0.
				GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.HOOK_BAD, false);
			}
		}
		if (GUIStageAlwaysTutorial.shared != null)
		{
			GUIStageAlwaysTutorial.shared.OffTutorial_Hooking();
		}
		this.prevState = prevState_;
		this.bHookingCheck = false;
		this.proAngler.SetAnimation(enANGLER_ANI.FISHING_HOOKING);
		this.proAngler.GetAnimationPlay().bEndAnimation = false;
		this.proAngler.GetAnimationPlay().SetMaxLoopCnt(1);
	}

	/// <summary>
	/// Gauge 0..3 gives 0.1, 0.08, 0.05 and 0.03; any other value, including 4 or a negative
	/// number, gives 0.
	/// </summary>
	public static float GetfStaminaReduce(int gauge)
	{
		if (gauge == 0)
		{
			return 0.1f;
		}
		if (gauge == 1)
		{
			return 0.08f;
		}
		if (gauge == 2)
		{
			return 0.05f;
		}
		if (gauge != 3)
		{
			return 0f;
		}
		return 0.03f;
	}

	/// <summary>
	/// Gauge 0..3 gives 200, 100, 30 and 10 points; any other value gives 0.
	/// </summary>
	public static int GetBonusPoint(int gauge)
	{
		if (gauge == 0)
		{
			return 200;
		}
		if (gauge == 1)
		{
			return 100;
		}
		if (gauge == 2)
		{
			return 30;
		}
		if (gauge != 3)
		{
			return 0;
		}
		return 10;
	}

	public override void StateOff(enANGLER_ACTION_STATE newState)
	{
	}
}
