/*
 * Builds modal popups out of a framed panel, a text line and a row of buttons. The static
 * factories create a named GameObject, build the base sprites, and add buttons in left-to-right
 * order. Show measures the text, sizes the frame and lays out the buttons, starts a scale-up, and
 * on its first call registers touch and back handlers on an input layer. FixedUpdate then drives
 * the show, settle and hide animation from the bShowing, bHiding and bToScaleZero flags. Hide
 * starts the shrink, and the fade-out end destroys the panel and the object.
 */
using UnityEngine;
using System;

public class GUIGlobalDialog : MonoBehaviour
{
	public static uint		stringTable_OK			= 401010010;
	public static uint		stringTable_CANCEL		= 401010020;	
	public static bool		bIsShowingDialog()
	{
		// GameObject.Find sees only active objects. Every factory names its object
		// "GUIGlobalDialog", so this returns true while any dialog exists and has not yet been
		// destroyed by the fade-out.
		if (GameObject.Find("GUIGlobalDialog") != null)
		{
			return	true;
		}
		
		return	false;
	}
	
	public static GUIGlobalDialog	Create_YesNo(DelegateMethod_Dialog_Btn btnYes = null, DelegateMethod_Dialog_Btn btnNo = null)
	{
		GUIGlobalDialog dialog = null;
		GameObject	go = new GameObject("GUIGlobalDialog");
		dialog = go.AddComponent<GUIGlobalDialog>();
		
		// The buttons are added in order, and Show places them left to right by list index, so yes
		// sits on the left and no on the right.
		dialog.SetupBaseControls(false);
		dialog.AddButton(enGUI_GLOBAL_DIALOG_BTN.YES, btnYes, stringTable_OK);
		dialog.AddButton(enGUI_GLOBAL_DIALOG_BTN.NO, btnNo, stringTable_CANCEL);
		
		return	dialog;
	}
	
	public static GUIGlobalDialog	Create_Confirm(DelegateMethod_Dialog_Btn btn = null)
	{
		GUIGlobalDialog dialog = null;
		GameObject	go = new GameObject("GUIGlobalDialog");
		dialog = go.AddComponent<GUIGlobalDialog>();
		
		dialog.SetupBaseControls(false);
		dialog.AddButton(enGUI_GLOBAL_DIALOG_BTN.YES, btn, stringTable_OK);
		
		return	dialog;
	}
	
	/// <summary>
	/// With no buttons, Show sizes the frame to the text alone, and callers handle input through
	/// the intercept delegates.
	/// </summary>
	public static GUIGlobalDialog	Create()
	{
		GUIGlobalDialog dialog = null;
		GameObject	go = new GameObject("GUIGlobalDialog");
		dialog = go.AddComponent<GUIGlobalDialog>();
		
		dialog.SetupBaseControls(false);
		
		return	dialog;
	}
	
	/// <summary>
	/// Replaces a null button delegate. Returning true makes a press on that button close the
	/// dialog.
	/// </summary>
	bool DefaultConfirm()
	{
		return	true;
	}
	
	void Reset()
	{
		foreach (SpritePlay sprBtn in listSprBtns)
		{
			sprBtn.Destroy();
		}
		
		listSprBtns.Clear();
		// Both lists are cleared together so that the button-to-delegate pairing by index stays
		// aligned.
		listDelegateBtns.Clear();
		
		panel.SetColor(Color.white);		
	}
	
	public SpritePlay	AddButton(enGUI_GLOBAL_DIALOG_BTN nBtnStyle, DelegateMethod_Dialog_Btn delegateBtn, uint tableString)
	{
		return	AddButton(nBtnStyle, delegateBtn, tableString, BF2Table.shared.GetElement_STRING(tableString).GetString());
	}
	
