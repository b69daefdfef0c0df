using UnityEngine;

/// <summary>
/// 튜토리얼 완료 인사.
/// </summary>
public class GUITutorialActionState_Complete : ActionStepStateBase {
	
	float fDelay;
	/// <summary>
	/// Both greeting tables are indexed by greetingIndex, which is bounded only by
	/// tableGreeting.Length. The tables must keep equal length.
	/// </summary>
	uint[] tableGreeting = {
		407120280,	// 무사히 튜토리얼 과정을 마쳤습니다 
		407120310,	// 이제 저와 함께 멋진 낚시를 즐기러 출발 하시죠
	};
	uint[] tableGreeting_Arcade = {
		407110260,	// 무사히 튜토리얼 과정을 마쳤습니다 
		407110290,	// 이제 저와 함께 멋진 낚시를 즐기러 출발 하시죠 
	};
	int greetingIndex = -1;
	
	
	bool bWaitingRewardPopupEnd = false;
	
	
	public override void FixedUpdate() {
		if(bWaitingRewardPopupEnd) {
			return;
		}
		fDelay += Time.deltaTime;
		
		// After 2 s, each time speech goes quiet the next line plays. After the last line
		// TutorialEnd runs. fDelay is not reset, so the lines follow back to back.
		if(fDelay >= 2f) {
			if(!ProAssistant.IsSpeechON()) {
				greetingIndex++;
				if(greetingIndex < tableGreeting.Length) {
					if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION) {
						ProAssistant.Speech(tableGreeting[greetingIndex]);
					}
					else {
						ProAssistant.Speech(tableGreeting_Arcade[greetingIndex]);
					}
				}
				else {
					TutorialEnd();
				}
			}
		}
	}
	
	void TutorialEnd() {
		uint achievementID = 0;

		/// 업적.
		if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION) {
			/// 액션.
			achievementID = 701010020;
		}
		else {
			/// 송치.
			achievementID = 701010010;
		}
		UserAchievement.shared.SetComplete(achievementID);
		// 팝업 완료. 팝업이 뜨면 챵호출 하지 않고, 팝업창의 End_Method에서 처리한다.
		uint[] table = UserAchievement.shared.PopRecently_AchievementCompleteList();
		foreach(uint acID in table) {
			GUIAchievementReward.shared.SetupReward(acID);
		}
		// Setting the flag stops FixedUpdate, so TutorialEnd runs only once.
		bWaitingRewardPopupEnd = true;
		GUIAchievementReward.shared.delegate_rewardEnd = RewardPopup_End;
	}
	
	bool RewardPopup_End() {
		/// 일반모드.
		StageManager.shared.bTutorialMode = false;
		
		/// 연출 시작.
		if(GUIStageSinglePoint.shared != null)
			GUIStageSinglePoint.shared.Show();
		
		/// 다음 튜토리얼로.
		if(StageManager.bReTutorial) {
			/// 관리자 메뉴에서 다시 실습모드.
			GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_ReTutorialEnd());
		}
		else {
			// Destroying the component runs its OnDestroy, which ends the current state and
			// removes touch handler 217.
			Object.DestroyImmediate(GUIStageCustum.shared.gameObject.GetComponent<GUIStageTutorial>());
			GUIStageCustum.shared.gameObject.AddComponent<GUIPopupFishingPlayInfo>();
		}
		
		return true;
	}
	
	
	
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase) {
	}
	
	public override void StateOn() {
		/// 초기화.
		fDelay = 0;
	}
	public override void StateOff() {
	}
	public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {
		/// 업적 보여줄 때는 무시.
		if(bWaitingRewardPopupEnd) {
			// While the reward popup is up, returning false lets touches reach it.
			return false;
		}
		return true; // 못터치.
	}
}
