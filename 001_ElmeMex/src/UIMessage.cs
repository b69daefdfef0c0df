/*
 * A scroll-style notice popup is driven by UserNoticeDataInfo. Show creates or reuses a single
 * PaperGO object, and its Awake builds a centred panel with one scroll row per notice and grows it
 * from zero scale. Scrolling turns on when the open transition ends. Touches, back presses and the
 * exit button start a shrink transition whose end runs the close callback and destroys the object,
 * and OnDestroy then removes the input handlers. Each GUISystemMessagePaperScrollContainer row
 * shows a one-line title when collapsed, and OnMessage expands it with title, body and timestamp.
 */
using UnityEngine;
using System;

using System.Text;

public class GUISystemMessagePaper :MonoBehaviour
{
	protected PlayObjectPanel playObjectRootPanel;
	protected AnimationPlay aniPopupElectra;
	protected SpritePlay exitMessagePaperButton;
	protected SETextMesh_Play txtDialogName;
	protected GUIScroll<GUISystemMessagePaperScrollContainer> listSystemMessageScroll;
	
	/// <summary>
	/// Runs once when the close transition ends; Show overwrites it, while
	/// AddCloseDelegateDialogEnd appends to it.
	/// </summary>
	public CloseDialog_End deleCloseDialog_End;
		
	/// <summary>
	/// Set only when the opening transition finishes, so BackPressed ignores the key during the
	/// grow animation but still reports it as handled.
	/// </summary>
	bool bOpendMessagePaper = false;
	
	/// <summary>
	/// Counted in Init_ScrollSetting; while above zero, ProcessSystemMessageBlank blinks unread
	/// rows. MessageBlankValue is the blink alpha in 0..1, and bSwitchMessageBlank says whether it
	/// is rising.
	/// </summary>
	int messageNonReadCount = 0;
	bool bSwitchMessageBlank = false;
	float MessageBlankValue = 0;

	public GUISystemMessagePaper()
	{
	}

	public AnimationPlay GetAniPopupElectra()
	{
		return aniPopupElectra;
	}

	public void AddCloseDelegateDialogEnd(CloseDialog_End deleDialogEnd)
	{
		deleCloseDialog_End += deleDialogEnd;
	}

	public static GUISystemMessagePaper Show(CloseDialog_End deleDialogEnd)
	{
		// The time checks and read marking run on every call, even when an existing paper is
		// reused.
		UserMessengerCommunity.shared.MessageTimeCheck();
		UserNoticeDataInfo.shared.MessageTimeCheck();
		UserNoticeDataInfo.shared.SetReadNoticeData();


		GameObject target = GameObject.Find("PaperGO");
		GUISystemMessagePaper user = null;
		
		// An existing PaperGO is reused as is: only its close callback is replaced, and Awake does
		// not run again, so rows are not rebuilt.
		if(target != null)
		{
			user = target.GetComponent<GUISystemMessagePaper>();
			user.deleCloseDialog_End = deleDialogEnd;
			return user;
		}
		
		target = new GameObject("PaperGO");
		user = target.AddComponent < GUISystemMessagePaper >();
		user.deleCloseDialog_End = deleDialogEnd;
		return user;		
	}

	protected bool BackPressed()
	{
		if(!bOpendMessagePaper)
			return true;
		
		PlayObjectTransitionScale.CreateTransition(playObjectRootPanel , Vector2.zero , 1.0f , -1000 , deleCloseSystemMessagePaper);
		return true;
	}
	
	
	protected virtual void Awake()
	{
		playObjectRootPanel = PlayObjectPanel.CreatePanel(BF2Global.shared.GetCurrentGUICustum());
		playObjectRootPanel.SetWorldPosition(BF2Screen.center);

		Init_UIs();
		OpenStartMessage();
		
		// The panel starts at zero scale and grows to full size over the transition. Scrolling was
		// switched off in Init_UIs and is enabled only by deleOpenSystemMessagePaper.
		playObjectRootPanel.SetScale(Vector2.zero);
		playObjectRootPanel.UpdateAnimationRecursively();
		
		PlayObjectTransitionScale.CreateTransition(playObjectRootPanel , Vector2.one , 1.0f , -1000 , deleOpenSystemMessagePaper);
	}
	
