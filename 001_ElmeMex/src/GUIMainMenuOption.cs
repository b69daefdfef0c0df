/*
 * Awake creates the back animation and the three text entries, hidden, under the main menu. Show
 * places and activates them and registers touch and back handlers at TOUCH_ORDER. Hide fades them
 * out and removes both handlers, and when the setting text's fade ends it returns focus to the
 * title. OnDestroy removes the handlers again by the same key.
 */
using UnityEngine;

/// <summary>
/// The option level of the main menu: a setting entry that opens the setting scene, a wall of fish
/// entry that opens the wall of the player's fish, a tutorial entry that opens the tutorial scene
/// (whose back returns here), and the back button that returns to the title.
/// </summary>
public class GUIMainMenuOption : MonoBehaviour
{
	/// <summary>
	/// The key for both the touch handler and the back handler; every add and remove call must use
	/// the same value.
	/// </summary>
	const int TOUCH_ORDER = 113;

	public static GUIMainMenuOption shared = null;

	AnimationPlay		aniTobyBack;
	SETextMesh_Play		textSetting;
	SETextMesh_Play		textWallOfFish;
	SETextMesh_Play		textTutorial;

	void Awake()
	{
		shared = this;

		aniTobyBack = AnimationPlay.CreateAnimationPlay(GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_MAIN_BACK.ANI", 0);
		aniTobyBack.playEndDelegate = PlayEndDelegate;
		aniTobyBack.gameObject.SetActive(false);

		textSetting = SETextMesh_Play.CreateTextMeshPlay(GUIMainMenuCustum.shared, 401040100u);
		textSetting.SetCenterAlignment();
		textSetting.gameObject.SetActive(false);

		textWallOfFish = SETextMesh_Play.CreateTextMeshPlay(GUIMainMenuCustum.shared, 401040105u);
		textWallOfFish.SetCenterAlignment();
		textWallOfFish.gameObject.SetActive(false);

		textTutorial = SETextMesh_Play.CreateTextMeshPlay(GUIMainMenuCustum.shared, 401040107u);
		textTutorial.SetCenterAlignment();
		textTutorial.gameObject.SetActive(false);
	}

	public void Show()
	{
		GUIMainMenuCustum.shared.UpdateAnimationRecursively();

		aniTobyBack.SetAnimation(0);
		aniTobyBack.gameObject.SetActive(true);
		// The entries sit 80 apart vertically at x 480, starting at y 320. Only the setting text
		// fades in, over 1; the other two appear at once.
		aniTobyBack.SetWorldPosition(850f + 25f, 600f);

		textSetting.SetWorldPosition(480f, 320f);
		textSetting.SetColor(new Color(1f, 1f, 1f, 0f));
		textSetting.gameObject.SetActive(true);
		PlayObjectTransitionColor.CreateTransition(textSetting, new Color(1f, 1f, 1f, 1f), 1);
		textWallOfFish.SetWorldPosition(480f, 400f);
		textWallOfFish.gameObject.SetActive(true);
		textTutorial.SetWorldPosition(480f, 480f);
		textTutorial.gameObject.SetActive(true);

		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, TOUCH_ORDER);
		InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, TOUCH_ORDER);
	}

	void Hide()
	{
		// Stops any fade-in still running on the setting text before the fade-out starts, so the
		// two transitions do not compete.
		PlayObjectTransitionManager.shared.Remove(textSetting);
		PlayObjectTransitionColor.CreateTransition(textSetting, new Color(1f, 1f, 1f, 0f), 0.5f, -1000, PlayObjectTransitionEndDelegate_Hide);
		textWallOfFish.gameObject.SetActive(false);
		textTutorial.gameObject.SetActive(false);
		// Clip 2 leaves, then the button goes away.
		aniTobyBack.SetAnimation(2);

		InputControl.shared.DEL_DelegateMethod(TOUCH_ORDER);
		InputControl.shared.DEL_DelegateMethod_BackPressed(TOUCH_ORDER);
	}

	void PlayEndDelegate(PlayObjectBase obj)
	{
		// When clip 0 ends, clip 1 plays; when clip 2 ends, the button is hidden. Other clips end
		// with no follow-up.
		if(aniTobyBack.CurrAniIdx == 0)
		{
			aniTobyBack.SetAnimation(1);
		}
		else if(aniTobyBack.CurrAniIdx == 2)
		{
			aniTobyBack.gameObject.SetActive(false);
		}
	}

	void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// Focus moves to the title only when the fade-out finishes.
		textSetting.gameObject.SetActive(false);
		MainMenuManager.shared.FocusToTitle();
	}

	bool BackPressed()
	{
		BF2Sound.PlayButtonPush();
		Hide();
		return true;
	}

	bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		// The back button is tested first, by collision, so it wins over any text entry it
		// overlaps; the entries are tested by their boundary rectangles. A touch that hits nothing
		// returns false.
		if(aniTobyBack.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
		{
			return BackPressed();
		}
		if(textSetting.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BF2Sound.PlayButtonPush();
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.SETTING);
			return true;
		}
		if(textWallOfFish.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BF2Sound.PlayButtonPush();
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.WALL_OF_FISH);
			return true;
		}
		if(textTutorial.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BF2Sound.PlayButtonPush();
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.TUTORIAL);
			return true;
		}
		return false;
	}

	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
		{
			return;
		}
		shared = null;
		// Removes the handlers even if Hide already removed them, using the same key.
		InputControl.shared.DEL_DelegateMethod(TOUCH_ORDER);
		InputControl.shared.DEL_DelegateMethod_BackPressed(TOUCH_ORDER);
	}
}
