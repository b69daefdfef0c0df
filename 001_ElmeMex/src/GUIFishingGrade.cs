/*
 * Awake builds a hidden panel on the stage GUI holding the medal animation and two text lines.
 * Show fills them in and fades the panel in; FixedUpdate then counts the show time down and starts
 * a single fade-out, whose end delegate deactivates the panel. bHiding keeps that fade-out from
 * starting again on every step.
 */
using UnityEngine;

/// <summary>
/// The medal of a finished stage (gold, silver or bronze) with the coins it earns and the star
/// bonus, shown for a given time and then faded out. A stage without a grade shows nothing.
/// </summary>
public class GUIFishingGrade : MonoBehaviour
{
	public static GUIFishingGrade shared = null;

	PlayObjectPanel		panel;
	AnimationPlay		aniGrade;
	SETextMesh_Play		textReward;
	SETextMesh_Play		textStarAdd;
	float				fShowTime;
	bool				bHiding;

	void Awake()
	{
		shared = this;

		panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared, "GUIFishingGrade");
		panel.SetPosition(BF2Screen.center);

		// One motion per enSTAGE_GRADE medal.
		aniGrade = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.HUD + "UI_INGAME_GRADE.ANI", 0);

		textReward = SETextMesh_Play.CreateTextMeshPlay(panel);
		textReward.SetCenterAlignment();
		textReward.SetPosition(0, 110);

		textStarAdd = SETextMesh_Play.CreateTextMeshPlay(panel);
		textStarAdd.SetCenterAlignment();
		textStarAdd.SetPosition(0, 150);

		panel.gameObject.SetActive(false);
	}

	public bool isShow()
	{
		return panel.gameObject.activeSelf;
	}

	public void Show(enSTAGE_GRADE grade, int reward, int starAdd, float fShowTime_)
	{
		if(grade == enSTAGE_GRADE.NONE)
		{
			return;
		}
		fShowTime = fShowTime_;
		bHiding = false;

		// The grade's enum value is used directly as the animation index.
		aniGrade.SetAnimation((int)grade);
		aniGrade.bEndAnimation = false;
		aniGrade.SetMaxLoopCnt(0);

		// Each line shows only for a positive amount; a reward of 1500 reads "+1,500" with the
		// "n0" format.
		textReward.gameObject.SetActive(reward > 0);
		textReward.textMesh.SetText("+" + reward.ToString("n0"));
		textStarAdd.gameObject.SetActive(starAdd > 0);
		textStarAdd.textMesh.SetText("+" + starAdd.ToString("n0"));

		// Dropping any pending transition first keeps a fade-out from an earlier show from ending
		// and hiding this one.
		PlayObjectTransitionManager.shared.Remove(panel);
		panel.gameObject.SetActive(true);
		panel.UpdateAnimationRecursively();
		PlayObjectTransitionColor.CreateTransitionFadeIn(panel, 0.3f, null);
	}

	void FixedUpdate()
	{
		if(panel.gameObject.activeSelf == false || bHiding)
		{
			return;
		}
		// Inside FixedUpdate, Time.deltaTime gives the fixed step length.
		fShowTime -= Time.deltaTime;
		if(fShowTime <= 0)
		{
			bHiding = true;
			PlayObjectTransitionColor.CreateTransitionFadeOut(panel, 0.3f, PlayObjectTransitionEndDelegate_Hide);
		}
	}

	void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		panel.gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
		{
			return;
		}
		shared = null;
	}
}