	void Start()
	{
		// Slot 3 must match the slot OnDestroy removes, or the handlers stay registered after the
		// paper is gone.
		InputControl.shared.ADD_DelegateMethod(touchBegin,null,null,3);
		InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed,3);
	}

	void FixedUpdate()
	{
		playObjectRootPanel.SetWorldPosition(BF2Screen.center);
		ProcessSystemMessageBlank();
	}
	
	void Update()
	{
		listSystemMessageScroll.UpdateScroll();
	}
	
	protected void Init_UIs()
	{
		PlayObjectPanel user = PlayObjectPanel.CreatePanel(playObjectRootPanel);
		// Cancels the root's centring, so the fixed positions below, such as 480,320, are measured
		// as if the root sat at the origin.
		user.SetPosition(-BF2Screen.center);

		aniPopupElectra = AnimationPlay.CreateAnimationPlay(user,BF2FilePath.BUILTIN_UI_SPLIT+"NEWS_SCROLL/UI_NEWS_SCROLL.ANI",1);
		aniPopupElectra.SetPosition(480,320);
		
		SESoundManager.shared.PlayClip(enSoundType.ETC, 6);

		txtDialogName = SETextMesh_Play.CreateTextMeshPlay(user,411020070u);
		txtDialogName.SetLeftUpAlignment();
		txtDialogName.SetPosition(180,152);

		exitMessagePaperButton = SpritePlay.CreateSpritePlay(user,BF2FilePath.BUILTIN_UI_SPLIT+"NEWS_SCROLL/UI_NEWS_SCROLL.ISP",7);
		exitMessagePaperButton.SetPosition(818,88);
		exitMessagePaperButton.SetScale(0.8f);

		Init_ScrollSetting(user);
		
		listSystemMessageScroll.SetScrollControl( false);
	}
	
	protected void OpenStartMessage()
	{
		listSystemMessageScroll.OpenTheBeginMessage();
	}

	void ProcessSystemMessageBlank()
	{
		// Ping-pong fade: from 0 with bSwitchMessageBlank false, the first step clamps to 0 and
		// flips to rising, then the value climbs to 1, clamps and flips back.
		if(messageNonReadCount > 0)
		{
			if(bSwitchMessageBlank)
			{
				// Inside FixedUpdate, Time.deltaTime returns the fixed step, so one full fade
				// takes about a second, e.g. 50 steps of 0.02.
				MessageBlankValue += Time.deltaTime;
				
				if(MessageBlankValue >= 1.0f)
				{
					MessageBlankValue = 1.0f;
					bSwitchMessageBlank = false;
				}
			}
			else
			{
				MessageBlankValue -= Time.deltaTime;
				
				if(MessageBlankValue <= 0.0f)
				{
					MessageBlankValue = 0.0f;
					bSwitchMessageBlank = true;
				}
			}
			
			// Relies on listContainer[i] belonging to notice i, which holds because
			// Init_ScrollSetting adds containers in list order with AddItem(container, i).
			for(int i=0;i<UserNoticeDataInfo.shared.ListUserNoticeData.Count;i++)
			{
				if(UserNoticeDataInfo.shared.ListUserNoticeData[i].bRead==false)
				{
					listSystemMessageScroll.listContainer[i].GetParentObjectPanel().SetColor(new Color(1.0f,1.0f,1.0f,MessageBlankValue));
				}
			}
		}
	}
	
	protected virtual void Init_ScrollSetting(PlayObjectBase parentBase)
	{
		messageNonReadCount = 0;
		
		listSystemMessageScroll = GUIScroll<GUISystemMessagePaperScrollContainer>.Create(parentBase,SCROLL_TYPE.VERTICAL,
		                                                                                 182,632,200,484,
		                                                                                 30,8,15,0,
		                                                                                 new Vector2(0,0),new Vector2(960,200),new Vector2(0,484),new Vector2(960,156));									
		listSystemMessageScroll.SetDelegateMethod(deleProcessButtons,deleProcessScrollInButtons,null,null,null);

		for(int i=0;i<UserNoticeDataInfo.shared.ListUserNoticeData.Count;++i)
		{
			UserNoticeData user = UserNoticeDataInfo.shared.ListUserNoticeData[i];
			// 450 is the wrap width for each row's title, one-line title and body.
			GUISystemMessagePaperScrollContainer container = new GUISystemMessagePaperScrollContainer(listSystemMessageScroll.listRootObjectPanel,user.contentID,user.contentTitleID,user.content,user.contentTitle,user.dateTimeTick,450);
		
			listSystemMessageScroll.AddItem(container,i);
			
			// OpenStartMessage opens the first row right away, so that notice is marked read here,
			// along with any messenger message sharing its sn.
			if(i == 0)
			{
				UserNoticeDataInfo.shared.SetReadNoticeData(UserNoticeDataInfo.shared.ListUserNoticeData[0].sn);
				ProcessReadMessengerMessageData(UserNoticeDataInfo.shared.ListUserNoticeData[0].sn);
			}
			
			if(!UserNoticeDataInfo.shared.ListUserNoticeData[i].bRead)
				messageNonReadCount++;
		}
		
		listSystemMessageScroll.CalculateScrollMinimumY();
		listSystemMessageScroll.RefreshScrollList();
		
		// Persists the read flags set above.
		UserNoticeDataInfo.shared.SaveToLocal();
	}							
	/// <summary>
	/// Marks only the first messenger message with a matching sn as read and saves it. If nothing
	/// matches, nothing is saved.
	/// </summary>
	void ProcessReadMessengerMessageData(UInt64 messageSN)
	{
		foreach(UserMessengerData item in UserMessengerCommunity.shared.listMessageData)
		{
			if(item.sn == messageSN)
			{
				item.bRead = true;
				UserMessengerCommunity.shared.SaveToLocal();
				return;
			}
		}
	}
	
	//implement delegate
	public bool deleProcessButtons(BF2Touch touch)
	{
		// While InActivateContainerMessageCheck is true, the touch is consumed here and only the
		// exit button is checked. Otherwise false lets the scroll handle it.
		if(listSystemMessageScroll.InActivateContainerMessageCheck())
		{
			if(exitMessagePaperButton.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
				PushExit();
			
			return true;
		}
		
		return false;
	}
		
	public virtual void deleProcessScrollInButtons(BF2Touch touch)
	{
		// ActivateContainerMessage gives the touched row index or -1. Since iIndex advances
		// together with i, the body runs only when pos is below the notice count.
		int pos = listSystemMessageScroll.ActivateContainerMessage(touch.GetLTScreenPositionRate());
		int iIndex = -1;
		
		if(pos > -1)
		{
			for(int i=0;i<UserNoticeDataInfo.shared.ListUserNoticeData.Count;i++)
			{
				iIndex++;
				
				if(pos == iIndex)
				{
					// Full white cancels the blink alpha on the opened row.
					listSystemMessageScroll.listContainer[pos].GetParentObjectPanel().SetColor(Color.white);
					
					listSystemMessageScroll.SetbActivateContainerState(true);
					UserNoticeDataInfo.shared.SetReadNoticeData(UserNoticeDataInfo.shared.ListUserNoticeData[pos].sn);

					ProcessReadMessengerMessageData(UserNoticeDataInfo.shared.ListUserNoticeData[pos].sn);

					break;
				}
			}
		}
	}	

	public bool touchBegin(Vector2 vLTPos,BF2Touch touch)
	{
		// Always returns true, so the touch counts as handled even when it misses the exit button.
		if(exitMessagePaperButton.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
			PushExit();
		
		return true;
	}
	
	void PushExit()
	{
		SESoundManager.shared.PlayClip(enSoundType.ETC, 6);
		PlayObjectTransitionScale.CreateTransition(playObjectRootPanel , Vector2.zero , 1.0f , -1000 , deleCloseSystemMessagePaper);	
	}
	
	//transition delegate
	protected void deleOpenSystemMessagePaper(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// Runs when the grow transition ends; from here BackPressed and scrolling are live.
		bOpendMessagePaper = true;
		listSystemMessageScroll.SetScrollControl( true);
	}
	
	void deleCloseSystemMessagePaper(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// Order matters: the callback runs first, then the panel is destroyed. DestroyImmediate
		// then triggers OnDestroy, which destroys the scroll and removes the slot-3 input
		// handlers.
		if(deleCloseDialog_End != null)
			deleCloseDialog_End();
		
		playObjectRootPanel.Destroy();
		DestroyImmediate(this.gameObject);
	}
	
	protected virtual void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
			return;

		listSystemMessageScroll.Destroy();
		InputControl.shared.DEL_DelegateMethod(3);
		InputControl.shared.DEL_DelegateMethod_BackPressed(3);
	}
}

