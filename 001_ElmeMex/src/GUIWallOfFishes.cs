/*
 * Displays a paged wall of fish tiles from one fish table folder, and lets the player swipe
 * between pages, switch folders and open a fish's detail dialog. GUIWallFish builds one tile from
 * a catch record. GUIWallOfFishes lays the tiles out six per page in a 3 by 2 grid, with pages 960
 * units apart inside panelScroll, and adds page dots and a tiled background. Touch delegates
 * registered under key 701 drive dragging. After release, Update eases the scroll back to a page
 * boundary and moves the active dot, while a tap on the settled page opens
 * GUIWallOfFishDetailInfo. Awake picks a random starting folder, and the arrow buttons cycle
 * through the folders with wrap-around.
 */
using UnityEngine;

public class GUIWallFish
{
	public PlayObjectPanel		panel;
	public uint					fishID;
	
	SpritePlay					sprPanel;
	public AnimationPlay		aniFish;
	SpritePlay					sprMaster;
	SETextMesh_Play				textName;
	SpritePlay					sprKeyFish;
	public enFISH_MASTERY		mastery;
	AnimationPlay[]				aniStar	= new AnimationPlay[3];	
	
	/// <summary>
	/// Builds a tile under parent: a panel sprite holding the fish animation, stars, the name and,
	/// for key fish, a marker. GUIWallOfFishes reads back fishID, panel, aniFish and mastery.
	/// </summary>
	public void Set( PlayObjectBase parent, UserFishCatchInfo catchInfo )
	{
		fishID = catchInfo.maxFishInfo.fishID;
	
		panel = PlayObjectPanel.CreatePanel( parent );
		mastery = catchInfo.GetMastery();
		
		sprPanel = SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "WALL_OF_FISH/UI_WALL_OF_FISH.ISP", 3 );
		
		// Motion 0 is used for a fish caught at least once and motion 4 for one never caught;
		// whether stars appear depends on this choice.
		if (catchInfo.catchCount > 0)
			aniFish = AnimationPlay.CreateAnimationPlay( sprPanel, BF2FilePath.FISH + catchInfo.maxFishInfo.GetTable().GetResName(), 0 );
		else
			aniFish = AnimationPlay.CreateAnimationPlay( sprPanel, BF2FilePath.FISH + catchInfo.maxFishInfo.GetTable().GetResName(), 4 );
		aniFish.SetPosition( 0f, -100f );
		aniFish.SetScalePixelByWidth( 200f );
		aniFish.bEndAnimation = true;

		// Stars are drawn only when the fish animation is on motion 0, the motion chosen above for
		// a caught fish.
		if (aniFish.CurrAniIdx == 0)
		{
			float fInterval = 50f;
			// The number of lit stars is the mastery as an int plus one; e.g. an int value of 1
			// lights stars 0 and 1 and leaves star 2 on motion 0.
			int starCount = (int)mastery + 1;
			
			// A start offset of -50 centres the three stars, 50 apart, on the tile at x = -50, 0
			// and 50.
			float p = -(fInterval * 2f)/2f;
			for (int i=0; i<3; i++)
			{
				if (i < starCount)
					aniStar[i] = AnimationPlay.CreateAnimationPlay( sprPanel, BF2FilePath.BUILTIN + "EFFECT/UI_STAR.ANI", 2 );
				else
					aniStar[i] = AnimationPlay.CreateAnimationPlay( sprPanel, BF2FilePath.BUILTIN + "EFFECT/UI_STAR.ANI", 0 );
				aniStar[i].SetPosition( p + i*fInterval, 10f );
				aniStar[i].SetScalePixelByWidth( 17f );
			}
		}
		
		textName = SETextMesh_Play.CreateTextMeshPlay( sprPanel, 408050010 );
		textName.SetCenterAlignment();
		// Only the first line of the name is shown, after splitting on the line delimiter.
		textName.textMesh.SetText( catchInfo.maxFishInfo.GetTable().GetElementStrName().GetString_Split_LineDelimiter()[0] );
		textName.SetPosition(0f, -15f);

		if (catchInfo.maxFishInfo.GetTable().bKeyFish)
		{
			sprKeyFish = SpritePlay.CreateSpritePlay( sprPanel, BF2FilePath.BUILTIN_UI_SPLIT + "WALL_OF_FISH/UI_WALL_OF_FISH.ISP", 2 );
			sprKeyFish.SetPosition( 0f, 50f );
		}

	}
}

