/*
 * Builds and runs a scrollable messenger screen over the stage map. Show either reactivates an
 * existing frame or creates the panel tree, background, dialog window, buttons and masks, fills
 * the list from UserMessengerCommunity and scales the root panel in. Touch handlers registered
 * with InputControl drive drag scrolling, taps on check marks and message balloons, and the delete
 * and exit buttons, while Update applies inertia, pulls the list back past either end and snaps it
 * to fYGap steps. selectedMessageContentIndex and fScrollMinY are shared state that every insert,
 * delete and relayout must keep in step with listMessengerContainers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIMessengerMainFrame : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, except when the application is quitting.
	/// </summary>
	public static GUIMessengerMainFrame shared;

	/// <summary>
	/// -1 means no message is open; otherwise it indexes listMessengerContainers and must be
	/// shifted whenever a container is inserted or removed before it.
	/// </summary>
	int					selectedMessageContentIndex = -1;				//선택된 리스트의 인덱스
	
	List<GUIMessengerMainFrameScrollContainer>	listMessengerContainers = new List<GUIMessengerMainFrameScrollContainer>();
	float			fScrollListContainerViewCount		 = 6;		//보여주는 스크롤 컨테이너 갯수
	
	float			fListX								 = 32;		//리스트의 뷰 x
	/// <summary>
	/// fViewMinY and fViewMaxY bound the band where the list shows: drags start only inside it, the
	/// masks cover what lies outside it, and their difference (550 - 126 = 424) is the view height
	/// used for the scroll bound.
	/// </summary>
	float			fViewMinY							 = 126;		//리스트의 뷰 Ymin
	float			fViewMaxY							 = 550;		//리스트의 뷰 Ymax
	/// <summary>
	/// Used both as the snap step in Update and as the extra margin above the band before a
	/// container is culled.
	/// </summary>
	float			fYGap								 = 68;		//리스트간의 간격
	SpritePlay		sprScrollMaskTop;
	SpritePlay		sprScrollMaskBottom;
	/// <summary>
	/// Parent of every container panel; its y is the scroll offset, which rests between 0 and
	/// fScrollMinY.
	/// </summary>
	PlayObjectPanel	listRootObjectPanel;
	
	AnimationPlay	aniBackgroundImage;

	SpritePlay	sprMessageDialogWindow;
	SETextMesh_Play txtDialogName, txtMessageNotice;
	SpritePlay	sprDeleteMessageButton, sprExitMessenger;

	/// <summary>
	/// Set when a tap opens a message, so the next drag-end in Update clears it instead of
	/// snapping.
	/// </summary>
	bool		 bActivateMessageContent = false;
	
	MESSENGER_TYPE currentMessengerType;

	/// <summary>
	/// The Before callback runs as soon as the exit transition starts; the End callback runs after
	/// the root panel and this GameObject are destroyed.
	/// </summary>
	CloseDialog_End	deleCloseDialog_Before;
	CloseDialog_End	deleCloseDialog_End;

	/// <summary>
	/// A named track of the background animation that Update keeps hidden whenever it turns active.
	/// </summary>
	PlayObjectBase	backgroundImageToby;

	/// <summary>
	/// Most negative resting offset, written by SetMessengerTab and each relayout method.
	/// </summary>
	float	fScrollMinY;					//스크롤의 Ymin
	/// <summary>
	/// Layout mode returned by ActivateMessageContent, reused to relayout the list when the open
	/// message is closed.
	/// </summary>
	SCROLL_SORT_TYPE  checkedMessengerListSort	= SCROLL_SORT_TYPE.NONE;
	
	/// <summary>
	/// Static so that a second Show call can reactivate it; set to null once the exit transition
	/// ends.
	/// </summary>
	public static PlayObjectPanel	playObjectRootPanel = null;
	
	public static GUIMessengerMainFrame Show(MESSENGER_TYPE showTab, CloseDialog_End deleCloseBefore, CloseDialog_End deleClose)
	{
		// Both time checks run before either path, so they also run when an existing frame is only
		// reactivated.
		UserMessengerCommunity.shared.MessageTimeCheck();
		UserNoticeDataInfo.shared.MessageTimeCheck();
		
		GameObject go = GameObject.Find("GUIMessengerMainFrame");
		GUIMessengerMainFrame guiTooltip = null;
		// An existing frame is only reactivated and given the new callbacks; showTab is not
		// applied and the list is not rebuilt.
		if(go != null)
		{
			guiTooltip = go.GetComponent<GUIMessengerMainFrame>();
			
			playObjectRootPanel.Active();
			guiTooltip.deleCloseDialog_Before = deleCloseBefore;
			guiTooltip.deleCloseDialog_End = deleClose;
			return guiTooltip;
		}
		
		go = new GameObject("GUIMessengerMainFrame");
		guiTooltip = go.AddComponent<GUIMessengerMainFrame>();
		
		// The root panel is offset by the main menu's world position plus the screen center, and
		// the child panel below takes the center back out.
		playObjectRootPanel = PlayObjectPanel.CreatePanel(BF2Global.shared.GetCurrentGUICustum());
		playObjectRootPanel.SetPosition(-GUIMainMenuCustum.shared.GetWorldPosition() + BF2Screen.center);
		
		PlayObjectPanel parentPlayObjectPanel = PlayObjectPanel.CreatePanel(playObjectRootPanel);
		parentPlayObjectPanel.SetPosition(-BF2Screen.center);
		
		guiTooltip.Init_UIs( parentPlayObjectPanel );
		guiTooltip.currentMessengerType = showTab;
		
		//리스트뷰
		PlayObjectPanel playObjectScrollPanel = PlayObjectPanel.CreatePanel( parentPlayObjectPanel, "playObjectScrollPanel" );
		// With the defaults this is (32, 116), 10 above the top of the band.
		playObjectScrollPanel.SetPosition(guiTooltip.fListX, guiTooltip.fViewMinY - 10);
		playObjectScrollPanel.UpdateAnimationRecursively();
		//리스트 컨테이너
		guiTooltip.listRootObjectPanel = PlayObjectPanel.CreatePanel(playObjectScrollPanel, "listRootObjectPanel");
		guiTooltip.listRootObjectPanel.SetPosition(Vector2.zero);
		guiTooltip.listRootObjectPanel.UpdateAnimationRecursively();
		// Needs listRootObjectPanel, so it must come after the panel is created.
		guiTooltip.SetMessengerTab();
		
		//터치및 버튼 등록
		InputControl.shared.ADD_DelegateMethod(guiTooltip.touchBegin, guiTooltip.touchMove, guiTooltip.touchEnd, -59992);
		InputControl.shared.ADD_DelegateMethod_BackPressed(guiTooltip.BackPressed, -59992);
		InputControl.shared.ADD_DelegateMethod(guiTooltip.touchMessengerInputMax, null, null, -59991);
		
		guiTooltip.deleCloseDialog_Before = deleCloseBefore;
		guiTooltip.deleCloseDialog_End = deleClose;
		
		// Starts at scale 0 and grows to Vector2.one; when it finishes, TransitionEndDelegate_Open
		// hides the stage map.
		playObjectRootPanel.SetScale(0);
		playObjectRootPanel.UpdateAnimationRecursively();
		PlayObjectTransitionScale.CreateTransition(playObjectRootPanel, Vector2.one, 1, -1000, guiTooltip.TransitionEndDelegate_Open);
	
		return guiTooltip;
	}
	
	void Awake()
	{
		shared = this;
	}
	
	/// <summary>
	/// Returns false while the root is inactive so the press stays unhandled, swallows it during a
	/// root transition, and otherwise acts as the exit button.
	/// </summary>
	bool BackPressed()
	{
		if(playObjectRootPanel.IsActive()==false)
			return false;
		
		if(PlayObjectTransitionManager.shared.IsContain(playObjectRootPanel) == true)
			return true;
		
		ProcessPush_ExitButton();
		return true;
	}
	
	void TransitionEndDelegate_Open(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// ProcessPush_ExitButton turns the map back on.
		BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive(false);
	}

	
	/// <summary>
	/// The delete and back buttons are children of the dialog window, so their positions are
	/// relative to the window placed at (480, 340).
	/// </summary>
	void Init_UIs(PlayObjectBase parentBase)
	{
		//배경
		aniBackgroundImage	= AnimationPlay.CreateAnimationPlay(parentBase, BF2FilePath.BUILTIN_UI_SPLIT + "RANKING/RANKING.ANI",  0);
		aniBackgroundImage.SetPosition(BF2Screen.center);
		backgroundImageToby = aniBackgroundImage.GetAniTrackPlayObjectBaseForName("Layer 3");
		backgroundImageToby.InActive();

		sprMessageDialogWindow = SpritePlay.CreateSpritePlay( parentBase, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 28 );
		sprMessageDialogWindow.SetPosition(480, 340);
		
		txtDialogName = SETextMesh_Play.CreateTextMeshPlay(parentBase, 411040010);
		txtDialogName.SetLeftCenterAlignment();
		txtDialogName.SetPosition(84, 60);

		sprDeleteMessageButton = GUIHelperClass.CreateButton(sprMessageDialogWindow, enGUI_GLOBAL_DIALOG_BTN.NO, 411010010);
		sprDeleteMessageButton.SetPosition(-354, 262);
		sprDeleteMessageButton.SetScale(0.8f);
		
		sprExitMessenger = SpritePlay.CreateSpritePlay(sprMessageDialogWindow, BF2FilePath.BUILTIN + "UI/UI_BACK_BUTTON.ISP", 0 );
		sprExitMessenger.SetPosition(382, -282);

		// The top mask spans y 0 to fViewMinY (126) and the bottom one starts at fViewMaxY (550)
		// with height 146, both 960 wide.
		sprScrollMaskTop	= SpritePlay.CreateMask(parentBase);
		sprScrollMaskTop.SetWorldPosition(0, 0);
		sprScrollMaskTop.SetScalePixel(960, fViewMinY);

		sprScrollMaskBottom = SpritePlay.CreateMask(parentBase);
		sprScrollMaskBottom.SetWorldPosition(0, fViewMaxY);
		sprScrollMaskBottom.SetScalePixel(960, 146);
	}
	
	/// <summary>
	/// Destroys every object under the list panel, then builds one container per stored message in
	/// list order, culling each and summing heights; RefreshMessengerList then positions them and
	/// recomputes fScrollMinY.
	/// </summary>
	public void SetMessengerTab()
	{
		listRootObjectPanel.GetPlayObjectManager().DestroyAllObject(false);
		listMessengerContainers.Clear();
		GUIMessengerMainFrameScrollContainer messengerContainer	= null;

		float messengerConnerainerTotalHeight = 0;
		
		SERect rectMessageContainerSize;
		// Grows with i, so it always indexes the container just added.
		int deleteIndex = 0;
		for(int i=0; i<UserMessengerCommunity.shared.listMessageData.Count; ++i)
		{
			messengerContainer = new GUIMessengerMainFrameScrollContainer(listRootObjectPanel, UserMessengerCommunity.shared.listMessageData[i]);
			listMessengerContainers.Add(messengerContainer);
			listMessengerContainers[deleteIndex].SetZTest();
			listMessengerContainers[deleteIndex].parentObjectPanel.UpdateAnimationRecursively();
			
			UpdateSetActiveList(listMessengerContainers[deleteIndex]);
			
			listMessengerContainers[deleteIndex].GetBoundaryRectActivateOnly(out rectMessageContainerSize);
			messengerConnerainerTotalHeight+= rectMessageContainerSize.height;
			messengerConnerainerTotalHeight+= 10;//여백
			deleteIndex++;
		}
		if(listMessengerContainers.Count>0)
		{
			// Ten containers 60 high give 600 + 100 = 700, minus the trailing 10 gives 690, minus
			// 424 gives 266, plus half the first (30) gives 296, so fScrollMinY is -296.
			messengerConnerainerTotalHeight-= 10;//여백
			//스크롤 높이 구하기
			messengerConnerainerTotalHeight-= ((fViewMaxY)-fViewMinY);
			listMessengerContainers[0].GetBoundaryRectActivateOnly(out rectMessageContainerSize);
			messengerConnerainerTotalHeight += rectMessageContainerSize.height/2f;
			fScrollMinY = -messengerConnerainerTotalHeight;
		}

		RefreshMessengerList();
	}

	/// <summary>
	/// Inserts the new container at the top and shifts an open index by one so it still names the
	/// same container; the message data itself is not added here.
	/// </summary>
	public void AddMessengerContainer(UserMessengerData userData)
	{
		listMessengerContainers.Insert(0,new GUIMessengerMainFrameScrollContainer(listRootObjectPanel, userData));
		if(selectedMessageContentIndex >= 0)
			selectedMessageContentIndex++;
		RefreshMessengerList();
	}
	
	void RefreshMessengerListCheck(SCROLL_SORT_TYPE type)
	{
		// A message opened in place (FRONT) lays out the list below it, as NONE does; BEGIN shows it
		// alone at the top.
		if(type == SCROLL_SORT_TYPE.REVERSE)
		{
			RefreshMessengerList_Reverse();
		}
		else if(type == SCROLL_SORT_TYPE.NONE || type == SCROLL_SORT_TYPE.FRONT)
		{
			RefreshMessengerList();
		}
		else
		{
			RefreshMessengerList_Begin();
		}
	}
	
	/// <summary>
	/// Lays the list out top-down: the first container sits at 0 and each later one is placed from
	/// the previous container's y and height, then the scroll bound is recomputed as in
	/// SetMessengerTab.
	/// </summary>
	void RefreshMessengerList()
	{
		float messengerConnerainerTotalHeight = 0;

		SERect rectMessageContainerSize;
		for(int i=0; i<listMessengerContainers.Count; ++i)
		{
			if(i!=0)
			{
				// The container right after the open message sits below it by the height of the
				// shared balloon sprite plus half its own height.
				if(i-1 == selectedMessageContentIndex)
				{
					float markPosY = GUIMessengerMainFrameScrollContainer.sprActivateBalloon[2].GetScalePixel().y;
					float localPosY = listMessengerContainers[i-1].parentObjectPanel.GetPosition().y ;
					
					SERect markRect;
					listMessengerContainers[i].GetBoundaryRectActivateOnly(out markRect);
	
					listMessengerContainers[i].parentObjectPanel.SetPosition(0, localPosY + markPosY + (markRect.height/2) );
					listMessengerContainers[i].parentObjectPanel.UpdateAnimationRecursively();
				}
				else
				{
					float prevPosY = listMessengerContainers[i-1].parentObjectPanel.GetPosition().y ;
					
					SERect rect;
					listMessengerContainers[i-1].GetBoundaryRectActivateOnly(out rect);
	
					listMessengerContainers[i].SetContainerPosition( prevPosY, rect.height );
				}
			}
			else if(i==0)
			{
				listMessengerContainers[0].parentObjectPanel.SetPosition(Vector2.zero);
				listMessengerContainers[0].parentObjectPanel.UpdateAnimationRecursively();
			}
			
			listMessengerContainers[i].GetBoundaryRectActivateOnly(out rectMessageContainerSize);
			messengerConnerainerTotalHeight+= rectMessageContainerSize.height;
			messengerConnerainerTotalHeight+= 10;//여백
			
			UpdateSetActiveList(listMessengerContainers[i]);
		}
		if(listMessengerContainers.Count>0)
		{
			messengerConnerainerTotalHeight-= 10;//여백
			//스크롤 높이 구하기
			messengerConnerainerTotalHeight-= ((fViewMaxY)-fViewMinY);
			listMessengerContainers[0].GetBoundaryRectActivateOnly(out rectMessageContainerSize);
			messengerConnerainerTotalHeight += rectMessageContainerSize.height/2f;
			fScrollMinY = -messengerConnerainerTotalHeight;
		}
	}

	/// <summary>
	/// Lays the list out bottom-up: the last container keeps its position and each earlier one is
	/// placed from the one after it, then the bound is computed from the first container as in
	/// RefreshMessengerList.
	/// </summary>
	void RefreshMessengerList_Reverse()
	{
		float messengerConnerainerTotalHeight = 0;

		SERect rectMessageContainerSize;
		for(int i=listMessengerContainers.Count-1; i>=0; --i)
		{
			if(i!=listMessengerContainers.Count-1)
			{
				if(i+1 == selectedMessageContentIndex)
				{
					float markPosY = GUIMessengerMainFrameScrollContainer.sprActivateBalloon[2].GetScalePixel().y;
					float localPosY = listMessengerContainers[i+1].parentObjectPanel.GetPosition().y ;
					
					SERect markRect;
					listMessengerContainers[i].GetBoundaryRectActivateOnly(out markRect);
	
					// Mirrors the top-down case by subtracting the balloon height and half this
					// container's height from the open container's y.
					listMessengerContainers[i].parentObjectPanel.SetPosition(0, localPosY + (markPosY + (markRect.height/2))*-1 );
					listMessengerContainers[i].parentObjectPanel.UpdateAnimationRecursively();
				}
				else
				{
					float prevPosY = listMessengerContainers[i+1].parentObjectPanel.GetPosition().y ;
					
					SERect rect;
					listMessengerContainers[i+1].GetBoundaryRectActivateOnly(out rect);
	
					listMessengerContainers[i].SetContainerPosition( prevPosY, rect.height ,true);
				}
			}

			listMessengerContainers[i].GetBoundaryRectActivateOnly(out rectMessageContainerSize);
			messengerConnerainerTotalHeight+= rectMessageContainerSize.height;
			messengerConnerainerTotalHeight+= 10;//여백
			
			UpdateSetActiveList(listMessengerContainers[i]);
		}
		if(listMessengerContainers.Count>0)
		{
			messengerConnerainerTotalHeight-= 10;//여백
			//스크롤 높이 구하기
			messengerConnerainerTotalHeight-= ((fViewMaxY)-fViewMinY);
			listMessengerContainers[0].GetBoundaryRectActivateOnly(out rectMessageContainerSize);
			messengerConnerainerTotalHeight += rectMessageContainerSize.height/2f;
			fScrollMinY = -messengerConnerainerTotalHeight;
		}
	}
		
	/// <summary>
	/// With nothing open, only reshows the list; otherwise moves the shared open-message panel from
	/// the list to the list's parent so it stops scrolling with the list, then hides the list.
	/// </summary>
	void RefreshMessengerList_Begin()
	{
		if(selectedMessageContentIndex<0)
		{
			listRootObjectPanel.Active();
			return;
		}
		
		GUIMessengerMainFrameScrollContainer.playobjectActivatePanel.Detach();
		
		listRootObjectPanel.parentPlayObject.playObjectManager.InsertToLast(GUIMessengerMainFrameScrollContainer.playobjectActivatePanel);
		GUIMessengerMainFrameScrollContainer.playobjectActivatePanel.UpdateAnimationRecursively();
		
		listRootObjectPanel.InActive();
		
		GUIMessengerMainFrameScrollContainer.SetActivateContainer_Begin();
	}
	
	/// <summary>
	/// Deletes the first container whose local_sn matches; with no match nothing happens.
	/// </summary>
	public void DeleteMessageContainer(UInt64 local_sn)
	{
		for(int i=0; i<listMessengerContainers.Count; ++i)
		{
			if(listMessengerContainers[i].messageTypeBase.local_sn == local_sn)
			{
				DeleteMessageContainer(i);
				break;
			}
		}
	}
	
	/// <summary>
	/// The index must be valid; an open message is closed and the list laid out before removal, and
	/// the selection is reset to -1 even when another container is deleted.
	/// </summary>
	public void DeleteMessageContainer(int index)
	{
		UserMessengerCommunity.shared.RemoveWithLocalSN(listMessengerContainers[index].messageTypeBase.local_sn);

		if(selectedMessageContentIndex >= 0)
		{	
			listMessengerContainers[selectedMessageContentIndex].CloseActivateMessageContent();
			selectedMessageContentIndex = -1;
			RefreshMessengerListCheck(checkedMessengerListSort);
			listRootObjectPanel.UpdateAnimationRecursively();
		}
		listMessengerContainers[index].parentObjectPanel.Destroy();
		listMessengerContainers.RemoveAt(index);
		RefreshMessengerList();
		UserMessengerCommunity.shared.SaveToLocal();
	}

	bool MessengerCheckButtons( BF2Touch touch)
	{
		// The delete button is tested first, both with the touch's left-top screen position.
		if(sprDeleteMessageButton.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			return ProcessPush_DeleteMessageButton();
		}
		else if(sprExitMessenger.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			return ProcessPush_ExitButton();
		}
		
		return false;
	}
	
	/// <summary>
	/// Asks for confirmation only when at least one check mark is on; with none the tap is still
	/// reported handled.
	/// </summary>
	bool ProcessPush_DeleteMessageButton()
	{
		BF2Sound.PlayButtonPush();

		bool bCheck = false;
		
		for (int i = listMessengerContainers.Count-1; i >= 0; i--) 
		{
			if(listMessengerContainers[i].sprCheckBtn_Mark.IsActive() == true)
			{
				bCheck = true;
				break;
			}
		}

		if(bCheck == false)
		{
			return true;
		}

		GUIGlobalDialog.Create_YesNo(ProcessPush_DeleteMessageButtonOK, null).Show(411070010);
		return true;
	}
	
	bool ProcessPush_DeleteMessageButtonOK()
	{
		// Walks backward so RemoveAt(i) never shifts an index still to be visited.
		for (int i = listMessengerContainers.Count-1; i >= 0; i--) 
		{
			if(listMessengerContainers[i].sprCheckBtn_Mark.IsActive() == true)
			{
				if(i == selectedMessageContentIndex)
				{	
					listMessengerContainers[i].CloseActivateMessageContent();
					selectedMessageContentIndex = -1;
					RefreshMessengerListCheck(checkedMessengerListSort);
					listRootObjectPanel.UpdateAnimationRecursively();
				}
				UserMessengerCommunity.shared.RemoveWithLocalSN(listMessengerContainers[i].messageTypeBase.local_sn);
				UserNoticeDataInfo.shared.RemoveWithSN(listMessengerContainers[i].messageTypeBase.sn);
				listMessengerContainers[i].parentObjectPanel.Destroy();
				listMessengerContainers.RemoveAt(i);
				// Keeps the open index on the same container: with 5 open and 2 removed, it
				// becomes 4.
				if(i < selectedMessageContentIndex)
					selectedMessageContentIndex--;
			}
		}

		RefreshMessengerList();
		return true;
	}
	
	/// <summary>
	/// Shows the map again, shrinks the root from scale 1 to zero, and calls the Before callback at
	/// once, while the End callback waits for the transition.
	/// </summary>
	bool ProcessPush_ExitButton()
	{
		BF2Sound.PlayButtonPush();
		
		BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive(true);
		
		playObjectRootPanel.SetScale(1);
		playObjectRootPanel.UpdateAnimationRecursively();
		PlayObjectTransitionScale.CreateTransition(playObjectRootPanel, Vector2.zero, 0.5f, -1000, TransitionEndDelegate_ExitButton);
		
		if(deleCloseDialog_Before != null)
			deleCloseDialog_Before();

		return true;
	}
	
	void TransitionEndDelegate_ExitButton(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{		
		playObjectRootPanel.Destroy();
		playObjectRootPanel = null;
		
		// Unity runs OnDestroy for this component, which unregisters the input handlers.
		Destroy(gameObject);	
		
		if(deleCloseDialog_End != null)
			deleCloseDialog_End();
	}
	
	/// <summary>
	/// Claims every touch it is offered.
	/// </summary>
	public bool touchMessengerInputMax(Vector2 vLTPos, BF2Touch touch)
	{
		return true;
	}

	/// <summary>
	/// Widens the icon rect by a third of its size on each side, so a 30-wide icon gains 10 per
	/// side and hits across 50.
	/// </summary>
	bool CheckPushMessageIcon (Vector2 vLTPos)
	{
		if(GUIMessengerMainFrameScrollContainer.aniActivateMessageTypeIcon != null)
		{
			SERect titleName;
			GUIMessengerMainFrameScrollContainer.aniActivateMessageTypeIcon.GetBoundaryRect(out titleName);
			titleName.SetRect(titleName.left - titleName.width/3, 
							  titleName.top - titleName.height/3, 
							  titleName.right + titleName.width/3, 
							  titleName.bottom + titleName.height/3);
			
			if(titleName.PtInRect(vLTPos))
			{
				return true;
			}
		}
		return false;
	}

	bool CheckMessageMarkButtonClick (int listMessengerIndex,Vector2 vLTPos)
	{
		SERect rectbtn;
		listMessengerContainers[listMessengerIndex].sprCheckBtn.GetBoundaryRect(out rectbtn);
		// Grows the check button rect by 5 on each side; a touch on the sender's name also counts
		// as a hit.
		rectbtn.SetRect(rectbtn.left - 5, 
						rectbtn.top  - 5, 
						rectbtn.right + 5, 
						rectbtn.bottom + 5);
			
		if(rectbtn.PtInRect(vLTPos))
		{
			return true;
		}
		else if(listMessengerContainers[listMessengerIndex].messageTypeBase.messageUserName.checkBoundaryRectWithPoint(vLTPos))
		{
			return true;
		}

		return false;
	}
	
	int fingerID;
	/// <summary>
	/// While a message is open, any touch outside the buttons either presses its icon or closes it,
	/// and no drag starts.
	/// </summary>
	public bool touchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if(playObjectRootPanel.IsActive()==false)
			return false;
		
		if(PlayObjectTransitionManager.shared.IsContain(playObjectRootPanel) == true)
			return true;

		if(MessengerCheckButtons(touch))
			return true;

		//이전에 선텍된 메시지컨테이너가 있는 경우
		if(BF2Math.InRange(selectedMessageContentIndex,0,listMessengerContainers.Count-1))
		{
			if(GUIMessengerMainFrameScrollContainer.aniActivateMessageTypeIcon != null && CheckPushMessageIcon(touch.GetLTScreenPositionRate()) == true)
			{
				listMessengerContainers[selectedMessageContentIndex].messageTypeBase.PushMessageIcon();
				BF2Sound.PlayButtonPush();
				return true;
			}
			else
			{
				listMessengerContainers[selectedMessageContentIndex].CloseActivateMessageContent();
				selectedMessageContentIndex = -1;
				RefreshMessengerListCheck(checkedMessengerListSort);
				
				BF2Sound.PlayButtonPush();
				return true;
			}
		}

		//그전에 누른 핑거가 있으면 그냥 리턴
		if(bDrag == true && fingerID != touch.fingerId)
			return true;
		
		fingerID = touch.fingerId;
		
		float fTouchY = touch.GetLTScreenPositionRate().y;
		
		// Drags start only for touches with y from 126 to 550.
		if(fViewMinY <= fTouchY && fTouchY <= fViewMaxY)
		{
			vStartPos = touch.GetLTScreenPositionRate();
			vDragPrev = vStartPos;
			fDragSpeed = 0;
			bDrag = true;
			return true;
		}
		return false;
	}
	
	bool bDrag;
	bool bDragEnd;
	Vector2 vStartPos, vDragPrev;
	float fDragSpeed;
	float fScrollDir;
	/// <summary>
	/// Only the finger that began the drag moves the list, by the y change since its last event,
	/// which is also kept as the fling speed.
	/// </summary>
	public void touchMove(Vector2 vLTPos, BF2Touch touch)
	{
		if(fingerID != touch.fingerId)
			return;
		
		if(bDrag == true)
		{
			Scrolling((touch.GetLTScreenPositionRate() - vDragPrev).y);
			
			fDragSpeed = (touch.GetLTScreenPositionRate() - vDragPrev).y;

			vDragPrev = touch.GetLTScreenPositionRate();
			if(fDragSpeed != 0)
				fScrollDir = fDragSpeed/Mathf.Abs(fDragSpeed);
		}
	}
	
	/// <summary>
	/// A total drag within 15 of the start counts as a tap and hits the first matching container;
	/// anything longer ends as a fling.
	/// </summary>
	public void touchEnd(Vector2 vLTPos, BF2Touch touch)
	{
		if(fingerID != touch.fingerId)
			return;
		
		if(bDrag == true)
		{
			//일정거리 이하의 움직임만 누르기라 판단
			float fDelta = (vStartPos - vDragPrev).y;
			if(BF2Math.InRange(fDelta, -Mathf.Abs(15), Mathf.Abs(15)))
			{
				for (int i = 0; i < listMessengerContainers.Count;i++) 
				{
					if(CheckMessageMarkButtonClick(i, touch.GetLTScreenPositionRate()))
					{
						// Present messages keep their check mark unchanged.
						if(listMessengerContainers[i].messageTypeBase.messageType == MESSENGER_MESSAGETYPE.PRESENT)
						{
						}
						else
						{	
							listMessengerContainers[i].sprCheckBtn_Mark.SwitchActive();
							BF2Sound.PlayButtonPush();
						}
						break;
					}
					else if(listMessengerContainers[i].messageTypeBase.sprMessageBalloon[2].checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
					{
						//해당 눈금이 배경과 접촉됬을경우 해당줄 선텍할 수 없습니다
						SERect rectMask;
						sprScrollMaskTop.GetBoundaryRect(out rectMask);
						SERect rectBackgoround;
						listMessengerContainers[i].messageTypeBase.sprMessageBalloon[1].GetBoundaryRect(out rectBackgoround);
						// A balloon cut by the top mask is nudged by one and not opened; the
						// bottom check does the same in the other direction.
						if (rectMask.IntersectionRect(rectBackgoround)) //눈금이 삐져나갔을때 위로 이동
						{
							MoveContainerScroll( 1 );
							break;
						}
						
						sprScrollMaskBottom.GetBoundaryRect(out rectMask);
						listMessengerContainers[i].messageTypeBase.sprMessageBalloon[3].GetBoundaryRect(out rectBackgoround);
						if (rectMask.IntersectionRect(rectBackgoround))
						{
							MoveContainerScroll( -1 );
							break;
						}

						// Opening records the layout mode, the index and the flag, relays out the
						// list, then marks the message read in both stores and saves.
						checkedMessengerListSort = listMessengerContainers[i].ActivateMessageContent(listRootObjectPanel, listMessengerContainers[i].messageTypeBase.messageType, fViewMinY, fViewMaxY);
						

						selectedMessageContentIndex = i;
						bActivateMessageContent = true;
						
						RefreshMessengerListCheck(checkedMessengerListSort);

						BF2Sound.PlayButtonPush();

						UserMessengerData tempData = UserMessengerCommunity.shared.GetMessengerDataWithLocalSN(listMessengerContainers[selectedMessageContentIndex].messageTypeBase.local_sn);
						if( tempData != null )
						{
							tempData.bRead = true;
							UserNoticeDataInfo.shared.SetReadNoticeData( tempData.sn );
							UserMessengerCommunity.shared.SaveToLocal();
						}
						break;
					}
				}
			}
			else
			{
				float temp = (touch.GetLTScreenPositionRate() - vDragPrev).y;
					
				// Keeps whichever of the drag speed and the last segment is larger in that
				// segment's direction, then clamps to 10: speed 4 and a segment of 12 give 10.
				if(temp<0)
					fDragSpeed = Mathf.Min(fDragSpeed,temp);
				else
					fDragSpeed = Mathf.Max(fDragSpeed,temp);
				
				if(Mathf.Abs(fDragSpeed)>10)
					fDragSpeed = fDragSpeed/Mathf.Abs(fDragSpeed)*10;
		
				if(fDragSpeed != 0)
					fScrollDir = fDragSpeed/Mathf.Abs(fDragSpeed);
			}

			bDrag = false;
			bDragEnd = true;
		}
	}

	/// <summary>
	/// Moves the list by the given pixels and sets speed 5 times that count, so Update keeps
	/// carrying it in the same direction.
	/// </summary>
	void MoveContainerScroll(int scrollContainerBlockCount)
	{
		bDragEnd = true;
		fScrollDir = scrollContainerBlockCount;
		fDragSpeed = 5 * scrollContainerBlockCount;
		listRootObjectPanel.SetPosition(listRootObjectPanel.GetPosition().x, listRootObjectPanel.GetPosition().y + scrollContainerBlockCount);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Re-hides the track every frame it comes back on.
		if(backgroundImageToby != null)
		{
			if(backgroundImageToby.IsActive() == true)
			{
				backgroundImageToby.InActive();
				aniBackgroundImage.UpdateAnimationRecursively();
			}
		} 
		
		// No inertia, pull-back or snapping while a finger is dragging.
		if(bDrag == true)
			return;

		if(bDrag == false)
		{
			// Speeds beyond 3 lose 10 per second and are applied each frame; hitting the hard
			// limit in Scrolling stops them at once.
			if(fDragSpeed > 3)
			{
				fDragSpeed = fDragSpeed - 10*Time.deltaTime;
				if(Scrolling(fDragSpeed) == true)
					fDragSpeed = 0;
			}
			else if(fDragSpeed < -3)
			{
				fDragSpeed = fDragSpeed + 10*Time.deltaTime;
				if(Scrolling(fDragSpeed) == true)
					fDragSpeed = 0;
			}
			else if(listRootObjectPanel.GetPosition().y > 0 )
			{
				// Pulls back a fraction of the overshoot each frame: at y = 40 and a 0.016 s frame
				// the step is 6.4.
				float fScrollSpeed = Mathf.Lerp(0, listRootObjectPanel.GetPosition().y, Time.deltaTime * 10);
				Scrolling(-fScrollSpeed);
				bDragEnd = false;
			}
			else if(listRootObjectPanel.GetPosition().y < fScrollMinY)
			{
				float fScrollPos = listRootObjectPanel.GetPosition().y - fScrollMinY;
				float fScrollSpeed = Mathf.Lerp(0, fScrollPos, Time.deltaTime * 10);
				Scrolling(-fScrollSpeed);
				bDragEnd = false;
			}
			else if(bDragEnd == true)
			{
				if(bActivateMessageContent == true)
				{
					bDragEnd = false;
					bActivateMessageContent = false;
				}
				else
				{
					// Snapping works on the distance past the last multiple of fYGap (68). For
					// example, at y = -150 that distance is 150 % 68 = 14, so the list eases
					// toward -136 or toward -204 depending on the last scroll direction, and
					// snapping stops once gapOffset drops below 1.
					int gapOffset = Mathf.Abs((int)listRootObjectPanel.GetPosition().y) % (int)fYGap;
					float fScrollSpeed = 0;
					
					if(fScrollDir == 1)
					{
						//prev
						fScrollSpeed = Mathf.Lerp(0, (float)gapOffset, Time.deltaTime * 2);
						if(fScrollSpeed > gapOffset)
							fScrollSpeed = gapOffset;
						
						Scrolling(+fScrollSpeed);
					}
					else
					{
						//next
						fScrollSpeed = Mathf.Lerp(0, fYGap - gapOffset, Time.deltaTime * 2);
						
						// The step is capped at gapOffset even when moving toward the next multiple.
						if(fScrollSpeed > gapOffset)
							fScrollSpeed = gapOffset;
						
						Scrolling(-fScrollSpeed);
					}
					
					if(gapOffset < 1)
					{
						bDragEnd = false;
					}
				}
			}
		}
		
		// Speeds under 1 are dropped so the snap branch can take over.
		if(Mathf.Abs(fDragSpeed) < 1)
			fDragSpeed = 0;
	}
	
	/// <summary>
	/// Adds fPos to the list offset, damped past the ends: half inside 150 of either bound, a tenth
	/// beyond it, where it also returns true. At y = -10 a move of 20 lands on 0, not 10.
	/// </summary>
	bool Scrolling(float fPos)
	{
		Vector2 vPos = listRootObjectPanel.GetPosition();
		
		float fScrollPos = vPos.y + fPos;

		bool bTouchEnd = false;
		
		if(fScrollPos > 150)
		{
			fScrollPos = vPos.y + fPos*0.1f;
			bTouchEnd = true;
		}
		else if(fScrollPos > 0)
		{
			fScrollPos = vPos.y + fPos*0.5f;
		}
		
		if(fScrollPos < fScrollMinY - 150)
		{
			fScrollPos = vPos.y + fPos*0.1f;
			bTouchEnd = true;
		}
		else if(fScrollPos < fScrollMinY)
		{
			fScrollPos = vPos.y + fPos*0.5f;
		}
		
		listRootObjectPanel.SetPosition(vPos.x, fScrollPos);
		listRootObjectPanel.UpdateAniMatrix();
		UpdateList();
		listRootObjectPanel.UpdateAnimationRecursively();
		return bTouchEnd;
	}
	
	void UpdateList()
	{
		// The view bounds are scaled about the screen center by the list's x scale, so culling
		// follows the open and close scale transitions.
		float fListViewMinY = BF2Screen.center.y + (fViewMinY-BF2Screen.center.y)*listRootObjectPanel.aniMatrix._11;
		float fListViewMaxY = BF2Screen.center.y + (fViewMaxY-BF2Screen.center.y)*listRootObjectPanel.aniMatrix._11;
		foreach (GUIMessengerMainFrameScrollContainer obj in listMessengerContainers)
		{
			Vector2 objPos = (obj.parentObjectPanel.localMatrix*listRootObjectPanel.aniMatrix).MultiplyVector2(Vector2.zero);
			// At scale 1 a container stays active only when its origin y lies above 58 and below
			// 550.
			if(objPos.y <= fListViewMinY-fYGap)
				obj.parentObjectPanel.gameObject.SetActive(false);
			else if(objPos.y >= fListViewMaxY)
				obj.parentObjectPanel.gameObject.SetActive(false);
			else
				obj.parentObjectPanel.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Same culling with unscaled bounds, used while the list is being laid out.
	/// </summary>
	void UpdateSetActiveList(GUIMessengerMainFrameScrollContainer container)
	{
		Vector2 objPos = (container.parentObjectPanel.localMatrix*listRootObjectPanel.aniMatrix).MultiplyVector2(Vector2.zero);
		if(objPos.y <= fViewMinY-fYGap)
			container.parentObjectPanel.gameObject.SetActive(false);
		else if(objPos.y >= fViewMaxY)
			container.parentObjectPanel.gameObject.SetActive(false);
		else
			container.parentObjectPanel.gameObject.SetActive(true);
	}
	
	void OnDestroy()
	{
		// During application quit, shared is kept and the input handlers are not removed.
		if(BF2Global.bOnApplicationQuit)
			return;
		
		shared = null;
		
		InputControl.shared.DEL_DelegateMethod(-59992);
		InputControl.shared.DEL_DelegateMethod_BackPressed(-59992);
		InputControl.shared.DEL_DelegateMethod(-59991);
	}
}