/// <summary>
/// Each scroll row has a panel holding title, one-line title, body and optional timestamp texts.
/// The txtActivate fields and playobjectActivatePanel are static, so all rows share one expanded
/// copy, and OffMessage on any row destroys it.
/// </summary>
public class GUISystemMessagePaperScrollContainer : ScrollData
{
	PlayObjectPanel parentObjectPanel;
	
	static SETextMesh_Play txtActivateMessageTitle = null;
	static SETextMesh_Play txtActivateMessage = null;
	static SETextMesh_Play txtActivateDateTime = null;
	SETextMesh_Play txtMessageTitle = null;
	SETextMesh_Play txtMessageTitleOneLine = null;
	SETextMesh_Play txtMessage = null;
	SETextMesh_Play txtDateTime = null;
	static PlayObjectPanel playobjectActivatePanel = null;
	
	public GUISystemMessagePaperScrollContainer(PlayObjectBase parentBase, string content_, string contentTitle_, Int64 dateTimeTick_,int maxWidth_)
	{
		// Passes zero IDs, so this row always uses the given text instead of table strings.
		InitSystemMessagePaperScrollContainer( parentBase,0,0,content_,contentTitle_,dateTimeTick_,maxWidth_);
	}

	public GUISystemMessagePaperScrollContainer(PlayObjectBase parentBase, uint contentID, uint contentTitleID, string content_, string contentTitle_, Int64 dateTimeTick_,int maxWidth_)
	{
		InitSystemMessagePaperScrollContainer( parentBase, contentID, contentTitleID, content_, contentTitle_, dateTimeTick_,maxWidth_);
	}