public class GUIWallOfFishes : MonoBehaviour {
	
	PlayObjectPanel			panel;
	PlayObjectPanel			panelScroll;
	PlayObjectPanel 		panelTile;
	PlayObjectPanel 		panelFishes;
	GUIWallFish[]			guiWallFishes;
	SpritePlay[]			sprDots;
	int						currentActiveDotIndex;
	
	SpritePlay				sprTitle;
	SpritePlay				sprBack;
	
	int						pageCount;

	AnimationPlay			aniLeft;
	AnimationPlay			aniRight;

	/// <summary>
	/// Fish folders that the arrow buttons cycle through in this order; currentFolder must be one
	/// of them for the cycling loops to find a match.
	/// </summary>
	uint[]					folders = new uint[]{ 20101, 20105, 20106 };
	uint					currentFolder = 20101;

	bool					bDrag;
	Vector2					vDragPrev;
	int						fingerID;
	float					fScrollDir;
	Vector2					vDragBegin;
	
	void Awake(){
		panel = PlayObjectPanel.CreatePanel( GUIWallOfFishCustum.shared );
		panelScroll = PlayObjectPanel.CreatePanel( panel );
		panelScroll.name = "Scroll";
		panelTile = PlayObjectPanel.CreatePanel( panelScroll ); 
		panelTile.name = "Tiles";
		panelFishes = PlayObjectPanel.CreatePanel( panelScroll );
		panelFishes.name = "Fishes";
		
		sprTitle = SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "WALL_OF_FISH/UI_WALL_OF_FISH.ISP", 1 );
		sprTitle.SetPosition( 480f, 50f );
		