	SpritePlay	AddButton(enGUI_GLOBAL_DIALOG_BTN nBtnStyle, DelegateMethod_Dialog_Btn delegateBtn, uint tableStringStyle, string strContent)
	{
		SpritePlay	spr = GUIHelperClass.CreateButton(panel, nBtnStyle, tableStringStyle, strContent);
		
		// A null delegate becomes DefaultConfirm, so a button without a handler simply closes the
		// dialog.
		if (delegateBtn == null)
		{
			delegateBtn = DefaultConfirm;
		}
		
		// listSprBtns and listDelegateBtns are parallel: a touch on button i calls delegate i.
		listSprBtns.Add(spr);
		listDelegateBtns.Add(delegateBtn);

		return	spr;
	}	
	
	/// <summary>
	/// The input-layer index chosen by the first Show. OnDestroy removes handlers from every
	/// registry using this index.
	/// </summary>
	int				inputLayerID;
	bool			bInputLayerRegistered = false;

	protected bool	bShowing, 	bHiding;
	/// <summary>
	/// When false, FixedUpdate snaps the panel back to vPos on every step, so the position must be
	/// changed through SetPosition.
	/// </summary>
	protected internal bool	bDontHoldPosition;
	bool	bDisableInputControl = false;
	
	protected SESoundInfo		soundBtn;

	/// <summary>
	/// Index k is one corner sprite. Its side sprite is a child, so the corner's rotation also
	/// turns the side along the matching edge.
	/// </summary>
	protected SpritePlay[]	sprEdges 		= new SpritePlay[4];
	protected SpritePlay[]	sprSides 		= new SpritePlay[4];
	protected SpritePlay	sprMain;
	
	protected internal SETextMesh_Play		text;	
	
	public Vector2	vPos;
	
	protected internal PlayObjectPanel		panel;
	protected internal SERect				boundaryRect;
	
	protected System.Collections.Generic.List<SpritePlay>		listSprBtns				= new System.Collections.Generic.List<SpritePlay>();
	System.Collections.Generic.List<DelegateMethod_Dialog_Btn>	listDelegateBtns		= new System.Collections.Generic.List<DelegateMethod_Dialog_Btn>();	

	/// <summary>
	/// When set, these take over touch and back handling. Hide clears all four.
	/// </summary>
	protected internal DelegateMethod_TouchBegin			deleBeginMethod_Intercept;
	protected internal DelegateMethod_TouchMove				deleMoveMethod_Intercept;
	protected internal DelegateMethod_TouchEnd				deleEndMethod_Intercept;

	protected internal DelegateMethod_BackPressed			deleBackPressedMethod_Intercept;

	/// <summary>
	/// Invoked at the end of the fade-out, before the panel and GameObject are destroyed.
	/// </summary>
	protected internal DelegateMethod_GLOBAL_DIALOG_HIDE_END	deleHide_End;
	
	protected virtual void Awake()
	{
	}
	
	void	SetupBaseControls(bool bWeb_)
	{
		soundBtn = SESoundTable.shared.GetSoundInfo(enSoundType.GUI, 28);
		
		PlayObjectBase	parentPlayObjectBase = BF2Global.shared.GetCurrentGUICustum();
		panel = PlayObjectPanel.CreatePanel(parentPlayObjectBase);
		
		panel.gameObject.name = "GUIGlobalDialog_Panel";

		for (int i = 0; i < 4; i++)
		{
			sprEdges[i]			= SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN + "UI_COMMON/UI_POPUP_WINDOW.ISP", 0);
			sprSides[i]			= SpritePlay.CreateSpritePlay(sprEdges[i], BF2FilePath.BUILTIN + "UI_COMMON/UI_POPUP_WINDOW.ISP", 1);
		}