	public override PlayObjectPanel GetParentObjectPanel() {return parentObjectPanel;}

	public override void GetBoundaryRectActiveOnly(out SERect rt)
	{
		// The bounds start inverted so the first merged rect replaces them. If no text is active,
		// left stays greater than right.
		rt.left = 100000;
		rt.right = -100000;
		rt.top = 100000;
		rt.bottom = -100000;
		
		SERect mergeRt;
		
		if(txtMessageTitle != null && txtMessageTitle.IsActive())
		{
			txtMessageTitle.GetBoundaryRect(out mergeRt);
			rt.MergeRect(mergeRt);
		}
		
		if(txtMessageTitleOneLine!=null && txtMessageTitleOneLine.IsActive())
		{
			txtMessageTitleOneLine.GetBoundaryRect(out mergeRt);
			rt.MergeRect(mergeRt);
		}
		
		if(txtMessage != null && txtMessage.IsActive())
		{
			txtMessage.GetBoundaryRect(out mergeRt);
			rt.MergeRect(mergeRt);
		}
		
		if(txtDateTime != null && txtDateTime.IsActive())
		{
			txtDateTime.GetBoundaryRect(out mergeRt);
			rt.MergeRect(mergeRt);
		}
	}
	
	public override void SetZTest()
	{
		// Title, one-line title and body are always created in the init method; only txtDateTime
		// can be null.
		txtMessageTitle.textMesh.SetZTest();

		txtMessageTitleOneLine.textMesh.SetZTest();
		
		txtMessage.textMesh.SetZTest();
		
		if(txtDateTime != null)
			txtDateTime.textMesh.SetZTest();
	}

	public override void SetPositionUpdateRecursively(float fx , float fy)
	{
		// fx and fy are not used here; the position is set by SetContainerPosition, and this only
		// refreshes the panel's animation.
		parentObjectPanel.UpdateAnimationRecursively( );
	}
	
