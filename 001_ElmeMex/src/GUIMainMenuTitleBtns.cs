/*
 * Drives the four localized title-screen buttons (single, multi, aquarium, option) and the tap
 * area on the title animation. Awake picks a per-language block of four animation indices and
 * builds every button hidden; Show plays each button's appear clip and registers touch and back
 * handlers at priority 110, and Hide plays the leave clip and removes them. A tap records the
 * button in aniTouched and plays its touched clip. PlayEndDelegate then switches the menu focus
 * when that clip ends, and otherwise chains or deactivates clips. aniTouched blocks further taps
 * until the next Show.
 */
using ElmeMex.Core;
using System;
using UnityEngine;

public class GUIMainMenuTitleBtns : MonoBehaviour
{

	public static GUIMainMenuTitleBtns shared = null;

	/// <summary>
	/// Base of this language's four-clip block: base+0 steady, +1 touched, +2 appear, +3 leave, as
	/// the methods below use them. For example, Japanese gives 8, so Show plays 10, which settles
	/// on 8, a tap plays 9, and Hide plays 11.
	/// </summary>
	private int languageS;

	private AnimationPlay aniSingle;

	private AnimationPlay aniMulti;

	private AnimationPlay aniAqua;

	private AnimationPlay aniOption;

	private AnimationPlay aniTouched;

