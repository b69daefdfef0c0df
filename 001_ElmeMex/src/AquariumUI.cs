/* ---------------------------------------------------
  	연속출력 .METHOD
ExitButton		: 인벤토니리 나가기
FishFoodButton	: 물고기 먹이 주기
AquaEditorButton: 에디터 모드
WeekTopButton	: 이주일의 수족관
PictureButton	: 사진찍기
AquaChange		: 수족관 교체

--------------------------------------------------- */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

//-----
//물고기 먹이는 
//CloseSubMenuWindow() 에서 모두 제거
//-----

//-----
//Info : 
// 수족관 UI
//------
public class AquariumUI : SEUIBase
{
	private string					aquaResPath = "Data-BuiltIn/EZGUI_IMAGE/Aquarium/";
	#region [물고기 먹이주기 변수]
	/// <summary>
	/// Five food slots. The index here is the food info index and the suffix of OnFishFood0..4.
	/// arrTxtFFCountPlay is indexed alongside it, so both arrays must stay the same length.
	/// </summary>
	private	UIButton[]				btnArrFF = new UIButton[ 5 ];
	private	SETextMesh_Play[]		arrTxtFFCountPlay = new SETextMesh_Play[ 5 ];
	private	PlayObjectPanel			txtArrFFRootPanel;

	private	UIButton				btnCurrentFishFood;
	private	SETextMesh_Play			txtCurrentFishFood;
	private	bool					bGetFishFood;
	private	bool					bGiveFishFood;
	/// <summary>
	/// Stays -1 until a slot is picked. CreateFishFood and GiveFishFood index food info and the
	/// count texts with it, so a slot must be chosen first.
	/// </summary>
	private	int						currentFishFoodIndex = -1;
	private	bool					bSwitchGiveFishFood;
	/// <summary>
	/// Tilt step counter. It climbs to 2 while the held food tips forward, then falls back to 0 as
	/// it returns.
	/// </summary>
	private	int						fishFoodRotateCount;
	#endregion
	#region[버튼]
	private	UIPanel					panel;
	private	UIButton				btnExit;
	private	UIButton				btnFishFood;
	private	UIButton				btnAquaEditor;
	private	UIButton				btnWeekTop;
	private	UIButton				btnPicture;
	private	UIButton				btnAquaChange;
	//
	private	UIButton				btnAddFriend;
	//-----
	//적극 추천 버튼 관련 추가
	private	AnimationPlay			aniGiveCoolButton;
	private	AnimationPlay			aniGiveBadButton;
	//-----
	private List<UIButton>			listBlinkAquariumUIButtons = new List<UIButton>(); 

	private float					blinkBaseIconAlpha;
	/// <summary>
	/// This also sets the fade direction. SHOW means alpha is rising and HIDE means it is falling.
	/// </summary>
	private UI_ICON_FLAG			blinkBaseIconFlag = UI_ICON_FLAG.SHOW; 
#endregion
	/// <summary>
	/// Click gates. While a flag is false, the matching click handler returns at once. All start
	/// true.
	/// </summary>
	private bool					bPushState_btnExit = true;
	private bool					bPushState_btnFishFood = true;
	private bool					bPushState_btnAquaEditor = true;
	private bool					bPushState_btnWeekTop = true;
	private bool					bPushState_btnPicture = true;
	private bool					bPushState_btnAquaChange = true;
	private bool					bPushState_btnAddFriend = true;

	#region [변경버튼]
	private GameObject				aquaChangeBase;
	private	UIButton				btnAquaChangeWindow;
	private	UIButton				btnAquaChange1;
	private	UIButton				btnAquaChange2;
	private	UIButton				btnAquaChange3;

	#endregion
	#region [물고기 먹이 변수]
	private GameObject				aquaFFBase;
	private	UIButton				btnAquaFFWindow;
	private	UIButton				btnAquaFFAdd;
	private	UIButton				btnAquaFFWindowTri;
	#endregion

	//디스플레이 출력될 사진
	private Texture2D texPicture;


	//============ Play Attribute ==========
	public UIButton GetBtnAquaChange1() { return btnAquaChange1; }
	public UIButton GetBtnAquaChange2() { return btnAquaChange2; }
	public UIButton GetBtnAquaChange3() { return btnAquaChange3; }

	/// <summary>
	/// Gets or sets the panel.
	/// </summary>
	/// <value>The panel.</value>
	public UIPanel Panel
	{
		get { return panel; }
		set { panel = value; }

	}	//public UIPanel Panel

	
	/// <summary>
	/// Gets the current fish food.
	/// </summary>
	/// <value>The current fish food.</value>
	public UIButton BtnCurrentFishFood
	{
		get {return btnCurrentFishFood;}
		// Assignments are ignored. The held food is only set inside HideCurrentFood.
		set {}
	}	//public UIButton BtnCurrentFishFood
	#region[현재 먹이 확인]
	public bool IsCurrentFishFood()
	{
		if( btnCurrentFishFood != null )
			return true;
		else
			return false;
	}	//public bool IsCurrentFishFood()
#endregion

	public void ShowGiveButtons( bool bShow )
    {
        if( aniGiveCoolButton != null )
        {
            if( bShow == true )
                aniGiveCoolButton.Active();
            else
                aniGiveCoolButton.InActive();
        }	//if( aniGiveCoolButton != null )

        if( aniGiveBadButton != null )
        {
            if( bShow == true )
                aniGiveBadButton.Active();
            else
                aniGiveBadButton.InActive();
        }	//if( aniGiveBadButton != null )
	}	//public void ShowGiveButtons()

	#region[버튼 상태 초기화]
	/// <summary>
	/// Sets the blink aquarium UI buttons.
	/// </summary>
	/// <param name="exit">If set to <c>true</c> exit.</param>
	/// <param name="fishFood">If set to <c>true</c> fish food.</param>
	/// <param name="aquaEditor">If set to <c>true</c> aqua editor.</param>
	/// <param name="weekTop">If set to <c>true</c> week top.</param>
	/// <param name="picture">If set to <c>true</c> picture.</param>
	/// <param name="aquaChange">If set to <c>true</c> aqua change.</param>
	/// <param name="addFriend">If set to <c>true</c> add friend.</param>
	public void	SetBlinkAquariumUIButtons( UI_ICON_FLAG exit, UI_ICON_FLAG fishFood, UI_ICON_FLAG aquaEditor, UI_ICON_FLAG weekTop, UI_ICON_FLAG picture, UI_ICON_FLAG aquaChange, UI_ICON_FLAG addFriend )
	{
        // The list is rebuilt on every call. Any flag other than HIDE makes that button blink.
        listBlinkAquariumUIButtons.Clear();

        // A button dropped from blinking is reset to opaque white. Otherwise it would stay at
        // whatever alpha the last blink step left.
        if( exit != UI_ICON_FLAG.HIDE )
            listBlinkAquariumUIButtons.Add( btnExit );
        else
			btnExit.SetColor( Color.white );

        if( fishFood != UI_ICON_FLAG.HIDE )
            listBlinkAquariumUIButtons.Add(btnFishFood);
        else 
			btnFishFood.SetColor( Color.white );
		
		if( aquaEditor != UI_ICON_FLAG.HIDE )
            listBlinkAquariumUIButtons.Add(btnAquaEditor);
        else
			btnAquaEditor.SetColor( Color.white );

        if( weekTop != UI_ICON_FLAG.HIDE )
            listBlinkAquariumUIButtons.Add(btnWeekTop);
        else
			btnWeekTop.SetColor( Color.white );
		
        if( picture != UI_ICON_FLAG.HIDE )
            listBlinkAquariumUIButtons.Add(btnPicture);
        else
			btnPicture.SetColor( Color.white );
		
		if( aquaChange != UI_ICON_FLAG.HIDE )
            listBlinkAquariumUIButtons.Add(btnAquaChange);
        else
			btnAquaChange.SetColor( Color.white );
		
        if( addFriend != UI_ICON_FLAG.HIDE )
            listBlinkAquariumUIButtons.Add(btnAddFriend);
        else
			btnAddFriend.SetColor( Color.white );
		
	}	//public void	SetBlinkAquariumUIButtons()