	/// <summary>
	/// fAllHeight sums the title, body and timestamp heights. fContainerPivotY is the row origin's
	/// Y in the scroll parent's space. The result is FRONT when the row's bottom is inside
	/// scrollMaxY. It is BEGIN when it is outside, scrollMinY is above pivot minus height, and a
	/// static copy is built. Otherwise it is REVERSE, with the texts stacked upward from the
	/// origin.
	/// </summary>
	public override SCROLL_SORT_TYPE OnMessage(float scrollMinY, float scrollMaxY, int widthPixel)
	{
		SCROLL_SORT_TYPE type = SCROLL_SORT_TYPE.FRONT;
		
		txtMessageTitle.Active();
		txtMessageTitleOneLine.InActive();
		
		SERect rect;

		txtMessageTitle.GetBoundaryRect(out rect);
		float fAllHeight = rect.height;
		
		txtMessage.GetBoundaryRect(out rect);
		fAllHeight += rect.height;
		
		if(txtDateTime != null)
		{
			txtDateTime.GetBoundaryRect(out rect);
			fAllHeight += rect.height;
		}
		
		Matrix2D containerMat = parentObjectPanel.localMatrix * parentObjectPanel.parentPlayObject.aniMatrix;
		float fContainerPivotY = containerMat.MultiplyVector2(Vector2.zero).y;
		
		txtMessageTitle.SetPosition(Vector2.zero);
		txtMessage.SetPosition(0f,txtMessageTitle.GetSize().y);
		
		if(txtDateTime != null)
			txtDateTime.SetPosition(0f,txtMessageTitle.GetSize().y + txtMessage.GetSize().y);

		if(scrollMaxY < (fContainerPivotY + fAllHeight)  )
		{
			if(scrollMinY > (fContainerPivotY - fAllHeight))
			{
				// The copy sits on the scroll's parent, outside the scrolling list, holding the
				// title, body and timestamp at the same offsets.
				playobjectActivatePanel = PlayObjectPanel.CreatePanel(parentObjectPanel.parentPlayObject.parentPlayObject);

				txtActivateMessageTitle = SETextMesh_Play.CreateTextMeshPlay(playobjectActivatePanel , txtMessageTitle.textMesh.eleString);
				txtActivateMessageTitle.textMesh.SetText(txtMessageTitle.textMesh.GetText());
				
				txtActivateMessage = SETextMesh_Play.CreateTextMeshPlay(playobjectActivatePanel , txtMessage.textMesh.eleString);
				txtActivateMessage.textMesh.SetText(txtMessage.textMesh.GetText());

				txtActivateMessage.SetPosition(0,txtActivateMessageTitle.GetSize().y);
				
				if(txtDateTime != null)
				{
					txtActivateDateTime = SETextMesh_Play.CreateTextMeshPlay(playobjectActivatePanel , txtDateTime.textMesh.eleString);
					txtActivateDateTime.textMesh.SetText(txtDateTime.textMesh.GetText());
					txtActivateDateTime.SetPosition(0,txtActivateMessageTitle.GetSize().y+txtActivateMessage.GetSize().y);
				}
				else
				{
					txtActivateDateTime = null;
				}
				
				playobjectActivatePanel.UpdateAnimationRecursively();
				
				type = SCROLL_SORT_TYPE.BEGIN;
			}
			else
			{
				// Reverse stacking: the timestamp stays at the origin, with the body and then the
				// title placed above it at negative Y.
				if(txtDateTime != null)
				{
					txtDateTime.SetPosition(Vector2.zero);
					txtMessage.SetPosition(0,-1 * txtMessage.GetSize().y);
					txtMessageTitle.SetPosition(0,-1 * (txtMessage.GetSize().y + txtMessageTitle.GetSize().y));
				}
				else
				{
					// Without a timestamp, the origin lines up with the body's last line. For
					// example, height 90 over 3 lines gives -90 + 30 = -60, and the title goes to
					// -60 minus its height.
					float fValue = -1 * txtMessage.GetSize().y + txtMessage.GetSize().y / txtMessage.GetTextLineCount(widthPixel);
					
					txtMessage.SetPosition(0,fValue);
					txtMessageTitle.SetPosition(0,fValue+-1 * txtMessageTitle.GetSize().y );
				}
				
				type = SCROLL_SORT_TYPE.REVERSE;
			}
		}
		
		txtMessage.Active();
		
		if(txtDateTime != null)
			txtDateTime.Active();
		
		parentObjectPanel.UpdateAnimationRecursively();
		
		return type;
	}

