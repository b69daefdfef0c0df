/*
 * Shows achievement reward banners one at a time from a first-in, first-out queue. SetupReward
 * queues an entry and builds the panel on first use, then calls ScaleUP only when no banner is
 * showing and no transition runs on the panel. ScaleUP takes the head of the queue, fills and
 * sizes the banner, registers the touch and back handlers, and scales the panel in. When that
 * scale-in ends, FixedUpdate starts counting time and hides the banner after 3 seconds; a tap or
 * back press hides it sooner once 1.5 seconds have passed. When the fade-out ends, the hide
 * delegate either shows the next queued entry or destroys the panel, calls delegate_rewardEnd and
 * unregisters input.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIAchievementReward : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; other code calls through it, for example after an
	/// aquarium purchase.
	/// </summary>
	public static GUIAchievementReward shared;
	private PlayObjectPanel panel;
	private AnimationPlay aniBG;
	private SpritePlay sprLeft;
	private SpritePlay sprRight;
	private SETextMesh_Play textTitle;
	private SETextMesh_Play textExplain;
	private SETextMesh_Play textCoinPoint;
	private SETextMesh_Play textItems;
	/// <summary>
	/// True from the end of the scale-in until Hide starts the fade; Hide and FixedUpdate both
	/// check it.
	/// </summary>
	private bool bShow;
	/// <summary>
	/// Seconds since the scale-in ended, added up in FixedUpdate. It is compared with 1.5, the
	/// earliest manual dismissal, and with 3.0, the automatic hide.
	/// </summary>
	private float fShowTime;
	protected internal DelegateMethod_Reward_End delegate_rewardEnd;
	/// <summary>
	/// Queue of pending banners. ScaleUP removes index 0 only after it has used that entry's data.
	/// </summary>
	private List<BF2TableElementAchievement> listTableAchievement = new List<BF2TableElementAchievement>();

	public PlayObjectPanel GetPanel()
	{
		return panel;
	}

	private void Awake()
	{
		GUIAchievementReward.shared = this;
		// Keeps FixedUpdate from running until the show delegate enables the component.
		base.enabled = false;
	}

	public bool IsShow()
	{
		if (this.panel == null)
		{
			return false;
		}
		return panel.gameObject.activeSelf;
	}

	/// <summary>
	/// Returns true in every case, so a back press is consumed even when it comes too early to hide
	/// the banner.
	/// </summary>
	private bool BackPressed()
	{
		if (fShowTime >= 1.5)
		{
			Hide();
		}
		return true;
	}

	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if (fShowTime >= 1.5)
		{
			Hide();
		}
		return true;
	}

	public void SetupReward(uint achievementID)
	{
		// The lookup may return null, which the other overload ignores.
		SetupReward(BF2Table.shared.GetElement_ACHIEVEMENT(achievementID));
	}

	public void SetupReward(BF2TableElementAchievement tableAchievement_)
	{
		if (tableAchievement_ == null)
		{
			return;
		}
		// The entry is queued even while a banner is on screen; the hide-end delegate shows it
		// later.
		listTableAchievement.Add(tableAchievement_);
		if (panel == null)
		{
			PlayObjectBase parent = BF2Global.shared.GetCurrentGUICustum();
			panel = PlayObjectPanel.CreatePanel(parent);
			panel.SetPosition(BF2Screen.center);
			aniBG = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN + "UI/UI_ACHIEVEMENT.ANI", 0);
			// Both side sprites are created with the first entry's class as their index; ScaleUP
			// sets the motion again for each banner.
			sprLeft = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN + "UI/UI_ACHIEVEMENT.ISP", (int) tableAchievement_.GetAchievementClass());
			sprRight = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN + "UI/UI_ACHIEVEMENT.ISP", (int) tableAchievement_.GetAchievementClass());
			// A negative x scale mirrors the right sprite of the pair.
			sprRight.SetScale(-1f, 1f);
			textTitle = SETextMesh_Play.CreateTextMeshPlay(panel, 410050080u);
			textTitle.SetPosition(0f, -120f);
			textTitle.SetCenterAlignment();
			textExplain = SETextMesh_Play.CreateTextMeshPlay(panel, 410050090u);
			textExplain.SetPosition(0f, -40f);
			textExplain.SetCenterAlignment();
			textCoinPoint = SETextMesh_Play.CreateTextMeshPlay(panel, 410040010u);
			textCoinPoint.SetPosition(0f, 50f);
			textCoinPoint.SetCenterAlignment();
			textItems = SETextMesh_Play.CreateTextMeshPlay(panel, 410040040u);
			textItems.SetPosition(0f, 100f);
			textItems.SetCenterAlignment();
		}
		// bShow is still false during the scale-in, so the transition check is what stops a second
		// call in the same moment from restarting the banner. An entry that is not shown here
		// waits in the queue for the hide-end delegate.
		if (!bShow && !PlayObjectTransitionManager.shared.IsContain(panel))
		{
			ScaleUP();
		}
	}

	private void FixedUpdate()
	{
		if (bShow)
		{
			// Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step length.
			fShowTime += Time.deltaTime;
			if (fShowTime >= 3.0)
			{
				// Hide clears bShow, so the timer stops on the next step.
				Hide();
			}
			// The panel is placed again on every step: at the origin when its parent is the root
			// GUI, otherwise at screen centre.
			if (panel.parentPlayObject == PlayObjectRootGUI.shared)
			{
				panel.SetWorldPosition(Vector2.zero);
			}
			else
			{
				panel.SetWorldPosition(BF2Screen.center);
			}
		}
	}

	public void PlayObjectTransitionEndDelegate_Show(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		bShow = true;
		base.enabled = true;
		fShowTime = 0f;
		// After the scale-in to 1, a follow-up scale transition towards 1.2 starts. It has no end
		// delegate.
		PlayObjectTransitionScale.CreateTransitionNormal(panel, new Vector2(1.2f, 1.2f), 10f, null);
	}

	public void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// Whether entries remain decides between chaining the next banner and tearing the panel
		// down.
		var bNeedShowMultiAchieve = listTableAchievement.Count > 0;
		if (bNeedShowMultiAchieve)
		{
			ScaleUP();
		}
		else if (this.panel != null)
		{
			// The references are cleared so that the next SetupReward builds a new panel.
			panel.Destroy();
			panel = null;
			sprLeft = null;
			sprRight = null;
			textTitle = null;
			textExplain = null;
			textCoinPoint = null;
			textItems = null;
			if (delegate_rewardEnd != null)
			{
				delegate_rewardEnd();
			}
			// The callback is cleared after it runs, so each assignment fires at most once.
			delegate_rewardEnd = null;
			BF2SceneLevel.shared.UnLoadUnUsedAssets();
		}
		// The input handlers stay registered while another banner is chained, because ScaleUP adds
		// them again.
		if (!bNeedShowMultiAchieve)
		{
			InputControl.shared.DEL_DelegateMethod(205);
			InputControl.shared.DEL_DelegateMethod_BackPressed(205);
		}
	}

	private void ScaleUP()
	{
		if (this.panel == null)
		{
			return;
		}
		if (listTableAchievement.Count == 0)
		{
			return;
		}
		BF2TableElementAchievement bF2TableElementAchievement = listTableAchievement[0];
		// The achievement class chooses the string-table ids for both texts. A class not listed
		// keeps the previous banner's ids.
		switch (bF2TableElementAchievement.GetAchievementClass())
		{
		case enACHIEVEMENT_CLASS.BASIC:
			textTitle.textMesh.SetTable(410050080u);
			textExplain.textMesh.SetTable(410050090u);
			break;
		case enACHIEVEMENT_CLASS.BRONZE:
			textTitle.textMesh.SetTable(410050100u);
			textExplain.textMesh.SetTable(410050110u);
			break;
		case enACHIEVEMENT_CLASS.SILVER:
			textTitle.textMesh.SetTable(410050120u);
			textExplain.textMesh.SetTable(410050130u);
			break;
		case enACHIEVEMENT_CLASS.GOLD:
			textTitle.textMesh.SetTable(410050140u);
			textExplain.textMesh.SetTable(410050150u);
			break;
		}
		textTitle.textMesh.SetText(bF2TableElementAchievement.EleStrName.GetString());
		textExplain.textMesh.SetText(bF2TableElementAchievement.EleStrExplain_Complete.GetString());
		// The "n0" format uses digit grouping and no decimals in the current culture; for example,
		// 12345 becomes "12,345" under en-US.
		textCoinPoint.textMesh.SetAppendFormatInTable(0, bF2TableElementAchievement.coin.ToString("n0"), bF2TableElementAchievement.point.ToString("n0"));
		string rewardItemString = bF2TableElementAchievement.GetRewardItemString(BF2Table.shared.GetElement_STRING(410040040u), BF2Table.shared.GetElement_STRING(410040045u));
		// An empty reward string hides the items line, which also leaves it out of the width
		// measurement below.
		if (rewardItemString.Length > 0)
		{
			textItems.textMesh.SetText(rewardItemString);
			textItems.gameObject.SetActive(true);
		}
		else
		{
			textItems.gameObject.SetActive(false);
		}
		// The merged bounds of the visible texts set the banner width. Example: a merged width of
		// 450 gives 600, so the sprites sit at ±300 and the background x scale is 600/600 = 1.
		textTitle.GetBoundaryRect(out SERect rc);
		textExplain.GetBoundaryRect(out SERect rc2);
		rc.MergeRect(rc2);
		textCoinPoint.GetBoundaryRect(out rc2);
		rc.MergeRect(rc2);
		if (textItems.gameObject.activeSelf)
		{
			textItems.GetBoundaryRect(out rc2);
			rc.MergeRect(rc2);
		}
		float fBannerWidth = rc.width + 150f;
		sprRight.SetPosition(fBannerWidth / 2f, 0f);
		sprLeft.SetPosition((0f - fBannerWidth) / 2f, 0f);
		sprLeft.SetMotion((int)bF2TableElementAchievement.GetAchievementClass());
		sprRight.SetMotion((int)bF2TableElementAchievement.GetAchievementClass());
		aniBG.SetScale(fBannerWidth / 600f, 1f);
		// The handlers are added on every ScaleUP under key 205. The hide-end delegate and
		// OnDestroy remove them by the same key.
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 205);
		InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, 205);
		// The panel starts at zero scale, and its colour is set back to white after the previous
		// fade-out.
		panel.SetScale(0f);
		panel.SetColor(Color.white);
		PlayObjectTransitionScale.CreateTransition(panel, new Vector2(1f, 1f), 0.25f, -1000, PlayObjectTransitionEndDelegate_Show);
		listTableAchievement.RemoveAt(0);
		SESoundManager.shared.PlayClip(enSoundType.ETC, 7);
		panel.UpdateAnimationRecursively();
	}

	public void Hide()
	{
		if (this.panel == null)
		{
			return;
		}
		if (!bShow)
		{
			return;
		}
		// Pending transitions, such as the 1.2 scale, are removed first. If any are still
		// registered, Hide returns with bShow still true, so a later tap or the timer tries again.
		PlayObjectTransitionManager.shared.Remove(panel);
		if (PlayObjectTransitionManager.shared.IsContain(panel))
		{
			return;
		}
		bShow = false;
		base.enabled = false;
		// bShow and enabled are cleared before the fade, so the timer stops and repeated Hide
		// calls do nothing.
		PlayObjectTransitionColor.CreateTransitionFadeOut(panel, 1f, PlayObjectTransitionEndDelegate_Hide);
	}

	private void OnDestroy()
	{
		// Input is unregistered here as well, in case the object is destroyed while a banner is
		// showing.
		GUIAchievementReward.shared = null;
		InputControl.shared.DEL_DelegateMethod(205);
		InputControl.shared.DEL_DelegateMethod_BackPressed(205);
	}
}