	/// <summary>
	/// All listed buttons share one alpha, so they pulse in step. At 0.07 per call, a fade from 0
	/// to 1 takes 15 FixedUpdate calls (15 × 0.07 = 1.05, clamped to 1), so a full pulse takes
	/// about 30. The phase is not reset when the list changes.
	/// </summary>
	public void ProcessBlinkAquariumUIButtons()
	{
		if( listBlinkAquariumUIButtons.Count <= 0 )
			return;

		if( blinkBaseIconFlag == UI_ICON_FLAG.SHOW )
		{
			blinkBaseIconAlpha += 0.07f;
			if( blinkBaseIconAlpha >= 1.0f )
			{
				blinkBaseIconAlpha = 1.0f;
				blinkBaseIconFlag = UI_ICON_FLAG.HIDE;
			}	//if( blinkBaseIconAlpha >= 1.0f )
		}
		else
		{
			blinkBaseIconAlpha -= 0.07f;
			if( blinkBaseIconAlpha <= 0.0f )
			{
				blinkBaseIconAlpha = 0.0f;
				blinkBaseIconFlag = UI_ICON_FLAG.SHOW;
			}	//if( blinkBaseIconAlpha <= 0.0f )
		}	//if( blinkBaseIconFlag == UI_ICON_FLAG.SHOW )

        foreach( UIButton b in listBlinkAquariumUIButtons )
			b.SetColor( new Color(  1.0f, 1.0f, 1.0f, blinkBaseIconAlpha ) );

	}	//public void ProcessBlinkAquariumUIButtons()
#endregion
#region[쿨릭시 버튼 큭릭 사용 안함]
	public void SetActiveAquariumUIPushStateButtons()
	{
		SetAquariumUIPushStateButtons( true, true, true, true, true, true, true );
	}	//public void SetActiveAquariumUIPushStateButtons()

	
	public void SetAquariumUIPushStateButtons( bool exit, bool fishFood, bool aquaEditor, bool weekTop, bool picture,
												bool aquaChange, bool addFriend )
	{
		bPushState_btnExit = exit;
		bPushState_btnFishFood = fishFood;
		bPushState_btnAquaEditor = aquaEditor;
		bPushState_btnWeekTop = weekTop;
		bPushState_btnPicture = picture;
		bPushState_btnAquaChange = aquaChange;
		bPushState_btnAddFriend = addFriend;
	}	//public void SetAquariumUIPushStateButtons()
#endregion

	public void RefreshFFTextCount( int index )
    {
        // This guards both arrays, because they have the same length.
        if( btnArrFF.Length <= index || index < 0 )
            return;

		//남은 수량 표시
       	arrTxtFFCountPlay[ index ].textMesh.SetText( UserAquariumInfo.MyShared().GetAquariumData().GetFishFoodInfoByIndex( index ).count.ToString() );
        
	}	//public void RefreshFFTextCount( int index )

#region[Hide 전체 호출]
	/// <summary>
	/// The add-friend button is not part of this group.
	/// </summary>
	public void OnMainAllUI(bool hide)
	{
		btnAquaChange.Hide(hide);
		btnAquaEditor.Hide(hide );
		btnExit.Hide(hide);
		btnFishFood.Hide(hide);
		btnPicture.Hide(hide );
		btnWeekTop.Hide(hide);
	
		OnAquariumChangeWindow(hide);
		OnClickFishFoodWindow(hide);
	}

	public void OnAquariumChangeWindow(bool hide)
	{
		btnAquaChangeWindow.Hide(hide );
		btnAquaChange1.Hide( hide );
		btnAquaChange2.Hide( hide );
		btnAquaChange3.Hide( hide ) ;
		
	}	//public void OnAquariumChangeWindow(bool hide)

	
	/// <summary>
	/// This hides or shows the food popup: the bubble, its pointer, the add button, every slot
	/// button and its count text.
	/// </summary>
	public void OnClickFishFoodWindow(bool hide)
	{
        btnAquaFFWindow.Hide( hide );
		btnAquaFFAdd.Hide( hide );
		btnAquaFFWindowTri.Hide( hide );

        // Slots can be null before SetInitFishFood runs, hence the check.
        for( int i = 0; i < btnArrFF.Length; ++i )
        {
            if( btnArrFF[ i ] != null )
            {
                btnArrFF[ i ].Hide( hide );
                //수량 표시
                if( arrTxtFFCountPlay[ i ] != null )
                {
                    if( hide == true )
                        arrTxtFFCountPlay[ i ].InActive();
                    else
                        arrTxtFFCountPlay[ i ].Active();
                }	//if( txtArrFFCount[ i ] != null )
            }	//if( btnArrFF[ i ] != null )
        }	//for( int i = 0; i < btnArrFF.Length; ++i )
		
	}	//public void OnClickFishFoodWindow(bool hide)
	/// <summary>
	/// Unlike IsCurrentFishFood, this also requires the held food to be visible.
	/// </summary>
	public bool IsSelectedFishFood()
    {
        return ( btnCurrentFishFood != null && BtnCurrentFishFood.IsHidden() == false );
	}	//public bool IsSelectedFishFood()
	
	public bool IsSelectedFishFoodWindow()
	{
		return !btnAquaFFWindow.IsHidden();
	}	//public bool IsSelectedFishFoodWindow()
	public bool IsSelectedChangeAquarium()
	{
        return !btnAquaChangeWindow.IsHidden();
    }
#endregion

	//============== Methode ================
	//물고기 먹이 초기화 
	private void SetInitFishFood()
	{
        //기존 GUI 오브젝트 제거
        for (int i = 0; i < btnArrFF.Length; ++i)
        {
            // Unity's bool conversion is false for null or destroyed objects. Destroy is deferred
            // to the end of the frame, and the new buttons overwrite these slots below.
            if( btnArrFF[i] )
            {
                Destroy(btnArrFF[i].transform.gameObject);
                //수량 표시
                if( arrTxtFFCountPlay[i] )
                    arrTxtFFCountPlay[i].InActive();

            }   //if(btnArrFF[i] != null)
        }   //for(int i = 0; i < btnArrFF.Length; ++i)

        //버튼 생성
        int nEnableCount = 0;
        // These are per-slot button sizes. All five slots are always created whatever the stored
        // counts, so nEnableCount always ends at 5.
        int[] width = { 72, 76, 76, 79, 80 };
        int[] height = { 56, 62, 65, 70, 73 };
		for( int i = 0; i < width.Length; ++i )
		{
            FishFoodInfo ffInfo = UserAquariumInfo.MyShared().GetAquariumData().GetFishFoodInfoByIndex(i);
            
            AddFishFoodList(ffInfo.id, i, ffInfo.count, width[ i ], height[ i ]);
            nEnableCount++;
		}	//for
        // AdjustFishFoodButton touches all five slots, so every slot must be filled before this
        // call.
        AdjustFishFoodButton(nEnableCount);
	}	//private void SetInitFishFood()

	private void MessageFishFoodEmpty()
	{
        GUIGlobalDialog.Create_YesNo( new DelegateMethod_Dialog_Btn(OnFishFoodEmptyOK), null ).Show( 404070050u );
	}
	/// <summary>
	/// 먹이 숨김 및 표시
	/// </summary>
	/// <param name="hide"></param>
	public void HideCurrentFood( bool hide, UIButton currBtn, SETextMesh_Play currText, int index )
	{
        //먹이가 0일시 먹이 상점으로 이동
		if( hide == false && Convert.ToInt32( arrTxtFFCountPlay[ index ].textMesh.GetText() ) <= 0 )
		{
			// Nothing is picked up when the slot's shown count is 0 or less. bGetFishFood is left
			// unchanged. The count is parsed from the text mesh, and Convert.ToInt32 throws
			// FormatException on non-numeric text.
			MessageFishFoodEmpty();
			return;
		}	//if( hide == false && Convert.ToInt32( txtCurrentFishFood.textMesh.GetText() ) <= 0 )

		//처음 한번만 생성한 후 카운트만 삭감
		if( btnCurrentFishFood == null )
		{
			// Created only when absent. Because Unity's == reports a destroyed object as null,
			// this also rebuilds the held food after any of the Destroy calls that drop it.
			GameObject goBtn = new GameObject( "CurrentFishFood" );
			Debug.Log( goBtn );
			btnCurrentFishFood = goBtn.AddComponent<UIButton>();
			goBtn.layer = LayerMask.NameToLayer( "GUI" );
			goBtn.transform.parent = transform;
		}	//if( btnCurrentFishFood == null )
        
		btnCurrentFishFood.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, currBtn.GetTextureByState( UIButton.CONTROL_STATE.NORMAL ) );
		//임시 위치
		btnCurrentFishFood.Hide( hide );
		btnCurrentFishFood.SetSize( 71, 71 );
		// The collider is turned off so the held food does not catch the touches meant for the
		// tank or for other buttons.
		btnCurrentFishFood.collider.enabled = false;

        //localPosition 잡기떄문에 화면 크기가 바뀌어도 유연하게 연동 되지 않음
        //우선 960 * 640으로 픽스됨
		Vector2 windowRate = new Vector2( BF2Global.ScreenW / Screen.width, BF2Global.ScreenH / Screen.height );
		if(InputControl.shared.lastTouch != null)
		{
			// This maps screen pixels onto the fixed 960×640 layout with its origin at the centre.
			// Example: a 1920×1280 screen gives a rate of 0.5, so a touch at (960, 640) lands at
			// (-480 + 480, -320 + 320) = (0, 0).
			btnCurrentFishFood.transform.localPosition = new Vector3( -960/2 + windowRate.x * InputControl.shared.lastTouch.position.x, -640/2 + windowRate.y * InputControl.shared.lastTouch.position.y, 0.0f );
		}	//if(InputControl.shared.lastTouch != null)