	/// <summary>
	/// Collapses the row to just the one-line title at the origin and drops the shared expanded
	/// copy if present.
	/// </summary>
	public override void OffMessage()
	{
		if(playobjectActivatePanel != null)
		{
			playobjectActivatePanel.Destroy();
			playobjectActivatePanel = null;
		}
		
		txtMessageTitle.SetPosition(Vector2.zero);
		txtMessageTitle.InActive();
		txtMessageTitleOneLine.Active();
		txtMessageTitleOneLine.SetPosition(Vector2.zero);
		
		txtMessage.InActive();
		txtMessage.SetPosition(Vector2.zero);

		if(txtDateTime != null)
		{
			txtDateTime.InActive();
			txtDateTime.SetPosition(Vector2.zero);
		}

		parentObjectPanel.UpdateAnimationRecursively();
	}

	void InitSystemMessagePaperScrollContainer(PlayObjectBase parentBase, uint contentID, uint contentTitleID, string content_, string contentTitle_, Int64 dateTimeTick_, int scrollMaxWidth)
	{
		// Table strings are used only when both IDs are above zero; otherwise the title and body
		// come from the given text.
		parentObjectPanel = PlayObjectPanel.CreatePanel(parentBase);

		// CONTENT
		if(contentID > 0 && contentTitleID > 0)
		{
			txtMessageTitle = SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel,contentTitleID);
			txtMessageTitleOneLine = SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel,contentTitleID);
			txtMessage = SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel,contentID);
		}
		else
		{
			txtMessageTitle = SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel,411050020u);
			txtMessageTitle.textMesh.SetText((contentTitle_));
			txtMessageTitleOneLine = SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel,411050020u);
			txtMessageTitleOneLine.textMesh.SetText((contentTitle_));
			txtMessage = SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel,411050030u);
			txtMessage.textMesh.SetText((content_));
		}

		txtMessage.SetLeftUpAlignment();
		txtMessageTitle.SetLeftUpAlignment();
		txtMessageTitleOneLine.SetLeftUpAlignment();
		
		// Hangul and English wrap at word boundaries, other languages at any character; the title
		// gets both a one-line and a multi-line version.
		if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL ||BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.ENGLISH)
		{
			txtMessageTitleOneLine.SetTextOneLine_ApplyWord(txtMessageTitle.textMesh.GetText(),scrollMaxWidth);
			
			txtMessageTitle.SetTextMultiLine_ApplyWord(txtMessageTitle.textMesh.GetText(),scrollMaxWidth);
			
			txtMessage.SetTextMultiLine_ApplyWord(txtMessage.textMesh.GetText(),scrollMaxWidth);
		}
		else
		{
			txtMessageTitleOneLine.SetTextOneLine_NonWord(txtMessageTitle.textMesh.GetText(),scrollMaxWidth);
			
			txtMessageTitle.SetTextMultiLine_NonWord(txtMessageTitle.textMesh.GetText(),scrollMaxWidth);
			
			txtMessage.SetTextMultiLine_NonWord(txtMessage.textMesh.GetText(),scrollMaxWidth);
		}
		
		// TIME
		if(dateTimeTick_ == 0)
		{
			txtDateTime = null;
		}
		else
		{
			// A tick of 0 means no timestamp row. Otherwise the tick is read with
			// DateTime.FromBinary and printed without zero padding, so single-digit fields show
			// one digit.
			DateTime dateTime = DateTime.FromBinary(dateTimeTick_);
			StringBuilder stringTime = new StringBuilder();
			stringTime.AppendFormat("{0}-{1}-{2} {3}:{4}:{5}",dateTime.Year,dateTime.Month,dateTime.Day,dateTime.Hour,dateTime.Minute,dateTime.Second);

			txtDateTime = SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel,411050030u);
			txtDateTime.textMesh.SetText(stringTime.ToString());
			txtDateTime.SetLeftUpAlignment();
		}
		
		// Every row starts collapsed; OnMessage expands it.
		OffMessage();
	}
	
	//implement messenger function

	public override void SetContainerPosition(float fPrevPositionY, float fPrevHeight, int intervalHeightValue, bool bReverse)
	{
		// Rows chain from the previous row's position. For example, previous Y 200, height 50 and
		// interval 8 give 258 forward, or 142 when bReverse is true.
		float fDirectionRate = (bReverse) ? -1 : 1;

		parentObjectPanel.SetPosition(0 , fPrevPositionY + (fPrevHeight + intervalHeightValue) * fDirectionRate );
		parentObjectPanel.UpdateAnimationRecursively();
	}
}
