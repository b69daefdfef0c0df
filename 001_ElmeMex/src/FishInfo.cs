/*
 * Holds designer-tuned numbers for the fishing game as scene components, each exposing itself
 * through a static shared field that its Awake assigns. FishDifficultInfo picks per-difficulty
 * values from the simulation, one-touch or arcade tables and turns percent-scaled entries into
 * fractions. FishGaugeInfo maps exact combo counts to bonuses. FishProbabiltyInfo and
 * MultiItemDropInfo turn a single 0–100 random draw into an outcome by walking cumulative weight
 * bands. Callers must read shared only after the owning object has awoken; the copies with
 * OnDestroy clear it again, most of them only when the application is not quitting.
 */
using System;
using UnityEngine;

[Serializable]
public class FishDifficultInfo : MonoBehaviour
{
	/// <summary>
	/// Per-difficulty knock-out time, returned unscaled by GetKnockOutTime.
	/// </summary>
	public FishValueByDifficult knockOutTime;

	public float arcade_ReelSpeed = 5f;

	public float one_touch_ReelSpeed = 5f;

	public float groggyAdd_ContinuesGoodBySec = 1f;

	public float lowStamina_CursorSpeedUP = 50f;

	public float lowStamina_ReduceCastingPower = 30f;

	public float feverTime = 1f;

	public float failedCountForFishGroupHint = 2f;

	public float implicitGorggyArea = 45f;

	public float implicitRampageArea = 90f;

	public float rampageReduce_StaminaBySec = 1f;

	public float shakeReduce_Stamina = 5f;

	public float perfectReduce_Stamina = 5f;

	public float districtOutAdd_StaminaBySec = 5f;

	public float groggyAdd_StaminaBySec = 3f;

	public float swimToBack_District_Tension = 10f;

	public FishRangeValue rampageReleaseLength = new FishRangeValue();

	public float rampageTime = 10f;

	public FishRangeValue groggyTime = new FishRangeValue();

	public int groggyCheckByBad = 3;

	public float reelingActiveTime = 3f;

	public float reelingStopReleaseTime = 5f;

	public float reelingStopStayTime = 5f;

	public FishValueByDifficult reelingStopReleaseLength = new FishValueByDifficult();

	public FishValueByDifficult reelingMissingReleaseLength = new FishValueByDifficult();

	public FishValueByDifficult reelingMissingTension = new FishValueByDifficult();

	public FishValueByDifficult swimReactionTime = new FishValueByDifficult();

	public FishValueByDifficult swimReactionSuccess = new FishValueByDifficult();

	public FishValueByDifficult swimReactionFailed = new FishValueByDifficult();

	public FishValueByDifficult swimReactionStable = new FishValueByDifficult();

	public FishValueByDifficult swimReactionUnstable = new FishValueByDifficult();

	public float shakePerfectTime = 0.5f;

	public float arcade_shakePerfectTime = 0.5f;

	public FishValueByDifficult shakeReactionTime = new FishValueByDifficult();

	public FishValueByDifficult arcade_shakeReactionTime = new FishValueByDifficult();

	public FishValueByDifficult shakeReactionSuccess = new FishValueByDifficult();

	public FishValueByDifficult shakeReactionFailed = new FishValueByDifficult();

	public FishValueByDifficult shakeReactionStable = new FishValueByDifficult();

	public FishValueByDifficult shakeReactionUnstable = new FishValueByDifficult();

	public FishRangeByDifficult swimSpeed = new FishRangeByDifficult();

	// Simulation
	public FishRangeByDifficult actionPeriod = new FishRangeByDifficult();

	public FishValueByDifficult stop = new FishValueByDifficult();

	public FishRangeByDifficult shake = new FishRangeByDifficult();

	public FishValueByDifficult reelingTension = new FishValueByDifficult();

	// Arcade
	public FishRangeByDifficult arcade_actionPeriod = new FishRangeByDifficult();

	public FishValueByDifficult arcade_stop = new FishValueByDifficult();