		if( hide == true )
        {
            //수량 표시
            txtCurrentFishFood.InActive();
		}
		else
		{
			//숫자 뽑기
			txtCurrentFishFood.textMesh.SetText( currText.textMesh.GetText() );
			//숫자 위치 가운데로 
			txtCurrentFishFood.SetWorldPosition( btnCurrentFishFood.transform.localPosition.x + 38.0f, -btnCurrentFishFood.transform.localPosition.y-46.0f );
            // The +38 and -46 offsets here must match the ones in GiveFishFood, or the count will
            // jump as the food is dragged.
            txtCurrentFishFood.Active();
        }	//if( hide == true )

		//Create 후 잡았는지?
		bGetFishFood = true;

		Debug.Log( "bGetFishFood:" + this.bGetFishFood.ToString() );
	}	//public void HideCurrentFood( bool hide )
	//현재 먹이 파악하기
	private void OnFishFood0()
	{
		OnClickFishFoodWindow(true);
		currentFishFoodIndex = 0;
		// The popup is closed before the food is picked up. The same pattern repeats in
		// OnFishFood1..4.
		HideCurrentFood( false, btnArrFF[ 0 ], arrTxtFFCountPlay[ 0 ], 0 );
	}	//private void OnFishFood0()

	//
	private void OnFishFood1()
	{
		OnClickFishFoodWindow(true);
		currentFishFoodIndex = 1;
		HideCurrentFood( false, btnArrFF[ 1 ], arrTxtFFCountPlay[ 1 ], 1 );
	}	//private void OnFishFood1()

	//
	private void OnFishFood2()
	{
		OnClickFishFoodWindow(true);
		currentFishFoodIndex = 2;
		HideCurrentFood( false, btnArrFF[ 2 ], arrTxtFFCountPlay[ 2 ], 2 );
	}	//private void OnFishFood2()

	//
	private void OnFishFood3()
	{
		OnClickFishFoodWindow(true);
		currentFishFoodIndex = 3;
		HideCurrentFood( false, btnArrFF[ 3 ], arrTxtFFCountPlay[ 3 ], 3 );
	}	//private void OnFishFood3()

	//
	private void OnFishFood4()
	{
		OnClickFishFoodWindow(true);
		currentFishFoodIndex = 4;
		HideCurrentFood( false, btnArrFF[ 4 ], arrTxtFFCountPlay[ 4 ], 4 );
	}	//private void OnFishFood4()

	//물고기 먹이 리스트 추가용
    private void AddFishFoodList(uint id, int index, int count, int width, int height)
	{
		GameObject goBtn = new GameObject();
		UIButton btn = goBtn.AddComponent<UIButton>();
		// The slot is filled before anything else can fail, so the array holds the button even if
		// a later step throws.
		btnArrFF[ index ] = btn;
		goBtn.layer = LayerMask.NameToLayer( "GUI" );
		// This requires a child named AquaFishFoodBase. FindChild returns null otherwise, and the
		// line throws.
		btn.transform.parent = (transform.FindChild("AquaFishFoodBase")).transform;
		goBtn.name = btn.name;
		goBtn.transform.position = new Vector3( 0.0f, 12.0f, -1.0f );
		btn.scriptWithMethodToInvoke = this;
		// EZ GUI invokes by name, so this string must match an existing OnFishFoodN method. Only
		// indices 0..4 have one.
		btn.methodToInvoke = "OnFishFood" + index;

        string strResName = GetResName(id);
		btn.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, aquaResPath + strResName );
		btn.width = width;
		btn.height = height;
		//수량 반영하기
		if( arrTxtFFCountPlay[ index ] != null )
			arrTxtFFCountPlay[ index ].textMesh.SetText( count.ToString() );
		
	}	//private void AddFishFoodList()

    //UI Food ID로 텍스처 리소스 제목 가져오기
    private string GetResName(uint id)
    {
        // Slot textures are named AQUA_UI_FF plus the element's position in this table folder.
        // CreateFishFood picks its animation by the same position, so texture and animation stay
        // paired.
        List<BF2TableElement> listFoodEquipElement = new List<BF2TableElement>();
        //먹이 리스트
        BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.EQUIP, 50402u).GetElementsIncludeSubFolder(listFoodEquipElement);
        Dictionary<uint, string> dictFoodResNameElement = new Dictionary<uint, string>();
        for (int i = 0; i < listFoodEquipElement.Count; i++)
            dictFoodResNameElement.Add(listFoodEquipElement[i].UIID, "AQUA_UI_FF" + i);
        
        // The id must be in the folder, or the indexer throws KeyNotFoundException.
        return dictFoodResNameElement[id];
    }   //private string GetResName(uint id)


    //버튼 위치 재조정
    private void AdjustFishFoodButton(int count)
	{
		float startOffset = 0.0f;
		float interval = 70.0f;
		int index = 0;
		startOffset = interval;
		// Slot 4 is placed first at x = 70 - 0·70 - 81 = -11, then each slot moves 70 further
		// left: -81, -151, -221, and -291 for slot 0.
		for( int i = 4; i >= 0; --i )
		{
			btnArrFF[ i ].transform.localPosition = new Vector3( startOffset - index * interval - 81, 12.0f, -1.0f );
			index++;
		}	//for
		//배경 움직이기
        btnAquaFFWindow.width = count * 88;

        // With count 5, the bubble is 5 × 88 = 440 wide and sits at x = (5 - 3) × -65 = -130.
        btnAquaFFWindow.transform.localPosition = new Vector3( (count-3) * -65.0f, 0, 0 );
		btnAquaFFAdd.transform.localPosition = new Vector3( (count-3) * -32.0f, -28.0f, -1.0f );
		btnAquaFFAdd.transform.localPosition = new Vector3( 52, 0, -1.0f );
	}	//private void AdjustFishFoodButton()

	public void ProcessGiveFishFood()
	{
		// This runs once per FixedUpdate. The held food tilts +22.5° twice, to 45°, and drops food
		// at the peak. It then tilts back -22.5° twice to 0°.
		if( this.bGiveFishFood == true )
		{
			if( bSwitchGiveFishFood == true )
			{
				btnCurrentFishFood.transform.Rotate( new Vector3(0.0f,0.0f, 22.5f ) );
				//2로 넘어 가면 생성.
				fishFoodRotateCount ++;
				if( fishFoodRotateCount >= 2 )
				{
					CreateFishFood();
					bSwitchGiveFishFood = false;
					//회전 종료
				}	//if( fishFoodRotateCount >= 2 )
			}
			else
			{
				btnCurrentFishFood.transform.Rotate( new Vector3(0.0f, 0.0f, -22.5f ) );
				fishFoodRotateCount --;
				if( fishFoodRotateCount <= 0 )
				{
					// The give cycle ends here. A new GiveFishFood can start another one.
					bGiveFishFood = false;
					//물고기 먹이 하나도 없을 시 먹이 자동 변환
					FishFoodAutoChangeCheck();
				}	//if( fishFoodRotateCount <= 0 )
			}
			
		}	//if( this.bGiveFishFood == true )
		
	}	//public void ProcessGiveFishFood()
	private void FishFoodAutoChangeCheck()
	{
		// This runs only once the tilt is complete. If the held food ran out, the lowest slot with
		// stock is picked up in its place. If none has stock, nothing changes.
		if( Convert.ToInt32( txtCurrentFishFood.textMesh.GetText() ) <= 0 )
		{
			for( int i = 0; i < btnArrFF.Length; i++ )
			{
				if( btnArrFF[ i ] == null )
					continue;
				if( Convert.ToInt32( arrTxtFFCountPlay[ i ].textMesh.GetText() ) > 0 )
				{
					// HideCurrentFood positions the new food at the last touch.
					HideCurrentFood( false, btnArrFF[ i ], arrTxtFFCountPlay[ i ], i );
					currentFishFoodIndex = i;
					break;
				}	//if( Convert.ToInt32( arrTxtFFCountPlay[ i ].textMesh.GetText() ) > 0 )				
			}	//for( int i = 0; i < btnArrFF.Length; i++ )
		}	//if( Convert.ToInt32( txtCurrentFishFood.textMesh.GetText() ) <= 0 )
	}	//private void FishFoodAutoChangeCheck()
	//물고기 먹이 생성
	public void CreateFishFood()
	{
		if( SESoundManager.shared != null )
			SESoundManager.shared.PlayClip( enSoundType.GUI, 42 );

		//애니메이션 생성
		AnimationPlay aniPlay = AnimationPlay.CreateAnimationPlay( (BF2FilePath.AQUARIUM + "FISH_FOOD.ANI"), 0 );
		// The animation is created at 0 and is only switched below if the held food's id is found
		// in the table folder.
		Vector3 pos = (Vector3)btnCurrentFishFood.GetStagePosition( -40.0f, -20.0f );
		aniPlay.SetPosition( pos );

		//애니메이션 종류 결정.
		FishFoodInfo ffInfo = UserAquariumInfo.MyShared().GetAquariumData().GetFishFoodInfoByIndex( currentFishFoodIndex );

        List<BF2TableElement> listFoodEquipElement = new List<BF2TableElement>();
        BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.EQUIP, 50402u).GetElementsIncludeSubFolder(listFoodEquipElement);
        for( int i = 0; i < listFoodEquipElement.Count; ++i )
		{
            if (ffInfo.id == listFoodEquipElement[i].UIID)
			{
				// The animation index is the element's position in the folder, the same order
				// GetResName uses for textures.
				aniPlay.SetAnimation( i );
				break;
			}
		}	//for
		
		AquariumLayer.shared.GetPlayObjectManagerByLayer( BF2STAGE_LAYER.F2 ).InsertToLast( aniPlay );

		aniPlay.gameObject.AddComponent<FishFood>();
		aniPlay.transform.parent = GameObject.Find("FishFoods").transform;
		aniPlay.GetComponent<FishFood>().AniFishFoodPlay = aniPlay;
		//먹이들 실제 계산은 단계별로 계산되어 있는 index를 전달해주자
		aniPlay.GetComponent<FishFood>().FishFoodLevelIndex = currentFishFoodIndex;

		AquariumPlay.shared.AddListFishFoodObject( aniPlay );
	}	//public void CreateFishFood()

	//물고기 먹이 주기
	public bool GiveFishFood( Vector2 fishFoodPos )
	{
		// Returns false only when no food is held. Every other branch returns true, including the
		// capped and empty cases.
		if( btnCurrentFishFood != null && btnCurrentFishFood.IsHidden() == false )
		{
			GetCurrentFishFood( fishFoodPos );
			txtCurrentFishFood.SetWorldPosition( btnCurrentFishFood.transform.localPosition.x + 38.0f, -btnCurrentFishFood.transform.localPosition.y-46.0f );

			//물고기 먹이를 그만 주도록 제한.
			if( AquariumPlay.shared.GetListFishFoodObject().Count >= 10 )
			{
				//메시지 확인들어가자
				GUIGlobalDialog.Create_Confirm().Show( 404060110u );
				return true;
			}
			else
			{
				// The check reads the count from the text mesh. The food info is only decremented
				// on the success path below.
				if( Convert.ToInt32( txtCurrentFishFood.textMesh.GetText() ) <= 0 )
				{
					MessageFishFoodEmpty();
					//남은 먹이 삭제
					if( btnCurrentFishFood != null && btnCurrentFishFood.IsHidden() == false )
					{
						// The held food is dropped when empty. Because Unity's == treats a
						// destroyed object as null, the next pick-up recreates it.
						Destroy( btnCurrentFishFood.gameObject );
						txtCurrentFishFood.InActive();
					}	//if( btnCurrentFishFood != null && btnCurrentFishFood.IsHidden() == false )
				}
				else
				{
					//물고기 수량 카운트
					FishFoodInfo ffInfo = UserAquariumInfo.MyShared().GetAquariumData().GetFishFoodInfoByIndex( currentFishFoodIndex );
					if( ffInfo != null )
					{
						ffInfo.count--;
						ffInfo.usedCount++;
						Debug.Log( "remainCount = " + ffInfo.count + " usedCount = " + ffInfo.usedCount );
						txtCurrentFishFood.textMesh.SetText( ffInfo.count.ToString() );
						// Both the held count and the slot count are updated, so later checks that
						// parse either text see the same number.
						arrTxtFFCountPlay[ currentFishFoodIndex ].textMesh.SetText( ffInfo.count.ToString() );

						//정상적으로 먹이뿌림
						bGiveFishFood = true;
						bSwitchGiveFishFood = true;
						// The state is saved on every successful give, after the cycle flags are
						// set.
						UserAquariumInfo.MyShared().SaveToLocal();
					}	//if( ffInfo != null )
					return true;
				}	//if( Convert.ToInt32( txtCurrentFishFood.textMesh.GetText() ) <= 0 )
			}	//if( AquariumPlay.shared.GetListFishFoodObject().Count >= 10 )
		}	//if( btnCurrentFishFood != null )
		return false;
	}	//public bool GiveFishFood( Vector2 fishFoodPos )

	public void HideAquaUIs()
	{
		AquariumPlay.shared.HideAquariumMainUIs( true );
		// The rating buttons exist only while visiting, so only then are they hidden under the
		// shop.
		if( AquariumPlay.bOtherPlayerEnterAquarium == true )
		{
			if( aniGiveCoolButton != null )
				aniGiveCoolButton.gameObject.SetActive(false);
			if( aniGiveBadButton != null )
				aniGiveBadButton.gameObject.SetActive(false);
		}	//if( AquariumPlay.bOtherPlayerEnterAquarium == true )
	}
