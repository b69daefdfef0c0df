/*
 * Final state of the result popup: it counts time from entry and closes the result either by
 * itself or on a touch. FixedUpdate and End both derive a grade from the final star score. With a
 * grade, End shows the grade screen with a reward; without one it hides the popup. Either way it
 * parks the popup in a bare ActionStepStateBase so nothing further runs.
 */
using UnityEngine;

public class GUIFishingBelsaFenActionState_End : ActionStepStateBase
{
	//-----------------------------------------------------------------------------------
	// Member variable
	float fEndTime = 0;
	
	//-----------------------------------------------------------------------------------
	public GUIFishingBelsaFenActionState_End()
	{
	}
	
	//-----------------------------------------------------------------------------------
	// Implements ActionStepStateBase
	public override void FixedUpdate()
	{
		fEndTime += Time.deltaTime;
		
		// 0 ~ 6개 통합 월드맵 팝업 창 오픈
		int nStar = GUIPopupFishingBelsaFen.shared.GetFinalStarScore();
		enSTAGE_GRADE grade = UserStagePlayInfo.GetStageGrade(nStar);
		
		if(grade != enSTAGE_GRADE.NONE)
		{
			// fEndTime is never negative here, so when there is a grade End runs on the first
			// FixedUpdate; without a grade the popup waits 7 seconds, or for a touch after 3.
			if(fEndTime >= 0f)
			{
				End();
			}
		}
		else
		{
			if(fEndTime >= 7f)
			{
				End();
			}
		}
	}
	
	//-----------------------------------------------------------------------------------
	// Event handler
	
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
	}
	
	public override void StateOn ()
	{
		fEndTime = 0;
	}
	
	public override void StateOff ()
	{
	}
	
	/// <summary>
	/// Touches in the first 3 seconds are ignored; returning false leaves the touch unclaimed.
	/// </summary>
	public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if(fEndTime >= 3f)
		{
			End();
		}
		return false;
	}
	
	void End()
	{
		// 0 ~ 6개 통합 월드맵 팝업 창 오픈
		int nStar = GUIPopupFishingBelsaFen.shared.GetFinalStarScore();
		enSTAGE_GRADE grade = UserStagePlayInfo.GetStageGrade(nStar);
		
		if(grade != enSTAGE_GRADE.NONE)
		{
			// 그레이드별 보상 테이블을 가져옵니다.
			BF2TableElementData tableReward = BF2Table.shared.GetElement_DATA(602000010u);
			
			// 그레이드(스테이지의 난이도)
			int nGrade = (int)(StageManager.shared.tableStage.UIID % 1000 / 10);
			
			int nReward = ((tableReward.datas[0] as TableElementDataInt).iValue) * (nGrade - 1);
			
			// 별에 따른 추가치
			int nStarAdd = 0;
			if(nStar == 3)
			{
				nStarAdd = (tableReward.datas[1] as TableElementDataInt).iValue;
			}
			else if(nStar == 4)
			{
				nStarAdd = (tableReward.datas[2] as TableElementDataInt).iValue;
			}
			else if(nStar == 5)
			{
				nStarAdd = (tableReward.datas[3] as TableElementDataInt).iValue;
			}
			else if(nStar == 6)
			{
				nStarAdd = (tableReward.datas[4] as TableElementDataInt).iValue;
			}
			else
			{
				// Star counts other than 3 to 6 fall back to the same bonus as 3 stars.
				nStarAdd = (tableReward.datas[1] as TableElementDataInt).iValue;
			}
			
			GUIFishingGrade.shared.Show(
				grade,
				nReward,
				nStarAdd,
				3f);
		}
		else
		{
			GUIPopupFishingBelsaFen.shared.Hide();
		}
		
		GUIPopupFishingBelsaFen.shared.SetActionState(new ActionStepStateBase());
	}
}
