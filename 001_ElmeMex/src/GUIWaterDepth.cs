/*
 * A water-depth selector panel. An animated background holds a line sprite whose pixel height
 * reaches down to a bait animation, plus three depth slots capped by maxWaterLevel. Show and Hide
 * play one-shot open and close animations. State moves NONE, SHOW, READY, HIDE, NONE as
 * PlayEndDelegate receives each animation end. bReserveShow and bReserveHide hold a request that
 * arrives while an animation is still playing. While the panel is open, touch delegates are
 * registered under 0xE1. Dragging inside box 300 points the line at the finger, and releasing
 * snaps to a slot and plays a sound. In READY, FixedUpdate eases the line toward its target and
 * keeps the bait at its end.
 */
using UnityEngine;

public class GUIWaterDepth : MonoBehaviour
{
	/// <summary>
	/// The selected depth index, 0 to 2. GUIFishingDepth reads it to place its marker.
	/// </summary>
	public int currentWaterDepth = 0;
	//0번 자리는 보기, 1번 자리는 중, 2번은 심, 나머지는.. 쩝
	static public GUIWaterDepth shared = null;
	
	
	protected internal AnimationPlay aniBG;
	SpritePlay sprLine;
	AnimationPlay aniBait;
	bool bBaitMove = false;
	/// <summary>
	/// SetWaterLevel caps the level at this value. It is 0 until SetMaxWaterLevel is called, so
	/// only depth 0 can be reached before then.
	/// </summary>
	int maxWaterLevel;
	enGUI_WATER_DEPTH_STATE state = enGUI_WATER_DEPTH_STATE.NONE;
	SERect rcLineStart;
	Vector2 vLineScalePixelFrom;
	Vector2 vLineScalePixelTo;
	/// <summary>
	/// Slot rectangles taken from boxes 101 to 103 and shifted down 13, 13 and 16 px. The line
	/// length for a slot is the slot's top minus the line start's top.
	/// </summary>
	SERect[] rcDepth = new SERect[3];
	bool bReserveShow = false;
	bool bReserveHide = false;
	SESoundInfo soundInfo_MoveDepth;
	
	void Awake()
	{
		shared = this;
		
		aniBG = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared.panelController, BF2FilePath.HUD + "UI_INGAME_SIMUL_WATERDEPTH.ANI", 0);
		aniBG.gameObject.SetActive(false);
		aniBG.bEndAnimation = true; // 무한 에니가 아님
		aniBG.bAlwaysChildPlay = true;
		aniBG.playEndDelegate = PlayEndDelegate;
		
		
		// Box 100 marks where the line starts. The line takes that box's width and starts 1 px
		// tall.
		rcLineStart = aniBG.getCollisionBoxWithID(100).GetBoundaryRect();
		
		rcDepth[0] = aniBG.getCollisionBoxWithID(101).GetBoundaryRect();
		rcDepth[0].Translate(0f, 13f);
		
		rcDepth[1] = aniBG.getCollisionBoxWithID(102).GetBoundaryRect();
		rcDepth[1].Translate(0f, 13f);
		
		rcDepth[2] = aniBG.getCollisionBoxWithID(103).GetBoundaryRect();
		rcDepth[2].Translate(0f, 16f);
		
		sprLine = SpritePlay.CreateSpritePlay(aniBG, BF2FilePath.HUD + "CASTING_DEPTH_LINE.ISP", 0);
		sprLine.SetPosition(rcLineStart.center);
		sprLine.SetScalePixel(new Vector2(rcLineStart.width, 1f));
		
		aniBait = AnimationPlay.CreateAnimationPlay(aniBG, BF2FilePath.BUILTIN + "UI/BAIT_BASIC.ANI", 0);
		
