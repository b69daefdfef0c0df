/*
 * Runs the gacha machine screen as a single shared instance. Create reuses any live instance,
 * otherwise builds the panel, starts an NPC voice clip and opens the tutorial if the user has not
 * finished it. Touching the coin or pearl button passes local checks, then sends PlayGacha through
 * Request. A successful PLAY_GACHA reply stores the won item and plays machine animation 1, whose
 * end returns the machine to animation 0 and shows a coloured ball with the item's name until the
 * ball animation ends. While the machine is animating, a reply is pending, or the ball is visible,
 * touches and back presses are swallowed. OnDestroy undoes the stage and sound setup and calls the
 * exit callback unless control was handed to the enchant screen.
 */
using UnityEngine;
using ElmeMex.Game.BigFish2;

public class GUIGachaMachine : BFPacketHandler
{
	public static GUIGachaMachine shared;
	
	/// <summary>
	/// Checked against the user's coins before a coin play, and recorded through SetUseCoinResult
	/// once the server confirms the play.
	/// </summary>
	int needBuyGACHACoin = 300;
	
	PlayObjectPanel panel;
	
	AnimationPlay aniMachine;
	AnimationPlay aniUseCoin;
	AnimationPlay aniUsePearl;
	AnimationPlay aniSwitchToEnchant;
	SpritePlay sprClose;
	SETextMesh_Play textExplain;
	SETextMesh_Play textTitle;
	SETextMesh_Play textCoin;
	SETextMesh_Play textPearl;
	
	AnimationPlay aniShowBall;
	/// <summary>
	/// Item id taken from the server reply; it selects the ball colour animation and the name text.
	/// </summary>
	uint uiBallItem;
	
	/// <summary>
	/// When true, OnDestroy skips restoring the stage, stopping the voice clip and calling
	/// actionExit, because actionExit has been handed to GUIStrengthenMainFrame.Show.
	/// </summary>
	bool bSwitch = false;
	
	/// <summary>
	/// Set by whichever button was touched; it is sent to the server and decides whether coin use
	/// is recorded locally.
	/// </summary>
	bool bUseCoin = true;
	
	delegateClickButton actionExit;
	
	public static GUIGachaMachine Create(delegateClickButton actionExit_)
	{
		// An existing instance is returned as is, keeping its original exit callback.
		if(shared != null) { return shared; }

		GameObject go = new GameObject("GUIGotchaMachine");
		GUIGachaMachine script = go.AddComponent<GUIGachaMachine>();
		script.Setup();
		script.actionExit = actionExit_;
		
		SESoundManager.shared.PlayClip(enSoundType.NPC, 55);
		
		if(UserProfileInfo.shared.bIsTutorialComplete_GACHA == false)
		{
			GACHATutorial.Show(null);
		}
		
		return script;
	}
	
	private void Setup()
	{
		// Undone in OnDestroy only when bSwitch is false.
		BF2Stage.shared.GetCurrentMap().stageTransform.SetStaticImageMode(0f, this);
		
		panel = PlayObjectPanel.CreatePanel(PlayObjectRoot.shared, "GUIGaMachine");
		panel.SetWorldPosition(BF2Screen.center);
		
		SpritePlay.CreateEntireImage(panel);
		
		aniMachine = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_SHOP + "GACHA/SHOP_GACHA_MACHINE.ANI", 0);		
		
