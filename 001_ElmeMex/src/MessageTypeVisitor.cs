/*
 * A messenger entry of type VISITOR lays out the sender's name, text and icon under the parent
 * object, and pushing the icon opens a yes/no dialog. Accepting runs Visit, which requests the
 * sender's aquarium. GetUserAquariumResult keeps the reply in the two fields until the asset
 * bundle check calls GotoGetUserAquariumResult. That callback loads the aquarium in visit mode,
 * switches scene and always clears both fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageTypeVisitor : MessageTypeBase
{
	/// <summary>
	/// Holds the server reply only between GetUserAquariumResult and the asset bundle callback;
	/// both fields are reset to null on either branch there.
	/// </summary>
	ElmeMex.Game.BigFish2.UserAquarium userAquarium = null;
	List<byte> aquas = null;

	public MessageTypeVisitor(PlayObjectBase parentObject,UserMessengerData messengerDATA_)
	{
		messageType = MESSENGER_MESSAGETYPE.VISITOR;

		SETextMesh_Play userName = SETextMesh_Play.CreateTextMeshPlay(parentObject , 411050010u);
		userName.SetCenterAlignment();
		userName.textMesh.SetText(messengerDATA_.name);
		messageUserName = userName;	

		InitMessageImageOnly( parentObject );

		txtMessage = SETextMesh_Play.CreateTextMeshPlay(parentObject , 411020060u);
		txtMessage.textMesh.SetAppendFormatInTable(0,GetUserName());
		txtMessage.SetLeftUpAlignment();
		txtMessage.SetPosition(282f,40f);
		txtMessage.InActive();

		txtMessageOneLine = SETextMesh_Play.CreateTextMeshPlay(parentObject , 411020060u);
		txtMessageOneLine.SetLeftUpAlignment();
		txtMessageOneLine.SetPosition(282f,40f);

		txtMessageFullContent = SETextMesh_Play.CreateTextMeshPlay(parentObject , 411020060u);
		txtMessageFullContent.textMesh.SetText(txtMessage.textMesh.GetText());
		txtMessageFullContent.SetPosition(282f,40f);
		txtMessageFullContent.InActive();

		// Hangul and English break the one-line preview at word boundaries, other languages at any
		// character; 300*1.5 gives a width of 450.
		if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL ||BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.ENGLISH)
		{
			txtMessageOneLine.SetTextOneLine_ApplyWord(txtMessage.textMesh.GetText(),300*1.5f);
		}
		else
		{
			txtMessageOneLine.SetTextOneLine_NonWord(txtMessage.textMesh.GetText(),300*1.5f);
		}

		AdjustMessageBalloon( 28f );
		messageUserName.SetPosition(104*1.5f,52f);
		MessageReadCheck( messengerDATA_.bRead );

		messageTimeTick = messengerDATA_.dateTimeTick;

		aniMessageItemIcon = AnimationPlay.CreateAnimationPlay(parentObject , BF2FilePath.BUILTIN_UI_SPLIT+"MAIN/UI_MESSAGE_BUTTON.ANI", 10);
		aniMessageItemIcon.SetPosition(820f,52f);

		parentObject.UpdateAnimationRecursively( );
	}

	bool Visit()
	{
		// Always returns true at once; the reply arrives later through GetUserAquariumResult.
		PacketHandler_GetUserAquarium.GetUserAquarium( GetUserName(), 0, GetUserAquariumResult );
		return true;
	}

	void GetUserAquariumResult(ElmeMex.Game.BigFish2.UserAquarium userAquarium_, List<byte> aquas_, uint retCode)
	{
		// Code 99999999 is ignored without a dialog, any other nonzero code shows a confirm
		// dialog, and only 0 keeps the data and continues.
		if(retCode == 99999999)
		{
		}
		else if(retCode != 0u)
		{
			GUIGlobalDialog dialog = GUIGlobalDialog.Create_Confirm();
			dialog.Show(401060290u);
		}
		else
		{
			this.userAquarium = userAquarium_;
			this.aquas = aquas_;
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(this.GotoGetUserAquariumResult , SCENE_LEVEL_NAME.AQUARIUM);
		}
		
		return;
	}
	
	void GotoGetUserAquariumResult(bool bPermit)
	{
		if(bPermit)
		{
			UserAquariumInfo.SetbVisitMode( true );
			// Slot 0 gets the visited aquarium and every other slot is disabled and unloaded, so
			// only slots listed in aquas come back on; each byte must be a valid index into
			// aquariumAll.
			UserAquariumInfo.Shared().GetAquariumData().aquariumAll[0].LoadFromServer(userAquarium.Aquarium, false);
			for(int i=1; i<UserAquariumInfo.Shared().GetAquariumData().aquariumAll.Length; i++)
			{
				UserAquariumInfo.Shared().GetAquariumData().aquariumAll[i].enabled = false;
				UserAquariumInfo.Shared().GetAquariumData().aquariumAll[i].bLoadedFromServer = false;
			}
			
			UserAquariumInfo.visitUserAqaurium = userAquarium;
			
			foreach(byte aqua in aquas)
			{
				UserAquariumInfo.Shared().GetAquariumData().aquariumAll[aqua].enabled = true;
			}
			
			AquariumPlay.bOtherPlayerEnterAquarium = true;
			AquariumPlay.enterAquariumOtherUserName= userAquarium.Nickname;
			
			BF2SceneLevel.shared.SetCurrentTargetScene();
			BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.AQUARIUM, true);
			
			this.userAquarium = null;
			this.aquas = null;
		}
		else
		{
			this.userAquarium = null;
			this.aquas = null;
		}
	}
	
	public override void PushMessageIcon()
	{
		// The dialog text gets the sender's name in its first placeholder, the same way the
		// constructor formats txtMessage.
		GUIGlobalDialog Dialog = GUIGlobalDialog.Create_YesNo(Visit);
		Dialog.Show(411070030u);
		Dialog.text.textMesh.SetAppendFormatInTable(0,GetUserName());
	}
}
