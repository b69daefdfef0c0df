/*
 * Shows a scrollable friend-list dialog. Awake asks the messenger community for the friend list,
 * and GetFriendListResult then builds the panels, rows, tab headers and buttons, registers touch
 * and back-key handlers, and scales the dialog in. touchBegin tests the header tabs and buttons
 * first and otherwise starts a drag; touchMove scrolls, and touchEnd either toggles row check
 * marks on a short tap or hands a fling speed to Update. Update runs inertia, pulls the list back
 * when it is past either end, and snaps it to a row boundary. Sorting, deleting and adding friends
 * all reorder listFriendListContainers, so listSelectedFriendLists, which holds indices into that
 * list, is rebuilt after each change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ElmeMex.Game.BigFish2;

public class GUIFriendListDialog : BFPacketHandler
{
    /// <summary>
    /// Single live instance, set in Awake and cleared in OnDestroy; Show reuses it instead of
    /// creating a second dialog.
    /// </summary>
    public static GUIFriendListDialog shared = null;

    /// <summary>
    /// Outermost panel of the dialog; it stays null until the friend-list request calls back, and
    /// it is the object scaled by the open and exit transitions.
    /// </summary>
    private PlayObjectPanel     playObjectRootPanel   = null;
    /// <summary>
    /// Parent of every row panel. Its local y is the current scroll offset: 0 shows the first row
    /// at the top, and negative values scroll further down the list.
    /// </summary>
    private PlayObjectPanel     listRootObjectPanel = null;

    /// <summary>
    /// One container per friend row, kept in display order; a row's y position is its index times
    /// fYGap.
    /// </summary>
    private List<FriendListContainer>
        listFriendListContainers = new  List<FriendListContainer>();

    /// <summary>
    /// Indices into listFriendListContainers of the rows whose check mark is active. They become
    /// stale whenever that list is reordered or changed, which is why ResetSelectedFriendList is
    /// called after sorting and adding.
    /// </summary>
    private List<int>
        listSelectedFriendLists = new List<int>();

    /// <summary>
    /// Rows that fit the view band: 10 rows times 39 pixels is 390, exactly fViewMaxY minus
    /// fViewMinY.
    /// </summary>
    private float
        fScrollListContainerViewCount   = 10.0f;

    /// <summary>
    /// The rows sit at fListX, inside the vertical band from fViewMinY to fViewMaxY, in
    /// screen-position-rate units, and consecutive rows are fYGap apart.
    /// </summary>
    private float
        fListX                           = 22.0f,
        fViewMinY                        = 148.0f,
        fViewMaxY                        = 538.0f,
        fYGap                           = 39.0f;
    /// <summary>
    /// Mask sprites above and below the view band that hide rows scrolled outside it.
    /// </summary>
    private SpritePlay          sprScrollMaskTop    = null;
    private SpritePlay          sprScrollMaskBottom = null;

    private AnimationPlay       aniBackgroundDialog  = null;

    private SETextMesh_Play     txtDialogName      = null;
    private SETextMesh_Play     txtDialogNotice    = null;
    private SpritePlaySETextMesh_Play
                                sprTxtIDTab        = null;                                        
    private SpritePlaySETextMesh_Play
                                sprTxtSingleScoreTab = null;
    private SpritePlaySETextMesh_Play
                                sprTxtMultiRankTab = null;
    private SpritePlaySETextMesh_Play
                                sprTxtAquariumPointTab = null;
    private SpritePlaySETextMesh_Play
                                sprTxtOnlineTab = null;
    private SpritePlay          sprAddFriend        = null;
    private SpritePlay          sprGiftCoinFriend   = null;
    private SpritePlay          sprMatchRequest     = null;
    private SpritePlay          sprAquariumVisit    = null;
    private SpritePlay          sprExitFriendList   = null;

    /// <summary>
    /// Sort column in use; choosing a different column resets the direction in sortOrderFlipTab.
    /// </summary>
    private FRIENDLIST_SORT_ORDER
                                sortOrderFlipType;
    /// <summary>
    /// Sort direction multiplier, either -1 or 1, applied to each comparison result and flipped
    /// after every sort, so tapping the same tab again reverses the order.
    /// </summary>
    private sbyte               sortOrderFlipTab    = -1;

    /// <summary>
    /// True while the match-request dialog is open; touches and the back key are then left to that
    /// dialog.
    /// </summary>
    private bool                bShowMatchRequestInvitationMessage = false;
    /// <summary>
    /// True while the nickname keyboard is open for adding a friend; this blocks touches and the
    /// back key in the same way.
    /// </summary>
    private bool                bOnKeyboardState = false;
    
    /// <summary>
    /// Callback that runs after the exit transition has destroyed the dialog.
    /// </summary>
    private CloseDialog_End     deleCloseDialog_End = null;

    /// <summary>
    /// Lowest allowed scroll offset. It is 0 when every row fits, otherwise minus the height of the
    /// rows that do not fit.
    /// </summary>
    private float               fScrollMinY         = 0f;

    /// <summary>
    /// Which image FixedUpdate shows on the next toggle: the profile picture when true, the level
    /// image when false.
    /// </summary>
    private bool                bProfilePicture     = false;

    /// <summary>
    /// The "Layer 3" track of the background animation, which Update keeps hidden.
    /// </summary>
    private PlayObjectBase      backgroundImageToby = null;

    /// <summary>
    /// Nickname typed for the add-friend request, kept here so that a retry can send it again.
    /// </summary>
    private string              inputNickName = "";

    //  listRootObjectPanel Move
    private bool                bDrag       = false;
    /// <summary>
    /// Set when a drag ends, so that Update snaps the list to a row boundary once the list is back
    /// inside its scroll range.
    /// </summary>
    private bool                bDragEnd    = false;
    /// <summary>
    /// Start and last seen touch positions of the current drag; the difference between them decides
    /// between a tap and a scroll.
    /// </summary>
    private Vector2             vStartPos   = Vector2.zero;
    private Vector2             vDragPrev   = Vector2.zero;
    /// <summary>
    /// Fling speed in position units per frame; Update decays it and stops inertia once it falls
    /// below 3 in magnitude.
    /// </summary>
    private float               fDragSpeed  = 0f;
    /// <summary>
    /// Sign of the last non-zero drag movement (1 or -1), used by the snap step to choose which
    /// boundary to move toward.
    /// </summary>
    private float               fScrollDir  = 0f;
    /// <summary>
    /// Countdown in seconds to the next swap between profile pictures and level images.
    /// </summary>
    private float               
                                fProfilePictureToggleTime = 2f;

    /// <summary>
    /// Finger that began the current drag; moves and ends from any other finger are ignored.
    /// </summary>
    int fingerID;

    /// <summary>
    /// Runs when the component is added, including from Show; the UI is built only later, in
    /// GetFriendListResult.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        shared = this;

        // The second argument is passed straight to the community request; GetFriendListResult is
        // called when the list arrives.
        UserMessengerCommunity.shared.Request_GetFriendList(GetFriendListResult, true);
    }

    /// <summary>
    /// Builds the whole dialog once the friend list has arrived, whatever bResult is.
    /// </summary>
    void GetFriendListResult(bool bResult)
    {
        playObjectRootPanel = PlayObjectPanel.CreatePanel(BF2Global.shared.GetCurrentGUICustum());
        // Places the root so that it appears at screen center despite the main menu's world
        // position; the background panel below then moves back by center, so its children use
        // screen coordinates.
        playObjectRootPanel.SetPosition(-GUIMainMenuCustum.shared.GetWorldPosition() + BF2Screen.center);

        PlayObjectPanel playObjectBackgroundPanel = PlayObjectPanel.CreatePanel(playObjectRootPanel);
        playObjectBackgroundPanel.SetPosition(-BF2Screen.center);
        Init_UIs(playObjectBackgroundPanel);

        PlayObjectPanel playObjectScrollPanel = PlayObjectPanel.CreatePanel(playObjectBackgroundPanel, "playObjectScrollPanel");
        // The scroll panel sits at the top-left of the view band, which makes the list root's y a
        // pure scroll offset.
        playObjectScrollPanel.SetPosition(fListX, fViewMinY);
        playObjectScrollPanel.UpdateAnimationRecursively();
        listRootObjectPanel = PlayObjectPanel.CreatePanel(playObjectScrollPanel, "listRootObjectPanel");
        listRootObjectPanel.SetPosition(Vector2.zero);
        listRootObjectPanel.UpdateAnimationRecursively();

        // All three handler sets are registered under fixed priority keys, and OnDestroy removes
        // them by the same keys.
        InputControl.shared.ADD_DelegateMethod(touchBegin, touchMove, touchEnd, -59995);
        InputControl.shared.ADD_DelegateMethod_BackPressed(this.BackPressed, -59995);
        // This handler returns true for every touch and has no move or end handlers.
        InputControl.shared.ADD_DelegateMethod(this.touchMessengerInputMax, null, null, -59991);

        // Rows must exist before the opening scale starts, so the list is built here and not after
        // the transition.
        SetInitFriendScrollList();

        // Starts at scale 0 and grows to full size; when the transition ends, the stage map behind
        // the dialog is hidden.
        playObjectRootPanel.SetScale(0f);
        playObjectRootPanel.UpdateAnimationRecursively();
        PlayObjectTransitionScale pt = PlayObjectTransitionScale.CreateTransition(playObjectRootPanel, Vector2.one, 1, -1000, TransitionEndDelegate_Open);
    }

	/// <summary>
	/// Returns true in every case, so the back key never passes on to other handlers. It closes the
	/// dialog only when the dialog is active, no child dialog or keyboard is open, and no
	/// transition is running.
	/// </summary>
	bool BackPressed()
	{
		if ( playObjectRootPanel.IsActive() == false )
		{
			return true;
		}

        if (bShowMatchRequestInvitationMessage)
        {
            return true;
        }

        if (bOnKeyboardState)
        {
            return true;
        }

        if (PlayObjectTransitionManager.shared.IsContain(playObjectRootPanel))
        {
            return true;
        }

		ProcessPush_ExitButton();
        return true;
	} // BackPressed()

    /// <summary>
    /// Returns the existing instance after updating its close callback and reactivating it.
    /// Otherwise it creates a new GameObject, and AddComponent runs Awake, which sets shared before
    /// the callback is stored on it.
    /// </summary>
    public static GUIFriendListDialog Show(CloseDialog_End deleClose)
    {
        if (shared != null)
        {
            shared.deleCloseDialog_End = deleClose;
            if (shared.playObjectRootPanel != null) shared.playObjectRootPanel.Active();

            return shared;
        }

        GameObject script = new GameObject("FriendListDialog");
        script.AddComponent<GUIFriendListDialog>();
        shared.deleCloseDialog_End = deleClose;

        return shared;
    }

    /// <summary>
    /// Hides the stage map once the dialog fully covers it; ProcessPush_ExitButton shows the map
    /// again.
    /// </summary>
    void TransitionEndDelegate_Open( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restarts the rank-level animation on the rows that are currently shown; Scrolling and
    /// RefreshFriendList call it after rows move.
    /// </summary>
    void InitFriendScrollListUserLevelAnimation()
    {
        foreach (FriendListContainer item in listFriendListContainers)
        {
            if (item.parentObjectPanel.gameObject.activeSelf == true)
            {
                item.aniRankLevelImage.SetResetAnimation();
            }
        }
    }

    /// <summary>
    /// Hides a row whose position, transformed by the list root's animation matrix, lies a full row
    /// above fViewMinY (at or below 148 - 39 = 109) or at or below the band's bottom (538). A row
    /// partly above the band stays active, and the top mask covers it.
    /// </summary>
    void UpdateSetActiveList(FriendListContainer container)
    {
        Vector2 pos = (container.parentObjectPanel.localMatrix * listRootObjectPanel.aniMatrix).MultiplyVector2(Vector2.zero);
        if (pos.y <= fViewMinY - fYGap)
        {
            container.parentObjectPanel.gameObject.SetActive(false);
            return;
        }
        else if (pos.y >= fViewMaxY)
        {
            container.parentObjectPanel.gameObject.SetActive(false);
            return;
        }
        container.parentObjectPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Creates one row for each friend in the community data, positions each row, and then applies
    /// a random initial sort.
    /// </summary>
    public void SetInitFriendScrollList()
    {
        for (int i = 0; i < UserMessengerCommunity.shared.listFriendListData.Count; i++)
        {
            FriendListContainer friendListContainer = new FriendListContainer(listRootObjectPanel, UserMessengerCommunity.shared.listFriendListData[i], false);
            listFriendListContainers.Add(friendListContainer);
            listFriendListContainers[i].SetZTest();
            listFriendListContainers[i].parentObjectPanel.SetPosition(0, i * fYGap);
            listFriendListContainers[i].parentObjectPanel.UpdateAnimationRecursively();
            UpdateSetActiveList(listFriendListContainers[i]);
        }
        // Example: 25 friends give -(25 - 10) * 39 = -585; 5 friends give +195, which Mathf.Min
        // turns into 0, so a short list cannot scroll.
        fScrollMinY = Mathf.Min(0f, -(listFriendListContainers.Count - fScrollListContainerViewCount) * fYGap);
        // Random.Range with int bounds excludes the upper bound, so the column is one of the enum
        // values 1 to 4.
        ResetFriendListSort((FRIENDLIST_SORT_ORDER)UnityEngine.Random.Range(1, 5));
    }

    /// <summary>
    /// Sorts the rows by the chosen column and then repositions them. Each call plays the button
    /// sound, including the initial call from SetInitFriendScrollList.
    /// </summary>
    public void ResetFriendListSort(FRIENDLIST_SORT_ORDER order)
    {
        // A newly chosen column always starts from direction -1; picking the same column again
        // keeps the flipped direction.
        if (sortOrderFlipType != order)
        {
            sortOrderFlipType = order;
            sortOrderFlipTab = -1;
        }
        BF2Sound.PlayButtonPush();

        switch (order)
        {
            case FRIENDLIST_SORT_ORDER.USER_NAME:
                listFriendListContainers.Sort(
                    delegate(FriendListContainer x, FriendListContainer y)
                    {
                        // Name sort multiplies by -sortOrderFlipTab, so the first sort (flip tab
                        // -1) is ascending by string comparison.
                        return (-1 * sortOrderFlipTab) 
                        * (x.sprTxtFriendName.txt.textMesh.strText.CompareTo(y.sprTxtFriendName.txt.textMesh.strText));
                    }
                );
                sortOrderFlipTab = (sortOrderFlipTab == 1) ? (sbyte)-1 : (sbyte)1;
                break;
            case FRIENDLIST_SORT_ORDER.SINGLE_SCORE:
                listFriendListContainers.Sort(
                    delegate(FriendListContainer x, FriendListContainer y)
                    {
                        // Numeric columns multiply by sortOrderFlipTab directly. For example, with
                        // the tab at -1, scores 5 and 9 compare as -1 * -1 = 1, so 9 comes first:
                        // the first sort is descending. The shown text is parsed with
                        // Convert.ToInt32.
                        return (sortOrderFlipTab) 
                        * (Convert.ToInt32(x.sprTxtSingleScore.txt.textMesh.strText).CompareTo(Convert.ToInt32(y.sprTxtSingleScore.txt.textMesh.strText)));
                    }
                );
                sortOrderFlipTab = (sortOrderFlipTab == 1) ? (sbyte)-1 : (sbyte)1;
                break;
            case FRIENDLIST_SORT_ORDER.MULTI_RANK:
                listFriendListContainers.Sort(
                    delegate(FriendListContainer x, FriendListContainer y)
                    {
                        return (sortOrderFlipTab) 
                        * (Convert.ToInt32(x.sprTxtMultiRank.txt.textMesh.strText).CompareTo(Convert.ToInt32(y.sprTxtMultiRank.txt.textMesh.strText)));
                    }
                );
                sortOrderFlipTab = (sortOrderFlipTab == 1) ? (sbyte)-1 : (sbyte)1;
                break;
            case FRIENDLIST_SORT_ORDER.AQUA_POINT:
                listFriendListContainers.Sort(
                    delegate(FriendListContainer x, FriendListContainer y)
                    {
                        return (sortOrderFlipTab) * (Convert.ToInt32(x.sprTxtAquariumPoint.txt.textMesh.strText).CompareTo(Convert.ToInt32(y.sprTxtAquariumPoint.txt.textMesh.strText)));
                    }
                );
                sortOrderFlipTab = (sortOrderFlipTab == 1) ? (sbyte)-1 : (sbyte)1;
                break;
            case FRIENDLIST_SORT_ORDER.ONLINE:
                // The online sort uses CompareMultiCheck, which reads sortOrderFlipTab before it
                // is flipped below.
                listFriendListContainers.Sort(CompareMultiCheck);
                sortOrderFlipTab = (sortOrderFlipTab == 1) ? (sbyte)-1 : (sbyte)1;
                break;

            default:
                Debug.LogError("ResetFriendListSort Error..");
                break;
        }

        // Sorting moved the rows, so the selected indices are rebuilt from the check marks, which
        // travel with their rows.
        ResetSelectedFriendList();
        RefreshFriendList();
    }

    /// <summary>
    /// Name comparison by length first: with the tab at 1, a shorter name gives 1 and so sorts
    /// after a longer one. Names of equal length are ordered by string comparison times
    /// -sortOrderFlipTab.
    /// </summary>
    public int CompareUserNameCheck(FriendListContainer x, FriendListContainer y)
    {
        string xName = x.sprTxtFriendName.txt.textMesh.strText;
        string yName = y.sprTxtFriendName.txt.textMesh.strText;

        if (xName.Length < yName.Length)    return (sortOrderFlipTab);
        else if (xName.Length > yName.Length)   return (sortOrderFlipTab) * (-1);
        
        return (sortOrderFlipTab) * (-1) * (x.sprTxtFriendName.txt.textMesh.strText.CompareTo(y.sprTxtFriendName.txt.textMesh.strText));
    }

    /// <summary>
    /// Rows whose online sprite shows motion index 22 are placed on one side of all other rows, and
    /// those rows are ordered among themselves by single score with the same direction rule as the
    /// numeric columns. Two rows that both lack index 22 compare as equal.
    /// </summary>
    public int CompareMultiCheck(FriendListContainer x, FriendListContainer y)
    {
        int xMotionIndex = x.sprOnlineState.GetMotionIndex();
        int yMotionIndex = y.sprOnlineState.GetMotionIndex();

        if (xMotionIndex == 22 && yMotionIndex == 22)
            return (sortOrderFlipTab) * (Convert.ToInt32(x.sprTxtSingleScore.txt.textMesh.strText).CompareTo(Convert.ToInt32(y.sprTxtSingleScore.txt.textMesh.strText)));

        if (xMotionIndex == 22)
            return (sortOrderFlipTab);

        if (yMotionIndex == 22)
            return (sortOrderFlipTab) * (-1);

        return 0;
    }

    /// <summary>
    /// Rebuilds the selection from the check-mark sprites, so the indices are ascending and match
    /// the current row order.
    /// </summary>
    void ResetSelectedFriendList()
    {
        listSelectedFriendLists.Clear();
        for (int i = 0; i < listFriendListContainers.Count; i++)
        {
            if (listFriendListContainers[i].sprCheckButtonMark.IsActive())
                listSelectedFriendLists.Add(i);
        }
    }

    /// <summary>
    /// Re-lays every row at index times fYGap, updates visibility, and recomputes fScrollMinY
    /// because the row count may have changed.
    /// </summary>
    void RefreshFriendList()
    {
        for (int i = 0; i < listFriendListContainers.Count; i++)
        {
            listFriendListContainers[i].parentObjectPanel.SetPosition(0, i * fYGap);
            listFriendListContainers[i].parentObjectPanel.UpdateAnimationRecursively();
            UpdateSetActiveList(listFriendListContainers[i]);
        }
        fScrollMinY = Mathf.Min(0f, -(listFriendListContainers.Count - fScrollListContainerViewCount) * fYGap);
        InitFriendScrollListUserLevelAnimation();
    }

    /// <summary>
    /// Creates the background animation, the title, the five sort tabs, the four action buttons,
    /// the back button and the two scroll masks under parentBase. The positions are fixed layout
    /// values.
    /// </summary>
    void Init_UIs(PlayObjectBase parentBase)
    {
        // background
        aniBackgroundDialog = AnimationPlay.CreateAnimationPlay(parentBase, BF2FilePath.BUILTIN_UI_SPLIT + "RANKING/" + "RANKING.ANI", 0);
        aniBackgroundDialog.SetPosition(BF2Screen.center);
        // The named track is hidden here and again in Update whenever the animation makes it
        // active.
        backgroundImageToby = aniBackgroundDialog.GetAniTrackPlayObjectBaseForName("Layer 3");
        backgroundImageToby.InActive();

        // string
        PlayObjectPanel        PanelDialogString = PlayObjectPanel.CreatePanel(parentBase);
        PanelDialogString.SetPosition(BF2Screen.center);

        txtDialogName = SETextMesh_Play.CreateTextMeshPlay(PanelDialogString, 411040020u);
        txtDialogName.SetLeftCenterAlignment();
        txtDialogName.SetWorldPosition(-416, -262);

        sprTxtIDTab = new SpritePlaySETextMesh_Play(SpritePlay.CreateSpritePlay(PanelDialogString, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/" + "MESSENGER.ISP", 16),
                                                SETextMesh_Play.CreateTextMeshPlay(PanelDialogString, 411040070u));
        sprTxtIDTab.spr.SetWorldPosition(-297, -192);
        sprTxtIDTab.txt.SetWorldPosition(-297, -193);
        sprTxtSingleScoreTab = new SpritePlaySETextMesh_Play(SpritePlay.CreateSpritePlay(PanelDialogString, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/" + "MESSENGER.ISP", 13),
                                                SETextMesh_Play.CreateTextMeshPlay(PanelDialogString, 411040080u));
        sprTxtSingleScoreTab.spr.SetWorldPosition(-69, -192);
        sprTxtSingleScoreTab.txt.SetWorldPosition(-69, -193);
        sprTxtMultiRankTab = new SpritePlaySETextMesh_Play(SpritePlay.CreateSpritePlay(PanelDialogString, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/" + "MESSENGER.ISP", 13),
                                                SETextMesh_Play.CreateTextMeshPlay(PanelDialogString, 411040090u));
        sprTxtMultiRankTab.spr.SetWorldPosition(94, -192);
        sprTxtMultiRankTab.txt.SetWorldPosition(94, -193);
        sprTxtAquariumPointTab = new  SpritePlaySETextMesh_Play(SpritePlay.CreateSpritePlay(PanelDialogString, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/" + "MESSENGER.ISP", 13),
                                                SETextMesh_Play.CreateTextMeshPlay(PanelDialogString, 411040100u));
        sprTxtAquariumPointTab.spr.SetWorldPosition(257, -192);
        sprTxtAquariumPointTab.txt.SetWorldPosition(257, -193);
        sprTxtOnlineTab = new SpritePlaySETextMesh_Play(SpritePlay.CreateSpritePlay(PanelDialogString, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/" + "MESSENGER.ISP", 19),
                                                SETextMesh_Play.CreateTextMeshPlay(PanelDialogString, 411040110u));
        sprTxtOnlineTab.spr.SetWorldPosition(387, -192);
        sprTxtOnlineTab.txt.SetWorldPosition(387, -193);
        
        // 버튼
        sprAddFriend = GUIHelperClass.CreateButton(PanelDialogString, enGUI_GLOBAL_DIALOG_BTN.YES, 411010120u);
        sprAddFriend.SetPosition(-362, 266);
        sprAddFriend.SetScale(0.8f);
            
        sprGiftCoinFriend = GUIHelperClass.CreateButton(PanelDialogString, enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, 411010090u);
        sprGiftCoinFriend.SetPosition(-18, 266);
        sprGiftCoinFriend.SetScale(0.8f);

        sprMatchRequest = GUIHelperClass.CreateButton(PanelDialogString, enGUI_GLOBAL_DIALOG_BTN.NO, 411010140u);
        sprMatchRequest.SetPosition(168, 266);
        sprMatchRequest.SetScale(0.8f);

        sprAquariumVisit = GUIHelperClass.CreateButton(PanelDialogString, enGUI_GLOBAL_DIALOG_BTN.YES, 411010150u);
        sprAquariumVisit.SetPosition(356, 266);
        sprAquariumVisit.SetScale(0.8f);

        sprExitFriendList = SpritePlay.CreateSpritePlay(PanelDialogString, BF2FilePath.BUILTIN + "UI/" + "UI_BACK_BUTTON.ISP", 0);
        sprExitFriendList.SetPosition(378, -264);

        aniBackgroundDialog.UpdateAnimationRecursively();

        // Top mask from the screen top down to fViewMinY; the bottom mask starts at fViewMaxY and
        // is 146 tall.
        sprScrollMaskTop = SpritePlay.CreateMask(parentBase);
        sprScrollMaskTop.SetWorldPosition(0, 0);
        sprScrollMaskTop.SetScalePixel(960, fViewMinY);
        sprScrollMaskBottom = SpritePlay.CreateMask(parentBase);
        sprScrollMaskBottom.SetWorldPosition(0, fViewMaxY);
        sprScrollMaskBottom.SetScalePixel(960, 146f);
    }

    /// <summary>
    /// Result of the nickname keyboard. The keyboard flag is cleared even when the text is empty,
    /// and only a non-empty name is stored and sent.
    /// </summary>
    public void DelegateMethod_AddFriendNameInputResult(string text)
    {
        bOnKeyboardState = false;
        if(text.Length > 0)
        {
            inputNickName = text;
            // Request calls reqeustSend_AddFriend with the connection state; the reply arrives in
            // ServerEventHandler as ADD_FRIEND_WITH_NICKNAME.
            Request(reqeustSend_AddFriend);
        }
    }

	/// <summary>
	/// Returns true only after sending. Without a connection it opens a retry dialog that calls
	/// this same method again with the stored nickname.
	/// </summary>
	protected bool reqeustSend_AddFriend(bool bConnect)
	{
		if ( bConnect == true)
		{
			// Registers the event this dialog now waits for, before the packet is sent.
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.ADD_FRIEND_WITH_NICKNAME);
			
			BFProxyServer.shared.Server.AddFriendWithNickname(inputNickName);

            return true;
		}
		else
		{
			OpenRetryDialog(reqeustSend_AddFriend, null);
		}

        return false;
	} // reqeustSend_AddFriend()

	/// <summary>
	/// Removes every selected row and destroys its panel.
	/// </summary>
	bool DeleteFriendListOK()
	{
        // Ascending order, walked backwards, removes the highest index first, so earlier removals
        // never shift indices still pending. For example, {1, 4} removes row 4 and then row 1.
        listSelectedFriendLists.Sort(
            delegate(int x, int y)
            {
                return x.CompareTo(y);
            });

        for (int i = listSelectedFriendLists.Count-1; i >= 0; i--)
        {
            listFriendListContainers[listSelectedFriendLists[i]].parentObjectPanel.Destroy();
            listFriendListContainers.RemoveAt(listSelectedFriendLists[i]);
        }
        listSelectedFriendLists.Clear();

        // Closes the gaps and recomputes the scroll range for the shorter list.
        RefreshFriendList();

		return true;
	} // DeleteFriendListOK()


    /// <summary>
    /// Called when the match-request dialog closes; touches and the back key reach this dialog
    /// again.
    /// </summary>
    void deleCloseDialog_InvitationMessage()
    {
        bShowMatchRequestInvitationMessage = false;
    }

    /// <summary>
    /// Return callback from the gift shop; it only shows the dialog again, whatever buyItem is.
    /// </summary>
    public void exitGiftCoinCategoryUI(bool buyItem)
    {
        playObjectRootPanel.Active();
        return;
    }

    public bool touchMessengerInputMax(Vector2 vLTPos, BF2Touch touch)
    {
        return true;
    }

    /// <summary>
    /// Returns true to consume a touch. Inactive state, an open child dialog and the keyboard all
    /// return false; a running transition swallows the touch; tabs and buttons come next; and only
    /// then can a drag start.
    /// </summary>
    public bool touchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if (playObjectRootPanel.IsActive() == false)
        {
            return false;
        }

        if (bShowMatchRequestInvitationMessage)
        {
            return false;
        }

        if (bOnKeyboardState)
        {
            return false;
        }

        if (PlayObjectTransitionManager.shared.IsContain(playObjectRootPanel))
        {
            return true;
        }

        // Buttons Check
        if (FriendListCheckButtons(touch))
        {
            return true;
        }

        //  Drag Check
        if (bDrag && (fingerID != touch.fingerId)) return true;
        fingerID = touch.fingerId;

        float y = touch.GetLTScreenPositionRate().y;
        // A drag starts only inside the vertical view band; touches outside it are not consumed.
        if (fViewMinY <= y && y <= fViewMaxY)
        {
            vStartPos = touch.GetLTScreenPositionRate();
            vDragPrev = vStartPos;
            fDragSpeed = 0;
            bDrag = true;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Scrolls by the vertical movement since the last event and keeps that movement as the current
    /// speed and direction.
    /// </summary>
    public void touchMove(Vector2 vLTPos, BF2Touch touch)
    {
        if(fingerID != touch.fingerId) return;
        if (bDrag)
        {
            Scrolling((touch.GetLTScreenPositionRate() - vDragPrev).y);
            fDragSpeed = (touch.GetLTScreenPositionRate() - vDragPrev).y;
            vDragPrev = touch.GetLTScreenPositionRate();

            if (fDragSpeed != 0)
            {
                fScrollDir = (fDragSpeed / Mathf.Abs(fDragSpeed));
            }
        }
    }
    /// <summary>
    /// Handles the release of the dragging finger, first deciding whether the drag was a tap or a
    /// scroll.
    /// </summary>
    public void touchEnd(Vector2 vLTPos, BF2Touch touch)
    {
        if (fingerID != touch.fingerId) return;
        if (bDrag)
        {
            float fDragRange = (vStartPos - vDragPrev).y;

            // Total movement within ±15 counts as a tap: the check mark of each row under the
            // point is toggled, and its index is added to or removed from the selection.
            if (BF2Math.InRange(fDragRange, -Mathf.Abs(15), Mathf.Abs(15)))
            {
                for (int i = 0; i < listFriendListContainers.Count; i++)
                {
                    if (listFriendListContainers[i].CheckBoundaryRectListItemAll(touch.GetLTScreenPositionRate()))
                    {
                        bool bActive = listFriendListContainers[i].sprCheckButtonMark.SwitchActive();
                        

                        if (bActive)
                        {
                            listSelectedFriendLists.Add(i);
                        }
                        else 
                        {
                            for (int j = 0; j < listSelectedFriendLists.Count; j++)
                            {
                                if (listSelectedFriendLists[j] == i)
                                {
                                    listSelectedFriendLists.RemoveAt(j);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // For a scroll, the final speed is whichever of the last move delta and the
                // release delta is larger in the direction of travel, capped at ±10. For example,
                // a speed of 14 becomes 10.
                float drag = (touch.GetLTScreenPositionRate() - vDragPrev).y;
                if (drag < 0)
                {
                    fDragSpeed = Mathf.Min(fDragSpeed, drag);
                }
                else
                {
                    fDragSpeed = Mathf.Max(fDragSpeed, drag);
                }

                if (Mathf.Abs(fDragSpeed) > 10)
                {
                    fDragSpeed = fDragSpeed / Mathf.Abs(fDragSpeed) * 10;
                }

                if (fDragSpeed != 0)
                {
                    fScrollDir = (fDragSpeed / Mathf.Abs(fDragSpeed));
                }
            }

            bDrag = false; 
            // The snap step in Update runs only after a drag, not after a tap as well; bDrag is
            // cleared in both cases.
            bDragEnd = true;
        }        
    }

    /// <summary>
    /// Every 2 seconds of fixed steps, all rows switch together between profile picture and level
    /// image. Inside FixedUpdate, Unity's Time.deltaTime gives the fixed time step.
    /// </summary>
    void FixedUpdate()
    {
        fProfilePictureToggleTime -= Time.deltaTime;
        if (fProfilePictureToggleTime < 0)
        {
            fProfilePictureToggleTime = 2f;

            if (bProfilePicture)
            {
                foreach (FriendListContainer item in listFriendListContainers)
                {
                    item.SetViewFacebookPicture();
                }
            }
            else
            {
                foreach (FriendListContainer item in listFriendListContainers)
                {
                    item.SetViewLevelImage();
                }
            }

            bProfilePicture = !bProfilePicture;
        }
    }

    /// <summary>
    /// Runs one motion step per frame, but only when no drag is active; the branches are tried in
    /// order.
    /// </summary>
    void Update()
    {
        if (backgroundImageToby != null && backgroundImageToby.IsActive())
        {
            backgroundImageToby.InActive();
            aniBackgroundDialog.UpdateAnimationRecursively();
        }

        if (listRootObjectPanel == null) return;

        //  Scroll Check
        if (bDrag) return;

        // Inertia: the speed drops by 10 per second while the list scrolls by it. When Scrolling
        // reports heavy overscroll past 150, the speed is zeroed.
        if (fDragSpeed > 3)
        {
            fDragSpeed = fDragSpeed - 10 * Time.deltaTime;
            if (Scrolling(fDragSpeed))
            {
                fDragSpeed = 0;
            }
        }
        else if (fDragSpeed < -3)
        {
            fDragSpeed = fDragSpeed + 10 * Time.deltaTime;
            if (Scrolling(fDragSpeed))
            {
                fDragSpeed = 0;
            }
        }
        else if (listRootObjectPanel.GetPosition().y > 0)
        {
            float per = Mathf.Lerp(0, listRootObjectPanel.GetPosition().y, Time.deltaTime * 10);

            Scrolling(-per);
            bDragEnd = false;
        }
        else if (listRootObjectPanel.GetPosition().y < fScrollMinY)
        {
            float per = listRootObjectPanel.GetPosition().y - fScrollMinY;
            float a = Mathf.Lerp(0, per, Time.deltaTime * 10);

            Scrolling(-a);
            bDragEnd = false;
        }
        else if (bDragEnd)
        {
            int posY = Mathf.Abs((int)listRootObjectPanel.GetPosition().y) % (int)fYGap;
            float offset = 0;
            if (fScrollDir == 1)
            {
                offset = Mathf.Lerp(0, posY, Time.deltaTime * 2);
                if (offset > posY)
                {
                    offset = (int)posY;
                }
                Scrolling(offset);
            }
            else
            {
                offset = Mathf.Lerp(0, fYGap - posY, Time.deltaTime * 2);
                if (offset > posY)
                {
                    offset = (int)posY;
                }
                Scrolling(-offset);
            }

            // The snap ends once the list is less than 1 unit from a row boundary.
            if (posY < 1f)
            {
                bDragEnd = false;
            }
        }

        // Speeds below 1 are dropped so that tiny residual motion does not keep the snap and
        // inertia steps alive.
        if (Mathf.Abs(fDragSpeed) < 1f)
        {
            fDragSpeed = 0f;
        }
    }

    /// <summary>
    /// Moves the list root by fPos with resistance beyond its range. Above 0 only half the step
    /// applies, and above 150 only a tenth, which also returns true. The bottom bound fScrollMinY
    /// works the same way. For example, at y = 100 a step of 80 would reach 180, so y becomes 108
    /// and the method returns true.
    /// </summary>
    bool Scrolling(float fPos)
    {
        Vector2 pos = listRootObjectPanel.GetPosition();
        float newPos = pos.y + fPos;

        bool result = false;

        if (newPos > 150)
        {
            newPos = pos.y + fPos * 0.1f;
            result = true;
        }
        else if (newPos > 0)
        {
            newPos = pos.y + fPos * 0.5f;
        }

        if (newPos < fScrollMinY - 150)
        {
            newPos = pos.y + fPos * 0.1f;
            result = true;
        }
        else if (newPos < fScrollMinY)
        {
            newPos = pos.y + fPos * 0.5f;
        }

        listRootObjectPanel.SetPosition(pos.x, newPos);
        // The animation matrix must be refreshed before UpdateList, because UpdateList reads it to
        // place each row.
        listRootObjectPanel.UpdateAniMatrix();

        UpdateList();
        if (Mathf.Abs(fPos) >= 0.1f) InitFriendScrollListUserLevelAnimation();

        listRootObjectPanel.UpdateAnimationRecursively();

        return result;
    }

    /// <summary>
    /// Same visibility test as UpdateSetActiveList, but the band edges are scaled about screen
    /// center by the root's x scale (aniMatrix._11). This keeps the culling right while the dialog
    /// is scaled during its transitions; at scale 1 the edges equal fViewMinY and fViewMaxY.
    /// </summary>
    void UpdateList()
    {
        float fViewMinYY = BF2Screen.center.y + (fViewMinY - BF2Screen.center.y) * listRootObjectPanel.aniMatrix._11;
        float fViewMaxYY = BF2Screen.center.y + (fViewMaxY - BF2Screen.center.y) * listRootObjectPanel.aniMatrix._11;

        foreach (FriendListContainer container in listFriendListContainers)
        {
            Vector2 pos = (container.parentObjectPanel.localMatrix * listRootObjectPanel.aniMatrix).MultiplyVector2(Vector2.zero);
            if (pos.y <= fViewMinYY - fYGap)
            {
                container.parentObjectPanel.gameObject.SetActive(false);
                continue;
            }
            else if (pos.y >= fViewMaxYY)
            {
                container.parentObjectPanel.gameObject.SetActive(false);
                continue;
            }
            container.parentObjectPanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Destroys the root panel and the GameObject and empties both lists, without calling the close
    /// callback.
    /// </summary>
    void DestoryFriendListDialog()
    {
        playObjectRootPanel.Destroy();
        listFriendListContainers.Clear();
        listSelectedFriendLists.Clear();

        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Skipped during application quit. Otherwise it clears the shared instance and removes the
    /// handlers registered in GetFriendListResult by their priority keys.
    /// </summary>
    protected override void OnDestroy()
    {
        if (BF2Global.bOnApplicationQuit) return;

        base.OnDestroy();

        shared = null;

        InputControl.shared.DEL_DelegateMethod(-59995);
        InputControl.shared.DEL_DelegateMethod_BackPressed(-59995);
        InputControl.shared.DEL_DelegateMethod(-59991);
    }

    /// <summary>
    /// Hit-tests the tabs first, then the back button, then the four action buttons, and returns
    /// true as soon as one is hit.
    /// </summary>
    bool FriendListCheckButtons(BF2Touch touch)
    {
        if (sprTxtIDTab.spr.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            ResetFriendListSort(FRIENDLIST_SORT_ORDER.USER_NAME);
            return true;
        }
        if (sprTxtSingleScoreTab.spr.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            ResetFriendListSort(FRIENDLIST_SORT_ORDER.SINGLE_SCORE);
            return true;
        }
        if (sprTxtMultiRankTab.spr.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            ResetFriendListSort(FRIENDLIST_SORT_ORDER.MULTI_RANK);
            return true;
        }
        if (sprTxtAquariumPointTab.spr.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            ResetFriendListSort(FRIENDLIST_SORT_ORDER.AQUA_POINT);
            return true;
        }
        if (sprTxtOnlineTab.spr.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            ResetFriendListSort(FRIENDLIST_SORT_ORDER.ONLINE);
            return true;
        }

        if (sprExitFriendList.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            ProcessPush_ExitButton();
            return true;
        }
        if (sprAddFriend.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            // 닉네임 입력 > 닉네임 확인 요청 > 닉네임 있으면 추가 확인창, 없으면 추가 못시킴.
            BF2Sound.PlayButtonPush();

            GUIGlobalNickNameInput.TryInput(
                this.DelegateMethod_AddFriendNameInputResult,
                "", enNICKNAME_INPUT_TYPE.ADD_FRIEND);

            bOnKeyboardState = true;

            return true;
        }
        if (sprGiftCoinFriend.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            // 선물할 친구 선택 > 누구에게 보낼껀지 txt로 표시
            BF2Sound.PlayButtonPush();
            // Gifting needs exactly one selected friend: none and more than one each show their
            // own message.
            if (listSelectedFriendLists.Count <= 0)
            {
                GUIGlobalDialog.Create_Confirm(null).Show(411060020u);
                return true;
            }
            if (listSelectedFriendLists.Count > 1)
            {
                GUIGlobalDialog.Create_Confirm(null).Show(411060030u);
                return true;
            }
            // The bank tab opens with the selected friend's name as the receiver, and this dialog
            // is hidden until exitGiftCoinCategoryUI runs.
            MainShopCategoryUI categoryUI = MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption(this.exitGiftCoinCategoryUI, SHOP_TAB_INDEX.BANK);
            categoryUI.CategoryIndex = SHOP_TAB_INDEX.BANK;
            categoryUI.SetGiftReciver(listFriendListContainers[listSelectedFriendLists[0]].sprTxtFriendName.txt.textMesh.GetText());
            playObjectRootPanel.InActive();

            return true;
        }
        if (sprMatchRequest.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            // 도전신청
            BF2Sound.PlayButtonPush();

            if (listSelectedFriendLists.Count <= 0)
            {
                GUIGlobalDialog.Create_Confirm(null).Show(411060020u);
                return true;
            }

            // A match request takes one to three selected friends; their names and serial numbers
            // are passed in selection order.
            if (listSelectedFriendLists.Count > 3)
            {
                GUIGlobalDialog.Create_Confirm(null).Show(411060040u);
                return true;
            }
            
            List<string> targetNickName = new List<string>();
            List<uint> targetUserSN = new List<uint>();
            for (int i = 0; i < listSelectedFriendLists.Count; i++)
            {
                targetNickName.Add(listFriendListContainers[listSelectedFriendLists[i]].sprTxtFriendName.txt.textMesh.GetText());
                targetUserSN.Add(listFriendListContainers[listSelectedFriendLists[i]].userSN);
            }
            GUIGlobalMultiChallengeRequest.Show(this.deleCloseDialog_InvitationMessage, targetNickName, targetUserSN);
            // Blocks this dialog's touches and back key until deleCloseDialog_InvitationMessage
            // runs.
            bShowMatchRequestInvitationMessage = true;
            return true;
        }
        if (sprAquariumVisit.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            // 로딩하고 이동하기
            BF2Sound.PlayButtonPush();
            
            // An aquarium visit needs exactly one selected friend, whose aquarium is then
            // requested by nickname.
            if (listSelectedFriendLists.Count <= 0)
            {
                GUIGlobalDialog.Create_Confirm(null).Show(411060020u);
                return true;
            }

            if (listSelectedFriendLists.Count > 1)
            {
                GUIGlobalDialog.Create_Confirm(null).Show(411060030u);
                return true;
            }

            string targetUserName = listFriendListContainers[listSelectedFriendLists[0]].sprTxtFriendName.txt.textMesh.GetText();
            PacketHandler_GetUserAquarium.GetUserAquarium(targetUserName, 0, GetUserAquariumResult);           

            return true;
        }
        return false;
    }
    /// <summary>
    /// Holds the aquarium reply between GetUserAquariumResult and the asset-bundle callback; both
    /// fields are cleared afterwards.
    /// </summary>
    UserAquarium userAquarium = null;
    List<byte> aquas = null;
    /// <summary>
    /// Code 99999999 returns silently; any other non-zero code shows an error. On success the data
    /// is stored, and the aquarium scene's asset bundle is checked or downloaded before moving on.
    /// </summary>
    void GetUserAquariumResult(UserAquarium userAquarium_, List<byte> aquas_, uint retCode)
    {
        if (retCode == 99999999u) return;

        if (retCode != 0)
        {
            GUIGlobalDialog.Create_Confirm(null).Show(401060290u);
            return;
        }

        userAquarium = userAquarium_;
        aquas = aquas_;
        BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoGetUserAquariumResult, SCENE_LEVEL_NAME.AQUARIUM);
    }

    /// <summary>
    /// Loads the friend's aquarium into visit mode and switches to the aquarium scene; if the
    /// bundle is not permitted, it only drops the stored data.
    /// </summary>
    void GotoGetUserAquariumResult(bool bPermit)
    {
        if (!bPermit)
        {
            userAquarium = null;
            aquas = null;
            return;
        }

        UserAquariumInfo.SetbVisitMode(true);
        // Slot 0 receives the server data; every other slot is disabled and marked as not loaded.
        UserAquariumInfo.Shared().GetAquariumData().aquariumAll[0].LoadFromServer(userAquarium.Aquarium, false);
        for (int i = 1; i < UserAquariumInfo.Shared().GetAquariumData().aquariumAll.Length; i++)
        {
            UserAquariumInfo.Shared().GetAquariumData().aquariumAll[i].enabled = false;
            UserAquariumInfo.Shared().GetAquariumData().aquariumAll[i].bLoadedFromServer = false;
        }
        UserAquariumInfo.visitUserAqaurium = userAquarium;

        // Each byte in aquas is a slot index to enable, which may include slot 0 again.
        foreach (byte aqua in aquas)
        {
            UserAquariumInfo.Shared().GetAquariumData().aquariumAll[(int)aqua].enabled = true;
        }


        AquariumPlay.bOtherPlayerEnterAquarium = true;
        AquariumPlay.enterAquariumOtherUserName = userAquarium.Nickname;

        BF2SceneLevel.shared.SetCurrentTargetScene();
        BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.AQUARIUM);

        userAquarium = null;
        aquas = null;
    }

    /// <summary>
    /// Shows the stage map again right away, then scales the dialog from 1 to 0 over 0.5; the
    /// transition end destroys it.
    /// </summary>
    void ProcessPush_ExitButton()
    {
        BF2Sound.PlayButtonPush();
        BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive(true);

        playObjectRootPanel.SetScale(1f);
        playObjectRootPanel.UpdateAnimationRecursively();
        PlayObjectTransitionScale pt = PlayObjectTransitionScale.CreateTransition(playObjectRootPanel, Vector2.zero, 0.5f, -1000, TransitionEndDelegate_ExitButton);
    }

    /// <summary>
    /// Destroys the root and the GameObject, then calls the close callback given to Show, if there
    /// is one.
    /// </summary>
    void TransitionEndDelegate_ExitButton(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        playObjectRootPanel.Destroy(); playObjectRootPanel = null;
        GameObject.Destroy(gameObject);

        if (deleCloseDialog_End != null) deleCloseDialog_End();
    }

    /// <summary>
    /// Handles the server replies this dialog waits for: adding a friend by nickname and a lost
    /// connection.
    /// </summary>
    protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
    {
        base.ServerEventHandler(code, retCode, param1, param2);

        switch (code)
        {
            case NOTIFY_EVENT_CODE.ADD_FRIEND_WITH_NICKNAME:

                // The reply is used only while a request is pending, and the pending flag is
                // cleared before the result is checked.
                if (this.bWaitingResponse == true)
                {
                    this.bWaitingResponse = false;

                    if (retCode != 0)
                    {
                        GUIGlobalDialog.Create_Confirm(null).Show(401060320u);
                    }
                    else
                    {
                        if (param1 == null) break;

                        FriendInfo friendInfo;
                        // param1 carries the new friend's serial number; the reply is ignored if
                        // the friend is not in the current user's friend group.
                        BFProxyServer.shared.Server.Me.FriendGroup.Friends.TryGetValue((uint)param1, out friendInfo);
                        if (friendInfo == null) break;

                        UserFriendListData userFriendListData = new UserFriendListData(friendInfo);
                        // New friends go to the top of the list; inserting shifts every index, so
                        // the selection is rebuilt before the rows are re-laid.
                        listFriendListContainers.Insert(0, new FriendListContainer(listRootObjectPanel, userFriendListData, false));
                        listFriendListContainers[0].SetZTest();
                        ResetSelectedFriendList();
                        RefreshFriendList();

                        bOnKeyboardState = false;
                        // Scrolls back to the top so that the new row is visible.
                        listRootObjectPanel.SetPosition(Vector2.zero);
                        listRootObjectPanel.UpdateAnimationRecursively();
                        UpdateList();

                        UserMessengerCommunity.shared.AddFriendListContainer(userFriendListData);
                    }
                }

                break;
			case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
				if (bWaitingResponse)
				{
					// After a disconnect, only a pending add-friend request is offered a retry.
					if (delegateSendPacket_Called == reqeustSend_AddFriend)
					{
						OpenRetryDialog(reqeustSend_AddFriend, null);
					}
				}
				bWaitingResponse = false;
				break;
            default:
                break;
        }
    }
}