		sprClose = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_SHOP + "GACHA/SHOP_GACHA_MACHINE.ISP", 17);
		sprClose.SetPosition(364, -234);
		
		textExplain = SETextMesh_Play.CreateTextMeshPlay(panel, 405020100u);
		textExplain.textMesh.SetTable_Random(405020100u);
		textExplain.SetCenterAlignment();
		textExplain.SetPosition(175, -89);
		
		textTitle = SETextMesh_Play.CreateTextMeshPlay(panel, 405040115u);
		textTitle.SetCenterAlignment();
		textTitle.SetPosition(9, -243);
				
		aniSwitchToEnchant = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_SHOP + "GACHA_ROBOT/SHOP_GACHA.ANI", 2);
		aniSwitchToEnchant.bEndAnimation = true;
		aniSwitchToEnchant.SetScale(-1f, 1f);
		aniSwitchToEnchant.SetPosition(-370, -220);
		aniSwitchToEnchant.CreateText(405040230u);
		aniSwitchToEnchant.GetTextMesh_Play().SetPosition(0, 55);		
		aniSwitchToEnchant.GetTextMesh_Play().linkTrackIndex = -1;
		aniSwitchToEnchant.GetTextMesh_Play().SetScale(-1f, 1f);
		
		// The buttons start with bEndAnimation set so they rest; TouchBegin clears it for one loop
		// that returns to the first frame as press feedback.
		aniUseCoin = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_SHOP + "GACHA/SHOP_GACHA_MACHINE.ANI", 3);
		aniUseCoin.bEndAnimation = true;
		aniUseCoin.CreateText(405040116u);
		aniUseCoin.GetTextMesh_Play().SetPosition(0, 7);
		
		aniUsePearl = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_SHOP + "GACHA/SHOP_GACHA_MACHINE.ANI", 5);
		aniUsePearl.bEndAnimation = true;
		aniUsePearl.CreateText(405040117u);
		aniUsePearl.GetTextMesh_Play().SetPosition(0, 9);
		
		textCoin = SETextMesh_Play.CreateTextMeshPlay(panel, 405050030u);
		textCoin.SetPosition(56, 231);
		textCoin.SetLeftCenterAlignment();
		
		textPearl = SETextMesh_Play.CreateTextMeshPlay(panel, 405050030u);
		textPearl.SetPosition(225, 231);
		textPearl.SetLeftCenterAlignment();
		
		// Called after both balance texts exist, so they show the current coin and pearl counts
		// from the start.
		UpdateCoin();
		
		aniShowBall = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_SHOP + "GACHA/SHOP_GACHA_MACHINE.ANI", 6);
		// Hidden until a play result arrives; while it is active, input is ignored.
		aniShowBall.gameObject.SetActive(false);
		
		InputControl.shared.ADD_DelegateMethod(
			new DelegateMethod_TouchBegin(TouchBegin), 
			null, 
			null,                
			(int)enINPUT_LAYER.GACHA);
		
		InputControl.shared.ADD_DelegateMethod_BackPressed(
			new DelegateMethod_BackPressed(BackPressed),
			(int)enINPUT_LAYER.GACHA);

		panel.UpdateAnimationRecursively();
	}
	
	void SetStaticImageModeComplete()
	{
	}
	
	public void UpdateCoin()
	{
		// "n0" adds group separators for the current culture, e.g. 12345 becomes "12,345" under
		// en-US.
		textCoin.textMesh.SetText(UserProfileInfo.shared.coin.ToString("n0"));
		// Item 508030010u is the same id the pearl button checks before a pearl play.
		textPearl.textMesh.SetText(UserInventoryInfo.shared.HasItemCount(508030010u).ToString("n0"));
	}
	
	
	private void PlayEndDelegate_ShowBall(PlayObjectBase obj)
	{
		aniShowBall.playEndDelegate = null;
		aniShowBall.gameObject.SetActive(false);
	}
	
	private void PlayEndDelegate_PlayMachine(PlayObjectBase obj)
	{
		// Returning to animation 0 re-enables input, since TouchBegin and BackPressed require
		// CurrAniIdx 0.
		aniMachine.SetAnimation(0);
		aniMachine.SetMaxLoopCnt(0);
		aniMachine.bEndAnimation = false;
		aniMachine.playEndDelegate = null;
		
		// Item 508030030u maps to animation 7, 508030040u to 6 and 508030020u to 8; any other id
		// falls back to 7.
		if(uiBallItem == 508030030u)
		{
			aniShowBall.SetAnimation(7); 	// gold
		}
		else 
		if(uiBallItem == 508030040u)
		{
			aniShowBall.SetAnimation(6);	// blue
		}
		else
		if(uiBallItem == 508030020u)
		{
			aniShowBall.SetAnimation(8);	// red
		}
		else
		{
			aniShowBall.SetAnimation(7);	// gold
		}

		aniShowBall.gameObject.SetActive(true);
		aniShowBall.SetMaxLoopCnt(1);
		aniShowBall.bEndAnimation = false;
		aniShowBall.playEndDelegate = PlayEndDelegate_ShowBall;
		
		BF2TableElementEquip element = BF2Table.shared.GetElement_EQUIP(uiBallItem);
		
		// The name text is created on the first win and reused and re-formatted on later wins; it
		// is only touched when the equip table has the item.
		if(element != null)
		{
			if(aniShowBall.GetTextMesh_Play() == null)
				aniShowBall.CreateText(405020110u).textMesh.SetAppendFormatInTable(0, element.ItemInfo.EleStrName.GetString());
			else
				aniShowBall.GetTextMesh_Play().textMesh.SetAppendFormatInTable(0, element.ItemInfo.EleStrName.GetString());
			
			aniShowBall.GetTextMesh_Play().linkTrackIndex = -1;
			aniShowBall.GetTextMesh_Play().SetCenterAlignment();
			aniShowBall.GetTextMesh_Play().SetPosition(0f, 150f);
		}
	}
	
	/// <summary>
	/// Plays machine animation 1 once. Its custom events may vibrate the stage, and its end shows
	/// the ball. Only coin plays are recorded locally, and this runs only after a successful server
	/// reply.
	/// </summary>
	private void PlayMachine()
	{
		aniMachine.SetAnimation(1);
		aniMachine.SetMaxLoopCnt(1);
		aniMachine.bEndAnimation = false;
		aniMachine.playEndDelegate = PlayEndDelegate_PlayMachine;
		aniMachine.eventOccurDelegate = EventOccurDelegate_PlayMachine;
		
		StageVibrate.shared.Vibrate(enSTAGE_VIBRATE_MODE.NONE);
		
		if(bUseCoin)
		{
			UserUseCoinDataInfo.shared.SetUseCoinResult(needBuyGACHACoin);
			UserUseCoinDataInfo.shared.SaveToLocal();
		}
	}
	
	private void EventOccurDelegate_PlayMachine(PlayObjectBase obj, AnimationEventBase eventBase)
	{
		if(eventBase.GetEventType() == enANI_EVENT_TYPE.CUSTUM)
		{
			AnimationEventCustum eventData = eventBase as AnimationEventCustum;
			// Only custom events whose custumData1 is 500 trigger another vibration.
			if(eventData.custumData1 == 500)
			{
				StageVibrate.shared.Vibrate(enSTAGE_VIBRATE_MODE.NONE);
			}
		}
	}
	
	/// <summary>
	/// Without a connection, a retry dialog is opened that calls this same method again, and false
	/// is returned. With a connection, a PLAY_GACHA wait is pushed before the request is sent, so
	/// the reply can clear it.
	/// </summary>
	bool requestSend_PlayGacha(bool bConnect)
	{
		if(bConnect == true)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.PLAY_GACHA);
			
			BFProxyServer.shared.Server.PlayGacha(bUseCoin);
			return true;
		}
		else 
		{
			OpenRetryDialog(requestSend_PlayGacha, null);	
		}
		return false;
	}
	
	
	/// <summary>
	/// Every branch returns true. The guards block input while the machine animates, a reply is
	/// pending, the ball shows or a global wait is open.
	/// </summary>
	bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if(aniMachine.CurrAniIdx != 0) return true;
		
		if(bWaitingResponse == true) return true;	//응답 처리 중이면 취소
		
		if(aniShowBall.gameObject.activeSelf == true) return true;
		
		if(GUIGlobalWaitingServerResponse.Shared().IsWaiting() == true) return true;
		
		if(aniUseCoin.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BF2Sound.PlayButtonPush();
			
			aniUseCoin.bEndAnimation = false;
			aniUseCoin.SetMaxLoopCnt(1);
			aniUseCoin.bLoopEndToFirstFrame = true;
			
			// The press animation is already set before this check. For example, 299 coins against
			// a cost of 300 shows the dialog and sends nothing.
			if(UserProfileInfo.shared.coin < needBuyGACHACoin)
			{
				GUIGlobalDialog.Create_Confirm(null).Show(405060230u);
				return true;
			}

			bUseCoin = true;
			
			Request(requestSend_PlayGacha);
			
			return true;
		}
		if(aniUsePearl.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BF2Sound.PlayButtonPush();
			aniUsePearl.bEndAnimation = false;
			aniUsePearl.SetMaxLoopCnt(1);
			aniUsePearl.bLoopEndToFirstFrame = true;
			
			int count = UserInventoryInfo.shared.HasItemCount(508030010u);
			
			// Any positive pearl count is enough to send the request; the server decides the
			// outcome.
			if(count == 0)	//펄이 없다면
			{
				GUIGlobalDialog.Create_Confirm(null).Show(405060230u);
				return true;
			}
			
			bUseCoin = false;
			
			Request(requestSend_PlayGacha);
			return true;
		}
		if(aniSwitchToEnchant.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			// bSwitch must be set before DestroyImmediate, because OnDestroy runs synchronously
			// inside that call and reads it.
			bSwitch = true;
			DestroyImmediate(gameObject);
			GUIStrengthenMainFrame.Show(actionExit);
			return true;
		}
		if(sprClose.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BF2Sound.PlayButtonPush();
			// OnDestroy, including the actionExit call, runs before the tutorial is torn down.
			DestroyImmediate(gameObject);
			
			if(GACHATutorial.shared != null)
			{
				GACHATutorial.shared.DestroyTutorial();
			}
			
			return true;
		}
		return true;
	}
	
	#region SERVER EVENT
	protected override void ServerEventHandler (NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		// The base handler runs first and manages the inherited bWaitingResponse state used below.
		base.ServerEventHandler (code, retCode, param1, param2);
		
		switch(code)
		{	
		case NOTIFY_EVENT_CODE.PLAY_GACHA:
		{
			// Replies that arrive when nothing is pending are dropped; success and failure both
			// clear the waiting flag afterwards.
			if(bWaitingResponse == false) break;	//응답 처리 중이 아니면 취소
			
			if(retCode == (uint)RETURN_RESULT.SUCCESS)
			{
				// On success, param2 carries the won item id.
				uiBallItem = (uint)param2;
				PlayMachine();
			}
			else
			{
				GUIGlobalDialog.Create_Confirm(null).Show(401060290u);				
			}
			
			bWaitingResponse = false;
			
			break;
		}
		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
		{
			
			// A disconnect during a pending play offers a retry of the same request; otherwise it
			// is only noted by clearing the flag.
			if(bWaitingResponse == true)
			{
				OpenRetryDialog(requestSend_PlayGacha, null);
			}
			
			bWaitingResponse = false;
			
			break;
		}
		}
	}
	#endregion
	
	/// <summary>
	/// Closes like the close button but, unlike TouchBegin, does not check the global
	/// waiting-response dialog.
	/// </summary>
	bool BackPressed()
	{
		if(aniMachine.CurrAniIdx != 0) return true;
		
		if(bWaitingResponse == true) return true;	//응답 처리 중이면 취소
		
		if(aniShowBall.gameObject.activeSelf == true) return true;
		
		BF2Sound.PlayButtonPush();
		
		DestroyImmediate(gameObject);
		
		if(GACHATutorial.shared != null)
		{
			GACHATutorial.shared.DestroyTutorial();
		}
	
		return true;
	}

	protected override void Awake()
	{
		base.Awake();
		// Set while Create's AddComponent runs, before Setup.
		shared = this;
	}
	protected override void OnDestroy ()
	{
		// All teardown, including input unregistration, is skipped during application quit.
		if(BF2Global.bOnApplicationQuit) { return; }

		base.OnDestroy ();
		shared = null;
		panel.Destroy();
		panel = null;
		
		if(BF2SceneLevel.shared != null)
		{
			// Unused assets are unloaded only after the panel has been destroyed.
			BF2SceneLevel.shared.UnLoadUnUsedAssets();
		}
		
		if(!bSwitch)
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.UnSetStaticImageMode(0f, this);
			
			SESoundInfo sound = SESoundTable.shared.GetSoundInfo(enSoundType.NPC, 55);
			if(SESoundManager.shared.isPlaying(sound))
			{
				SESoundManager.shared.StopClip(enSoundType.NPC, 55);
			}
		
			if(actionExit != null)
			{
				actionExit();
			}
		}
		
		
		// Both input layers are removed whether or not the screen switched to enchant.
		InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.GACHA);
		InputControl.shared.DEL_DelegateMethod_BackPressed((int)enINPUT_LAYER.GACHA);
	}
}