//상점에 가기 전에 리턴시
	private bool OnFishFoodEmptyOK()
	{
        MainShopCategoryUI shopUI = MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption( delegate_ExitCategoryUI, new SHOP_TAB_INDEX[]{ SHOP_TAB_INDEX.AQUARIUM, SHOP_TAB_INDEX.BANK } );
		//상점으로 이동
		shopUI.CategoryIndex = SHOP_TAB_INDEX.AQUARIUM;
		HideAquaUIs();

		return true;
	}	//private bool OnFishFoodEmptyOK()

	private void delegate_ExitCategoryUI( bool buyItem )
	{
		// The rating buttons come back on shop exit whether or not anything was bought.
		if( AquariumPlay.bOtherPlayerEnterAquarium == true )
		{
			if( aniGiveCoolButton != null )
				aniGiveCoolButton.gameObject.SetActive(true);
			if( aniGiveBadButton != null )
				aniGiveBadButton.gameObject.SetActive(true);
		}	//if( AquariumPlay.bOtherPlayerEnterAquarium == true )
	}

	//수족관 버튼 누름
	private void OnClickAquaChange()
	{
		if( bPushState_btnAquaChange == false )
			return;
		//전환 중이면 클릭 막자
		if( panel.IsTransitioning == true )
			return;

		// The food popup and the tank popup are mutually exclusive. Opening one closes the other.
		if( IsSelectedFishFoodWindow())
            OnClickFishFoodWindow( !btnAquaFFWindow.IsHidden() );

		OnAquariumChangeWindow(!btnAquaChangeWindow.IsHidden());
	}	//private void OnClickAquaChange()

	public void OnClickAquaEditor()
	{
		if( bPushState_btnAquaEditor == false )
			return;

		// Held food is cleared and the main UIs are hidden before the editor UI is fetched. Then
		// the fish components and the F2 and B1 layer objects are removed, so the editor starts
		// from an empty stage.
		AquariumPlay.shared.DeleteFishFoods();
		AquariumPlay.shared.HideAquariumMainUIs( true );
        SEUIManager.shared.GetUI(SEUIType.AquariumEditorUI);
		
		//기존 오브젝트들 다 지워주자
		AquariumFishObjectManager.shared.RemoveComponentFishObjects();
		AquariumLayer.shared.GetPlayObjectManagerByLayer( BF2STAGE_LAYER.F2 ).DestroyAllObject( false );
		AquariumLayer.shared.GetPlayObjectManagerByLayer( BF2STAGE_LAYER.B1 ).DestroyAllObject( false );

		BF2Stage.shared.GetCurrentMap().stageTransform.SetDrawRect( AquariumPlay.shared.GetCurrentAquariumEditorRect(), new SERect( 0, 0+128, 768 , 0 + 640 ), 0, 0.0f );

	}	//public void OnClickAquaEditor()
	
