/*
 * Holds static, shared state for the next dialog: callers reset it with Clear and then fill the
 * lists with text, button and image entries. Each DSMessage helper follows the same path: Clear,
 * one TextOption built from a string table ID whose text is formatted with the given arguments,
 * then one to three ButtonOption entries using texture slots 0, 1 and 2. Because ButtonOption is a
 * struct, Btns stores a copy, so one local variable can be reconfigured and added again for the
 * next button.
 */
using UnityEngine;
using System.Collections.Generic;


public class SEUIDialogOption : MonoBehaviour {

	/// <summary>
	/// Set to 780 by 320 by InitSEUIDialogOption and zeroed by Clear.
	/// </summary>
	public	static Vector2					Size;
	public	static SEUIType					currDialogType;
	
	public	static CatchedFishInfo			catchedFishInfo = null;
	public	static AnimationPlay			animationPlay = null;
		
	public	static List<TextOption>			Texts = new List<TextOption>();
	public	static List<ButtonOption>		Btns = new List<ButtonOption>();
	public	static List<ButtonImage>		BtnImgs = new List<ButtonImage>();		
	
	public	static List<TextOption>			TextInfos = new List<TextOption>();
	public	static List<ButtonOption>		BtnInfos = new List<ButtonOption>();
	public	static List<GameObject>			GOs = new List<GameObject>();
	public	static List<int>				Values = new List<int>();
	
	public	static bool						bDialogSound = true;
	public	static string					btnClose_Common = "Close_Common";	
	
	public	static List<AnimationPlay>		UIAniImages = new List<AnimationPlay>();	
	
	public	static	void			CreateText(TextOption txt)
	{
    	Texts.Add(txt);
    }
    
	public	static	void			CreateBtn(ButtonOption btn)
	{
		Btns.Add(btn);
	}

	public	static	void			CreateBtnImg(ButtonImage btnImg)
	{
		BtnImgs.Add(btnImg);
	}
	
	public	static	void			AddTextInfo(TextOption txt)
	{
    	TextInfos.Add(txt);
    }
    
	public	static	void			AddBtnInfo(ButtonOption btn)
	{
		BtnInfos.Add(btn);
	}
	
	public	static	void			AddValue(int nValue)
	{
		Values.Add(nValue);
	}
	
	// 서버에러시 메시지 전달하기 위한 메서드
	public static	void	DSMessageWarning(string DSMsg)
	{
		Clear();
		
		// The table text for 404040020 is replaced by DSMsg, while its alignment stays Left
		// because 404040020 / 10000 = 40404 is not in TextOption's centred set.
		CreateText(new TextOption(404040020){Message = DSMsg});
		
		ButtonOption btn = new ButtonOption();
		// Passing null selects the AudioSource overload, since an enum parameter cannot take null;
		// the sound then comes from SetButtonSound below.
		btn.Set_CommonClose(0, null, 401010010);
		btn.SetButtonSound( BUTTON_SOUND.OK );
		CreateBtn(btn);
	}
	
	// 서버에러시 메시지 전달하기 위한 메서드
	public static	void	DSMessageWarning(BF2TableElementString eleString)
	{
		Clear();
		
		TextOption txtDSError = new TextOption();
		// The given element supplies the message directly instead of a table lookup by ID.
		txtDSError.eleStringForProperty = eleString;
		txtDSError.Message = eleString.GetString();
		CreateText(txtDSError);
		
		ButtonOption btn = new ButtonOption();
		btn.Set_CommonClose(0, null, 401010010);
		btn.SetButtonSound( BUTTON_SOUND.OK );
		CreateBtn(btn);
	}
	
	public static	void	DSMessageWarning(uint tableID)
	{		
		// Binds to the overload with a bool, since bool-to-bool is a better match than boxing to
		// object, and passes no format arguments.
		DSMessageWarning(tableID, true);
	}	
	
	public static	void	DSMessageWarning(uint tableID, bool bIsUI_Popup, params object[] format)
	{
		Clear();
		
		TextOption txt = new TextOption(tableID);
		txt.Message = txt.eleStringForProperty.AppendFormat(0, format);
		CreateText(txt);
		
		ButtonOption btn = new ButtonOption();
		btn.Set_CommonClose(0, null, 401010010);
		btn.SetButtonSound( BUTTON_SOUND.OK );
		CreateBtn(btn);
	}
	
	public static	void	DSMessageWarning(uint tableID, 
							MonoBehaviour mono, string method, params object[] format)
	{
		// Forwards to the BUTTON_SOUND overload with NONE as the button sound.
		DSMessageWarning(tableID, mono,
				method, BUTTON_SOUND.NONE, format);
	}

	public static	void	DSMessageWarning(uint tableID, MonoBehaviour mono,
						string method, bool dialogSound, params object[] format)
	{
		Clear();
		
		// Stays in the shared flag until the next Clear resets it to true.
		bDialogSound = dialogSound;
		
		TextOption txt = new TextOption(tableID);
		txt.Message = txt.eleStringForProperty.AppendFormat(0, format);
		CreateText(txt);
		
		ButtonOption btn = new ButtonOption();
		// Unlike the close button, this one carries the caller's script and method name.
		btn.Set(mono, method, 0, null, 401010010);
		btn.SetButtonSound( BUTTON_SOUND.OK );
		CreateBtn(btn);
	}

