/*
 * Ends a minigame by comparing the player's score with a goal value taken from the table entry for
 * the minigame type. The score is below the goal the angler plays the LOSE animation, otherwise
 * WIN. The camera then leaves the angler's focus and the stage system buttons are hidden.
 */
using UnityEngine;

public class AnglerActionMinigameEnd : AnglerActionBase
{
	public AnglerActionMinigameEnd(ProAngler proAngler_) : base(proAngler_)
	{
	}

	public override enANGLER_ACTION_STATE GetState()
	{
		return enANGLER_ACTION_STATE.MINIGAME_END;
	}

	public override void FixedUpdate()
	{
	}

	public override void PlayEnd()
	{
	}

	public override void StateOn(enANGLER_ACTION_STATE prevState)
	{
		// If the type is none of the three handled ones, both values stay 0; 0 < 0 is false, so
		// WIN plays.
		float fGoalPoint = 0f;
		float fPoint = 0f;
		if (StageManager.shared.minigameType == enMINIGAME_TYPE.CASTING)
		{
			// The goal is the minimum of the range stored at data index 2 of that table element,
			// converted to float.
			fGoalPoint = ((object)BF2Table.shared.GetElement_DATA(601000010u).datas[2] as TableElementDataRangeInt).iMin;
			fPoint = GUIStageMinigameCasting.shared.GetPoint();
		}
		else if (StageManager.shared.minigameType == enMINIGAME_TYPE.LONGCAST)
		{
			fGoalPoint = ((object)BF2Table.shared.GetElement_DATA(601000020u).datas[2] as TableElementDataRangeInt).iMin;
			fPoint = GUIStageMinigameLongCast_CastingRecord.shared.GetBestRecord();
		}
		else if (StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE)
		{
			fGoalPoint = ((object)BF2Table.shared.GetElement_DATA(601000060u).datas[2] as TableElementDataRangeInt).iMin;
			fPoint = GUIStageMinigameTreasure.shared.GetPoint();
		}
		// Reaching the goal exactly counts as a win.
		if (fPoint < fGoalPoint)
		{
			this.proAngler.SetAnimation(enANGLER_ANI.LOSE);
			this.proAngler.GetAnimationPlay().bEndAnimation = false;
			this.proAngler.GetAnimationPlay().SetMaxLoopCnt(0);
		}
		else
		{
			this.proAngler.SetAnimation(enANGLER_ANI.WIN);
			this.proAngler.GetAnimationPlay().bEndAnimation = false;
			this.proAngler.GetAnimationPlay().SetMaxLoopCnt(0);
		}
		BF2Stage.shared.GetCurrentMap().stageTransform.UnFocus(-1000, 1f);
		GUIStageSystemBtn.shared.Hide();
	}

	public override void FocusEnd()
	{
	}

	public override void StateOff(enANGLER_ACTION_STATE newState)
	{
	}
}