//-----
	//나갈시 처리용
	void GotoTargetDirect( bool bPermit )
	{
		// The three Goto callbacks all take a permit flag. When it is false, the scene is not
		// changed and the player stays here.
		if( bPermit == false )
			return;
		BF2SceneLevel.shared.GotoNextScene_TargetDirect();
	}	//private void GotoTargetDirect( bool bPermit )
	
	void GotoAquaPrevSceneName( bool bPermit )
	{
		if( bPermit == false )
			return;
		BF2SceneLevel.shared.GotoNextScene( AquariumPlay.strPrevSceneName );
		// The field is cleared after use so that a later exit does not return to the same scene.
		AquariumPlay.strPrevSceneName = null;
	}	//private void GotoAquaPrevSceneName( bool bPermit )

	void GotoStage( bool bPermit )
	{
		if( bPermit == false )
			return;
		// The stage environment is set before the stage scene loads.
		UserStagePlayingData.shared.SetStageManagerEnviroment( StageManager.stageID );
		BF2SceneLevel.shared.GotoNextScene( SCENE_LEVEL_NAME.STAGE );
	}	//private void GotoStage( bool bPermit )

	public void OnClickExit()
	{
		if( bPushState_btnExit == false )
			return;

		// Food, the visitor flag and the sync flags are settled before any scene change is
		// requested.
		AquariumPlay.shared.DeleteFishFoods();
		AquariumPlay.bOtherPlayerEnterAquarium = false;

		UserAquariumInfo.Shared().bNeedSyncAquariumObjectForServer = true;
		UserAquariumInfo.Shared().bNeedSyncAquariumFishForServer = true;
	
		//TARGET_SCENE 으로 돌아가기를 설정
		if( BF2SceneLevel.shared.TargetScene != null && BF2SceneLevel.shared.TargetScene != string.Empty)
		{
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload( GotoTargetDirect, BF2SceneLevel.shared.TargetScene );
		}
		else if( AquariumPlay.strPrevSceneName != null )
		{
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload( GotoAquaPrevSceneName, AquariumPlay.strPrevSceneName );
		}
		else if( GUIStagePause.selectedMenu == enSTAGE_PAUSE_MENU.AQUARIUM )
		{
			GUIStagePause.selectedMenu = enSTAGE_PAUSE_MENU.NONE;
			if( GUIStagePause.bExitFromMinigame )
			{
				BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload( SCENE_LEVEL_NAME.WORLD_MAP );
			}
			else
				BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload( GotoStage, SCENE_LEVEL_NAME.STAGE );
		}
		else
		{
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload( BF2SceneLevel.shared.PrevPrevScene, true );
		}	//if
	}	//public void OnClickExit()

	private void OnClickFishFood()
	{
		if( bPushState_btnFishFood == false )
			return;

		//전환 중이면 클릭 막자
		if( panel.IsTransitioning == true )
			return;
		// This mirrors OnClickAquaChange: the tank popup is closed before the food popup is
		// toggled.
		if( IsSelectedChangeAquarium() == true )
			OnAquariumChangeWindow(!btnAquaChangeWindow.IsHidden());

        OnClickFishFoodWindow( !btnAquaFFWindow.IsHidden() );
	}	//private void OnClickFishFood()

    #region Save To Fabebook
    bool ClosePublishPictureResultMessage()
    {
        OpenMessageDialogForSaveToAlbum();
        return true;
    }	//void ClosePublishPictureResultMessage()

    void PublishPictureResult(bool bResult)
	{
		GUIGlobalWaiting.Hide();

		if(bResult)
            GUIGlobalDialog.Create_Confirm(ClosePublishPictureResultMessage).Show(409060060u);
		else
            GUIGlobalDialog.Create_Confirm(ClosePublishPictureResultMessage).Show(409060070u);
	}	//void PublishPictureResult(bool bResult)

    /// <summary>
    /// Both album answers destroy texPicture. Every path through the photo dialogs ends at this
    /// Yes/No, so texPicture must stay alive until then.
    /// </summary>
    bool savePictureToAlbum()
    {
        //우리끼리 가지고 있을 사진 폴더생성
        BF2FilePath.SaveToPhotoAlbum("BigFish2_Aquarium", texPicture);
		DestroyImmediate(texPicture);
		texPicture = null;
        return true;
    }	//bool savePictureToAlbum()

    bool cancelPictureToAlbum()
    {
        DestroyImmediate(texPicture);
		texPicture = null;
        return true;
    }	//bool cancelPictureToAlbum()
    void OpenMessageDialogForSaveToAlbum()
    {
        GUIGlobalDialog.Create_YesNo( savePictureToAlbum, cancelPictureToAlbum ).Show( 404070100u );
    }
	//페이스북에 보내기
    bool publishToFacebook()
	{
		//웨이팅 출력

		GUIGlobalWaiting.Create( 409020080u, null );

		BF2TableElementString tableElement = BF2Table.shared.GetElement_STRING( 409020070u );
		// The PNG is encoded before any album answer can destroy texPicture. The result callback
		// then reopens the album dialog.
		BF2FacebookHandler.shared.publishPicture( PublishPictureResult,  tableElement.GetString(), texPicture.EncodeToPNG());

		return true;
	}	//bool publishToFacebook()

	//페이스북에 보내지 않기
	bool publishCancel()
	{
        // Declining the post still leads to the album dialog.
        OpenMessageDialogForSaveToAlbum();
		return true;
	}
	//로컬 폴더에 사진 저장하기
	void OnClickPicture()
	{
		if( bPushState_btnPicture == false )
			return;

		// The snapshot is kept in texPicture until the album dialog is answered.
		texPicture = BF2Stage.shared.GetCurrentMap().stageTransform.GetSnapshotTexture() as Texture2D;

		//찍는 소리 출려겨
		SESoundManager.shared.PlayClip( enSoundType.GUI,    43 );

		if( AquariumPlay.bOtherPlayerEnterAquarium == true )
		{
			//메시지 출력 -> 클릭시 저장
            string strMsg = BF2Table.shared.GetElement_STRING( 404070110u ).AppendFormat( 0, AquariumPlay.enterAquariumOtherUserName );
            GUIGlobalDialog.Create_YesNo(publishToFacebook, publishCancel).Show(404070110u, strMsg);
			
		}
		else
		{
            string strMsg = BF2Table.shared.GetElement_STRING( 404070110u ).AppendFormat( 0, UserProfileInfo.shared.GetUserNameForFont() );
            GUIGlobalDialog.Create_YesNo(publishToFacebook, publishCancel).Show(404070110u, strMsg);
		

		}	//if( AquariumPlay.bOtherPlayerEnterAquarium == true )

	}	//private void OnClickPicture()
    #endregion

	private void OnWeekTop()
	{
		if( bPushState_btnWeekTop == false )
			return;
		//끼어들지 못하게.
        GUIAquariumOfTheWeek.Show( deleAquariumOfTheWeek_End );
		// The rating buttons are kept out of reach while the week-top window is open.
		// deleAquariumOfTheWeek_End brings them back.
		ShowGiveButtons( false );
	}	//private void OnWeekTop()


	void deleAquariumOfTheWeek_End()
	{
		ShowGiveButtons( true );
	}	//void deleAquariumOfTheWeek_End()

	void OnClickAddFriend()
	{
		if( bPushState_btnAddFriend == false )
			return;
		foreach( UserFriendListData f in UserMessengerCommunity.shared.listFriendListData )
		{
			// The empty-name guard stops a blank owner name from matching a friend whose name is
			// blank too.
			if( f.name == AquariumPlay.enterAquariumOtherUserName && AquariumPlay.enterAquariumOtherUserName != string.Empty )
			{
				GUIGlobalDialog.Create_Confirm().Show( 403060170u ).text.textMesh.SetAppendFormatInTable( 0, f.name );
				return;
			}

		}	//foreach( UserFriendListData f in UserMessengerCommunity.shared.listFriendListData )
		GUIGlobalDialog.Create_YesNo( addFriendOK, null ).Show( 403070020u ).text.textMesh.SetAppendFormatInTable( 0, AquariumPlay.enterAquariumOtherUserName );
	}	//void OnClickAddFriend()

	bool addFriendOK()
	{
		if( UserAquariumInfo.visitUserAqaurium == null )
			return true;
		//친구 신청
		UserMessengerCommunity.shared.AddFriend(UserAquariumInfo.visitUserAqaurium.Nickname);
		return true;
	}	//bool addFriendOK()

	public void OnAquaChange1()
	{
		// Tank indices are zero-based: Change1 is 0, Change2 is 1, Change3 is 2. The texture for
		// each must match the mapping in Init_UIs.
		bool bChanged = AquariumPlay.shared.ChangedAquarium( 0, true );
		if( bChanged == true )
		{
			btnAquaChange.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_19" ) as Texture );
			//변경성공 반영
			if( AquariumPlay.shared.AquaData != null )
				AquariumPlay.shared.AquaData.activeAquariumIndex = 0;
		}	//if( bChanged == true )
	}	//void OnAquaChange1()

	public void OnAquaChange2()
	{
		OnAquaChange2( false );
	}	//public void OnAquaChange2()

	public void OnAquaChange2( bool bVisitDataLoaded )
	{
		//남의 방 방문시엔 
		if( UserAquariumInfo.GetbVisitMode() == true && bVisitDataLoaded == false )
		{
			UserAquariumInfo.Shared().GetVisitAquarimRequest( 1 );
		}
		else
		{
			bool bChanged = AquariumPlay.shared.ChangedAquarium( 1, true );
			if( bChanged == true )
			{
				btnAquaChange.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_21" ) as Texture );
				if( AquariumPlay.shared.AquaData != null )
					AquariumPlay.shared.AquaData.activeAquariumIndex = 1;
			}	//if( bChanged == true )
		}	//if( UserAquariumInfo.GetbVisitMode() == true && bVisitDataLoaded == false )
	}	//void OnAquaChange2()
	public void OnAquaChange3()
	{
		OnAquaChange3( false );
	}	//void OnAquaChange3()

	public void OnAquaChange3( bool bVisitDataLoaded )
	{
		if( UserAquariumInfo.GetbVisitMode() == true && bVisitDataLoaded == false )
		{
			UserAquariumInfo.Shared().GetVisitAquarimRequest( 2 );
		}
		else
		{
			bool bChanged = AquariumPlay.shared.ChangedAquarium( 2, true );
			if( bChanged == true )
			{
				btnAquaChange.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_22" ) as Texture );
				if( AquariumPlay.shared.AquaData != null )
					AquariumPlay.shared.AquaData.activeAquariumIndex = 2;
			}	//if( bChanged == true )
		}	//if( UserAquariumInfo.GetbVisitMode() == true && bVisitDataLoaded == false )
	}	//void OnAquaChange3()

	void OnAquaFFAdd()
	{
		GUIGlobalDialog.Create_YesNo( AquaFFAdd_InShopOK, null ).Show( 404070050u );
	}	//void OnAquaFFAdd()	

	private bool AquaFFAdd_InShopOK()
	{
        MainShopCategoryUI shopUI = MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption( delegate_ExitCategoryUI, new SHOP_TAB_INDEX[]{ SHOP_TAB_INDEX.AQUARIUM, SHOP_TAB_INDEX.BANK } );
		//상점으로 이동
		shopUI.CategoryIndex = SHOP_TAB_INDEX.AQUARIUM;
		HideAquaUIs();

		return true;
	}	//private bool AquaFFAdd_InShopOK()

	#region[물고기 먹이]
	//물고기 먹이 이동시
	private void GetCurrentFishFood( Vector2 mouseVec )
	{
		if( bGetFishFood == true )
		{
			//끝나는 시점에 ui오브젝트 삭제처리하자.
			btnCurrentFishFood.transform.position = new Vector3( mouseVec.x - (960/2), mouseVec.y -(640/2), 0.0f );
		}	//if( bGetFishFood == true )
	}	//private void GetCurrentFishFood( Vector2 mouseVec )
	#endregion

	public override void RemoveAllControlObject()
	{
		//delegate 액션 제거
		InputControl.shared.DEL_DelegateMethod_Override_GUI( InputControl.ON_TOUCH.BEGIN );

		this.CloseSubMenuWindow();
		Destroy( this.gameObject );
		
	}	//public override void RemoveAllControlObject()

	private void CloseSubMenuWindow()
	{
		OnClickFishFoodWindow(true);
		OnAquariumChangeWindow( true );
	}	//private void CloseSubMenuWindow()

	/// <summary>
	/// The argument is not used, so HideUIs(fast) can pass null.
	/// </summary>
	private void DestroyDelegate( EZTransition transition )
	{
		gameObject.SetActive( false );
	}	//private void DestroyDelegate( EZTransition transition )

	/// <summary>
	/// The add-friend button is left out, as it is in OnMainAllUI.
	/// </summary>
	private void ActiveAquariumMainUIButtons( bool enabled )
	{
		btnExit.enabled			= enabled;
		btnFishFood.enabled		= enabled;
		btnAquaEditor.enabled	= enabled;
		btnWeekTop.enabled		= enabled;
		btnPicture.enabled		= enabled;
		btnAquaChange.enabled	= enabled;

	}	//private void ActiveAquariumMainUIButtons( bool enabled )

	private void Adjust_InitUIs_Other()
	{
		//적극 추천 버튼 추가
		aniGiveCoolButton = AnimationPlay.CreateAnimationPlay( BF2Global.shared.GetCurrentGUICustum(), (BF2FilePath.AQUARIUM + "UI_AQUARIUM_COOL.ANI"), 0 );
		aniGiveCoolButton.SetPosition( -380.0f, 220.0f );
		aniGiveCoolButton.playEndDelegate = new PlayEndDelegate( deleEndGiveButtons );

		aniGiveBadButton = AnimationPlay.CreateAnimationPlay( BF2Global.shared.GetCurrentGUICustum(), (BF2FilePath.AQUARIUM + "UI_AQUARIUM_COOL.ANI"), 2 );
		aniGiveBadButton.SetPosition( -300.0f, 220.0f );
		aniGiveBadButton.playEndDelegate = new PlayEndDelegate( deleEndGiveButtons );

		// Visitors get no editor button. The rest are restacked to close the gap it leaves.
		this.btnAquaEditor.gameObject.SetActive(false);
		this.btnExit.transform.localPosition 		= new Vector3( 400.0f, 210.0f, 0.0f );
		this.btnWeekTop.gameObject.SetActive(true);
		this.btnWeekTop.transform.localPosition		= new Vector3( 400.0f, 112.0f, 0.0f );

		this.btnFishFood.transform.localPosition	= new Vector3( 400.0f, 14.0f, 0.0f );
		this.btnPicture.transform.localPosition 	= new Vector3( 400.0f, -72.0f, 0.0f );
		this.btnAquaChange.transform.localPosition 	= new Vector3( 400.0f, -156.0f, 0.0f );
		//-----끝-----

		for( int i = 0; i < 5; ++i )
        {
			// This gives x = -30, 41, 112, 183, 254 at y 10, for the lowered visitor popup.
			arrTxtFFCountPlay[ i ].SetPosition(-30+i*71,10);
        }	//for( int i = 0; i < 5; ++i )
		
		
		btnAddFriend.gameObject.SetActive(true);
	}	//private void Adjust_InitUIs_Other()

