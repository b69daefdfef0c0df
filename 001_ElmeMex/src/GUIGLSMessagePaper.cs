/*
 * Shows a popup listing the notices from GLSLoader, built on the system message paper base class.
 * Show keeps one GameObject named "GLSGameObject": it reuses that object's component or creates
 * the object. On the first show, Awake marks the newest notice as read, saves, and grows the panel
 * from zero scale. The scroll list puts the newest notice first, and the touch handler maps a
 * tapped row back to its notice to mark it read. Input hooks are registered in Start and removed
 * in OnDestroy under the same slot, 2.
 */
using UnityEngine;

public class GUIGLSMessagePaper : GUISystemMessagePaper
{	
	public GUIGLSMessagePaper()
	{
	}
	
	/// <summary>
	/// On reuse, only the close callback is replaced. On creation, Unity runs Awake inside
	/// AddComponent, so the whole panel is already built when the callback is assigned.
	/// </summary>
	public static GUIGLSMessagePaper Show(CloseDialog_End deleDialogEnd)
	{
		GameObject curGUICamObj = GameObject.Find("GLSGameObject");
		GUIGLSMessagePaper curGUIGLSMessagePaper = null;
		
		if(curGUICamObj != null)
		{		
			curGUIGLSMessagePaper = curGUICamObj.GetComponent<GUIGLSMessagePaper>();				
			curGUIGLSMessagePaper.deleCloseDialog_End = deleDialogEnd;
			return curGUIGLSMessagePaper;
		}
		
		curGUICamObj = new GameObject("GLSGameObject");
		curGUIGLSMessagePaper = curGUICamObj.AddComponent<GUIGLSMessagePaper>();	
				
		curGUIGLSMessagePaper.deleCloseDialog_End = deleDialogEnd;			
				
		return curGUIGLSMessagePaper;
	}
	
	protected override void Awake ()
	{
		playObjectRootPanel = PlayObjectPanel.CreatePanel(BF2Global.shared.GetCurrentGUICustum());
		playObjectRootPanel.SetWorldPosition(BF2Screen.center);

		Init_UIs();
	
		OpenStartMessage();

		GLSNotice[] notices = GLSLoader.shared.GetNotices();
		// The last array element is the notice the scroll shows at the top, so opening the popup
		// marks it read. For example, with 5 notices, notices[4] is marked.
		UserMessengerCommunity.shared.dicGLSReadDATA[notices[(notices.Length - 1)].sn] = true;
		
		UserMessengerCommunity.shared.SaveToLocal();
		
		// The panel starts at zero scale and then animates to full scale over 1.0f.
		// deleOpenSystemMessagePaper is passed as the transition's callback.
		playObjectRootPanel.SetScale(Vector2.zero);										
		playObjectRootPanel.UpdateAnimationRecursively();
		
		PlayObjectTransitionScale.CreateTransition(playObjectRootPanel,Vector2.one,1.0f,-1000,deleOpenSystemMessagePaper);
			
		aniPopupElectra.SetAnimation(4);
	}
	
	void Start()
	{
        // The slot number 2 here must match the one used in OnDestroy, or the handlers stay
        // registered after the popup is gone.
        InputControl.shared.ADD_DelegateMethod(touchBegin, null, null, 2);

        InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, 2);
	}
	
	protected override void Init_ScrollSetting(PlayObjectBase parentBase)
	{
		listSystemMessageScroll = GUIScroll<GUISystemMessagePaperScrollContainer>.Create(
													parentBase,																
													SCROLL_TYPE.VERTICAL,
                                                    182.0f,
                                                    632.0f,
                                                    200.0f,
                                                    484.0f,			
								                    30f,
								                    8,
								                    15.0f,
								                    0,
								                    new Vector2(0.0f,0.0f),
								                    new Vector2(960.0f, 200.0f),
								                    new Vector2(0.0f, 484.0f),
								                    new Vector2(960.0f, 156.0f));
								                    
        listSystemMessageScroll.SetDelegateMethod(deleProcessButtons, deleProcessScrollInButtons, null, null, null);

        // Notices are added from last to first, so notices[i] lands at scroll position Length-1-i.
        // For example, with 3 notices, notices[2] is at position 0.
        GLSNotice[] notices = GLSLoader.shared.GetNotices();
        int cnt = 0;
        for (int i = notices.Length - 1; i >= 0; i--)
        {
            listSystemMessageScroll.AddItem(new GUISystemMessagePaperScrollContainer( listSystemMessageScroll.listRootObjectPanel,
                                                                                        notices[i].contents, notices[i].title, 0, 450), cnt++);
        }
        listSystemMessageScroll.CalculateScrollMinimumY();
						
		listSystemMessageScroll.RefreshScrollList();
	}

    public override void deleProcessScrollInButtons(BF2Touch touch)
    {
        int index = listSystemMessageScroll.ActivateContainerMessage(touch.GetLTScreenPositionRate());

        if (index > -1)
        {
            //Notice read check
            GLSNotice[] notices = GLSLoader.shared.GetNotices();
            // This reverses the order used when the list was filled. For example, with 3 notices,
            // tapping row 0 gives checknum 2.
            int checknum = notices.Length - 1 - index;
            if (BF2Math.InRange(checknum, 0, notices.Length))
            {
                // Only notices that already have an entry are set to true; no new keys are added
                // here.
                if (UserMessengerCommunity.shared.dicGLSReadDATA.ContainsKey(notices[checknum].sn))
                {
                    UserMessengerCommunity.shared.dicGLSReadDATA[notices[(notices.Length - 1) - (index)].sn] = true;
                }
            }
            // The data is saved on every row tap, even when no entry changed.
            UserMessengerCommunity.shared.SaveToLocal();
        }
    }
	
	protected override void OnDestroy ()
	{		
        // During application quit the teardown is skipped.
        if (BF2Global.bOnApplicationQuit)
            return;

        listSystemMessageScroll.Destroy( );
		
        InputControl.shared.DEL_DelegateMethod(2);
        InputControl.shared.DEL_DelegateMethod_BackPressed(2);
	}
}