		sprMain 		= SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN + "UI_COMMON/UI_POPUP_WINDOW.ISP", 2);
		
		text = SETextMesh_Play.CreateTextMeshPlay(panel, 0);
		text.SetCenterAlignment();
		
		// The panel stays inactive until Show has laid it out.
		panel.gameObject.SetActive(false);
		
		// A panel under the root GUI is placed at the world origin; otherwise it is placed at the
		// screen centre.
		if (parentPlayObjectBase == PlayObjectRootGUI.shared)
		{
			panel.SetWorldPosition(Vector2.zero);
			vPos	= Vector2.zero;
		}
		else
		{
			panel.SetWorldPosition(BF2Screen.center);
			vPos	= BF2Screen.center;
		}
	}
		
	public void SetPosition(float fX, float fY)
	{
		panel.SetWorldPosition(fX, fY);
		vPos.x		= fX;
		vPos.y		= fY;
	}
	
	public void SetPosition(Vector2 vPos_)
	{
		panel.SetWorldPosition(vPos_);
		vPos		= vPos_;
	}
	
	public GUIGlobalDialog	Show(uint stringTableID)
	{
		return	Show(stringTableID, 0, 0);
	}
	
	public GUIGlobalDialog	Show(uint stringTableID, string strText)
	{
		// An unknown id falls back to 408050010U, but the caller's text is still shown.
		if (BF2Table.shared.GetElement_STRING(stringTableID) == null)
		{
			stringTableID = 408050010U;
		}

		return	Show(stringTableID, strText, 0, 0);
	}
	
	public GUIGlobalDialog	Show(uint stringTableID, float fMinWidth, float fMinHeight)
	{
		if (BF2Table.shared.GetElement_STRING(stringTableID) == null)
		{
			// An unknown id shows the fallback id with empty text. Id 0 also shows empty text if
			// the lookup for it succeeds.
			return	Show(408050010U, string.Empty, fMinWidth, fMinHeight);
		}
		
		if (stringTableID == 0)
		{
			return	Show(stringTableID, string.Empty, fMinWidth, fMinHeight);
		}
		
		return	Show(stringTableID, BF2Table.shared.GetElement_STRING(stringTableID).GetString(), fMinWidth, fMinHeight);
	}
	
	public GUIGlobalDialog	Show(uint stringTableID, string strText, float fMinWidth, float fMinHeight)
	{
		// Dropping any running transition first means a Show during a hide cancels the shrink.
		PlayObjectTransitionManager.shared.Remove(panel);
		
		bShowing			= true;
		bHiding				= false;
		
		text.textMesh.SetTable_PropertyOnly(stringTableID);
		text.textMesh.SetText(strText);
		
		SERect	retRect;
		text.GetBoundaryRect(out retRect);
		
		Vector2	vTextBoundary				= retRect.Size;
		// The text width gets 60 units of padding before the minimum is applied. For example, text
		// 300 wide with a minimum of 560 gives 560.
		vTextBoundary.x						= Mathf.Max(vTextBoundary.x + 60.0f, fMinWidth);
		vTextBoundary.y						= Mathf.Max(vTextBoundary.y, fMinHeight);

		SERect sprSideRect1;
		SERect sprSideRect2;

		sprMain.GetBoundaryRect(out sprSideRect1);
		sprEdges[0].GetBoundaryRect(out retRect);
		sprSides[0].GetBoundaryRect(out sprSideRect2);
				
		Vector2	vPanelRect			= new Vector2(vTextBoundary.x, vTextBoundary.y + 86.0f);
		SERect	spriteSize			= new SERect(0.0f, 0.0f, 0.0f, 0.0f);

		if (listSprBtns.Count == 0)
		{
			text.SetPosition(Vector2.zero);
			vPanelRect		= new Vector2(vTextBoundary.x, vTextBoundary.y);
		}
		else
		{
			listSprBtns[0].GetBoundaryRect(out spriteSize);
			
			// With buttons 200 wide, a side thickness of 10 and two buttons, the row needs
			// (200+20)*2+20 = 460. The panel takes the larger of this and the text width.
			float fButtonPanelWidth					= (spriteSize.width + sprSideRect2.height * 2.0f) * listSprBtns.Count + sprSideRect2.height * 2.0f;
			
			// The text is shifted by half the button row plus one side thickness, making room for
			// the buttons.
			text.SetPosition(new Vector2(0, -(spriteSize.height + sprSideRect2.height) / 2.0f));
			
			vPanelRect		= new Vector2(Mathf.Max(vTextBoundary.x, fButtonPanelWidth), vTextBoundary.y + spriteSize.height + sprSideRect2.height);
		}
		
		// Half the panel size places each corner: the main sprite's origin is at minus this value,
		// and the four corner sprites sit at its plus and minus combinations.
		Vector2	vMainPosition	= vPanelRect / 2.0f;

		sprMain.SetPosition(-vMainPosition);
		sprMain.SetScalePixel(vPanelRect);
		
		sprEdges[0].SetPosition(-vMainPosition);
		sprSides[0].SetScalePixel(new Vector2(vPanelRect.x, sprSideRect2.height));
		sprEdges[1].SetRotate(90);
		sprEdges[1].SetPosition(new Vector2(vMainPosition.x, -vMainPosition.y));
		sprSides[1].SetScalePixel(new Vector2(vPanelRect.y, sprSideRect2.height));
		sprEdges[2].SetRotate(180);
		sprEdges[2].SetPosition(vMainPosition);
		sprSides[2].SetScalePixel(new Vector2(vPanelRect.x, sprSideRect2.height));
		sprEdges[3].SetRotate(270);
		sprEdges[3].SetPosition(new Vector2(-vMainPosition.x, vMainPosition.y));
		sprSides[3].SetScalePixel(new Vector2(vPanelRect.y, sprSideRect2.height));
		
		if (listSprBtns.Count > 0)
		{
			float fPanelWidth			= vPanelRect.x + sprSideRect2.height * 2;
			// With a panel 460 wide and sides 10 thick, the width is 480 and the margin is
			// (480-400)/3, about 26.67. The first button centre lands at -240+26.67+100 = -113.33
			// and the second at 113.33.
			float fMargin				= (fPanelWidth - (spriteSize.width * listSprBtns.Count)) / (listSprBtns.Count + 1);
			
			for (int i = 0; i < listSprBtns.Count; i++)
			{
				if (i == 0)
				{
					listSprBtns[i].SetPosition(-fPanelWidth / 2.0f + fMargin + spriteSize.width / 2.0f, vPanelRect.y / 2.0f - spriteSize.height / 2.0f);
				}
				else
				{
					listSprBtns[i].SetPosition(listSprBtns[i - 1].GetPosition().x + fMargin + spriteSize.width, vPanelRect.y / 2.0f - spriteSize.height / 2.0f);
				}
			}
		}
		
		panel.UpdateAnimationRecursively();
		
		// The boundary is read at full scale, before the panel is collapsed to zero for the
		// scale-up.
		panel.GetBoundaryRect(out boundaryRect);

		panel.SetScale(0.0f);
		panel.UpdateAnimationRecursively();
		
		panel.gameObject.SetActive(true);
		
		// The panel grows to 1.07 over 0.15 seconds. The end delegate clears bShowing, and
		// FixedUpdate then eases the scale back to 1.0.
		PlayObjectTransitionScale.CreateTransition(panel, new Vector2(1.07f, 1.07f), 0.15f, 1000, PlayObjectTransitionEndDelegate_ScaleUP);		
		
		// A second Show keeps the handlers of the first, which OnDestroy removes.
		if (bInputLayerRegistered)
		{
			return this;
		}
		
		// Scans indices from -90000 down to -110000 for the lowest one already in use and takes
		// the index just below it. With dialogs at -90000 and -90001, this one gets -90002. With
		// none, minLayer stays at -89999, giving -90000.
		int	minLayer = 0;

		if (panel.parentPlayObject != PlayObjectRootGUI.shared)
		{
			minLayer		= -90000 + 1;
			
			for (int i = (-90000); i >= (-90000 - 20000); i--)
			{
				foreach (DelegateMethod iterObject in InputControl.listDelegateMethod)
				{
					if (iterObject.iLayerIndex == i && minLayer > iterObject.iLayerIndex)
					{
						minLayer = iterObject.iLayerIndex;
						
						break;
					}
				}
			}
			
			if (minLayer == (-90000 - 20000))
			{
				for (int i = (-90000); i >= (-90000 - 20000); i--)
				{
					bool	bFound = false;
					
					foreach (DelegateMethod iterObject in InputControl.listDelegateMethod)
					{
						if (iterObject.iLayerIndex == i && minLayer > iterObject.iLayerIndex)
						{
							minLayer = iterObject.iLayerIndex;
							
							bFound = true;
							
							break;
						}
					}
					
					if (bFound == false)
					{
						inputLayerID = i;
						break;
					}
				}
			}
			else
			{
				inputLayerID = minLayer - 1;
			}
			
			InputControl.shared.ADD_DelegateMethod(TouchBegin, TouchMove, TouchEnd, inputLayerID);
			
			InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, inputLayerID);
		}
		else 		// Display GUI.
		{
			minLayer		= -90000 + 1;
			
			for (int i = (-90000); i >= (-90000 - 20000); i--)
			{
				foreach (DelegateMethod iterObject in InputControl.listDelegateMethod_Override_GUI)
				{
					if (iterObject.iLayerIndex == i && minLayer > iterObject.iLayerIndex)
					{
						minLayer = iterObject.iLayerIndex;
						
						break;
					}
				}
			}
			
			if (minLayer == (-90000 - 20000))
			{
				for (int i = (-90000); i >= (-90000 - 20000); i--)
				{
					bool	bFound = false;
					
					foreach (DelegateMethod iterObject in InputControl.listDelegateMethod_Override_GUI)
					{
						if (iterObject.iLayerIndex == i && minLayer > iterObject.iLayerIndex)
						{
							minLayer = iterObject.iLayerIndex;
							
							bFound = true;

							break;
						}
					}
				
					if (bFound == false)
					{
						inputLayerID = i;
						break;
					}
				}
			}
			else
			{
				inputLayerID = minLayer - 1;
			}
			
			InputControl.shared.ADD_DelegateMethod_Override_GUI(TouchBegin, TouchMove, TouchEnd, inputLayerID, false);
			
			InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, inputLayerID);
		}
		
		bInputLayerRegistered = true;
		
		return this;
	}
	
	/// <summary>
	/// The end of the scale-up marks showing as finished, which lets touches through and starts the
	/// settle in FixedUpdate.
	/// </summary>
	protected void	PlayObjectTransitionEndDelegate_ScaleUP(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		bShowing = false;
	}

	/// <summary>
	/// Order matters here: the panel is deactivated and deleHide_End runs while the panel still
	/// exists, then the panel and this object are destroyed.
	/// </summary>
	public void	PlayObjectTransitionEndDelegate_FadeOut(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		bHiding	= false;

		panel.gameObject.SetActive(false);
		
		if (deleHide_End != null)
		{
			deleHide_End();
		}

		panel.Destroy();
		panel = null;
		DestroyImmediate(this.gameObject);
	}
	
	protected virtual void OnDestroy()
	{
		// Removes handlers from both touch registries using inputLayerID, whichever one Show used.
		if (BF2Global.bOnApplicationQuit)
		{
			return ;
		}
		
		InputControl.shared.DEL_DelegateMethod(inputLayerID);	
		InputControl.shared.DEL_DelegateMethod_Override_GUI(inputLayerID);
	
		InputControl.shared.DEL_DelegateMethod_BackPressed(inputLayerID);
	}
	
	// Management Control
	// Management Control
	// Management Control
	// Management Control
	// Management Control
	// Management Control
	// Management Control
	public bool isShowing()
	{
		return	bShowing;
	}
	
	public bool isHiding()
	{
		return	bHiding;
	}

	bool	bToScaleZero = false;
	
	// Menu Is Show or Hide.
	void	FixedUpdate()
	{
		// While showing and no transition is running, a scale transition to 1.0 is started again.
		if(bShowing)
		{
			if(PlayObjectTransitionManager.shared.IsContain(panel) == false)
			{
				PlayObjectTransitionScale.CreateTransition(panel, new Vector2(1.0f, 1.0f), 0.15f, 1000, PlayObjectTransitionEndDelegate_ScaleUP);
			}
		}
		else if(bHiding)
		{
			if (PlayObjectTransitionManager.shared.IsContain(panel) == false)
			{
				// Once bToScaleZero is set, each step without an active transition restarts the
				// shrink to zero, whose end delegate is FadeOut.
				if (bToScaleZero == false)
				{
					Vector2 vScale = panel.GetScale();
					
					if (vScale.x < 1.1f)
					{
						vScale.x = vScale.x + (Time.deltaTime / 4.0f);
						
						if (vScale.x < 1.1f)
						{
							vScale.x = 1.1f;
							
							bToScaleZero = true;

							PlayObjectTransitionScale.CreateTransition(panel, Vector2.zero, 0.15f, 1000, PlayObjectTransitionEndDelegate_FadeOut);							
						}
						
						panel.SetScale(vScale.x);
					}
				}
				else
				{
					PlayObjectTransitionScale.CreateTransition(panel, Vector2.zero, 0.15f, 1000, PlayObjectTransitionEndDelegate_FadeOut);
				}			
			}			
		}
		else
		{
			// After showing, scale above 1 falls by deltaTime/2 per step and is clamped at 1. From
			// 1.07 with a 0.02 step, that is 0.01 per step, so about seven steps.
			Vector2 vScale = panel.GetScale();
			
			if (vScale.x > 1.0f)
			{
				vScale.x = vScale.x - (Time.deltaTime / 2.0f);
				
				if (vScale.x < 1.0f)
				{
					vScale.x = 1.0f;
				}
				
				panel.SetScale(vScale.x);
			}
		}		
		
		// The position is re-applied on every step unless bDontHoldPosition is set.
		if (bDontHoldPosition == false)
		{
			panel.SetWorldPosition(vPos);
		}
	}

	/// <summary>
	/// Starts the hide animation that FixedUpdate runs. Dropping the intercepts returns touch
	/// handling to the dialog's own buttons.
	/// </summary>
	public void	Hide()
	{
		bShowing			= false;
		bHiding 			= true;
		bToScaleZero		= false;
		
		deleBeginMethod_Intercept = null;
		deleMoveMethod_Intercept = null;
		deleEndMethod_Intercept = null;		
		deleBackPressedMethod_Intercept = null;
	}	
	
	/// <summary>
	/// From then on TouchBegin returns false for every touch, and the dialog never resets this
	/// flag.
	/// </summary>
	public void DisableInputControl()
	{
		bDisableInputControl = true;		
	}
	
	bool	BackPressed()
	{
		// With no intercept, back presses are reported as handled without closing the dialog.
		if (deleBackPressedMethod_Intercept != null)
		{
			return	deleBackPressedMethod_Intercept();
		}
		
		return	true;
	}
	
	public bool	TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		// Every path except the disabled one returns true. Touches during show or hide, or while a
		// transition runs, do nothing.
		if (bDisableInputControl)
		{
			return	false;
		}
		
		if (isShowing())
		{
			return	true;
		}
		
		if (isHiding())
		{
			return	true;
		}
		
		if (deleBeginMethod_Intercept != null)
		{
			// An intercept fully replaces button handling, including the transition check below.
			return	deleBeginMethod_Intercept(vLTPos, touch);
		}
		
		if (PlayObjectTransitionManager.shared.IsContain(panel))
		{
			return	true;
		}

		// A hit plays the button sound and calls the paired delegate. The dialog hides only if
		// that delegate returns true.
		for (int i = 0; i < listSprBtns.Count; i++)
		{
            if (listSprBtns[i].checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
			{
				SESoundManager.shared.PlayClip(soundBtn);
				if (listDelegateBtns[i]() == true)
				{
					Hide();
				}
			}
		}
		
		return	true;
	}
	
	public void	TouchMove(Vector2 vLTPos, BF2Touch touch)
	{
		// Moves and ends do nothing unless an intercept is set.
		if (deleMoveMethod_Intercept != null)
		{
			deleMoveMethod_Intercept(vLTPos, touch);
			
			return ;
		}
	}
	
	public void	TouchEnd(Vector2 vLTPos, BF2Touch touch)
	{
		if (deleEndMethod_Intercept != null)
		{
			deleEndMethod_Intercept(vLTPos, touch);
			
			return ;
		}
	}
}
