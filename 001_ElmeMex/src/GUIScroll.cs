/*
 * Keeps a vertically scrolling list of ScrollData items under a movable root panel and drives it
 * from touch input. Create sets the view options, builds two mask sprites and a pair of panels,
 * then registers touch handlers on an input layer; Destroy unregisters them. A drag inside the
 * view rectangle moves the root through Scrolling: a short drag becomes a tap for
 * deleProcessInButtons, and a long one leaves momentum. UpdateScroll, which the owner calls each
 * frame, decays that momentum, pulls the root back inside 0..fScrollMinY and snaps it to fYGap.
 * Opening an item returns the sort type that picks which layout pass repositions the items.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIScroll<T> where T : ScrollData
{
	public PlayObjectPanel listRootObjectPanel;
	
	public List<T> listContainer = new List<T> ();
	
	/// <summary>
	/// Index of the open item, or -1 when none is open; it is set by OpenTheBeginMessage and
	/// ActivateContainerMessage, and reset by InActivateContainerMessageCheck.
	/// </summary>
	private int selectedMessageContentIndex = -1;
	
	private SCROLL_TYPE scrollType;
	
	private int inputLayerID;
	private int viewAreaItemMaxCount;
	
	private float fListX;
	private float fListMaxX;
	
	//calculate space
	private float fViewMinY;
	/// <summary>
	/// fViewMinY and fViewMaxY bound the view in the same coordinates as the touch position rate,
	/// and both are used for hit testing and visibility.
	/// </summary>
	private float fViewMaxY;
	
	/// <summary>
	/// Row pitch used by the fixed-row layout, as visibility slack and as the snapping step.
	/// </summary>
	private float fYGap;
	
	//for boudary
	private float fScrollMinY;
	/// <summary>
	/// Largest absolute y distance a drag may cover and still count as a tap; fScrollMinY above it
	/// is the lowest y the root may rest at, with 0 as the upper rest limit.
	/// </summary>
	private float fPermissibleRange;

	/// <summary>
	/// Running sum of item heights plus intervals; AddItem adds to it, and each refresh pass
	/// rebuilds it from zero.
	/// </summary>
	private float scrollTotalHeight;
	
	private SCROLL_SORT_TYPE sortTypeScrollList;
	
	private int intervalHeight;
	
	private deleMethodProcessBasicButtons deleProcessButtons;
	private deleMethodProcessScrollInButtons deleProcessInButtons;
	private deleMethodProcessScroll deleProcessScroll;
	private deleMethodProcessBasicButtonsLate deleProcessButtonsLate;
	private deleMethodUpdateScrollList deleUpdateScrollList;
	
	private int messagePixelWidth = 450;

	//Upper, Bottom Scroll Masking Sprite
	private SpritePlay sprScrollMaskTop;
	private SpritePlay sprScrollMaskBottom;

	private bool bContainerState = false;
	//for Scroll
	private bool bIsScrollControl = false;

	/// <summary>
	/// bDrag is set while the finger that began inside the view is down; bDragEnd asks UpdateScroll
	/// to snap after release.
	/// </summary>
	private bool bDrag = false;
	private bool bDragEnd = false;
	private Vector2 vStartPos;
	private Vector2 vDragPrev;
	private float fDragSpeed;

	/// <summary>
	/// Sign (+1 or -1) of the last nonzero drag speed, which chooses the snapping direction.
	/// </summary>
	private float fScrollDir;

	/// <summary>
	/// Only the finger that started a drag drives touchMove and touchEnd.
	/// </summary>
	private int fingerID = 0;
	
	public void SetScrollControl(bool bControl)
	{
		bIsScrollControl = bControl;
	}
	
	public bool IsScrollState()
	{
		return (listRootObjectPanel != null);
	}
	
	public void ClearContainerList()
	{
		listContainer.Clear();
	}
	
	public void ClearContainerList (List<int> listIndex)
	{
		// Sorts the caller's list in place, in descending order, so removing higher indices first
		// never shifts those still to be removed; e.g. [1, 3] removes 3 and then 1.
		listIndex.Sort((x, y) => -1 * x.CompareTo(y));
		
		for(int i=0; i<listIndex.Count; i++)
		{
			listContainer[listIndex[i]].GetParentObjectPanel().Destroy();
			listContainer.RemoveAt(listIndex[i]);
		}

		RefreshScrollList ();
	}
	
	public void DestroyChildLists()
	{		
		//Destroy ScrollListRoot to CallDestroyChildLists..
		if(listRootObjectPanel!=null)
		{
			listRootObjectPanel.playObjectManager.DestroyAllObject(false);
		}
	}
	
	public void InitScrollPosition()
	{
		if(listRootObjectPanel!=null)
		{
			listRootObjectPanel.SetPosition(Vector2.zero);
			listRootObjectPanel.UpdateAnimationRecursively();
		}
    }
	
	/// <summary>
	/// Order matters: options come first because InitScrollPanel reads fListX and fViewMinY, and
	/// input registration comes last, once listRootObjectPanel exists for touchBegin.
	/// </summary>
	public static GUIScroll<T> Create (PlayObjectBase parent, SCROLL_TYPE type, float listPosX, float listMaxPosX, 
		                               float viewMinY, float viewMaxY, float gapY, int itemViewCount, float permissibleRange, int intervalHeight_,
		                               Vector2 maskTopWorldPos, Vector2 maskTopScalePixel, Vector2 maskBottomWorldPos, Vector2 maskBottomScalePixel)
	{
		GUIScroll<T> guiScroll = new GUIScroll<T> ();
		
		guiScroll.InitScrollOption (type, listPosX, listMaxPosX, viewMinY, viewMaxY, gapY, itemViewCount, permissibleRange, intervalHeight_);
		
		guiScroll.SetScrollMask (parent, maskTopWorldPos, maskTopScalePixel, maskBottomWorldPos, maskBottomScalePixel);

		guiScroll.InitScrollPanel (parent);
		
		guiScroll.AddInputDelegate ();
		
		guiScroll.SetScrollControl(true);
		
		return guiScroll;
	}
	
	private void InitScrollOption (SCROLL_TYPE type, float listPosX, float listPosMaxX, float viewMinY, float viewMaxY, float gapY, int itemViewCount, float permissibleRange_, int intervalHeight_)
	{
		scrollType = type;
		fListX = listPosX;
		fListMaxX = listPosMaxX;
		fViewMinY = viewMinY;
		fViewMaxY = viewMaxY;
		
		fYGap = gapY;
		viewAreaItemMaxCount = itemViewCount;
		
		fPermissibleRange = permissibleRange_;
		
		intervalHeight = intervalHeight_;
	}

	private void SetScrollMask(PlayObjectBase parentBase, Vector2 maskTopWorldPos, Vector2 maskTopScalePixel, Vector2 maskBottomWorldPos, Vector2 maskBottomScalePixel)
	{
		sprScrollMaskTop = SpritePlay.CreateMask (parentBase);
		sprScrollMaskTop.SetWorldPosition(maskTopWorldPos);
		sprScrollMaskTop.SetScalePixel(maskTopScalePixel);
		sprScrollMaskTop.UpdateAnimationRecursively ();

		sprScrollMaskBottom = SpritePlay.CreateMask (parentBase);
		sprScrollMaskBottom.SetWorldPosition(maskBottomWorldPos);
		sprScrollMaskBottom.SetScalePixel(maskBottomScalePixel);
		sprScrollMaskBottom.UpdateAnimationRecursively ();
	}

	private void InitScrollPanel(PlayObjectBase parentScrollBase)
	{		
		PlayObjectPanel scrollPanel = PlayObjectPanel.CreatePanel (parentScrollBase, "playObjectScrollPanel");
		// The outer panel stays fixed at (fListX, fViewMinY), and only listRootObjectPanel inside
		// it is moved by Scrolling.
		scrollPanel.SetPosition (fListX, fViewMinY);
		scrollPanel.UpdateAnimationRecursively ();
		
		listRootObjectPanel = PlayObjectPanel.CreatePanel (scrollPanel, "listRootObjectPanel");
		listRootObjectPanel.SetPosition (Vector2.zero);
		listRootObjectPanel.UpdateAnimationRecursively ();
	}
	
	/// <summary>
	/// index is expected to be the new item's position, Count - 1 after the append; the item sits
	/// at (0, 0) until a refresh pass lays it out.
	/// </summary>
	public void AddItem(T genericDATA, int index)
	{
		//Check Reverse Sort, another SCROLL_SORT_TYPE will be work after call RefreshScrollList function.
		
		listContainer.Add (genericDATA);
		listContainer[index].SetZTest();
		listContainer[index].SetPositionUpdateRecursively (0f, 0f);
		
		UpdateSetActiveList (listContainer[index]);
		
		SERect serect;
		listContainer[index].GetBoundaryRectActiveOnly (out serect);
		
		// e.g. three items 100 high with an interval of 10 bring the sum to 330.
		scrollTotalHeight += serect.height;
		scrollTotalHeight += intervalHeight;
	}
	
	public void SetbActivateContainerState(bool bActiveState)
	{
		bContainerState = bActiveState;
	}

	/// <summary>
	/// Expects scrollTotalHeight to hold a freshly built sum, because it subtracts in place.
	/// Tracing 330: minus the trailing interval 10 gives 320, minus a view height of 200 gives 120,
	/// and plus half of a 100-high first item gives 170, so fScrollMinY becomes -170. An empty list
	/// leaves fScrollMinY unchanged.
	/// </summary>
	public void CalculateScrollMinimumY ()
	{
		//for calculate scroll height
		if(listContainer.Count > 0)
		{
			scrollTotalHeight -= intervalHeight;
			scrollTotalHeight -= (fViewMaxY - fViewMinY);
			
			SERect serect;
			listContainer[0].GetBoundaryRectActiveOnly (out serect);
			
			scrollTotalHeight += (serect.height/2f);
			
			fScrollMinY = -scrollTotalHeight;
		}	
	}
	
	/// <summary>
	/// NORMAL lays items forward from the first, REVERSE backward from the last, and any other
	/// value only shows or hides the root panel.
	/// </summary>
	private void RefreshScrollListCheck(SCROLL_SORT_TYPE sortType)
	{
		if(sortType == SCROLL_SORT_TYPE.REVERSE)
		{
			RefreshScrollList_Reverse ();
		}
		else if(sortType == SCROLL_SORT_TYPE.NORMAL)
		{
			RefreshScrollList ();
		}
		else
		{
			RefreshScrollList_Begin ();
		}
	}
	
	public void SetDelegateMethod(deleMethodProcessBasicButtons deleBaseButtons, deleMethodProcessScrollInButtons deleScrollInButtons, 
		                          deleMethodProcessScroll deleScroll, deleMethodProcessBasicButtonsLate deleBaseButtonsLate,
		                          deleMethodUpdateScrollList deleUpdateScrollList_)
	{
		deleProcessButtons = deleBaseButtons;
		deleProcessInButtons = deleScrollInButtons;
		deleProcessScroll = deleScroll;
		deleProcessButtonsLate = deleBaseButtonsLate;
		deleUpdateScrollList = deleUpdateScrollList_;
	}
	
	public void OpenTheBeginMessage ()
	{
		if(listContainer.Count <= 0)
		{
			return;
		}
		
		selectedMessageContentIndex = 0;
		// The sort type returned when the item opens is kept, so closing the item later relays the
		// list the same way.
		sortTypeScrollList = ActivateMessage (0, messagePixelWidth);
		
		RefreshScrollListCheck (sortTypeScrollList);
	}
	
	/// <summary>
	/// Hit-tests each item's active-only rect in list order, and the first match wins; with no hit
	/// it returns -1 and leaves the selection unchanged.
	/// </summary>
	public int ActivateContainerMessage (Vector2 touchPosition)
	{
		SERect serect;
		
		for(int i=0; i<listContainer.Count; i++)
		{
			listContainer[i].GetBoundaryRectActiveOnly(out serect);
			
			if(serect.PtInRect(touchPosition))
			{
				selectedMessageContentIndex = i;
				
				sortTypeScrollList = ActivateMessage (i, messagePixelWidth);
				
				RefreshScrollListCheck (sortTypeScrollList);
				
				return selectedMessageContentIndex;
			}
		}
		
		return -1;
	}

	private SCROLL_SORT_TYPE ActivateMessage(int index, int pixelWidth)
	{
		return listContainer [index].OnMessage (fViewMinY, fViewMaxY, pixelWidth);
	}
	
	public bool InActivateContainerMessageCheck()
	{
		// When no valid item is open, nothing changes and false is returned.
		if(BF2Math.InRange(selectedMessageContentIndex, 0, listContainer.Count-1))
		{
			UnActivateMessage (selectedMessageContentIndex);
			
			selectedMessageContentIndex = -1;
			
			RefreshScrollListCheck (sortTypeScrollList);
			
			return true;
		}

		return false;
	}

	private void UnActivateMessage(int index)
	{
		listContainer [index].OffMessage ();
	}
	
	/// <summary>
	/// Item 0 goes to the origin, and each later item is placed from the previous item's y and
	/// height before that height is added to the total.
	/// </summary>
	public void RefreshScrollList ()
	{
		scrollTotalHeight = 0f;
		
		SERect serect;
		for(int i=0; i<listContainer.Count; i++)
		{
			if(i != 0)
			{
				// After the open item the next one is placed directly at its y plus its height
				// with no interval, e.g. an open item at 0 that is 300 high puts the next at 300;
				// otherwise SetContainerPosition places it using intervalHeight.
				if((i-1) == selectedMessageContentIndex)
				{
					SERect serectPrev;
					listContainer[i-1].GetBoundaryRectActiveOnly (out serectPrev);
					float yPos = listContainer[i-1].GetParentObjectPanel ().GetPosition().y;
					listContainer[i].GetParentObjectPanel ().SetPosition (0f, yPos + serectPrev.height);
					listContainer[i].GetParentObjectPanel ().UpdateAnimationRecursively ();
				}
				else
				{
					SERect serectPrev;
					listContainer[i-1].GetBoundaryRectActiveOnly (out serectPrev);
					float yPos = listContainer[i-1].GetParentObjectPanel ().GetPosition().y;
					listContainer[i].SetContainerPosition (yPos, serectPrev.height, intervalHeight, false);
				}
			}
			else if(i == 0)
			{
				listContainer[0].GetParentObjectPanel ().SetPosition (Vector2.zero);
				listContainer[0].GetParentObjectPanel ().UpdateAnimationRecursively ();
			}
			
			listContainer[i].GetBoundaryRectActiveOnly (out serect);
			
			scrollTotalHeight += serect.height;
			scrollTotalHeight += intervalHeight;
			
			UpdateSetActiveList (listContainer[i]);
		}
		
		CalculateScrollMinimumY ();
	}
	
	/// <summary>
	/// Walks from the last item backward, and the last item keeps its current position; each
	/// earlier one is placed from the following item's y and height.
	/// </summary>
	public void RefreshScrollList_Reverse()
	{
		scrollTotalHeight = 0f;
		
		SERect serect;
		for(int i=listContainer.Count-1; i>=0; i--)
		{
			if(i != listContainer.Count-1)
			{
				if((i+1) == selectedMessageContentIndex)
				{
					SERect serectPrev;
					listContainer[i+1].GetBoundaryRectActiveOnly (out serectPrev);
					float yPos = listContainer[i+1].GetParentObjectPanel ().GetPosition().y;
					// Next to the open item, the placement is the following item's y minus that
					// item's height.
					listContainer[i].GetParentObjectPanel ().SetPosition (0f, yPos + serectPrev.height*-1f);
					listContainer[i].GetParentObjectPanel ().UpdateAnimationRecursively ();
				}
				else
				{
					float yPos = listContainer[i+1].GetParentObjectPanel ().GetPosition().y;
					
					SERect serectPrev;
					listContainer[i+1].GetBoundaryRectActiveOnly (out serectPrev);
					
					listContainer[i].SetContainerPosition (yPos, serectPrev.height, intervalHeight, true);
				}
			}
			
			listContainer[i].GetBoundaryRectActiveOnly (out serect);
			
			scrollTotalHeight += serect.height;
			scrollTotalHeight += intervalHeight;
			
			UpdateSetActiveList (listContainer[i]);
		}
		
		CalculateScrollMinimumY ();
	}
	
	/// <summary>
	/// Hides the whole list root while an item is open and shows it when none is open.
	/// </summary>
	public void RefreshScrollList_Begin()
	{
		if(selectedMessageContentIndex < 0)
		{
			listRootObjectPanel.Active ();
		}
		else
		{
			listRootObjectPanel.InActive ();
		}
	}
	
	/// <summary>
	/// Lower limit for the fixed-row layout of RefreshList; e.g. 10 items with 4 visible and a gap
	/// of 80 give -(10 - 4) * 80 = -480.
	/// </summary>
	public void SetScrollMinimumY ()
	{
		// Check
		if(listContainer.Count == 0)
		{
			Debug.Log("Scroll Error... You Must Scroll AddItems..");
			return;
		}
		fScrollMinY = -(listContainer.Count-viewAreaItemMaxCount)*fYGap;
	}
	
	public void RefreshList()
	{
		for(int i=0; i<listContainer.Count; i++)
		{
			// Rows sit at multiples of fYGap, e.g. the third item at 2 * 80 = 160.
			listContainer[i].GetParentObjectPanel().SetPosition (0f, i*fYGap);
			listContainer[i].GetParentObjectPanel().UpdateAnimationRecursively();
			UpdateSetActiveList(listContainer[i]);
		}
	}
	
	/// <summary>
	/// Transforms the item's origin by the root's current aniMatrix and compares it with the
	/// unscaled view limits.
	/// </summary>
	public void UpdateSetActiveList(T container)
	{		
		Vector2 screenPos = (container.GetParentObjectPanel().localMatrix*listRootObjectPanel.aniMatrix).MultiplyVector2 (Vector2.zero);
		
		// One fYGap of slack keeps a partly visible row on; e.g. with fViewMinY 100 and gap 80, an
		// item at y 30 stays active and one at 20 is hidden.
		if(screenPos.y <= (fViewMinY-fYGap))
		{
			container.GetParentObjectPanel().gameObject.SetActive (false);
		}
		else if(screenPos.y >= fViewMaxY)
		{
			container.GetParentObjectPanel ().gameObject.SetActive (false);
		}
		else
		{
			container.GetParentObjectPanel ().gameObject.SetActive (true);
		}
	}
	
	/// <summary>
	/// Picks an input layer in -40000..-50000 for the touch handlers.
	/// </summary>
	private void AddInputDelegate()
	{
		// input layerindex routine
		int iMinLayerIndex = -39999;
		// Scans the range downward and keeps the lowest index already used by a delegate, or
		// -39999 if none is used.
		for(int i=-40000;i>=-50000;i--)
		{
			
			foreach(DelegateMethod method in InputControl.listDelegateMethod)
			{
				if(method.iLayerIndex==i && iMinLayerIndex > method.iLayerIndex)
				{
					iMinLayerIndex = method.iLayerIndex;
					break;
				}
			}
		}
		
		// When the range's last index is taken, a second scan of the range assigns inputLayerID.
		if(iMinLayerIndex == -50000)
		{
			for (int i = -40000; i >= -50000; i--)
			{
				bool bFind = false;
				
				foreach (DelegateMethod method in InputControl.listDelegateMethod)
				{
					if (method.iLayerIndex == i && iMinLayerIndex > method.iLayerIndex)
					{
						iMinLayerIndex = method.iLayerIndex;
						bFind = true;
						break;
					}
				}
				
				if (bFind == false)
				{
					inputLayerID = i;
					break;
				}
			}
		}
		else
		{
			// Otherwise the layer goes one below the lowest used; e.g. -40000 and -40001 taken
			// give -40002, and nothing taken gives -40000.
			inputLayerID = iMinLayerIndex - 1;
		}
		
		InputControl.shared.ADD_DelegateMethod ( new DelegateMethod_TouchBegin (touchBegin), new DelegateMethod_TouchMove (touchMove), new DelegateMethod_TouchEnd (touchEnd), inputLayerID );
	}
	
	/// <summary>
	/// Returns false when the list's parent is inactive or scroll control is off, and
	/// deleProcessButtons gets the touch before any drag logic.
	/// </summary>
	private bool touchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if(!listRootObjectPanel.parentPlayObject.IsActive ())
		{
			return false;
		}
		
		if(bIsScrollControl == false)
		{
			return false;
		}
		
		if(deleProcessButtons != null)
		{
			if(deleProcessButtons(touch))
			{
				return true;
			}
		}
		
		//bDrag Setting.. Need Setting to touchBegin_ReturnValue IsScrollDragBauigiry function...
		if(bDrag)
		{
			// While one finger drags, a touch from another finger returns true without changing
			// any drag state.
			if(fingerID != touch.fingerId)
			{
				return true;
			}
		}
		
		fingerID = touch.fingerId;
			
		float Xpos_ = touch.GetLTScreenPositionRate().x;
		float Ypos_ = touch.GetLTScreenPositionRate().y;
		
		// A touch inside the list's x range and the view's y range starts a drag and clears the
		// momentum left from an earlier fling.
		if(fViewMinY <= Ypos_ && Ypos_ <= fViewMaxY && fListX <= Xpos_ && Xpos_ <= fListMaxX)
		{
			vStartPos = touch.GetLTScreenPositionRate();
			vDragPrev = vStartPos;
			fDragSpeed = 0f;
			bDrag = true;
			return true;
		}
		
		// A touch outside the view goes to the late button delegate, whose result is ignored.
		if(deleProcessButtonsLate != null)
		{
			deleProcessButtonsLate(touch);
		}

		return false;
	}
	
	private void touchMove(Vector2 vLTPos, BF2Touch touch)
	{
		//fingerID Setting is must do in touchBegin, other touchPoint don't control...
		if(fingerID != touch.fingerId)
		{
			return;
		}

		if(bDrag)
		{
			Scrolling((touch.GetLTScreenPositionRate()-vDragPrev).y);

			// fDragSpeed keeps only the latest per-move y delta, which becomes the fling speed on
			// release.
			fDragSpeed = (touch.GetLTScreenPositionRate()-vDragPrev).y;
			vDragPrev = touch.GetLTScreenPositionRate();

			if(fDragSpeed != 0f)
			{
				fScrollDir = fDragSpeed/Mathf.Abs (fDragSpeed);
			}
		}
	}
	
	private void touchEnd(Vector2 vLTPos, BF2Touch touch)
	{
		if(fingerID != touch.fingerId)
		{
			return;
		}

		if(bDrag)
		{			
			float distance = (vStartPos - vDragPrev).y;
			
			// Net movement from start to last move decides the gesture; e.g. with a range of 10, a
			// 6-unit drag is a tap and a 40-unit drag is a fling.
			if(BF2Math.InRange(distance, -Mathf.Abs(fPermissibleRange), Mathf.Abs(fPermissibleRange)))
			{
				if(deleProcessInButtons != null)
				{
					deleProcessInButtons(touch);
				}
			}
			else 
			{
				// Speed takes the larger magnitude, in the release direction, of the last move and
				// the final delta; e.g. 14 and 2 give 14, which is then clamped to 10.
				float gap = (touch.GetLTScreenPositionRate()-vDragPrev).y;
				
				if(gap < 0)
				{
					fDragSpeed = Mathf.Min(fDragSpeed, gap);
				}
				else
				{
					fDragSpeed = Mathf.Max (fDragSpeed, gap);
				}
				
				if(Mathf.Abs (fDragSpeed) > 10f)
				{
					fDragSpeed = fDragSpeed/Mathf.Abs (fDragSpeed)*10f;
				}
				
				if(fDragSpeed != 0)
				{
					fScrollDir = fDragSpeed/Mathf.Abs (fDragSpeed);
				}

				if(deleProcessScroll != null)
				{
					deleProcessScroll(touch);
				}
			}
			
			bDrag = false;
			bDragEnd = true;
		}
    }
	
	/// <summary>
	/// Does nothing while dragging; otherwise it handles, in priority order, momentum beyond ±3,
	/// pull-back past either limit, and snapping after release.
	/// </summary>
	public void UpdateScroll()
	{
		if(!IsScrollState())
		{
			return;
		}
		
		if(bDrag)
		{
			return;
		}
		
		// Momentum falls by 10 per second, so 10 drops below 3 after about 0.7 s; it stops at once
		// when Scrolling reports moving 150 past a limit.
		if(fDragSpeed > 3f)
		{
			fDragSpeed -= (10f*Time.deltaTime);
			
			if(Scrolling (fDragSpeed))
			{
				fDragSpeed = 0f;
			}
		}
		else if(fDragSpeed < -3f)
		{
			fDragSpeed += (10f*Time.deltaTime);

			if(Scrolling (fDragSpeed))
			{
				fDragSpeed = 0f;
			}
		}
		else if(listRootObjectPanel.GetPosition().y > 0f)
		{
			// Pulls the root back toward 0 by a share of the overshoot; e.g. y 50 at a delta time
			// of 0.016 asks for 8, which Scrolling halves while past 0, leaving 46.
			float dist = Mathf.Lerp (0f, listRootObjectPanel.GetPosition().y, Time.deltaTime * 10f);
			Scrolling(-dist);
			bDragEnd = false;
		}
		else if(listRootObjectPanel.GetPosition().y < fScrollMinY)
		{
			float distance = listRootObjectPanel.GetPosition().y - fScrollMinY;
			float dist = Mathf.Lerp (0f, distance, Time.deltaTime * 10f);
			Scrolling (-dist);
			bDragEnd = false;
		}
		else if(bDragEnd)
		{
			// A set bContainerState skips one snap and clears itself.
			if(bContainerState)
			{
				bDragEnd = false;
				bContainerState = false;
			}
			else
			{
				// The remainder from the last row step decides the snap, e.g. y -250 with gap 80
				// gives 10; direction +1 moves toward removing those 10, otherwise toward the
				// remaining 70, capped at 10 per step, and snapping ends once the remainder falls
				// below 1.
				int dist = (int)Mathf.Abs(listRootObjectPanel.GetPosition().y)%(int)(fYGap);
				float tempDist = 0f;
				if(fScrollDir == 1)
				{
					tempDist = Mathf.Lerp(0f, dist, Time.deltaTime*2f);
					if(tempDist > dist)
						tempDist = dist;
					
					Scrolling (tempDist);
				}
				else
				{
					tempDist = Mathf.Lerp(0f, (fYGap-dist), Time.deltaTime*2f);
					if(tempDist > dist)
						tempDist = dist;
					
					Scrolling (-tempDist);
				}
				
				if(dist < 1f)
				{
					bDragEnd = false;
				}
			}
		}
		
		if(Mathf.Abs (fDragSpeed) < 1f)
		{
			fDragSpeed = 0f;
		}
	}
	
	/// <summary>
	/// Applies fPos to the root's y with resistance judged on the unscaled target: beyond 0 or
	/// fScrollMinY the move is halved, and beyond 150 past either limit it is cut to a tenth and
	/// true is returned. E.g. y 100 with fPos 80 targets 180, so the root moves to 108 and true is
	/// returned.
	/// </summary>
	private bool Scrolling(float fPos)
	{
		Vector2 targetPosition = listRootObjectPanel.GetPosition ();
		
		float temp = targetPosition.y + fPos;

		bool bForced = false;

		if(temp > 150f)
		{
			temp = targetPosition.y + fPos*0.1f;
			bForced = true;
		}
		else if(temp > 0f)
		{
			temp = targetPosition.y + fPos*0.5f;
		}
		
		if(temp < fScrollMinY-150f)
		{
			temp = targetPosition.y + fPos*0.1f;
			bForced = true;
		}
		else if(temp < fScrollMinY)
		{
			temp = targetPosition.y + fPos*0.5f;
		}

		listRootObjectPanel.SetPosition (targetPosition.x, temp);
		
		// The matrix must be refreshed before UpdateList, which reads aniMatrix to place items.
		listRootObjectPanel.UpdateAniMatrix ();
		
		UpdateList ();

		// Moves smaller than 0.1 do not notify the owner's list-update delegate.
		if(Mathf.Abs (fPos) >= 0.1f)
		{
			if(deleUpdateScrollList != null)
			{
				deleUpdateScrollList ();
			}
		}
		
		listRootObjectPanel.UpdateAnimationRecursively ();

		return bForced;
	}
	
	private void UpdateList()
	{
		// Scales the view limits about the screen centre by the root's aniMatrix._11, e.g. centre
		// 400, fViewMinY 100 and scale 0.5 give 250.
		float limitMinY = BF2Screen.center.y + (((fViewMinY - BF2Screen.center.y))*listRootObjectPanel.aniMatrix._11);
		float limitMaxY = BF2Screen.center.y + (((fViewMaxY - BF2Screen.center.y))*listRootObjectPanel.aniMatrix._11);
		
		foreach(T container in listContainer)
		{
			Vector2 screenPos = (container.GetParentObjectPanel().localMatrix*listRootObjectPanel.aniMatrix).MultiplyVector2 (Vector2.zero);
			
			if(screenPos.y <= (limitMinY-fYGap))
			{
				container.GetParentObjectPanel().gameObject.SetActive (false);
			}
			else if(screenPos.y >= limitMaxY)
			{
				container.GetParentObjectPanel ().gameObject.SetActive (false);
			}
			else
			{
				container.GetParentObjectPanel ().gameObject.SetActive (true);
			}
		}
	}
	
	/// <summary>
	/// Clears the list without destroying the item panels, then removes the touch handlers
	/// registered under inputLayerID.
	/// </summary>
	public void Destroy ()
	{
		listContainer.Clear ();
		
		InputControl.shared.DEL_DelegateMethod (inputLayerID);
	}
}