#region
	private void Init_UIs()
	{
		//기본 초기화
		Panel = gameObject.GetComponent<UIPanel>();
		// At the end of the hide transition the object is deactivated, not destroyed, so ShowUIs
		// can bring it back.
		Panel.GetTransition( UIPanelManager.SHOW_MODE.BringInBack ).AddTransitionEndDelegate( new EZTransition.OnTransitionEndDelegate( DestroyDelegate ) );
		
		//변경 버튼
		this.btnAquaChange	= transform.FindChild( "AquaChange" ).GetComponent<UIButton>();
		btnAquaChange.scriptWithMethodToInvoke	= this;
		btnAquaChange.methodToInvoke			= "OnClickAquaChange";
		if( AquariumPlay.shared.CurrAquariumIndex == 2 )	//3번 수족관
			btnAquaChange.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_22" ) as Texture );
		else if( AquariumPlay.shared.CurrAquariumIndex == 1 )	//2번 수족관
			btnAquaChange.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_21" ) as Texture );
		else
			btnAquaChange.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_19" ) as Texture );
		
		this.btnAquaChange.gameObject.layer = LayerMask.NameToLayer( "GUI" );

//-----
		//수족관 편집 버튼
		this.btnAquaEditor	= transform.FindChild( "AquaEditorButton" ).GetComponent<UIButton>();
		btnAquaEditor.scriptWithMethodToInvoke	= this;
		btnAquaEditor.methodToInvoke			= "OnClickAquaEditor";
		btnAquaEditor.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_24" ) as Texture );
//-----
		//수족관 나가기 버튼
		this.btnExit	= transform.FindChild( "ExitButton" ).GetComponent<UIButton>();
		btnExit.scriptWithMethodToInvoke		= this;
		btnExit.methodToInvoke					= "OnClickExit";
		btnExit.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_14" ) as Texture );

//-----
		//물고기 먹이 주기 버튼 : 클릭시 팝업 일어나?
		this.btnFishFood	= transform.FindChild( "FishFoodButton" ).GetComponent<UIButton>();
		btnFishFood.scriptWithMethodToInvoke	= this;
		btnFishFood.methodToInvoke				= "OnClickFishFood";
		btnFishFood.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_15" ) as Texture );


//-----
		//캡쳐 버튼
		this.btnPicture	= transform.FindChild( "PictureButton" ).GetComponent<UIButton>();
		btnPicture.scriptWithMethodToInvoke		= this;
		btnPicture.methodToInvoke				= "OnClickPicture";
		btnPicture.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_17" ) as Texture );

//-----
		//이주일의 수족관 버튼
		this.btnWeekTop	= transform.FindChild( "WeekTopButton" ).GetComponent<UIButton>();
		btnWeekTop.scriptWithMethodToInvoke		= this;
		btnWeekTop.methodToInvoke				= "OnWeekTop";
		btnWeekTop.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_16" ) as Texture );
		

		//친구 추가 버튼
		this.btnAddFriend	= transform.FindChild( "AddFriend" ).GetComponent<UIButton>();
		btnAddFriend.scriptWithMethodToInvoke	= this;
		btnAddFriend.methodToInvoke				= "OnClickAddFriend";
		btnAddFriend.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_AddFriend" ) as Texture );
		this.btnAddFriend.transform.localPosition 		= new Vector3( 400.0f, -240.0f, 0.0f );
		btnAddFriend.gameObject.SetActive(false);

//-----수족관 변경 버튼(팝업)
		aquaChangeBase = transform.FindChild( "AquaChangeBase" ).gameObject;
		this.btnAquaChangeWindow = aquaChangeBase.transform.FindChild( "AquaChangeWindow" ).GetComponent<UIButton>();
		btnAquaChangeWindow.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_08" ) as Texture );
		btnAquaChangeWindow.gameObject.layer = LayerMask.NameToLayer( "GUI" );
		SetAquariumChangeButton( aquaChangeBase, btnAquaChange1, "OnAquaChange1", Resources.Load( aquaResPath + "AQUA_UI_04" ) as Texture );
		this.btnAquaChange1	= aquaChangeBase.transform.FindChild( "AquaChange1" ).GetComponent<UIButton>();
		btnAquaChange1.scriptWithMethodToInvoke	= this;
		btnAquaChange1.methodToInvoke			= "OnAquaChange1";
		btnAquaChange1.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_04" ) as Texture );
		btnAquaChange1.gameObject.layer = LayerMask.NameToLayer( "GUI" );

		this.btnAquaChange2	= aquaChangeBase.transform.FindChild( "AquaChange2" ).GetComponent<UIButton>();
		btnAquaChange2.scriptWithMethodToInvoke	= this;
		btnAquaChange2.methodToInvoke			= "OnAquaChange2";
		//BF2Global.AquariumInfo.enabled은 서버의 본인 수족관 정보만 나타낸다. 방문시엔 UserAquariumInfo.visitUserAqaurium.zone 을 확인
		if( AquariumPlay.shared.GetAquariumInfo( 1 ).enabled == true )
			btnAquaChange2.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_03" ) as Texture );
		else
			btnAquaChange2.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_06" ) as Texture );

		btnAquaChange2.gameObject.layer = LayerMask.NameToLayer( "GUI" );

		this.btnAquaChange3	= aquaChangeBase.transform.FindChild( "AquaChange3" ).GetComponent<UIButton>();
		btnAquaChange3.scriptWithMethodToInvoke	= this;
		btnAquaChange3.methodToInvoke			= "OnAquaChange3";
		if( AquariumPlay.shared.GetAquariumInfo( 2 ).enabled == true )
			btnAquaChange3.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_02" ) as Texture );
		else
			btnAquaChange3.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_07" ) as Texture );

		btnAquaChange3.gameObject.layer = LayerMask.NameToLayer( "GUI" );

		// This needs btnAquaChange1..3 to be assigned first.
		OnAquariumChangeWindow( true );

//-----물고기 먹이 주기 팝업
		//물고기 먹이 버튼들 처리
		aquaFFBase = transform.FindChild( "AquaFishFoodBase" ).gameObject;
		// btnAquaFFWindow must be found before SetInitFishFood, because AdjustFishFoodButton
		// resizes it.
		btnAquaFFWindow = aquaFFBase.transform.FindChild( "AquaFFWindow" ).GetComponent<UIButton>();
		btnAquaFFWindow.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_hukidasi_02" ) as Texture );
		btnAquaFFWindowTri = aquaFFBase.transform.FindChild( "AquaFFWindowTri" ).GetComponent<UIButton>();
		btnAquaFFWindowTri.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_hukidasi_01" ) as Texture );
		
		btnAquaFFAdd = aquaFFBase.transform.FindChild( "AquaFFAdd" ).GetComponent<UIButton>();
		btnAquaFFAdd.scriptWithMethodToInvoke = this;
		btnAquaFFAdd.methodToInvoke = "OnAquaFFAdd";
		btnAquaFFAdd.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( aquaResPath + "AQUA_UI_01" ) as Texture );
		
		SetInitFishFood();
		OnClickFishFoodWindow(true);

		//카메라 선정 뷰로 초기화
		AquariumPlay.shared.ACT_SetEditorCamera( false );

		//각 base 화면 우측 밖으로 배치하자
		aquaFFBase.transform.localPosition = new Vector3( 242.0f, 118.0f, 1.0f );
		aquaChangeBase.transform.localPosition = new Vector3( 242.0f, -242.0f, 0.0f );
		this.btnExit.transform.localPosition 		= new Vector3( 400.0f, 210.0f, 0.0f );
		this.btnFishFood.transform.localPosition 	= new Vector3( 400.0f, 118.0f, 0.0f );
		this.btnAquaEditor.transform.localPosition 	= new Vector3( 395.0f, 32.0f, 0.0f );
		this.btnWeekTop.transform.localPosition 	= new Vector3( 400.0f, -72.0f, 0.0f );
		this.btnPicture.transform.localPosition 	= new Vector3( 400.0f, -170.0f, 0.0f );
		this.btnAquaChange.transform.localPosition 	= new Vector3( 400.0f, -252.0f, 0.0f );
		
		//남의 수족관에서 시그널을 받아서 처리 하는 부분.
		if( AquariumPlay.bOtherPlayerEnterAquarium == true )
		{
			// This must run after the default layout, because it overrides the button positions
			// set just above.
			Adjust_InitUIs_Other();
			//현재 상점 열때 먹이가 제일 위로 튀어나옴 그래서 코드 추가
			this.aquaChangeBase.transform.localPosition = new Vector3( 242.0f, (int)-160.0f, 0.0f );
			aquaFFBase.transform.localPosition = new Vector3( 242.0f, 16.0f, 1.0f );

		}		
	}	//private void Init_UIs()