	public static	void	DSMessageWarning(uint tableID, MonoBehaviour mono,
							string method, BUTTON_SOUND btnSound, params object[] format)
	{
		Clear();
		
		TextOption txt = new TextOption(tableID);
		txt.Message = txt.eleStringForProperty.AppendFormat(0, format);
		CreateText(txt);
		
		ButtonOption btn = new ButtonOption();
		btn.Set(mono, method, 0, null, 401010010);
		btn.SetButtonSound( btnSound );
		CreateBtn(btn);
	}
	
	public static	void	DSMessageWarning(uint tableID, params object[] format)
	{
		Clear();
		
		TextOption txt = new TextOption(tableID);
		txt.Message = txt.eleStringForProperty.AppendFormat(0, format);
		CreateText(txt);
		
		ButtonOption btn = new ButtonOption();
		btn.Set_CommonClose(0, null , 401010010);
		btn.SetButtonSound( BUTTON_SOUND.OK );
		CreateBtn(btn);
	}
	
	public static	void	DSMessage2(uint tableID, MonoBehaviour methodScript,
						BUTTON_SOUND soundType, string method)
	{
		// Resolves to the six-parameter overload with no format arguments.
		DSMessage2(tableID, methodScript, method, soundType, true);
	}
	
	public static	void	DSMessage2(	uint tableID,
										MonoBehaviour methodScript,
										string method,
										BUTTON_SOUND soundType,
										bool bIsUI_Popup,
										params object[] format)
	{
		Clear();

		TextOption txt = new TextOption(tableID);
		txt.Message = txt.eleStringForProperty.AppendFormat(0, format);
		CreateText(txt);
		
		ButtonOption btn = new ButtonOption();
		btn.Set(methodScript, method, 0, null, 401010010);
		btn.SetButtonSound( soundType );
		CreateBtn(btn);
		
		// Reuses btn: Set_CommonClose overwrites the script, method, texture, audio and element
		// fields, and the copy already in Btns stays unchanged.
		btn.Set_CommonClose(2, null, 401010020);		
		btn.SetButtonSound( BUTTON_SOUND.NO );
		CreateBtn(btn);
	}

	public static	void	DSMessage3(	uint tableID,
											MonoBehaviour scriptOK,
											string methodOK,
											MonoBehaviour scriptCenter,
											string methodCenter,
											uint btnCenterID)
	{		
		// Fills in OK, ETC and no format arguments for the full overload.
		DSMessage3(	tableID, scriptOK, methodOK, BUTTON_SOUND.OK, scriptCenter, methodCenter,
					BUTTON_SOUND.ETC, btnCenterID, true);
	}

	public static	void	DSMessage3(	uint tableID,
											MonoBehaviour scriptOK,
											string methodOK,
											BUTTON_SOUND typeOK,
											MonoBehaviour scriptCenter,
											string methodCenter,
											BUTTON_SOUND typeCenter,
											uint btnCenterID,
											bool bIsUI_Popup,
											params object[] format)
	{	
		Clear();
		
		TextOption txt = new TextOption(tableID);
		txt.Message = txt.eleStringForProperty.AppendFormat(0, format);
		CreateText(txt);
		
		ButtonOption btn = new ButtonOption();
		btn.Set(scriptOK, methodOK, 0, null, 401010010);
		btn.SetButtonSound( typeOK );
		CreateBtn(btn);
		
		// The middle button takes its label from btnCenterID instead of a fixed ID.
		btn.Set(scriptCenter, methodCenter, 1, null, btnCenterID);
		btn.SetButtonSound( typeCenter );
		CreateBtn(btn);
		
		btn.Set_CommonClose(2, null, 401010020);		
		btn.SetButtonSound( BUTTON_SOUND.NO );
		CreateBtn(btn);
	}
	
	/// <summary>
	/// Every helper above begins here, so a new dialog never inherits entries, size, type or sound
	/// flag from the last one.
	/// </summary>
	public static	void	Clear()
	{
		catchedFishInfo = null;
		animationPlay = null;
		
		Texts.Clear();
		Size			= Vector2.zero;
		Btns.Clear();
		BtnImgs.Clear();
		currDialogType = SEUIType.NONE;
		
		TextInfos.Clear();
		BtnInfos.Clear();
		GOs.Clear();
		Values.Clear();
		
		bDialogSound = true;
		
		// Entries in UIAniImages get Destroy called on them before the list is emptied; null
		// entries are skipped.
		foreach(AnimationPlay ani in UIAniImages)
		{
			if (ani != null)
			{
				if (null != ani) ani.Destroy();
			}
		}
		UIAniImages.Clear();
	}	
	
	public	static	void	InitSEUIDialogOption()
	{
		Clear();		
		// Must follow Clear, which sets Size to zero.
		Size.Set(780, 320);		
	}
}