		soundInfo_MoveDepth = SESoundTable.shared.GetSoundInfo(enSoundType.GUI, 23);
	}
	
	public void SetMaxWaterLevel(int maxWaterLevel_)
	{
		maxWaterLevel = maxWaterLevel_;
	}
	
	/// <summary>
	/// Tests slots 201, 202 and 203 in that order. A point below the bottom of box 300 picks the
	/// deepest slot, and anything else picks depth 0, so this always returns true.
	/// </summary>
	bool CheckWaterChange(Vector2 vLTPosRate)
	{
		if (aniBG.getCollisionBoxWithID(201).PtInRect(vLTPosRate))
		{
			SetWaterLevel(0, false);
			return true;
		}
		else if (aniBG.getCollisionBoxWithID(202).PtInRect(vLTPosRate))
		{
			SetWaterLevel(1, false);
			return true;
		}
		else if (aniBG.getCollisionBoxWithID(203).PtInRect(vLTPosRate))
		{
			SetWaterLevel(2, false);
			return true;
		}
		else if (aniBG.getCollisionBoxWithID(300).GetBoundaryRect().yMax <= vLTPosRate.y)
		{
			SetWaterLevel(2, false);
			return true;
		}
		SetWaterLevel(0, false);
		return true;
	}
	
	bool DragBait(Vector2 vLTPosRate)
	{
		if (aniBG.getCollisionBoxWithID(300).PtInRect(vLTPosRate))
		{
			bBaitMove = true;
			// Maps the touch through the inverse of track 0's matrix so its y can be compared with
			// rcLineStart.
			Vector2 vLocal = aniBG.GetAniTrackSpritePlay(0).aniMatrix.inverse().MultiplyVector2(vLTPosRate);
			
			vLineScalePixelTo.x = rcLineStart.width;
			// During a drag the line target is the finger's y minus the line start's top.
			vLineScalePixelTo.y = vLocal.y - rcLineStart.yMin;
			
			return true;
		}
		return false;
	}
	
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		// A touch is taken only when the panel is READY and no cast is in progress.
		if (state != enGUI_WATER_DEPTH_STATE.READY)
			return false;
		
		if (GUICastingGauge.shared.isCastingProgress())
			return false;
		
		return DragBait(touch.GetLTScreenPositionRate());
	}
	
	public void TouchMove(Vector2 vLTPos, BF2Touch touch)
	{
		Vector2 vLTPosRate = touch.GetLTScreenPositionRate();
		// The x is pinned to the centre of box 300, so the drag keeps working if the finger drifts
		// sideways.
		vLTPosRate.x = aniBG.getCollisionBoxWithID(300).GetBoundaryRect().center.x;
		DragBait(vLTPosRate);
	}
	
	public void TouchEnd(Vector2 vLTPos, BF2Touch touch)
	{
		// Releasing ends the drag, snaps to a slot, and plays the move sound on every release.
		bBaitMove = false;
		CheckWaterChange(touch.GetLTScreenPositionRate());
		SESoundManager.shared.PlayClip(soundInfo_MoveDepth);
	}
	
	public void PlayEndDelegate(PlayObjectBase obj)
	{
		if (obj == aniBG)
		{
			if (state == enGUI_WATER_DEPTH_STATE.SHOW)
			{
				// The open animation has finished. A hide that was requested while it played runs
				// now.
				state = enGUI_WATER_DEPTH_STATE.READY;
				if (bReserveHide)
				{
					bReserveHide = false;
					Hide();
				}
			}
			else if (state == enGUI_WATER_DEPTH_STATE.HIDE)
			{
				// The close animation has finished. The panel turns off, and a show requested
				// meanwhile runs now.
				state = enGUI_WATER_DEPTH_STATE.NONE;
				aniBG.gameObject.SetActive(false);
				this.enabled = false;
				if (bReserveShow)
				{
					bReserveShow = false;
					Show();
				}
			}
		}
	}
	
	public void Show()
	{
		if (bReserveShow)
			return;
		
		if (state == enGUI_WATER_DEPTH_STATE.SHOW || state == enGUI_WATER_DEPTH_STATE.READY)
			return;
		
		if (bReserveHide)
			bReserveHide = false;
		
		// A show during the close animation waits until that animation ends.
		if (state == enGUI_WATER_DEPTH_STATE.HIDE)
		{
			bReserveShow = true;
			return;
		}
		else if (state == enGUI_WATER_DEPTH_STATE.SHOW)	// 현재 보여주는 중이면
			return;
		
		state = enGUI_WATER_DEPTH_STATE.SHOW;
		this.enabled = true;
		aniBG.gameObject.SetActive(true);
		aniBG.SetAnimation(0);
		
		aniBG.bEndAnimation = false;
		aniBG.SetMaxLoopCnt(1);
		// Places the line and bait at the saved depth right away, before the open animation plays.
		SetWaterLevel(currentWaterDepth, true);
		bBaitMove = false;
		
	    InputControl.shared.ADD_DelegateMethod(new DelegateMethod_TouchBegin(TouchBegin),
	                                           new DelegateMethod_TouchMove(TouchMove),
	                                           new DelegateMethod_TouchEnd(TouchEnd), 0xE1);
	}
	
	public void Hide()
	{
		if (bReserveShow)
			bReserveShow = false;
		
		// A hide during the open animation waits until READY.
		if (state == enGUI_WATER_DEPTH_STATE.SHOW)
		{
			bReserveHide = true;
			return;
		}
		else if (state == enGUI_WATER_DEPTH_STATE.NONE || state == enGUI_WATER_DEPTH_STATE.HIDE)
			return;
		
		state = enGUI_WATER_DEPTH_STATE.HIDE;
		aniBG.SetAnimation(1);
		aniBG.bEndAnimation = false;
		aniBG.SetMaxLoopCnt(1);
		
        // Touch input stops now, even though the close animation keeps playing.
        InputControl.shared.DEL_DelegateMethod(0xE1);
	}
	
	public void SetWaterLevel(int level, bool bImmediate)
	{
		// Example: level 5 with maxWaterLevel 1 is first clamped to 2, then capped to 1.
		if (level <= 0)
			level = 0;
		
		if (level >= 2)
			level = 2;
		
		if (maxWaterLevel < level)
			level = maxWaterLevel;
		
		currentWaterDepth = level;
		
		vLineScalePixelTo.x = rcLineStart.width;
		vLineScalePixelTo.y = rcDepth[level].yMin - rcLineStart.yMin;
		
		// If not immediate, only the target is set, and FixedUpdate eases toward it.
		if (bImmediate)
		{
			Vector2 vPos = sprLine.GetPosition();
			vPos.y += vLineScalePixelTo.y;
			aniBait.SetPosition(vPos);
			sprLine.SetScalePixel(vLineScalePixelTo);
		}
	}
	
	void FixedUpdate()
	{
		if (state == enGUI_WATER_DEPTH_STATE.READY)
		{
			// A Lerp factor of 1 snaps the line to the finger while dragging. A factor of 0.5
			// halves the gap each tick after release.
			if (bBaitMove)
				sprLine.SetScalePixel(Vector2.Lerp(sprLine.GetScalePixel(), vLineScalePixelTo, 1f));
			else
				sprLine.SetScalePixel(Vector2.Lerp(sprLine.GetScalePixel(), vLineScalePixelTo, 0.5f));
			
			Vector2 vPos = sprLine.GetPosition();
			vPos.y += sprLine.GetScalePixel().y;
			aniBait.SetPosition(vPos);
		}
	}
	
	void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit)
			return ;
		
		shared = null;
	    // Removes the touch delegates so they do not outlive the object.
	    InputControl.shared.DEL_DelegateMethod(0xE1);
	}
}