	public FishRangeByDifficult arcade_shake = new FishRangeByDifficult();

	public FishValueByDifficult arcade_reelingTension = new FishValueByDifficult();

	// One Touch
	public FishRangeByDifficult one_touch_actionPeriod = new FishRangeByDifficult();

	public FishValueByDifficult one_touch_stop = new FishValueByDifficult();

	public FishRangeByDifficult one_touch_shake = new FishRangeByDifficult();

	public FishValueByDifficult one_touch_reelingTension = new FishValueByDifficult();

	public FishValueByDifficult one_touch_reelingMissingReleaseLength = new FishValueByDifficult();

	public FishRangeValue one_touch_rampageReleaseLength = new FishRangeValue();

	public FishRangeValue one_touch_shakingSwim_Time = new FishRangeValue(5f, 10f);

	public float one_touch_shakingSwim_EventRatio = 50f;

	public FishRangeByDifficult one_touch_HeadShakeTiming = new FishRangeByDifficult();

	public FishOneTouchWaveShakeValueByDifficult one_touch_Shaking = new FishOneTouchWaveShakeValueByDifficult();

	public FishValueByDifficult one_touch_shakeReactionSuccess = new FishValueByDifficult();

	public FishValueByDifficult one_touch_shakeReactionFailed = new FishValueByDifficult();

	public FishValueByGrade one_touch_fury = new FishValueByGrade();

	// ShakingSwim
	public FishValueByDifficult shaking_tension = new FishValueByDifficult();

	public float shakingSwim_UnstableAddTensionRatio = 2f;

	public FishRangeValue shakingSwim_Time = new FishRangeValue(2f, 4f);

	public float shakingSwim_EventRatio = 50f;

	public FishValueByDifficult shakingSwim_ReelingStable = new FishValueByDifficult();

	/// <summary>
	/// Singleton reference assigned in Awake. It is null until this component has awoken, and null
	/// again after OnDestroy unless the application is quitting.
	/// </summary>
	public static FishDifficultInfo shared = null;