#endregion
	//지금 나오는 먹이 제어 텍스트
	private void Init_UIs_TextMeshPlay()
	{
		txtArrFFRootPanel = PlayObjectPanel.CreatePanel( PlayObjectRootGUI.shared, "txtArrFFRootPanel" );

        //동시에 떠 있는 먹이 텍스처
		float startOffset = -30;
		for( int i=0; i<5; ++i )
		{
			// Five count texts, one per food slot. They start inactive and show only with the
			// popup.
			arrTxtFFCountPlay[ i ] = SETextMesh_Play.CreateTextMeshPlay( txtArrFFRootPanel, 404050010u );
			arrTxtFFCountPlay[ i ].SetPosition(startOffset+i*71,-94);
			arrTxtFFCountPlay[ i ].SetCenterAlignment();
			arrTxtFFCountPlay[ i ].InActive();
		}	//for( int i = 0; i < 5; ++i )

        //선택 먹이 텍스트 카운트
		txtCurrentFishFood = SETextMesh_Play.CreateTextMeshPlay( txtArrFFRootPanel, 404050010u );
		txtCurrentFishFood.SetLeftCenterAlignment();
		txtCurrentFishFood.InActive();

		txtArrFFRootPanel.UpdateAnimationRecursively();
	}	//private void Init_UIs_TextMeshPlay()

	#region[상점]
	//수족관 변경 버튼들
	private void SetAquariumChangeButton( GameObject parentGO, UIButton btn, string deleMethodName, Texture imageTexture )
	{
		GameObject goBtn = new GameObject( deleMethodName );
		btn = goBtn.AddComponent<UIButton>();
		goBtn.transform.parent = parentGO.transform;
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = deleMethodName;
		btn.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, imageTexture );
		btn.gameObject.layer = LayerMask.NameToLayer( "GUI" );
	}	//private void SetAquariumChangeButton( UIButton btn, string deleMethodName, Texture imageTexture )
	#endregion
	/// <summary>
	/// 먹이주지 않는 상황 판단
	/// </summary>
	/// <returns>참 - 먹이주던 상태, 거짓 - 먹이 주지 않는 상태</returns>
	public bool CloseFishFoodCheck()
	{
		if( btnCurrentFishFood != null && btnCurrentFishFood.IsHidden() == false )
        {
			//먹이 주는 중이면 취소처리
            Destroy(btnCurrentFishFood.transform.gameObject);
            txtCurrentFishFood.InActive();
			return true;
        }

		return false;
	}	//public bool CloseFishFoodCheck()
