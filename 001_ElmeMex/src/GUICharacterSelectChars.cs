/*
 * Runs the character-select and nickname step of first-time account setup. The player taps one of
 * three character animations to highlight it, presses confirm to open nickname input, and
 * finishing input saves the character and name locally. It then walks a server chain: fetch a
 * guest ID if the account is still "Unknown", register the user, log in, and sync all data. Only
 * after that does it move on to the world map. Each failed or disconnected request opens a retry
 * dialog whose other choice is offline play. selectChar ties touch handling to the later
 * registration, and the touch handler is registered and removed under priority 901.
 */
using UnityEngine;

using ElmeMex.Game.BigFish2;

using ElmeMex.Lib.BigFish2;

public class GUICharacterSelectChars : BFPacketHandler
{
	private PlayObjectPanel panel;
	private SETextMesh_Play textNicknameExplain;
	private GUIGlobalDialog dialog;
	private SpritePlay sprTextField;
	private LinePlay line;
	private SpritePlay btnConfirm;
	private SETextMesh_Play textTitle;
	private SETextMesh_Play textInputNickName;
	/// <summary>
	/// Stays NONE until a character is tapped; confirm refuses to open nickname input while it is
	/// NONE.
	/// </summary>
	private enANGLER selectChar = enANGLER.NONE; 
	 
	/// <summary>
	/// Index i of these four arrays describes the same character; every loop assumes exactly three.
	/// </summary>
	private AnimationPlay[] aniCharacters = new AnimationPlay[3];
	private AnimationPlay[] aniPentaGraph = new AnimationPlay[3];
    private SETextMesh_Play[] textCharName = new SETextMesh_Play[3];
    private SETextMesh_Play[] textExplain = new SETextMesh_Play[3];
	private int caretPos = -1;
	/// <summary>
	/// Last confirmed nickname, passed back as the starting text whenever nickname input is
	/// reopened.
	/// </summary>
	private string strFianlName = string.Empty;
	
