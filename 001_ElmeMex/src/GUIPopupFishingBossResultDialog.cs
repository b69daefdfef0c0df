/*
 * Shows the end-of-boss-stage dialogs through static entry points, each of which first hides the
 * stage system buttons. On success, a yes/no dialog on stage 301010090 moves play to stage
 * 301010091: it saves and clears the assistant, resets the streak and good/bad counters, and
 * reloads the stage scene; answering no goes to the world map. Failure and missing each show a
 * confirm dialog and then go to the world map; failure first re-initialises and saves the playing
 * data.
 */
using UnityEngine;

public class GUIPopupFishingBossResultDialog
{
	/// <summary>
	/// A single instance that supplies the instance methods passed as dialog callbacks.
	/// </summary>
	private static GUIPopupFishingBossResultDialog temp = new GUIPopupFishingBossResultDialog();

	/// <summary>
	/// Holds the assistant that was in effect before EventSuccess set it to NONE.
	/// </summary>
	public static enASSISTANT bakAssistant;

	public static void Success()
	{
		GUIStageSystemBtn.shared.Hide();
		GUIGlobalDialog.Create_YesNo(temp.EventSuccess, temp.EventSuccess_Exit).Show(409070060u);
	}

	private bool EventSuccess_Exit()
	{
		BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.WORLD_MAP);
		return true;
	}

	private bool EventSuccess()
	{
		// On any other stage, answering yes does nothing.
		if (StageManager.shared.tableStage.UIID == 301010090)
		{
			StageManager.stageID = 301010091u;
			bakAssistant = StageManager.s_assistant;
			StageManager.s_assistant = enASSISTANT.NONE;
			UserStagePlayingData.shared.GetPlayingData().continuesFishingSuccessCount = 0;
			UserStagePlayingData.shared.GetPlayingData().continuesFishingSuccessCountByToby = 0;
			UserStagePlayingData.shared.GetPlayingData().good = 0f;
			UserStagePlayingData.shared.GetPlayingData().bad = 0f;
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.STAGE, is_with_fade_out: true);
		}
		return true;
	}

	public static void Failed()
	{
		GUIStageSystemBtn.shared.Hide();
		GUIGlobalDialog.Create_Confirm(temp.EventFailed).Show(409060010u);
	}

	private bool EventFailed()
	{
		// Playing data is reinitialised as a failed play, then saved locally, before returning
		// to the world map.
		UserStagePlayingData.shared.Init(StageManager.shared.tableStage.UIID, false, false, true);
		UserInventoryInfo.shared.RemoveEquipItemZeroCountAll();
		UserStagePlayingData.shared.SaveToLocal();
		BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.WORLD_MAP);
		return true;
	}

	public static void Missing()
	{
		GUIStageSystemBtn.shared.Hide();
		// Only the message id differs between the two cases.
		if (StageManager.shared.tableStage.UIID == 301010090)
		{
			GUIGlobalDialog.Create_Confirm(temp.EventMissing).Show(409060020u);
		}
		else
		{
			GUIGlobalDialog.Create_Confirm(temp.EventMissing).Show(409060030u);
		}
	}

	private bool EventMissing()
	{
		BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.WORLD_MAP);
		return true;
	}
}