	/// <summary>
	/// Returns a fresh random value on each call, drawn through GetfRandom from the difficulty's
	/// range entry in the mode's table, so two calls with the same arguments can differ.
	/// </summary>
	public float GetActionPeriod_Random(enSTAGE_PLAY_MODE playMode, int difficult)
	{
		if (playMode == enSTAGE_PLAY_MODE.SIMULATION)
		{
			return actionPeriod[difficult].GetfRandom();
		}
		if (playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
		{
			return one_touch_actionPeriod[difficult].GetfRandom();
		}
		return arcade_actionPeriod[difficult].GetfRandom();
	}

	public float GetStop(enSTAGE_PLAY_MODE playMode, int difficult)
	{
		if (playMode == enSTAGE_PLAY_MODE.SIMULATION)
		{
			return stop[difficult];
		}
		if (playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
		{
			return one_touch_stop[difficult];
		}
		return arcade_stop[difficult];
	}

	/// <summary>
	/// Pairs with GetShakeRandomTime: this returns the fixed Min of the same range entry instead of
	/// a random draw.
	/// </summary>
	public float GetShakeMinimumTime(enSTAGE_PLAY_MODE playMode, int difficult)
	{
		if (playMode == enSTAGE_PLAY_MODE.SIMULATION)
		{
			return shake[difficult].Min;
		}
		if (playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
		{
			return one_touch_shake[difficult].Min;
		}
		return arcade_shake[difficult].Min;
	}

	public float GetShakeRandomTime(enSTAGE_PLAY_MODE playMode, int difficult)
	{
		if (playMode == enSTAGE_PLAY_MODE.SIMULATION)
		{
			return shake[difficult].GetfRandom();
		}
		if (playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
		{
			return one_touch_shake[difficult].GetfRandom();
		}
		return arcade_shake[difficult].GetfRandom();
	}

	/// <summary>
	/// Tension tables are stored as percentages, and the division turns an entry of 35 into 0.35.
	/// The other getters that divide by 100 follow the same rule.
	/// </summary>
	public float GetReelingTension(enSTAGE_PLAY_MODE playMode, int difficult)
	{
		if (playMode == enSTAGE_PLAY_MODE.SIMULATION)
		{
			return reelingTension[difficult] / 100f;
		}
		if (playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
		{
			return one_touch_reelingTension[difficult] / 100f;
		}
		return arcade_reelingTension[difficult] / 100f;
	}

	public float GetSwimReactionSuccess(int difficult)
	{
		return swimReactionSuccess[difficult] / 100f;
	}

	/// <summary>
	/// When a StageInvenItem is present, the equipment's ControlBad_Tension is added to the table
	/// value before scaling, so 20 + 5 gives 0.25. Without one, only the base value is scaled.
	/// </summary>
	public float GetSwimReactionFailed(int difficult)
	{
		if (StageInvenItem.shared == null)
		{
			return swimReactionFailed[difficult] / 100f;
		}
		return (swimReactionFailed[difficult] + StageInvenItem.shared.GetTableEquipFeatureMerge().ControlBad_Tension) / 100f;
	}

	public float GetSwimReactionStable(int difficult)
	{
		return swimReactionStable[difficult] / 100f;
	}

	public float GetSwimReactionUnstable(int difficult)
	{
		return swimReactionUnstable[difficult] / 100f;
	}

	public float GetSwimReactionTime(int difficult)
	{
		return swimReactionTime[difficult];
	}

	public float GetOneTouchShakeReactionSuccess(int difficult)
	{
		return one_touch_shakeReactionSuccess[difficult] / 100f;
	}

	/// <summary>
	/// Uses the same equipment adjustment as GetSwimReactionFailed, applied to the one-touch shake
	/// table.
	/// </summary>
	public float GetOneTouchShakeReactionFailed(int difficult)
	{
		if (StageInvenItem.shared == null)
		{
			return one_touch_shakeReactionFailed[difficult] / 100f;
		}
		return (one_touch_shakeReactionFailed[difficult] + StageInvenItem.shared.GetTableEquipFeatureMerge().ControlBad_Tension) / 100f;
	}

	public float GetShakeReactionSuccess(int difficult)
	{
		return shakeReactionSuccess[difficult] / 100f;
	}

	/// <summary>
	/// Uses the same equipment adjustment, applied to the simulation/arcade shake table.
	/// </summary>
	public float GetShakeReactionFailed(int difficult)
	{
		if (StageInvenItem.shared == null)
		{
			return shakeReactionFailed[difficult] / 100f;
		}
		return (shakeReactionFailed[difficult] + StageInvenItem.shared.GetTableEquipFeatureMerge().ControlBad_Tension) / 100f;
	}

	public float GetShakingSwimReelingStable(int difficult)
	{
		return shakingSwim_ReelingStable[difficult] / 100f;
	}

	public float GetShakeReactionStable(int difficult)
	{
		return shakeReactionStable[difficult] / 100f;
	}

	public float GetShakeReactionUnstable(int difficult)
	{
		return shakeReactionUnstable[difficult] / 100f;
	}

	/// <summary>
	/// Only SIMULATION gets shakePerfectTime. ONE_TOUCH and arcade both fall through to
	/// arcade_shakePerfectTime.
	/// </summary>
	public float GetShakePerfectTime(enSTAGE_PLAY_MODE playMode)
	{
		if (playMode == enSTAGE_PLAY_MODE.SIMULATION)
		{
			return shakePerfectTime;
		}
		return arcade_shakePerfectTime;
	}

	/// <summary>
	/// There is no one-touch table here, so ONE_TOUCH reads arcade_shakeReactionTime.
	/// </summary>
	public float GetShakeReactionTime(enSTAGE_PLAY_MODE playMode, int difficult)
	{
		if (playMode == enSTAGE_PLAY_MODE.SIMULATION)
		{
			return shakeReactionTime[difficult];
		}
		return arcade_shakeReactionTime[difficult];
	}

	public float GetReelingStopReleaseLength(int difficult)
	{
		return reelingStopReleaseLength[difficult];
	}

	/// <summary>
	/// The split here is ONE_TOUCH versus every other mode, so simulation and arcade share
	/// reelingMissingReleaseLength.
	/// </summary>
	public float GetReelingMissingReleaseLength(enSTAGE_PLAY_MODE playMode, int difficult)
	{
		if (playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
		{
			return one_touch_reelingMissingReleaseLength[difficult];
		}
		return reelingMissingReleaseLength[difficult];
	}

	public float GetReelingMissingTension(int difficult)
	{
		return reelingMissingTension[difficult] / 100f;
	}

	public float GetKnockOutTime(int difficult)
	{
		return knockOutTime[difficult];
	}

	/// <summary>
	/// If several instances awaken, the last one to run Awake becomes shared.
	/// </summary>
	private void Awake()
	{
		shared = this;
	}

	/// <summary>
	/// Clearing is skipped during application quit, so shared keeps pointing at this instance while
	/// objects are torn down on exit.
	/// </summary>
	private void OnDestroy()
	{
		if (!BF2Global.bOnApplicationQuit)
		{
			shared = null;
		}
	}
}

[Serializable]
public class FishGaugeInfo : MonoBehaviour
{
	public FishValueByDifficult staminaReducePeriod;

	public float GoodGaugeAdd_perfect;

	public float BadGugaeAdd_missing;

	public float BadGugaeAdd_hookingFailed;

	public float BadGaugeAdd_badControl;

	public float BadGaugeReduce_Great;

	public float BadGaugeReduce_Perfect;

	public float BadGaugeReduce_Excellent;

	public float BadGaugeReduce_Fantastic;

	public float BadGaugeReduce_GodLike;

	protected internal float[] comboBonusForMax = new float[3]
	{
		1.5f,
		2f,
		3f
	};

	/// <summary>
	/// comboBonusCount and comboBonus are parallel arrays. Keep them the same length and order,
	/// because GetComboBonus indexes comboBonus by the position found in comboBonusCount.
	/// </summary>
	protected internal int[] comboBonusCount = new int[4]
	{
		5,
		10,
		15,
		20
	};

	protected internal float[] comboBonus = new float[4]
	{
		0.2f,
		0.5f,
		1f,
		0f
	};

	public float hooking1StepFailedReduce_Stamina = 1f;

	public float hookingAdd_good = 0.2f;

	public float castingAdd_Level1_For_Arcade = 0.3f;

	public float castingAdd_Level1 = 0.5f;

	public float castingAdd_Level2 = 0.1f;

	public float controlAdd_good = 0.1f;

	public float staminaAdd_perfect = 5f;

	public float staminaReduce_Casting = 5f;

	public float staminaReduce_Casting_Perfect = 2f;

	public static FishGaugeInfo shared = null;

	private void Awake()
	{
		shared = this;
	}

	/// <summary>
	/// Returns true only for a count equal to an entry. For example, 10 matches but 12 does not, so
	/// counts between milestones never trigger.
	/// </summary>
	public bool isComboBounsCount(int comboCount)
	{
		for (int i = 0; i < comboBonusCount.Length; i++)
		{
			if (comboBonusCount[i] == comboCount)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Count 10 is found at index 1 and returns 0.5. Count 20 is a milestone but returns 0, and any
	/// unmatched count also returns 0.
	/// </summary>
	public float GetComboBonus(int comboCount)
	{
		for (int i = 0; i < comboBonusCount.Length; i++)
		{
			if (comboBonusCount[i] == comboCount)
			{
				return comboBonus[i];
			}
		}
		return 0f;
	}

	/// <summary>
	/// Returns -1 for a count that is not a milestone, so callers must check the result before
	/// using it as an index.
	/// </summary>
	public int GetComboBonusIndex(int comboCount)
	{
		for (int i = 0; i < comboBonusCount.Length; i++)
		{
			if (comboBonusCount[i] == comboCount)
			{
				return i;
			}
		}
		return -1;
	}
}

[Serializable]
public class FishProByGrade
{
	public float small;

	public float medium;

	public float big;

	public float giant;

	public float monster;

	/// <summary>
	/// Any grade other than the five named ones reads as 0.
	/// </summary>
	public float this[enFISH_GRADE grade]
	{
		get
		{
			if (grade == enFISH_GRADE.SMALL)
			{
				return small;
			}
			if (grade == enFISH_GRADE.MEDIUM)
			{
				return medium;
			}
			if (grade == enFISH_GRADE.BIG)
			{
				return big;
			}
			if (grade == enFISH_GRADE.GIANT)
			{
				return giant;
			}
			if (grade == enFISH_GRADE.MONSTER)
			{
				return monster;
			}
			return 0f;
		}
	}

	/// <summary>
	/// Walks grades in enum order 0–4, subtracting each weight from a 0–100 draw until the draw
	/// lands inside a band. With weights 50 and 30 for the first two grades, a draw of 65 leaves
	/// 15, which is under 30, so the second grade is chosen. A draw at or beyond the summed weights
	/// returns SMALL; this can happen because Unity's float range includes 100.
	/// </summary>
	public enFISH_GRADE GetRandomGrade()
	{
		float draw = UnityEngine.Random.Range(0f, 100f);
		for (int i = 0; i < 5; i++)
		{
			enFISH_GRADE grade = (enFISH_GRADE)i;
			if (0f <= draw && draw < this[grade])
			{
				return grade;
			}
			draw -= this[grade];
		}
		return enFISH_GRADE.SMALL;
	}
}

[Serializable]
public class FishProbabiltyInfo : MonoBehaviour
{
	public float waterDepth_KeyFish_NibbleUp = 10f;

	public float nibblePeriod = 7f;

	/// <summary>
	/// Rows are indexed by fish mastery cast to int. Awake expects each row's five grade weights to
	/// total exactly 100.
	/// </summary>
	public FishProByGrade[] simulationNibble = new FishProByGrade[3];

	public FishProByGrade[] arcadeNibble = new FishProByGrade[3];

	public FishProByGrade simulation2StepTo1Step = new FishProByGrade();

	public FishProByGrade arcade2StepTo1Step = new FishProByGrade();

	public FishProByGrade simulation2StepTo3Step = new FishProByGrade();

	public FishProByGrade arcade2StepTo3Step = new FishProByGrade();

	public FishProByGrade simulationHooking = new FishProByGrade();

	public FishProByGrade arcadeHooking = new FishProByGrade();

	public FishProByGrade simulation3StepTime = new FishProByGrade();

	public FishProByGrade arcade3StepTime = new FishProByGrade();

	public static FishProbabiltyInfo shared = null;

	public float GetStep3Time(enSTAGE_PLAY_MODE playMode, enFISH_GRADE fishGrade)
	{
		if (playMode == enSTAGE_PLAY_MODE.SIMULATION)
		{
			return simulation3StepTime[fishGrade];
		}
		return arcade3StepTime[fishGrade];
	}

	/// <summary>
	/// Splits one draw into bands: below the to-1-step weight returns -1, the next band of
	/// to-3-step width returns 1, and anything above returns 0. With weights 20 and 30, a draw of
	/// 10 gives -1, 35 gives 1 (35-20=15, under 30), and 60 gives 0.
	/// </summary>
	public int GetRandomStepChange(enSTAGE_PLAY_MODE playMode, enFISH_GRADE fishGrade)
	{
		FishProByGrade to1StepPro;
		FishProByGrade to3StepPro;
		if (playMode == enSTAGE_PLAY_MODE.SIMULATION)
		{
			to1StepPro = simulation2StepTo1Step;
			to3StepPro = simulation2StepTo3Step;
		}
		else
		{
			to1StepPro = arcade2StepTo1Step;
			to3StepPro = arcade2StepTo3Step;
		}
		float draw = UnityEngine.Random.Range(0f, 100f);
		if (0f <= draw && draw < to1StepPro[fishGrade])
		{
			return -1;
		}
		draw -= to1StepPro[fishGrade];
		if (0f <= draw && draw < to3StepPro[fishGrade])
		{
			return 1;
		}
		draw -= to3StepPro[fishGrade];
		return 0;
	}

	/// <summary>
	/// Returns true with a hookingPercent chance. A weight of 0 never hooks, and 100 hooks unless
	/// the draw lands exactly on 100.
	/// </summary>
	public bool GetbRandom2StepHooking(enSTAGE_PLAY_MODE playMode, enFISH_GRADE fishGrade)
	{
		float hookingPercent = 0f;
		hookingPercent = ((playMode != enSTAGE_PLAY_MODE.SIMULATION) ? arcadeHooking[fishGrade] : simulationHooking[fishGrade]);
		return UnityEngine.Random.Range(0f, 100f) < hookingPercent;
	}

	/// <summary>
	/// Returns the stored row object itself, so any changes the caller makes alter the table.
	/// </summary>
	public FishProByGrade GetFishNibbleProbability(enSTAGE_PLAY_MODE playMode, enFISH_MASTERY fishMastery)
	{
		if (playMode == enSTAGE_PLAY_MODE.SIMULATION)
		{
			return simulationNibble[(int)fishMastery];
		}
		return arcadeNibble[(int)fishMastery];
	}

	/// <summary>
	/// Validation only logs an error, and a row that misses 100 is still used. The check is exact
	/// float equality, so a row has to add to 100 with no rounding slack.
	/// </summary>
	private void Awake()
	{
		shared = this;
		// Keeps the object alive across scene loads, so shared stays valid after the first scene.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		for (int i = 0; i < simulationNibble.Length; i++)
		{
			float rowTotal = 0f;
			for (int j = 0; j < 5; j++)
			{
				enFISH_GRADE grade = (enFISH_GRADE)j;
				rowTotal += simulationNibble[i][grade];
			}
			if (rowTotal != 100f)
			{
				UnityEngine.Debug.LogError("Nibble Probability Not Equal 100%.");
			}
		}
		for (int k = 0; k < arcadeNibble.Length; k++)
		{
			float rowTotal = 0f;
			for (int l = 0; l < 5; l++)
			{
				enFISH_GRADE grade = (enFISH_GRADE)l;
				rowTotal += arcadeNibble[k][grade];
			}
			if (rowTotal != 100f)
			{
				UnityEngine.Debug.LogError("Nibble Probability Not Equal 100%.");
			}
		}
	}

	private void OnDestroy()
	{
		if (!BF2Global.bOnApplicationQuit)
		{
			shared = null;
		}
	}
}

public class MultiItemDropInfo : MonoBehaviour
{
	public float ATTACK_WAVE = 9f;

	public float ATTACK_DOWNGRADE = 9f;

	public float ATTACK_FLASH = 9f;

	public float ATTACK_CONFUSE = 9f;

	public float ATTACK_LIGHTING = 9f;

	public float ATTACK_EXHASUTION = 9f;

	public float HELP_GROUNDBAIT = 9f;

	public float HELP_BIGFISH = 9f;

	public float HELP_FISHES = 9f;

	public float ATTACK_TOBY = 9f;

	public float HELP_GUARD = 9f;

	public static MultiItemDropInfo shared = null;

	/// <summary>
	/// Subtracts each weight in turn from a 0–100 draw and picks an item with an inclusive
	/// comparison. Whatever is left after all weights returns HELP_BIGFISH. With all eleven weights
	/// at 9 (total 99), a draw of 99.5 leaves 9.5 at HELP_GUARD, which exceeds 9, so the result is
	/// HELP_BIGFISH.
	/// </summary>
	public enMULTI_ITEM GetRandom()
	{
		float draw = UnityEngine.Random.Range(0f, 100f);
		if (draw <= ATTACK_WAVE)
		{
			return enMULTI_ITEM.ATTACK_WAVE;
		}
		draw -= ATTACK_WAVE;
		if (draw <= ATTACK_DOWNGRADE)
		{
			return enMULTI_ITEM.ATTACK_DOWNGRADE;
		}
		draw -= ATTACK_DOWNGRADE;
		if (draw <= ATTACK_FLASH)
		{
			return enMULTI_ITEM.ATTACK_FLASH;
		}
		draw -= ATTACK_FLASH;
		if (draw <= ATTACK_CONFUSE)
		{
			return enMULTI_ITEM.ATTACK_CONFUSE;
		}
		draw -= ATTACK_CONFUSE;
		if (draw <= ATTACK_LIGHTING)
		{
			return enMULTI_ITEM.ATTACK_LIGHTING;
		}
		draw -= ATTACK_LIGHTING;
		if (draw <= ATTACK_EXHASUTION)
		{
			return enMULTI_ITEM.ATTACK_EXHASUTION;
		}
		draw -= ATTACK_EXHASUTION;
		if (draw <= HELP_GROUNDBAIT)
		{
			return enMULTI_ITEM.HELP_GROUNDBAIT;
		}
		draw -= HELP_GROUNDBAIT;
		if (draw <= HELP_BIGFISH)
		{
			return enMULTI_ITEM.HELP_BIGFISH;
		}
		draw -= HELP_BIGFISH;
		if (draw <= HELP_FISHES)
		{
			return enMULTI_ITEM.HELP_FISHES;
		}
		draw -= HELP_FISHES;
		if (draw <= ATTACK_TOBY)
		{
			return enMULTI_ITEM.ATTACK_TOBY;
		}
		draw -= ATTACK_TOBY;
		if (draw <= HELP_GUARD)
		{
			return enMULTI_ITEM.HELP_GUARD;
		}
		draw -= HELP_GUARD;
		return enMULTI_ITEM.HELP_BIGFISH;
	}

	/// <summary>
	/// Only logs when the weights total over 100. In that case, items late in the order get less
	/// than their weight, because the draw never exceeds 100.
	/// </summary>
	private void Awake()
	{
		shared = this;
		float totalWeight = ATTACK_WAVE + ATTACK_DOWNGRADE + ATTACK_FLASH + ATTACK_CONFUSE + ATTACK_LIGHTING + ATTACK_EXHASUTION + HELP_GROUNDBAIT + HELP_BIGFISH + HELP_FISHES + ATTACK_TOBY + HELP_GUARD;
		if (totalWeight > 100f)
		{
			UnityEngine.Debug.LogError("MultiItem drop probaility over then 100. must be sum of value less then 100");
		}
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	private void OnDestroy()
	{
		shared = null;
	}
}

public class PlaySinglePointInfo : MonoBehaviour
{
	public int swimControl_Bonus = 1;

	public int shakingControl_Bonus = 3;

	public int shakingReelingControl_Bonus = 5;

	public int jumpingControl_Bonus = 50;

	public int perfectControl_Bonus = 100;

	public int comboStep1_Bonus = 50;

	public int comboStep2_Bonus = 100;

	public int comboStep3_Bonus = 200;

	public int tobyOut_Bonus = 100;

	public int groggyCatch_Bonus = 100;

	public float groggyReeling_Bonus = 4f;

	public int longTimeIdle_Deduct = -10;

	public float noReeling_Deduct = -10f;

	public float noTouch_Deduct = -15f;

	public float longNoTouch_Deduct = -50f;

	public float recoverFish_Deduct = -1f;

	public float lineBreakPoint_Deduct = -100f;

	public float fishingFail_Deduct = -300f;

	public float greenBonusFish = 10f;

	public float redBonusFish = 20f;

	public static PlaySinglePointInfo shared = null;

	private void Awake()
	{
		shared = this;
	}
}