	protected override void Awake()
	{
		base.Awake();
		
		panel = PlayObjectPanel.CreatePanel(GUICharacterSelectCustum.shared);
		// 360 + 240 / 2 = 480, the same horizontal centre used for the dialog and title below.
		panel.SetPosition((float)(360.0f + 240.0f / 2.0f), 320.0f);

		aniCharacters[0] = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_SELECT/UI_SELECT.ANI", 6);
		aniPentaGraph[0] = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_SELECT/UI_SELECT.ANI", 8);

		aniCharacters[1] = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_SELECT/UI_SELECT.ANI", 2);
		aniPentaGraph[1] = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_SELECT/UI_SELECT.ANI", 4);

		aniCharacters[2] = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_SELECT/UI_SELECT.ANI", 10);
		aniPentaGraph[2] = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_SELECT/UI_SELECT.ANI", 12);
		
		dialog = GUIGlobalDialog.Create();
		dialog.bDontHoldPosition = true;
		// The dialog is a translucent backdrop for the name and explanation texts; its input is
		// disabled so it never takes touches.
		dialog.Show(0, 750f, 40f);
		dialog.panel.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.8f));
		dialog.SetPosition(360f + 240.0f / 2.0f, 125f);
		dialog.panel.SetScale(1.0f);
		dialog.panel.UpdateAnimationRecursively();
		dialog.DisableInputControl();
				
		sprTextField = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_SELECT/UI_NAME_ENTER.ISP");
		sprTextField.SetPosition(0.0f, -100F);
		sprTextField.gameObject.SetActive(false);
		
		btnConfirm = GUIHelperClass.CreateButton(GUICharacterSelectCustum.shared, enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, 401010080);
		btnConfirm.SetPosition(840f, 580f);

		textTitle = SETextMesh_Play.CreateTextMeshPlay(GUICharacterSelectCustum.shared, 401040160);
		textTitle.SetCenterAlignment();
		textTitle.SetPosition(360f + 240.0f / 2.0f, 47f);

        textExplain[0] = SETextMesh_Play.CreateTextMeshPlay(GUICharacterSelectCustum.shared, 402020040);
        textExplain[1] = SETextMesh_Play.CreateTextMeshPlay(GUICharacterSelectCustum.shared, 402020060);
        textExplain[2] = SETextMesh_Play.CreateTextMeshPlay(GUICharacterSelectCustum.shared, 402020050);

		textNicknameExplain = SETextMesh_Play.CreateTextMeshPlay(GUICharacterSelectCustum.shared, 401060040);

		textInputNickName = SETextMesh_Play.CreateTextMeshPlay(panel, 401050020); 
		
		textCharName[0] = SETextMesh_Play.CreateTextMeshPlay(GUICharacterSelectCustum.shared, 402020045);
		textCharName[1] = SETextMesh_Play.CreateTextMeshPlay(GUICharacterSelectCustum.shared, 402020065);
		textCharName[2] = SETextMesh_Play.CreateTextMeshPlay(GUICharacterSelectCustum.shared, 402020055);

        // The boundary of the dialog panel anchors the name and explanation texts inside it.
        SERect bdRect;
        dialog.panel.GetBoundaryRect(out bdRect);

		for( int i = 0; i < 3; ++i )
		{
			// Every character starts dimmed to 0.3 grey and idle; tapping one brightens it to
			// white.
			aniCharacters[i].SetColor(new Color(0.3f, 0.3f, 0.3f, 1.0f));
			aniCharacters[i].bEndAnimation = true;
			aniPentaGraph[i].gameObject.SetActive(false); 

            textCharName[i].SetCenterAlignment();
            // A centre-aligned text at left + width/2 + 20 puts its left edge 20 units inside the
            // dialog. The explanation at left + width + 40 then starts 20 units after the name
            // ends.
            textCharName[i].SetPosition(bdRect.left + textCharName[i].textMesh.GetSize().x / 2.0f + 20.0f, bdRect.center.y);
            textCharName[i].UpdateAnimationRecursively();

            textExplain[i].SetLeftUpAlignment();
            textExplain[i].SetPosition(bdRect.left + textCharName[i].textMesh.GetSize().x + 40f, 90f);

            textExplain[i].UpdateAnimationRecursively();

            textCharName[i].gameObject.SetActive(false);
            textExplain[i].gameObject.SetActive(false);
		}

		textNicknameExplain.SetCenterAlignment();
		textNicknameExplain.SetPosition(dialog.panel.GetPosition()); 
		textNicknameExplain.UpdateAnimationRecursively();
		textNicknameExplain.gameObject.SetActive(false);

		textInputNickName.SetCenterAlignment(); 
		textInputNickName.SetPosition(sprTextField.GetPosition());
		textInputNickName.UpdateAnimationRecursively();
		textInputNickName.gameObject.SetActive(false); 
		
		// Priority 901 must match the removal in OnDestroy.
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 901);
	}
	
	/// <summary>
	/// Returns bool so it can also serve as a confirm-dialog callback, as it does after a rejected
	/// registration and in NameCancel. It hides the character texts, shows the nickname prompt and
	/// input field, and opens the nickname input with NameInputComplete as its completion callback.
	/// </summary>
	private bool InputNickName()
	{ 
		
		foreach (SETextMesh_Play txt in textExplain)
            txt.gameObject.SetActive(false);

        foreach (SETextMesh_Play txt in textCharName)
            txt.gameObject.SetActive(false);
		
		textNicknameExplain.gameObject.SetActive(true);
		textNicknameExplain.textMesh.SetTable(402020110);
		
		textTitle.textMesh.SetTable(401040165); 
		
		GUIGlobalNickNameInput.TryInput(NameInputComplete, strFianlName, enNICKNAME_INPUT_TYPE.MY_NAME);
		
		// The validation and live-text callbacks are attached right after TryInput, so they go to
		// the input instance that call left in shared.
		GUIGlobalNickNameInput.shared.delegate_invalidInput = Delegate_InvalidInput;				
		GUIGlobalNickNameInput.shared.delegate_invalidInput_Length = Delegate_InvalidInput_Length; 
		GUIGlobalKeyboardInput.shared.delegate_CurrentText += DelegateMethod_CurrentText; 
		
		sprTextField.gameObject.SetActive(true);
		sprTextField.UpdateAnimationRecursively();

		textInputNickName.gameObject.SetActive(true);
		textInputNickName.UpdateAnimationRecursively(); 
		
		return true; 
	}

    /// <summary>
    /// Mirrors the keyboard's current text into the on-screen field as the player types.
    /// </summary>
    private void DelegateMethod_CurrentText(string text, int caretPos_)
    {
		textInputNickName.textMesh.SetText(text); 
		caretPos = caretPos_;
	}

    /// <summary>
    /// The shake moves -10, then +20, then -10 units, each over 0.07 seconds, so the object ends
    /// where it started.
    /// </summary>
    private void PlayObjectTransitionEndDelegate_Shake1(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        PlayObjectTransitionPosition.CreateTransition(playObjectBase, playObjectBase.GetPosition() + new Vector2(20f, 0f), 0.07f, 0, PlayObjectTransitionEndDelegate_Shake2);
    }

    private void PlayObjectTransitionEndDelegate_Shake2(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        PlayObjectTransitionPosition.CreateTransition(playObjectBase, playObjectBase.GetPosition() + new Vector2(-10f, 0f), 0.07f, 0);
    }
	
	/// <summary>
	/// The mesh first loads entry 402020110 to learn that entry's font size. It then switches to
	/// entry 401020230 but keeps the 402020110 string and the earlier size.
	/// </summary>
	private void Delegate_InvalidInput_Length()
	{ 
		textNicknameExplain.textMesh.SetTable(402020110); 
		float fontSize = textNicknameExplain.textMesh.GetFontSize(); 
		textNicknameExplain.textMesh.SetTable(401020230); 
		textNicknameExplain.textMesh.SetText(BF2Table.shared.GetElement_STRING(402020110).GetString());
		textNicknameExplain.textMesh.SetFontSize((int)fontSize); 

		// While the dialog panel is still moving, a repeated invalid input starts no new shake.
		// Otherwise a new shake would begin from an offset position and leave everything shifted.
		if( PlayObjectTransitionManager.shared.IsContain(dialog.panel) == false )
		{
			PlayObjectTransitionPosition.CreateTransition( dialog.panel, dialog.panel.GetPosition() + new Vector2(-10f, 0f), 0.07f, 0, PlayObjectTransitionEndDelegate_Shake1);
			PlayObjectTransitionPosition.CreateTransition( textNicknameExplain, textNicknameExplain.GetPosition() + new Vector2(-10f, 0f), 0.07f, 0, PlayObjectTransitionEndDelegate_Shake1);
			PlayObjectTransitionPosition.CreateTransition( sprTextField, sprTextField.GetPosition() + new Vector2(-10f, 0f), 0.07f, 0, PlayObjectTransitionEndDelegate_Shake1);
			PlayObjectTransitionPosition.CreateTransition( textInputNickName, textInputNickName.GetPosition() + new Vector2(-10f, 0f), 0.07f, 0, PlayObjectTransitionEndDelegate_Shake1);
		}
	}
	
	/// <summary>
	/// Shakes only the dialog and the prompt, unlike the length error, which also shakes the input
	/// field and its text.
	/// </summary>
	private void Delegate_InvalidInput()
	{
		textNicknameExplain.textMesh.SetTable(401020230); 
		if( PlayObjectTransitionManager.shared.IsContain(dialog.panel) == false )
		{
			PlayObjectTransitionPosition.CreateTransition( dialog.panel, dialog.panel.GetPosition() + new Vector2(-10f, 0f), 0.07f, 0, PlayObjectTransitionEndDelegate_Shake1);
			PlayObjectTransitionPosition.CreateTransition( textNicknameExplain, textNicknameExplain.GetPosition() + new Vector2(-10f, 0f), 0.07f, 0, PlayObjectTransitionEndDelegate_Shake1);
		}
	}

	/// <summary>
	/// Returns true when the touch is consumed. The confirm button is checked first and always
	/// consumes the touch. Character taps count only while no nickname input is open, so the
	/// selection is frozen once input begins.
	/// </summary>
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if( btnConfirm.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) )
		{
			BF2Sound.PlayButtonPush();
			
			// Confirm has three outcomes: no character chosen gives a notice, no input open opens
			// it, and input already open is finished through Done.
			if( selectChar == enANGLER.NONE )
			{
				GUIGlobalDialog.Create_Confirm(null).Show(401060050); 
			}
			else if( GUIGlobalNickNameInput.shared == null )
			{
				InputNickName();
			}
			else if( GUIGlobalNickNameInput.shared != null )
			{
				GUIGlobalNickNameInput.shared.Done();
			}
			
			return true;
		}
		else if( GUIGlobalNickNameInput.shared == null )
		{
			for( int i = 0; i < 3; ++i )
			{
				if( aniCharacters[i].checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) )
				{
					BF2Sound.PlayButtonPush();
					// The array index is cast to enANGLER, so slot i and the stored selection
					// share one number; tapping the selected character again changes nothing.
					if( (int) selectChar == i ) return true;
					selectChar = (enANGLER) i;
					// Any colour transition still running on the tapped character is removed
					// before the new one starts.
					PlayObjectTransitionManager.shared.Remove(aniCharacters[i]);
					
					for( int j = 0; j < 3; ++j )
					{
						if( i == j ) continue; 
						aniCharacters[j].bEndAnimation = true;
						PlayObjectTransitionColor.CreateTransition(aniCharacters[j], new Color(0.3f, 0.3f, 0.3f, 1.0f), 0.5f);
						aniPentaGraph[j].gameObject.SetActive(false); 
						textExplain[j].gameObject.SetActive(false); 
						textCharName[j].gameObject.SetActive(false);
					}
					
					aniCharacters[i].bEndAnimation = false; 
					aniPentaGraph[i].gameObject.SetActive(true);
					// The graph animation is rewound and limited to one loop, so it plays once
					// each time its character is chosen.
					aniPentaGraph[i].SetFrameZero(); 
					aniPentaGraph[i].bEndAnimation = false;
					aniPentaGraph[i].SetMaxLoopCnt(1);
					textExplain[i].gameObject.SetActive(true);
					textCharName[i].gameObject.SetActive(true);
					
					PlayObjectTransitionColor.CreateTransition(aniCharacters[i], new Color(1.0f, 1.0f, 1.0f, 1.0f), 0.5f);
					
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Callback handed to RequestNotLogin and to the retry dialog, taking whether the connection is
	/// up. When connected, it marks GET_GUEST_ID as awaited before sending, so ServerEventHandler
	/// accepts the reply.
	/// </summary>
	bool requestSend_GetGuestID(bool bConnected)
	{
		if (bConnected)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.GET_GUEST_ID);
			BFProxyServer.shared.Server.GetGuestID(); 
			return true; 
		} 
		else 
		{   
			OpenRetryDialogNotLogin(requestSend_GetGuestID, OfflinePlay); 
			return false; 
		}  
	}
	 
	/// <summary>
	/// Builds the login user with the saved nickname and a country flag taken from the language
	/// code. It registers that user together with the chosen starting character.
	/// </summary>
	bool requestSend_Register(bool bConnected)
	{
		if( bConnected )
		{ 
			ElmeMex.Game.BigFish2.User user = AccountInfo.shared.MakeUserForLogin();
			user.Nickname = UserProfileInfo.shared.GetUserName();
			string locale = SettingInfo.shared.languageCode;

			enNATIONAL_FLAG countryCode = enNATIONAL_FLAG.GLOBAL;

			// Matching is case-sensitive substring search in this order, and the first hit wins;
			// anything unmatched stays GLOBAL. For example, "ZH-HANT" gives TAIWAN, "ZH-CN" gives
			// CHINA, and "EN-CA" stays GLOBAL because only US, AU and GB are checked under EN.
			if (locale.Contains("ZH"))
			{
				if (locale.Contains("TW") || locale.Contains("HANT"))
				{
					countryCode = enNATIONAL_FLAG.TAIWAN;
				}
				else
				{
					countryCode = enNATIONAL_FLAG.CHINA;
				}
			}
			else if (locale.Contains("JA"))
			{
				countryCode = enNATIONAL_FLAG.JAPAN;
			}
			else if (locale.Contains("KO"))
			{
				countryCode = enNATIONAL_FLAG.KOREA;
			}
			else if (locale.Contains("EN"))
			{
				if (locale.Contains("US"))
				{
					countryCode = enNATIONAL_FLAG.USA;
				}
				else if (locale.Contains("AU"))
				{
					countryCode = enNATIONAL_FLAG.AUSTRALIA;
				}
				else if (locale.Contains("GB"))
				{
					countryCode = enNATIONAL_FLAG.ENGLAND;
				}
			}
			else if (locale.Contains("DA"))
			{
				countryCode = enNATIONAL_FLAG.DENMARK;
			}
			else if (locale.Contains("DE"))
			{
				countryCode = enNATIONAL_FLAG.GERMANY;
			}
			else if (locale.Contains("ES"))
			{
				countryCode = enNATIONAL_FLAG.SPAIN;
			}
			else if (locale.Contains("FI"))
			{
				countryCode = enNATIONAL_FLAG.FINLAND;
			}
			else if (locale.Contains("FR"))
			{
				countryCode = enNATIONAL_FLAG.FRANCE;
			}
			else if (locale.Contains("IS"))
			{
				countryCode = enNATIONAL_FLAG.ICELAND;
			}
			else if (locale.Contains("IT"))
			{
				countryCode = enNATIONAL_FLAG.ITALY;
			}
			else if (locale.Contains("PL"))
			{
				countryCode = enNATIONAL_FLAG.POLAND;
			}
			else if (locale.Contains("RU"))
			{
				countryCode = enNATIONAL_FLAG.RUSSIA;
			}
			else if (locale.Contains("TR"))
			{
				countryCode = enNATIONAL_FLAG.TURKEY;
			}
			user.CountryCode = (ushort)countryCode;

			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.REGISTER_USER);
			BFProxyServer.shared.Server.RegisterUser(user, UserInventoryItemID.GetCharacterTableIDByAnglerType(UserProfileInfo.shared.startAngler)); 
			return true; 
		}
		else
		{ 
			OpenRetryDialogNotLogin(requestSend_Register, OfflinePlay); 
			return false; 
		} 
	}
	
	/// <summary>
	/// Starts the world-map scene asset check or download; returns bool so it fits confirm-dialog
	/// callbacks.
	/// </summary>
	bool GotoMainTitle()
	{
		BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload (SCENE_LEVEL_NAME.WORLD_MAP); 
		return true; 
	} 
	
	/// <summary>
	/// Offline fallback: sets a guest account named "Unknown", grants the offline starting items
	/// and leads to the world map after a confirm. Because the ID is "Unknown", a later
	/// NameInputComplete would begin again from the guest-ID request.
	/// </summary>
	bool OfflinePlay()
	{
		AccountInfo.shared.SetAccount(enACCOUNT_TYPE.GUEST, "Unknown"); 
		UserInventoryInfo.shared.ProvideItemForRegisterUser_OfflineMode();
		GUIGlobalDialog.Create_Confirm(GotoMainTitle).Show(401060140);
		
		return true; 
	}
	
	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		// The base handler runs first; the waiting flag checked below comes from that base class.
		base.ServerEventHandler (code, retCode, param1, param2);
		
		switch(code)
		{
		case NOTIFY_EVENT_CODE.LOGIN: 
			// A successful login leads to a full data sync, whose callback goes to the world map
			// whatever the result.
			BFAllDataSyncToServer.TrySync(SyncToServerResult);
			break;
			
		case NOTIFY_EVENT_CODE.GET_GUEST_ID:
			// Replies that were not awaited are ignored, and the flag is cleared first so a
			// duplicate reply is not handled twice.
			if( bWaitingResponse == true )
			{
				bWaitingResponse = false; 
				if( retCode == 0 ) 
				{
					// On success param1 carries the guest ID, which becomes the account before
					// registration is requested.
					AccountInfo.shared.SetAccount(enACCOUNT_TYPE.GUEST, param1 as string);
					RequestNotLogin(requestSend_Register);
				}
				else 
				{ 
					OpenRetryDialogNotLogin(requestSend_GetGuestID, OfflinePlay);
				}
			} 
			break;
		
		case NOTIFY_EVENT_CODE.REGISTER_USER:
			if( bWaitingResponse == true )
			{
				bWaitingResponse = false; 
				if( retCode == 0 )
				{
					// A successful registration validates the account and logs in at once; the
					// LOGIN case above continues the chain.
					AccountInfo.shared.SetbValidate(true); 
					BFProxyServer.shared.Server.Login(AccountInfo.shared.MakeUserForLogin(), BF2TableElementString.LocaleCode); 
					UserMessengerCommunity.shared.AddWelComeBigFish2Message(); 
					UserNoticeDataInfo.shared.AddWelComeBigFish2Message();
				}
				else if(retCode == 120110012) 
				{ 
					GUIGlobalDialog.Create_Confirm(InputNickName).Show(401060200); 
				}
				else 
				{ 
					OpenRetryDialogNotLogin(requestSend_Register, OfflinePlay);
				}
			}
			break;
			
		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
			if( bWaitingResponse == true )
			{
				// Delegate equality identifies which request was in flight, so a disconnect
				// retries that same request; with nothing awaited it only clears the flag.
				if( delegateSendPacket_Called == requestSend_Register )
				{
					OpenRetryDialogNotLogin(requestSend_Register, OfflinePlay); 
				}
				else if( delegateSendPacket_Called == requestSend_GetGuestID )
				{
					OpenRetryDialogNotLogin(requestSend_GetGuestID, OfflinePlay);
				}
			}
			bWaitingResponse = false; 
			break; 
		}
	}
	
	private void SyncToServerResult(bool bResult)
	{
		GotoMainTitle(); 
	}

	/// <summary>
	/// Callback from nickname input. It records the chosen character as both start and last-played
	/// angler and saves the profile locally before any server call. It then starts the guest-ID or
	/// the register request depending on the account ID, and hides the input field.
	/// </summary>
	public void NameInputComplete(string strNickName)	// GUIGlobalNickNameInput에서 콜
	{
		strFianlName = strNickName;

		UserInventoryInfo.shared.AddCharacter(selectChar);
		UserProfileInfo.shared.lastPlayedAngler = UserProfileInfo.shared.startAngler = selectChar;
		UserProfileInfo.shared.SetUserName(strFianlName); 
		UserProfileInfo.shared.SaveToLocal(); 
		
		if(AccountInfo.shared.GetAccountID().Equals("Unknown")) 
		{
			RequestNotLogin(requestSend_GetGuestID);
			
		}
		else
		{
			RequestNotLogin(requestSend_Register);	 
		}
		
		sprTextField.gameObject.SetActive(false);
		textInputNickName.gameObject.SetActive(false); 
	}

	/// <summary>
	/// Reopens nickname input with the last entered name as its starting text.
	/// </summary>
	public bool NameCancel()
	{
		InputNickName(); 
		return true;
	}
	
	protected override void OnDestroy()
	{
		// During application quit the method returns before any teardown, base.OnDestroy included.
		if(BF2Global.bOnApplicationQuit) { return; }
		base.OnDestroy ();
		
		if (GUIGlobalKeyboardInput.shared != null)
			GUIGlobalKeyboardInput.shared.delegate_CurrentText -= DelegateMethod_CurrentText; 
		
		InputControl.shared.DEL_DelegateMethod(901);
	}
}
