/*
 * Shows the full-screen overlay while the server looks for a quick-match room. Create adds a new
 * overlay unless a visible one exists. Awake builds a dark backdrop, a loading animation, a title,
 * a rotating tip and a cancel button, then fades the panel in and registers the touch handler.
 * Cancel sends ExitRoom, and a successful EXIT_ROOM runs Hide, which fades the panel out and
 * destroys it. Once NOTIFY_ROOM_FROZEN arrives, the cancel button fades and stops responding.
 */
using System.Collections.Generic;
using UnityEngine;
using ElmeMex.SEUnity3D.PublicInterface;
using ElmeMex.SEUnity3D.PublicInterface.Event2;
using ElmeMex.Game.BigFish2.PublicInterface;
using ElmeMex.Game.BigFish2.PublicInterface.Message2;

public class GUIWorldMapQuickMatchFinding : BFPacketHandler
{
	/// <summary>
	/// Stays set while an overlay fades out, so the quick-match screen keeps ignoring input until
	/// OnDestroy clears it.
	/// </summary>
	public static GUIWorldMapQuickMatchFinding shared = null;

	public static void Create()
	{
		// An overlay that is already hiding does not block a new one, and the new Awake takes over
		// shared.
		if(shared != null && shared.bHide == false)
			return;

		GameObject obj	= new GameObject("GUIWorldMapQuickMatchFinding");
		obj.AddComponent<GUIWorldMapQuickMatchFinding>();
	}

	PlayObjectPanel	panel	= null;
	float			fTipShowTime	= 0f;
	SETextMesh_Play					textTip;
	SETextMesh_Play					textTitle;
	SpritePlay					sprCancel;
	bool						bHide			= false;

	protected override void Awake()
	{
		base.Awake();
		shared			= this;

		panel			= PlayObjectPanel.CreatePanel(GUIWorldMapCustum.shared);
		panel.name		= "GUIWorldMapQuickMatchFinding";

		SpritePlay	spr						= SpritePlay.CreateEntireImage(panel);
		spr.SetColor(new Color(0f, 0f, 0f, 0.8f));

		AnimationPlay ani			= AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN + "EFFECT/LOADING.ANI", 0);
		ani.SetPosition(480f, 280f);

		// 게임 찾는 중
		textTitle				= SETextMesh_Play.CreateTextMeshPlay(panel, 403040230);
		textTitle.SetPosition(480f, 115f);
		textTitle.SetCenterAlignment();

		textTip					= SETextMesh_Play.CreateTextMeshPlay(panel, 403020270);
		textTip.SetCenterAlignment();
		textTip.SetPosition(480, 455f);

		sprCancel				= GUIHelperClass.CreateButton(panel, enGUI_GLOBAL_DIALOG_BTN.NO, 403010260);
		sprCancel.SetPosition(810f, 580f);

		panel.UpdateAnimationRecursively();

		PlayObjectTransitionColor.CreateTransitionFadeIn(panel, 0.5f);

		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, (int)enINPUT_LAYER.WORLDMAP_QUICK_MATCH_FINDING);

	}

	bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		// Touches are swallowed while the panel's fade is running, and the handler returns true
		// whatever was touched.
		if(PlayObjectTransitionManager.shared.IsContain(panel))
			return true;

		// Cancel responds only at full opacity; the frozen-room branch sets its alpha to 0.99 and
		// fades it, which disables it for good.
		if(sprCancel.GetColor().a == 1f
		   && sprCancel.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate())
		)
		{
			Request( requestSend_QuickMatchCancel );
			return true;
		}

		return true;
	}

	public void TipFadeOut_End(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		textTip.textMesh.SetText(textTip.textMesh.GetTable().GetRandomString());

		PlayObjectTransitionColor.CreateTransitionFadeIn(textTip, 0.25f, null);
	}

	void FixedUpdate()
	{
		// The tip timer counts only while no tip fade is running. After 7 s of display the tip
		// fades out over 0.25 s, and TipFadeOut_End swaps in a random string from the same table
		// and fades it back in.
		if(PlayObjectTransitionManager.shared.IsContain(textTip) == false)
		{
			fTipShowTime	+= Time.deltaTime;
			if(fTipShowTime >= 7f)
			{
				fTipShowTime	= 0f;
				PlayObjectTransitionColor.CreateTransitionFadeOut(textTip, 0.25f, TipFadeOut_End);
			}
		}
	}

	public void PanelFadeOut_End(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		DestroyImmediate(this.gameObject);
	}

	protected override void ServerEventHandler(ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);
		//
		if(code == ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.NOTIFY_ROOM_FROZEN)
		{
			textTitle.textMesh.SetTable(403040240);	// 문 열리는 중
			SESoundManager.shared.PlayClip(enSoundType.ETC, (byte)enETC_SOUND.QUICK_MATCH);

			PlayObjectTransitionColor.CreateTransitionFadeOut(sprCancel, 0.5f);
			sprCancel.SetColor(new Color(1f, 1f, 1f, 0.99f));
		}
		else if(code == ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.EXIT_ROOM)
		{
			if(retCode == ElmeMex.Game.BigFish2.RET_CODE.SUCCESS)
			{
				Hide();
			}
		}
	}

	bool requestSend_QuickMatchCancel(bool bConnect)
	{
		if(bConnect)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.EXIT_ROOM);
			BFProxyServer.shared.Server.ExitRoom();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Guarded by bHide so that it runs once. It drops the touch handler at once, stops any fade
	/// still running on the panel, then fades the panel out over 0.5 s before Hide_FadeOut_End
	/// destroys the panel and the object.
	/// </summary>
	public void Hide()
	{
		if(bHide == true)
			return;
		InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.WORLDMAP_QUICK_MATCH_FINDING);
		bHide	= true;
		PlayObjectTransitionManager.shared.Remove(panel);
		PlayObjectTransitionColor.CreateTransitionFadeOut(panel, 0.5f, Hide_FadeOut_End);
	}

	public void Hide_FadeOut_End(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		panel.Destroy();

		DestroyImmediate(this.gameObject);
	}

	protected override void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit == true)
			return;

		base.OnDestroy();
		// A hiding overlay that a new one replaced leaves the new one's shared and touch handler.
		if(shared != this)
			return;
		shared	= null;

		InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.WORLDMAP_QUICK_MATCH_FINDING);
	}
}
