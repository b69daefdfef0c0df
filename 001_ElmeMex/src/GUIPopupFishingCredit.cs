/*
 * Credits popup. Awake builds a centred panel holding the credit text, registers a touch handler,
 * scales and fades the panel in, fades the text in separately, and starts the stage background
 * music with a fade-in. Every frame, Update scrolls the text upward, clamped between two limits.
 * Any touch opens a yes/no dialog, and answering yes loads the world map. OnDestroy unregisters
 * the touch handler and destroys the panel, except during application quit.
 */
using UnityEngine;

public class GUIPopupFishingCredit : MonoBehaviour
{
	private PlayObjectPanel panel;

	private SETextMesh_Play textCredit;

	public static GUIPopupFishingCredit shared = null;

	private void Awake()
	{
		shared = this;
		panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared);
		panel.SetPosition(BF2Screen.center);
		panel.name = "GUIPopupFishingCredit";
		textCredit = SETextMesh_Play.CreateTextMeshPlay(panel, 408040150u);
		// Setting linkTrackIndex to -1 comes before the position is set by hand below.
		textCredit.linkTrackIndex = -1;
		textCredit.textMesh.SetAnchor(TextAnchor.UpperCenter);
		textCredit.textMesh.SetAlignment(TextAlignment.Center);
		textCredit.SetPosition(0f, 300f);
		textCredit.SetColor(new Color(1f, 1f, 1f, 1f));
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 201);
		panel.SetScale(0f, 0f);
		panel.UpdateAnimationRecursively();
		PlayObjectTransitionScale.CreateTransition(panel, new Vector2(1f, 1f), 1f);
		PlayObjectTransitionColor.CreateTransitionFadeIn(panel, 1f, PlayObjectTransitionEndDelegate_Show);
		// The text's fade-in is given 15 where the panel's is given 1.
		PlayObjectTransitionColor.CreateTransitionFadeIn(textCredit, 15f);
		BGMScript.shared.audio.clip = (AudioClip)(object)SEWebStreaming.shared.GetResource("DATA/BGM/STAGE01/STAGE01");
		BGMScript.shared.audio.Play();
		BGMScript.shared.SetFadeIn(0.5f);
	}

	private void PlayObjectTransitionEndDelegate_Show(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
	}

	private void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		Object.Destroy(this);
	}

	private bool Exit()
	{
		BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.WORLD_MAP);
		return true;
	}

	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		GUIGlobalDialog.Create_YesNo(Exit).Show(409070080u);
		return true;
	}

	/// <summary>
	/// fPos is added to y, so the negative step from Update moves the text up. The result is
	/// clamped between 300 and 640 minus the text height. Example: with a 2000-unit-tall text the
	/// lower limit is -1360, and at 45 units per second the scroll from 300 takes about 36.9
	/// seconds before it stops.
	/// </summary>
	private bool Scrolling(float fPos)
	{
		Vector2 position = textCredit.GetPosition();
		float fNewY = position.y + fPos;
		if ((double) fNewY > 300.0)
		{
			fNewY = 300f;
		}
		else if ((double) fNewY < 0.0 - textCredit.textMesh.GetSize().y + 640.0)
		{
			fNewY = 0f - textCredit.textMesh.GetSize().y + 640f;
		}
		textCredit.SetPosition(position.x, fNewY);
		textCredit.UpdateAnimationRecursively();
		return true;
	}

	private void Update()
	{
		Scrolling(-45f * Time.deltaTime);
	}

	private void OnDestroy()
	{
		// During application quit, cleanup is skipped; shared and the input registration are left
		// as they are.
		if (!BF2Global.bOnApplicationQuit)
		{
			shared = null;
			InputControl.shared.DEL_DelegateMethod(201);
			panel.Destroy();
		}
	}
}