		sprBack = SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN + "UI/UI_BACK_BUTTON.ISP", 0 );
		sprBack.linkTrackIndex = -1;
		sprBack.SetPosition( 905f, 45f );
		
		aniLeft = AnimationPlay.CreateAnimationPlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "WALL_OF_FISH/WALL_BUTTON.ANI", 1 );
		aniLeft.SetPosition( 280f, 50f );
		aniLeft.bEndAnimation = true;
		
		aniRight = AnimationPlay.CreateAnimationPlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "WALL_OF_FISH/WALL_BUTTON.ANI", 3 );
		aniRight.SetPosition( 680f, 50f );
		aniRight.bEndAnimation = true;

		// The initial folder is chosen at random; the int overload of Random.Range excludes its
		// upper bound, so every index of folders can be picked.
		SetupWithFolder( folders[Random.Range( 0, folders.Length )] );
		
		// OnDestroy uses the same key, 701, to remove these delegates.
		InputControl.shared.ADD_DelegateMethod( TouchBegin, TouchMove, TouchEnd, 701 );
		InputControl.shared.ADD_DelegateMethod_BackPressed( BackPressed, 701 );
	}
	
	/// <summary>
	/// Input is consumed either way, but the scene only changes while PlayObjectRoot.prevShared is
	/// null.
	/// </summary>
	bool BackPressed(){
		if (PlayObjectRoot.prevShared != null)
		{
			return true;
		}
		
		BackEvent();
		return true;
	}

	void BackEvent()
	{
		MainMenuManager.initMenuLevel = enMAINMENU_LEVEL.OPTION;
		BF2SceneLevel.shared.GotoNextScene( SCENE_LEVEL_NAME.MAIN_TITLE );
	}
	
	/// <summary>
	/// Rebuilds everything that depends on the folder: tiles, mastery lights, page dots, background
	/// and title. Fish and background objects are cleared through their panels' managers; old dots
	/// are destroyed one by one because they are children of panel.
	/// </summary>
	void SetupWithFolder( uint folderID )
	{
		currentFolder = folderID;
		
		BF2TableFolder tbFolder = BF2Table.shared.GetFolder( TABLE_ELEMENT_TYPE.BF_FISH, folderID );
		System.Collections.Generic.List<BF2TableElement> list = new System.Collections.Generic.List<BF2TableElement>();
		list.AddRange( tbFolder.GetElements() );

		
		// Rounds up to whole pages of six; e.g. 14 fish make 2 full pages plus 2 left over, so 3
		// pages.
		pageCount = list.Count / 6;
		if (list.Count % 6 != 0)
		{
			pageCount ++; 
		}	
		panelFishes.playObjectManager.DestroyAllObject(false);
		guiWallFishes = new GUIWallFish[ list.Count ];
		for (int i=0; i<list.Count; i++)
		{
			UserFishCatchInfo catchInfo = UserFishRecord.shared.FishRecord.GetFishCatchInfo( list[i].UIID );
			
			guiWallFishes[i] = new GUIWallFish();
			guiWallFishes[i].Set( panelFishes, catchInfo );
			
			// The page number times 960 gives the page's x origin, and the slot within the page
			// picks the column and row. E.g. i = 7 is page 1, slot 1, placed at (1440, 280).
			float fXBase = (960 * (i/6));
			int modIDx = i%6;
			switch (modIDx)
			{
			case 0:	guiWallFishes[i].panel.SetPosition( fXBase + 160f, 280f );	break;
			case 1:	guiWallFishes[i].panel.SetPosition( fXBase + 480f, 280f );	break;
			case 2:	guiWallFishes[i].panel.SetPosition( fXBase + 800f, 280f );	break;
			
			case 3:	guiWallFishes[i].panel.SetPosition( fXBase + 160f, 510f );	break;
			case 4:	guiWallFishes[i].panel.SetPosition( fXBase + 480f, 510f );	break;
			case 5:	guiWallFishes[i].panel.SetPosition( fXBase + 800f, 510f );	break;
			}
		}
		// Updated before the lights are placed so that aniFish.GetWorldPosition reflects the new
		// layout.
		panel.UpdateAnimationRecursively();
		
		
		for (int i=0; i<list.Count; i++)
		{
			if (guiWallFishes[i].mastery >= enFISH_MASTERY.EXPERT)
			{
				AnimationPlay sff = null;
				if (((list[i] as BF2TableElementFish).bKeyFish))
				{
					sff = AnimationPlay.CreateAnimationPlay( BF2FilePath.BUILTIN_UI_SPLIT + "WALL_OF_FISH/WALL_LIGHT.ANI", 1 );
				}
				else
				{
					sff = AnimationPlay.CreateAnimationPlay( BF2FilePath.BUILTIN_UI_SPLIT + "WALL_OF_FISH/WALL_LIGHT.ANI", 0 );
				}
				// Subtracting the scroll offset turns the world position into panelScroll-local
				// coordinates, because the light is added under panelFishes.
				sff.SetPosition( guiWallFishes[i].aniFish.GetWorldPosition() - panelScroll.GetPosition() );
				
				// The key -i-1 gives each fish's light its own negative key in panelFishes'
				// manager.
				panelFishes.playObjectManager.Insert( -i-1, sff );
			}
		}		
		
		if (sprDots != null)
		{
			foreach (SpritePlay sp01 in sprDots)
			{
				sp01.Destroy();
			}
		}
		sprDots = new SpritePlay[ pageCount ];
		
		
		float fDotSpace = 55f;
		// Centres the dots on x = 480, 55 apart; with 3 pages x starts at -55, giving 425, 480 and
		// 535. Motion 6 marks the active dot and motion 7 an inactive one.
		float x = -((pageCount-1)*fDotSpace)/2;
		for (int i=0; i<pageCount; i++)
		{
			sprDots[i] = SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "WALL_OF_FISH/UI_WALL_OF_FISH.ISP", 7 );
			sprDots[i].SetPosition( new Vector2( 480f + x + fDotSpace*i, 585f ) );
		}
		sprDots[0].SetMotion( 6 );
		currentActiveDotIndex = 0;
		
		
		// Created only to read its size, and destroyed once the tiling is done.
		SpritePlay sprRefBg = SpritePlay.CreateSpritePlay( BF2FilePath.BUILTIN_UI_SPLIT + "WALL_OF_FISH/UI_WALL_OF_FISH.ISP", 0 );
		sprRefBg.SetPosition( 0f, 0f );
		
		
		Vector2 vPos = new Vector2( -960f, 0f );
		Vector2 vSize = sprRefBg.GetSize();
		// The background spans one extra page on each side of the real pages, starting at x =
		// -960, so it still shows past both ends of the scroll.
		float width = (pageCount + 2) * 960;
		float height = 640f;
		
		panelTile.playObjectManager.DestroyAllObject(false);
		while (width > 0f)
		{
			// Rows start at y = -1, localHeight gets one extra unit, and each tile is scaled one
			// pixel larger than the reference, so neighbouring tiles overlap and leave no seams.
			vPos.y = -1;
			
			float localHeight = height + 1;
			while (localHeight > 0)
			{
				SpritePlay sp = SpritePlay.CreateSpritePlay( panelTile, BF2FilePath.BUILTIN_UI_SPLIT + "WALL_OF_FISH/UI_WALL_OF_FISH.ISP", 0 );
				sp.SetScalePixel( vSize.x + 1f, vSize.y + 1f );
				sp.SetPosition( vPos );
				
				localHeight -= vSize.y;
				vPos.y += vSize.y;				
			}
			
			width -= vSize.x;			
			vPos.x += vSize.x;
		}
		
		
		sprRefBg.Destroy();
		sprRefBg = null;
		
		// Resets the drag state, so any drag in progress is dropped when the folder changes.
		bDrag = false;
		fingerID = -1;
		fScrollDir = 0f;

		if (folderID == 20101)
		{
			sprTitle.CreateText( 408040350 );
		}
		else if (folderID == 20105)
		{
			sprTitle.CreateText( 408040370 );
		}
		else
		{
			sprTitle.CreateText( 408040360 );
		}
		panel.UpdateAnimationRecursively();
	}

	/// <summary>
	/// Extra touches are ignored during a drag. Otherwise the back and arrow buttons are checked
	/// first, and a drag then starts with this finger, even after an arrow press.
	/// </summary>
	public bool TouchBegin( Vector2 vLTPos, BF2Touch touch )
	{
		if (bDrag == true)
			return true;

		if (sprBack.checkCollisionWithPoint( touch.GetLTScreenPositionRate() ) != -1)
		{
			BackEvent();
			return true;
		}
		
		if (aniLeft.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ))
		{
			aniLeft.bEndAnimation = false;
			aniLeft.bLoopEndToFirstFrame = true;
			aniLeft.SetMaxLoopCnt(1);
			// Steps to the previous folder, wrapping from the first to the last.
			for( int i=0; i<folders.Length; i++ )
			{
				if( currentFolder == folders[i] )
				{
					if( i == 0 )
					{
						SetupWithFolder( folders[folders.Length-1] );
					}
					else
					{
						SetupWithFolder( folders[i-1] );
					}
					break;
				}
			}
		}	
		
		if (aniRight.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ))
		{
			aniRight.bEndAnimation = false;
			aniRight.bLoopEndToFirstFrame = true;
			aniRight.SetMaxLoopCnt(1);
			// Steps to the next folder, wrapping from the last to the first.
			for( int i=0; i<folders.Length; i++ )
			{
				if( currentFolder == folders[i] )
				{
					if( i == folders.Length - 1 )
					{
						SetupWithFolder( folders[0] );
					}
					else
					{
						SetupWithFolder( folders[i+1] );
					}
					break;
				}
			}
		}

		if (bDrag == false)
		{
			fScrollDir = 0f;
			bDrag = true;
			fingerID = touch.fingerId;
			vDragPrev = touch.GetLTScreenPositionRate();
			vDragBegin = touch.GetLTScreenPositionRate();
		}
		
		return true;
	}
	
	/// <summary>
	/// Moves panelScroll by the horizontal change since the last sample, clamped between 0 (first
	/// page) and -960 × (pageCount - 1) (last page).
	/// </summary>
	void ProcDrag( BF2Touch touch )
	{
		float dx = touch.GetLTScreenPositionRate().x - vDragPrev.x;
		vDragPrev = touch.GetLTScreenPositionRate();
		
		Vector2 v = panelScroll.GetPosition();
		v.x += dx;
		
		if (v.x > 0f)
		{
			v.x = 0f;
			dx = 0f;
			// No direction is kept at a limit, so Update later snaps to the nearer page.
			fScrollDir = 0f;
		}
		else if (v.x < -960f * (pageCount-1))
		{
			v.x = -960f * (pageCount-1);
			dx = 0f;
			fScrollDir = 0f;
		}
		panelScroll.SetPosition( v );
	
		float dist = Vector2.Distance( touch.GetLTScreenPositionRate(), vDragBegin );

		// Direction is stored as +1 or -1 only once the pointer is more than 10 away from where
		// the drag began, so a small wobble still counts as a tap.
		if (dx != 0f && Mathf.Abs( dist ) > 10f)
		{
			fScrollDir = dx / Mathf.Abs( dx );
		}
		panelScroll.UpdateAnimationRecursively();
	}
	
	public void TouchMove( Vector2 vLTPos, BF2Touch touch )
	{
		if (fingerID != touch.fingerId)
			return;
		
		if (bDrag == true)
		{
			ProcDrag( touch );
		}
	}
	
	public void TouchEnd( Vector2 vLTPos, BF2Touch touch )
	{
		if (fingerID != touch.fingerId)
			return;
		
		
		if (bDrag == true)
		{
			ProcDrag( touch );
		}
		
		// A zero direction means a tap or a drag stopped at a limit. Tiles are hit-tested only if
		// the page nearest the scroll position matches the active dot.
		if (fScrollDir == 0f)
		{
			// The page index rounds the offset to the nearest page; e.g. x = -1000 gives (1000 +
			// 480) / 960 = 1.
			int idx = (int)((-panelScroll.GetPosition().x + 480f)/960);

			if (currentActiveDotIndex == idx)
			{
				// Checks at most the six tiles of that page, stopping early on a last page that is
				// only partly filled.
				for (int i=currentActiveDotIndex*6, j=0; i<guiWallFishes.Length && j<6; i++, j++)
				{
					SERect sRect;
					guiWallFishes[i].panel.GetBoundaryRect( out sRect );
					if (sRect.PtInRect( touch.GetLTScreenPositionRate() ))
					{
						GUIWallOfFishDetailInfo.Show( guiWallFishes[i].fishID );
						break;
					}
				}
			}
		}
		
		bDrag = false;
	}
	
	void UpdateFishActive()
	{
		for (int i=0; i<guiWallFishes.Length; i++)
		{
			// Maps the tile origin through its local matrix and the scroll animation matrix; tiles
			// whose x lies more than 200 units outside 0..960 are deactivated.
			Vector2 vPos = (guiWallFishes[i].panel.localMatrix * panelScroll.aniMatrix).MultiplyVector2(Vector2.zero);
			if (vPos.x < -200f || vPos.x > 1160f)
			{
				guiWallFishes[i].panel.gameObject.SetActive( false );
			}
			else 
			{
				guiWallFishes[i].panel.gameObject.SetActive( true );
			}
		}
		
	}
	
	void Update(){
		UpdateFishActive();
		
		if (bDrag == true)
		{
			return;
		}
		else
		{
			// The offset into the current page in whole units; zero means the scroll already rests
			// on a page boundary.
			int mod = Mathf.Abs((int)panelScroll.GetPosition().x)%960;
			if (mod > 0)
			{
				// Without a direction from a drag, the scroll snaps to the nearer boundary: mod
				// below 480 moves right (+1) back to the page start, otherwise left (-1) to the
				// next page.
				if (fScrollDir == 0f)
				{
					if (mod < 480)
						fScrollDir = 1;
					else
						fScrollDir = -1;
				}
			
				float dx = 0f;
				if (fScrollDir == 1f)
				{
					// A Lerp from 0 moves a fraction deltaTime × 6 of the remaining distance each
					// frame, with that fraction capped at 1; e.g. mod 300 at 60 fps moves 30.
					dx = Mathf.Lerp( 0f, mod, Time.deltaTime * 6f );
					Vector2 v = panelScroll.GetPosition();
					v.x += dx;
					panelScroll.SetPosition( v );
				}
				else if (fScrollDir == -1f)
				{
					dx = Mathf.Lerp( 0f, 960f - mod, Time.deltaTime * 6f ); 
					Vector2 v = panelScroll.GetPosition();
					v.x -= dx;
					panelScroll.SetPosition( v );
				}
				panelScroll.UpdateAnimationRecursively();
			}	
		}
		
		// Uses the same nearest-page formula as TouchEnd; the bounds check keeps sprDots indexing
		// in range.
		int idx = (int)((-panelScroll.GetPosition().x + 480f)/960);
		
		if (currentActiveDotIndex != idx)
		{
			if (idx >= 0 && idx < sprDots.Length)
			{
				sprDots[currentActiveDotIndex].SetMotion( 7 );
				sprDots[idx].SetMotion( 6 );
				currentActiveDotIndex = idx;
			}
		}
	}
	
	void OnDestroy(){
		// While the application is quitting, the delegates are left registered.
		if (BF2Global.bOnApplicationQuit) return;
		InputControl.shared.DEL_DelegateMethod( 701 );
		InputControl.shared.DEL_DelegateMethod_BackPressed( 701 );
	}	
}