	private void Awake()
	{
		GUIMainMenuTitleBtns.shared = this;
		if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL)
		{
			this.languageS = 4;
		}
		else if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.JAPANESE)
		{
			this.languageS = 8;
		}
		else if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE)
		{
			this.languageS = 12;
		}
		else if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE_TRADITIONAL)
		{
			this.languageS = 16;
		}
		else
		{
			this.languageS = 0;
		}
		// Each button starts on its leave clip and inactive, so CheckTouch ignores it until Show
		// runs.
		this.aniSingle = AnimationPlay.CreateAnimationPlay(GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_TITLE_SINGLE_BTN.ANI", this.languageS + 3);
		this.aniSingle.gameObject.SetActive(false);
		this.aniMulti = AnimationPlay.CreateAnimationPlay(GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_TITLE_MULTI_BTN.ANI", this.languageS + 3);
		this.aniMulti.gameObject.SetActive(false);
		this.aniAqua = AnimationPlay.CreateAnimationPlay(GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_TITLE_AQUA_BTN.ANI", this.languageS + 3);
		this.aniAqua.gameObject.SetActive(false);
		this.aniOption = AnimationPlay.CreateAnimationPlay(GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_TITLE_OPTION_BTN.ANI", this.languageS + 3);
		this.aniOption.gameObject.SetActive(false);
		// All four buttons share one end callback, which tells them apart by comparing the object
		// it receives.
		this.aniOption.playEndDelegate = (this.aniAqua.playEndDelegate = (this.aniMulti.playEndDelegate = (this.aniSingle.playEndDelegate = new PlayEndDelegate(this.PlayEndDelegate))));
	}

	public void PlayEndDelegate(PlayObjectBase obj)
	{
		AnimationPlay animationPlay = obj as AnimationPlay;
		// The touched button's clip finishing is the moment to move focus; it is then deactivated
		// like any finished exit.
		if (animationPlay == this.aniTouched)
		{
			if (this.aniMulti == this.aniTouched)
			{
				MainMenuManager.shared.FocusToMulti(false);
			}
			if (this.aniSingle == this.aniTouched)
			{
				MainMenuManager.shared.FocusToSingle(false);
			}
			if (this.aniAqua == this.aniTouched)
			{
				MainMenuManager.shared.FocusToAquarium();
			}
			if (this.aniOption == this.aniTouched)
			{
				MainMenuManager.shared.FocusToOption(false);
			}
			animationPlay.gameObject.SetActive(false);
		}
		else if (animationPlay != null)
		{
			// An appear clip that has ended falls into the steady clip. Touched or leave clips
			// that end on a button that was not tapped only hide it.
			if (animationPlay.CurrAniIdx == this.languageS + 2)
			{
				animationPlay.SetAnimation(this.languageS);
			}
			else if (animationPlay.CurrAniIdx == this.languageS + 3 || animationPlay.CurrAniIdx == this.languageS + 1)
			{
				animationPlay.gameObject.SetActive(false);
			}
		}
	}

	private bool CheckTouch(AnimationPlay aniPlay, BF2Touch touch)
	{
		// A button on its leave clip is treated as absent. A hit makes it the touched button and
		// calls Hide, which leaves this button on its touched clip while the others leave.
		if (aniPlay.CurrAniIdx != this.languageS + 3 && aniPlay.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
		{
			this.aniTouched = aniPlay;
			this.aniTouched.SetAnimation(this.languageS + 1);
			this.Hide();
			return true;
		}
		return false;
	}

	public void Show()
	{
		// Clearing aniTouched re-enables TouchBegin, which ignores every tap while a button is
		// pending.
		this.aniTouched = null;
		this.aniSingle.SetAnimation(this.languageS + 2);
		this.aniSingle.gameObject.SetActive(true);
		this.aniMulti.SetAnimation(this.languageS + 2);
		this.aniMulti.gameObject.SetActive(true);
		this.aniAqua.SetAnimation(this.languageS + 2);
		this.aniAqua.gameObject.SetActive(true);
		this.aniOption.SetAnimation(this.languageS + 2);
		this.aniOption.gameObject.SetActive(true);
		InputControl.shared.ADD_DelegateMethod(new DelegateMethod_TouchBegin(this.TouchBegin), null, null, 110);
		InputControl.shared.ADD_DelegateMethod_BackPressed(new DelegateMethod_BackPressed(this.BackPressed), 110);
	}

	private bool DoApplicationClose()
	{
		Application.Quit();
		return true;
	}

	private bool BackPressed()
	{
		// Back asks a yes/no question, and only the yes button quits the application.
		GUIGlobalDialog.Create_YesNo(new DelegateMethod_Dialog_Btn(this.DoApplicationClose), null).Show(401070430u);
		return true;
	}

	public void Hide()
	{
		// The tapped button, already on its touched clip, is skipped so its clip can finish and
		// trigger the focus change in PlayEndDelegate.
		if (this.aniSingle.CurrAniIdx != this.languageS + 1)
		{
			this.aniSingle.SetAnimation(this.languageS + 3);
		}
		if (this.aniMulti.CurrAniIdx != this.languageS + 1)
		{
			this.aniMulti.SetAnimation(this.languageS + 3);
		}
		if (this.aniAqua.CurrAniIdx != this.languageS + 1)
		{
			this.aniAqua.SetAnimation(this.languageS + 3);
		}
		if (this.aniOption.CurrAniIdx != this.languageS + 1)
		{
			this.aniOption.SetAnimation(this.languageS + 3);
		}
		// Unregistering here means no more taps or back presses reach this object until Show
		// registers it again.
		InputControl.shared.DEL_DelegateMethod(110);
		InputControl.shared.DEL_DelegateMethod_BackPressed(110);
	}

	private bool purchasePremium()
	{
		GUIGlobalLoginCheck.LoginCheckWithRetryDialog(new Action<bool>(this.LoginCheckResult_ForPremium));
		return true;
	}

	private void LoginCheckResult_ForPremium(bool bResult)
	{
		if (bResult)
		{
			// Runs only after the login check succeeds; the table id is turned into a store id
			// before the purchase call.
			string iapID = UserInAppPurchaseInfo.ConvertTableIDToIapID(506020010u);
			SEInAppPurchase.shared.purchaseItem(iapID, 0);
		}
	}

	private void Delegate_WebStreamingResult(string bundleName, bool bSuccess)
	{
	}

	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if (this.aniTouched != null)
		{
			return false;
		}
		// Buttons are tested in this order, and the first hit wins, so overlapping buttons resolve
		// to multi first.
		if (this.CheckTouch(this.aniMulti, touch))
		{
			return true;
		}
		if (this.CheckTouch(this.aniSingle, touch))
		{
			return true;
		}
		if (this.CheckTouch(this.aniAqua, touch))
		{
			return true;
		}
		if (this.CheckTouch(this.aniOption, touch))
		{
			return true;
		}
		AnimationPlay animationPlay = BF2Stage.shared.GetCurrentMap().stageTransform.GetPlayObjectManager().FindAniPlayByContatins("TITLE.ANI");
		// Only the collision id 1000 on the title animation counts. That area consumes the tap
		// even for paid users, but they get no dialog.
		if (animationPlay.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) == 1000)
		{
			if (!UserProfileInfo.shared.IsPaid)
			{
				BF2Sound.PlayButtonPush();
				string iapID = UserInAppPurchaseInfo.ConvertTableIDToIapID(506020010u);
				string text = BF2Table.shared.GetElement_STRING(401070350u).AppendFormat(0, new object[]
				{
					UserInAppPurchaseInfo.GetPrice(iapID)
				});
				GUIGlobalDialog.Create_YesNo(new DelegateMethod_Dialog_Btn(this.purchasePremium), null).Show(401070350u, text);
			}
			return true;
		}
		return false;
	}

	private void OnDestroy()
	{
		GUIMainMenuTitleBtns.shared = null;
		InputControl.shared.DEL_DelegateMethod(110);
		InputControl.shared.DEL_DelegateMethod_BackPressed(110);
	}
}