#region[터치]
	/// <summary>
	/// UI 터치 을 때 호출되는 로직
	/// </summary>
	/// <returns></returns>
	private bool beginTouch( Vector2 vLTPos, BF2Touch touch )
	{
		#region[dialog 출력 시 미출력]
        // While any dialog is open, touches are not handled here.
        if( GUIGlobalDialog.bIsShowingDialog() == true )
            return false;
		#endregion
		#region [뷰어]
		//다른 곳 터치시 현재 들고 있는 먹이 숨겨지는 처리
		if( btnCurrentFishFood != null && btnCurrentFishFood.IsHidden() == false && touch.bHitUI == true)
        {
			Debug.Log( "AquaUITouchBegin" );
			Destroy(btnCurrentFishFood.transform.gameObject);
            txtCurrentFishFood.InActive();
			return true;
        }	//if( btnCurrentFishFood != null && btnCurrentFishFood.IsHidden() == false )
		#endregion
		#region[이주일의수족관 사용 안함]
		if( GUIAquariumOfTheWeek.IsValidShared() == false  && AquariumFishInfo.shared == null)	//이주일의 수족관이 켜져 있지 않을 때
		{

			//쿨릭 버튼을 클릭 했는지 검사 -> 이거말고 혹시 몰라서 이주일의 수족관 검사 
            if (aniGiveCoolButton != null &&
                aniGiveCoolButton.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) == true && aniGiveBadButton.CurrAniIdx == 2 &&
                aniGiveCoolButton.GetColor() == Color.white && aniGiveCoolButton.CurrAniIdx == 0)
            {
				PushGiveCoolButton();
			}
			
            if (aniGiveBadButton != null &&
                aniGiveBadButton.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) == true && aniGiveCoolButton.CurrAniIdx == 0 &&
                aniGiveBadButton.GetColor() == Color.white && aniGiveBadButton.CurrAniIdx == 2)
		 	{
				PushGiveBadButton();
		 	}
		}	//if( GUIAquariumOfTheWeek.IsValidShared() == false )
		#endregion
		return false;

	}	//private bool beginTouch( Vector2 vLTPos, BF2Touch touch )
	/// <summary>
	/// 적극추천 버튼 동작처리리
	/// </summary>
	private void PushGiveCoolButton()
	{		
		aniGiveCoolButton.SetAnimation( 1 );
		aniGiveCoolButton.bEndAnimation = false;
		// A single loop means the end callback fires once, and deleEndGiveButtons acts on
		// animation 1.
		aniGiveCoolButton.SetMaxLoopCnt(1);
		BF2Sound.PlayButtonPush();
	}	//private void PushGiveCoolButton()
	/// <summary>
	/// 비추천 버튼 동작처리리
	/// </summary>
	private void PushGiveBadButton()
	{
		aniGiveBadButton.SetAnimation( 3 );
		aniGiveBadButton.bEndAnimation = false;
		aniGiveBadButton.SetMaxLoopCnt(1);
		BF2Sound.PlayButtonPush();
	}	//private void PushGiveBadButton()
	
	public void GiveCoolTryProcess()
	{
		//팝업 처리 -> 알림
		aniGiveCoolButton.SetAnimation( 0 );
		aniGiveCoolButton.bEndAnimation = false;
		aniGiveCoolButton.SetMaxLoopCnt(0);
	}
	private void deleEndGiveButtons( PlayObjectBase obj )
	{
		// An end queued before the buttons faded out and were destroyed.
		if( aniGiveCoolButton == null || aniGiveBadButton == null )
			return;
		// The end callback acts only after a push animation (1 or 3), not after an idle loop. The
		// like request is sent when the push finishes.
		if( obj == aniGiveCoolButton && aniGiveCoolButton.CurrAniIdx == 1 )
		{
            UserAquariumInfo.Shared().GetVisitAquariumLikeIt();
		}
		else if( obj == aniGiveBadButton && aniGiveBadButton.CurrAniIdx == 3 )
			{

				if( AquariumPlay.bOtherAquariumEnterMessageShow == true )
				{
					AquariumPlay.shared.MoveMyAquarium();
				}
				else
				{
					AquariumPlay.shared.AquariumUIShared.GiveButtonFadeOut();
				}	//if( AquariumPlay.bOtherAquariumEnterMessageShow == true )
			}	//if( obj == aniGiveBadButton && aniGiveBadButton.CurrAniIdx == 3 )
	}	//void deleEndGiveButtons( PlayObjectBase obj )

	public void GiveCoolSuccess()
	{
		//업적 달성 체크
		if( UserAchievement.shared.SetComplete( 701020170u ) == true )
		{
            // Every achievement completed since the last pop is shown, each recentred on the
            // shared reward panel.
            uint[] aries = UserAchievement.shared.PopRecently_AchievementCompleteList();

			foreach( uint a in aries )
			{
				GUIAchievementReward.shared.SetupReward( a );
				//화면 중앙에 보이기
				GUIAchievementReward.shared.GetPanel().SetPosition( Vector2.zero );
			}	//foreach( uint a in aries )
		}	//if( UserAchievement.shared.SetComplete( 701020170u ) == true )
	}	//void GiveCoolSuccess()

    //적극추천/비추천 버튼 사라지게 하는 것
    public void GiveButtonFadeOut()
    {
		// Both fades share one end delegate. The first to finish destroys both buttons and nulls
		// the fields, so the second call does nothing.
		PlayObjectTransitionColor.CreateTransitionFadeOut( aniGiveCoolButton, 0.5f, new PlayObjectTransitionEndDelegate( aniGiveCoolButtonTransitionEndDelegateColor ) );
		PlayObjectTransitionColor.CreateTransitionFadeOut( aniGiveBadButton, 0.5f, new PlayObjectTransitionEndDelegate( aniGiveCoolButtonTransitionEndDelegateColor ) );
	}
	private void aniGiveCoolButtonTransitionEndDelegateColor( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase )
	{
		if( aniGiveCoolButton != null )
		{
			aniGiveCoolButton.Destroy();
			aniGiveCoolButton = null;
		}	//if( aniGiveCoolButton != null )
		if( aniGiveBadButton != null )
		{
			aniGiveBadButton.Destroy();
			aniGiveBadButton = null;
		}	//if( aniGiveBadButton != null )
	}	//void aniGiveCoolButtonTransitionEndDelegateColor( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase )
#endregion

	#region[Show Hide]
	public void ShowUIs()
	{
		//해킹 방지
		if( MainShopCategoryUI.shared != null )
			return;

		//이전 출력이 다 완료되었습니까?
		if( !panel.IsTransitioning )
		{
			this.gameObject.SetActive( true );
			OnAquariumChangeWindow(true);
			OnClickFishFoodWindow(true);
			panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
			ActiveAquariumMainUIButtons( true );
		}	//if( !panel.IsTransitioning )
	}	//public void ShowUIs()
	/// <summary>
	/// Hides the UIs.
	/// </summary>
	public void HideUIs()
	{
		HideUIs( false );
	}	//public void HideUIs()

	public void HideUIs( bool fast )
	{
		OnAquariumChangeWindow(true);
		OnClickFishFoodWindow(true);
		if( fast == true )
		{
			// The panel is moved away and deactivated at once, skipping the transition.
			this.transform.position = new Vector3( 120.0f, 10.0f, 5.0f );
			DestroyDelegate( null );
		}
		else
			panel.StartTransition(UIPanelManager.SHOW_MODE.BringInBack);

		ActiveAquariumMainUIButtons( false );

	}	//public void HideUIs()

	public void HideUIsImmediate()
	{
		OnAquariumChangeWindow(true);
		OnClickFishFoodWindow(true);

		//화면 바깥으로 이동 시킨다
		this.transform.position = new Vector3( 120.0f, 10.0f, 5.0f );
		this.gameObject.SetActive( false );
		// This resets the hide timer, so an instant hide counts as a fresh one.
		AquariumPlay.shared.AquaMenuHideTime = 0;

	}	//public void HideUIsImmediate()
	/// <summary>
	/// Determines whether this instance is active u is.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is active u is; otherwise, <c>false</c>.
	/// </returns>
	public bool IsActiveUIs()
	{
		return gameObject.activeSelf;
	}
	#endregion

	//============ StageComponet Interfaces =============
	/// <summary>
	/// Init this instance.
	/// </summary>
	protected override void Awake()
	{
		this.type = SEUIType.AquariumMainUI;
		base.Awake();

		// Without the GUI root, neither init runs and every button field stays null. Most handlers
		// here dereference those fields. The count texts must be made before Init_UIs, because
		// SetInitFishFood and Adjust_InitUIs_Other write to them.
		if( PlayObjectRootGUI.shared != null )
		{
			Init_UIs_TextMeshPlay();
			Init_UIs();
		}

		//먹이 
		InputControl.shared.ADD_DelegateMethod_Override_GUI( new DelegateMethod_TouchBegin( beginTouch ), null, null, InputControl.ON_TOUCH.BEGIN, false );

		// This registers the instance for AquariumPlay, which later calls back into it.
		AquariumPlay.shared.AquariumUIShared = this;
	}	//private void Awake()

	protected override void OnDestroy()
	{
		//aquaChangeBase 등 Hierachy상 상하 관계임으로 해제 안해도 적용됨.

		if( BF2Global.bOnApplicationQuit == true )
			return;

		if( aniGiveCoolButton != null )
		{
			aniGiveCoolButton.Destroy();
			aniGiveCoolButton = null;
		}	//if( aniGiveCoolButton != null )

		if( aniGiveBadButton != null )
		{
			aniGiveBadButton.Destroy();
			aniGiveBadButton = null;
		}	//if( aniGiveBadButton != null )

		if( txtArrFFRootPanel != null )
		{
			txtArrFFRootPanel.Destroy();
			txtArrFFRootPanel = null;
		}	//if( txtArrFFRootPanel != null )

		InputControl.shared.DEL_DelegateMethod_Override_GUI( InputControl.ON_TOUCH.BEGIN );
		
		base.OnDestroy();
	}	//protected override void OnDestroy()
	/// <summary>
	/// Fixeds the update.
	/// </summary>
	private void FixedUpdate()
	{
		// Food tilting and blinking both advance a fixed step per physics tick, so their speed
		// follows the fixed timestep, not the frame rate.
		ProcessGiveFishFood();
		ProcessBlinkAquariumUIButtons();
	}	//private void FixedUpdate()
	
	
}	//public class AquariumUI : SEUIBase
