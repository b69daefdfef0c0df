/*
 * Builds one entry of a scrolling message list and the detail popup that opens from it. Each
 * container owns a panel with a check button and a MessageTypeBase subclass, picked by
 * CreateMessageType from the data's message type, whose constructor creates the sender name, the
 * text blocks and a four-piece balloon sized by AdjustMessageBalloon. ActivateMessageContent
 * copies the entry's text and positions into a popup kept in static fields, so those fields refer
 * to the most recently opened popup, and returns a SCROLL_SORT_TYPE saying how it was placed.
 * SetActivateContainer_Begin repositions that popup, and CloseActivateMessageContent destroys it
 * and marks the entry read. SetContainerPosition stacks entries from the previous entry's Y and
 * height.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIMessengerMainFrameScrollContainer
{
	/// <summary>
	/// 메인 프레임 자식 메세지 오브젝트
	/// </summary>
	public PlayObjectPanel	parentObjectPanel;
	
	/// <summary>
	/// 메세지가 액티베이트 되었을 때 유저에게 보이는 팝업 창
	/// </summary>
	public static PlayObjectPanel			playobjectActivatePanel;
	
	/// <summary>
	/// Static and shared by every container; filled by ActivateMessageContent with the same piece
	/// order as MessageTypeBase.sprMessageBalloon, and overwritten each time a popup opens.
	/// </summary>
	public static SpritePlay[]				sprActivateBalloon = new SpritePlay[4];		// 0 : 상단 맨 왼쪽, 1: 하단 왼쪽, 2: 가운데 몸, 3:하단 맨 오른쪽
	
	public static SpritePlay 				sprActivateCheckBtn;
	public static SpritePlay				sprActivateCheckBtn_Mark;
	public static SpritePlay 				sprElmeMexName;		// 스톰 아이(시스템) 전용 이미지 이름
	
	public static SETextMesh_Play			txtActivateMessageTitle;
	public static SETextMesh_Play			txtActivateMessage;			// 메세지 액티베이트 내용
	public static SETextMesh_Play			txtActivateMessageDate;
	
	/// <summary>
	/// Assigned only when the opened entry has an item icon; otherwise it keeps whatever an earlier
	/// popup stored.
	/// </summary>
	public static AnimationPlay   			aniActivateMessageTypeIcon;
	
	//---------------------------------------
	
	/// <summary>
	/// 체크 버튼
	/// </summary>
	public SpritePlay   	sprCheckBtn;
	public SpritePlay		sprCheckBtn_Mark;
	
	//------------------------------------------------------------------
	/// <summary>
	/// 쪽지에 표시될 메세지 팝업창과 아이콘 등 쪽지 타입별로 다릅니다
	/// </summary>
	public MessageTypeBase	messageTypeBase;
	
	/// <summary>
	/// Creates the entry panel under parentObject, then the check button (motion 3) and its mark
	/// (motion 2) at the same spot with the mark hidden. The mark's active state is read later by
	/// ActivateMessageContent. Text, balloon and icon are left to the subclass that
	/// CreateMessageType picks from messengerData.
	/// </summary>
	public GUIMessengerMainFrameScrollContainer( PlayObjectBase parentObject, UserMessengerData messengerData )
	{
		parentObjectPanel = PlayObjectPanel.CreatePanel( parentObject );
		
		sprCheckBtn = SpritePlay.CreateSpritePlay( parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 3 );
		sprCheckBtn.SetPosition( 54, 56 );
		
		sprCheckBtn_Mark = SpritePlay.CreateSpritePlay( parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 2 );
		sprCheckBtn_Mark.SetPosition( 54, 56 );
		sprCheckBtn_Mark.InActive();
			
		messageTypeBase = MessageTypeBase.CreateMessageType( parentObjectPanel, messengerData );
	}
	
	/// <summary>
	/// 쪽지에 적혀진 바운더리를 측정합니다
	/// </summary>
	public void GetBoundaryRectActivateOnly( out SERect rt )
	{
		// The caller gets an all-zero rect when there is no message type; otherwise the subclass's
		// merged bounds replace it.
		rt = new SERect( 0, 0, 0, 0 );
		if( messageTypeBase == null )
			return;
		messageTypeBase.GetBoundaryRectActiveOnly( out rt );
		return;
	}
	

	//---------------------------------------
	/// <summary>
	/// 쪽지 액티베이트 정보를 띄웁니다
	/// </summary>
	public SCROLL_SORT_TYPE	ActivateMessageContent( PlayObjectBase parentPanel, MESSENGER_MESSAGETYPE messageType, float scrollAreaMinY, float scrollAreaMaxY )
	{
		// The popup panel takes the entry panel's position, so child positions copied from the
		// entry's balloon line up with it.
		playobjectActivatePanel = PlayObjectPanel.CreatePanel( parentPanel, "playobjectActivatePanel" );
		playobjectActivatePanel.SetPosition( parentObjectPanel.GetPosition() );
		
		// The popup uses other frames of the same sprite sheet than the entry. Pieces 1 and 3
		// share one frame and piece 3 is flipped vertically, matching the entry balloon.
		sprActivateBalloon[0] = SpritePlay.CreateSpritePlay( playobjectActivatePanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 10 );
		sprActivateBalloon[0].SetPosition( messageTypeBase.sprMessageBalloon[0].GetPosition() );
		
		sprActivateBalloon[1] = SpritePlay.CreateSpritePlay( playobjectActivatePanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 12 );
		sprActivateBalloon[1].SetPosition( messageTypeBase.sprMessageBalloon[1].GetPosition() );
		
		// The body piece is not positioned yet; it is stretched and placed once the text heights
		// are known.
		sprActivateBalloon[2] = SpritePlay.CreateSpritePlay( playobjectActivatePanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 11 );
		
		sprActivateBalloon[3] = SpritePlay.CreateSpritePlay( playobjectActivatePanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 12 );
		sprActivateBalloon[3].SetPosition( messageTypeBase.sprMessageBalloon[3].GetPosition() );
		sprActivateBalloon[3].SetScale( 1, -1 );
		
		
		// FromBinary decodes the stored tick. The format adds no leading zeros, so five minutes
		// past the hour prints as 5, not 05.
		System.DateTime messageDateTime = System.DateTime.FromBinary(messageTypeBase.messageTimeTick);
		System.Text.StringBuilder dateString = new System.Text.StringBuilder();
		dateString.AppendFormat("{0}-{1}-{2} {3}:{4}:{5}", messageDateTime.Year, messageDateTime.Month, messageDateTime.Day, messageDateTime.Hour, messageDateTime.Minute, messageDateTime.Second);
				
		// Filled with the heights returned by the multi-line setters below and used to stack
		// title, body and date.
		int offsetTitleHeight = 0;
		int	offsetMessageHeight = 0;
		int offsetDateHeight = 0;
		
		// The title reuses the entry's txtMessage table element and copies its current text.
		txtActivateMessageTitle = SETextMesh_Play.CreateTextMeshPlay( playobjectActivatePanel, messageTypeBase.txtMessage.textMesh.eleString );
		txtActivateMessageTitle.textMesh.SetText( messageTypeBase.txtMessage.textMesh.GetText() );
		
		// String element 411060010 only supplies the text style; the text is replaced by the
		// formatted date.
		txtActivateMessageDate = SETextMesh_Play.CreateTextMeshPlay( playobjectActivatePanel, 411060010 );
		txtActivateMessageDate.textMesh.SetText( dateString.ToString() );
		
		// The branch follows the messageType argument, not messageTypeBase.messageType.
		switch( messageType )
		{
			case MESSENGER_MESSAGETYPE.PRESENT:
			{
				
				// Stays null only when the goods dictionary is null, which sends control to the
				// fallback below.
				txtActivateMessage = null;
				
				// This is the dictionary reference that CreateMessageType copied from the
				// UserMessengerData.
				System.Collections.Generic.Dictionary<uint, uint>	dic_goods = messageTypeBase.dicGoodInfos;
				if( dic_goods != null )
				{
					txtActivateMessage = SETextMesh_Play.CreateTextMeshPlay( playobjectActivatePanel, 411020050 );
					
					BF2TableElementString get_string = BF2Table.shared.GetElement_STRING(403040090);	// ~획득
					BF2TableElementString cash_string = BF2Table.shared.GetElement_STRING(401040530);	// 캐시
					BF2TableElementString cash_point_string = BF2Table.shared.GetElement_STRING(409040270);	// P
					string sz_current_str = null;
					int iEntry = 0;
					string sz_goods_list = null;
					// Dictionary enumeration order is not specified, so entries can be listed in
					// any order. ", " goes after every entry except the last, counted by iEntry.
					foreach( System.Collections.Generic.KeyValuePair<uint, uint> pair in dic_goods )
					{
						BF2TableElementItemInfo item_info = BF2Table.shared.GetItemInfo( pair.Key );
						if( item_info != null )
						{
							// Key 1000000 shows the amount followed by the get string, key 1000003
							// shows the cash label and the point string formatted with the amount,
							// and any other key with an item table shows the item name, a space
							// and the amount.
							if( pair.Key == 1000000u )
							{
								sz_current_str = pair.Value.ToString() + get_string.GetString();
							}
							else if( pair.Key == 1000003u )
							{
								sz_current_str = cash_string.GetString() + " " + cash_point_string.AppendFormat( 0, pair.Value.ToString() );
							}
							else
							{
								if( item_info.ownTable != null )
									sz_current_str = item_info.EleStrName.GetString() + " " + pair.Value.ToString();
							}
						}
						
						// With three entries, indexes 0 and 1 get ", " and index 2 does not,
						// giving "A, B, C".
						if( iEntry < ( dic_goods.Count - 1 ) )
							sz_current_str += ", ";
						
						// sz_goods_list starts as null. Concatenating with null yields the text alone, so
						// the first entry needs no special case.
						sz_goods_list += sz_current_str;
						iEntry++;
					}
					// Fills the 411020050 table string's format with the sender name from
					// GetUserName and the joined goods list.
					txtActivateMessage.textMesh.SetAppendFormatInTable( 0, messageTypeBase.GetUserName(), sz_goods_list );
				}
				
				// Reached when the dictionary was null; shows the sender name with "Error:" and
				// the presentGoods id.
				if( txtActivateMessage == null )
				{
					txtActivateMessage = SETextMesh_Play.CreateTextMeshPlay( playobjectActivatePanel, 411020050 );
					txtActivateMessage.textMesh.SetAppendFormatInTable( 0, messageTypeBase.GetUserName(), "Error:" + messageTypeBase.presentGoods );
				}
				
				break;
			}
			
			case MESSENGER_MESSAGETYPE.SYSTEM:
			{
				// System messages show the full content that the entry keeps hidden, with the same
				// table element.
				txtActivateMessage = SETextMesh_Play.CreateTextMeshPlay( playobjectActivatePanel, messageTypeBase.txtMessageFullContent.textMesh.eleString );
				txtActivateMessage.textMesh.SetText( messageTypeBase.txtMessageFullContent.textMesh.GetText() );
				break;
			}
			
			default:
			{
				// For other types the body is empty, so the popup shows only the title and the
				// date.
				txtActivateMessage = SETextMesh_Play.CreateTextMeshPlay( playobjectActivatePanel, messageTypeBase.txtMessageFullContent.textMesh.eleString );
				txtActivateMessage.textMesh.SetText( string.Empty );
				break;
			}
		}
		
		// All three blocks wrap at 450 wide. Word wrapping applies for HANGUL or ENGLISH, the
		// other setter for any other language, and each call returns the block's height.
		if( bIsTextCheck_WordStyle() )
		{
			offsetTitleHeight = txtActivateMessageTitle.SetTextMultiLine_ApplyWord( txtActivateMessageTitle.textMesh.GetText(), 450 );
			offsetMessageHeight = txtActivateMessage.SetTextMultiLine_ApplyWord( txtActivateMessage.textMesh.GetText(), 450 );
			offsetDateHeight = txtActivateMessageDate.SetTextMultiLine_ApplyWord( txtActivateMessageDate.textMesh.GetText(), 450 );
		}
		else
		{
			offsetTitleHeight = txtActivateMessageTitle.SetTextMultiLine_NonWord( txtActivateMessageTitle.textMesh.GetText(), 450 );
			offsetMessageHeight = txtActivateMessage.SetTextMultiLine_NonWord( txtActivateMessage.textMesh.GetText(), 450 );
			offsetDateHeight = txtActivateMessageDate.SetTextMultiLine_NonWord( txtActivateMessageDate.textMesh.GetText(), 450 );
		}
		

		// With top-left alignment each block starts where the previous block's height ends.
		txtActivateMessageTitle.SetLeftUpAlignment();
		txtActivateMessage.SetLeftUpAlignment();
		txtActivateMessageDate.SetLeftUpAlignment();

		// The default layout starts at the entry's title text position.
		Vector2		vStMessagePosition = messageTypeBase.txtMessage.GetPosition();
		
		txtActivateMessageTitle.SetPosition( vStMessagePosition );
		txtActivateMessage.SetPosition( vStMessagePosition.x, vStMessagePosition.y + offsetTitleHeight );
		txtActivateMessageDate.SetPosition( vStMessagePosition.x, vStMessagePosition.y + offsetTitleHeight + offsetMessageHeight );
		
		// FRONT is returned when the popup fits inside scrollAreaMaxY and no branch below changes
		// the layout.
		SCROLL_SORT_TYPE ccResultSort = SCROLL_SORT_TYPE.FRONT;
		int sumHeight = offsetTitleHeight + offsetMessageHeight + offsetDateHeight;
		int sumLineCount = txtActivateMessageTitle.GetTextLineCount(450) + txtActivateMessage.GetTextLineCount(450)
							+ txtActivateMessageDate.GetTextLineCount(450);
		// Integer division runs before the result becomes a float: sumHeight 100 over 3 lines
		// gives 100/3 = 33, then 33/2 = 16, so fSpacing is 16.
		float fSpacing = sumHeight/sumLineCount/2;
		
		// With fSpacing 16 and 3 lines the body centre moves from 52 to 52 + 16 × 2 = 84.
		float halfMessageSizeY = 52 + (fSpacing * ( sumLineCount-1));
		
		float fScreenRatio = ( BF2Screen.center.y + (scrollAreaMinY - BF2Screen.center.y ) * parentObjectPanel.parentPlayObject.aniMatrix._11 );
		float fScreenEndRatio = ( BF2Screen.center.y + (scrollAreaMaxY - BF2Screen.center.y ) * parentObjectPanel.parentPlayObject.aniMatrix._11 );
		// The entry panel's origin run through its local matrix and the parent's animation matrix
		// gives its current on-screen Y.
		float crrentYPosition = ( parentObjectPanel.localMatrix * parentObjectPanel.parentPlayObject.aniMatrix ).MultiplyVector2( Vector2.zero ).y;
		
		SERect	balloonRect;
		// The lower cap's height is added to the check below so the caps are counted too.
		sprActivateBalloon[1].GetBoundaryRect( out balloonRect );
		
		float fHeightBonus = balloonRect.height;
		
		// This branch is taken when the body's far edge, current Y plus the centre offset plus
		// half the text height, would pass scrollAreaMaxY.
		if( scrollAreaMaxY < crrentYPosition + ( halfMessageSizeY + sumHeight*0.5f) )
		{
			// 메세지 몸체가 화면보다 위에 OR 아래에있는 경우
			if( (0.0f) > crrentYPosition - 52 - sumHeight - fHeightBonus )
			{
				// currentheight는 상하단 포함 사이즈
				// 상단
				
				txtActivateMessageTitle.SetPosition( 0,0 );
				txtActivateMessage.SetPosition( 0, offsetTitleHeight );
				txtActivateMessageDate.SetPosition( 0,offsetTitleHeight + offsetMessageHeight );
				
				// sprElmeMexName is created only in this branch, and SetActivateContainer_Begin
				// depends on it.
				sprElmeMexName = SpritePlay.CreateSpritePlay( playobjectActivatePanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 24 );
		
				// The popup gets its own check button at the entry's button position. The mark is
				// copied only when the entry's mark is active.
				sprActivateCheckBtn = SpritePlay.CreateSpritePlay( playobjectActivatePanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 3 );
				sprActivateCheckBtn.SetPosition( 54, 56 );
				if( sprCheckBtn_Mark.IsActive() )
				{
					sprActivateCheckBtn_Mark = SpritePlay.CreateSpritePlay( playobjectActivatePanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 2 );
					sprActivateCheckBtn_Mark.SetPosition( 54, 56 );
				}
				
				// BEGIN is chosen when laying the popup out the other way would pass 0. The texts
				// are placed from the panel origin, and SetActivateContainer_Begin relies on the
				// name sprite created here.
				ccResultSort = SCROLL_SORT_TYPE.BEGIN;
			}
			else
			{
				// 하단
				
				halfMessageSizeY = 52 - (fSpacing * (sumLineCount - 1));
				
				// REVERSE layout: bottom-left alignment makes each position the block's lower
				// edge. The centre moves the other way, for example 52 − 16 × 2 = 20.
				txtActivateMessageTitle.SetLeftLowerAlignment();
				txtActivateMessage.SetLeftLowerAlignment();
				txtActivateMessageDate.SetLeftLowerAlignment();
				
				// One average line height, with integer division (100/3 = 33), is added to the
				// title Y. The date sits at that point, with the body and title stacked back from
				// it by the heights below them.
				float st_cenPo = messageTypeBase.txtMessage.GetPosition().y + sumHeight / sumLineCount;
				
				txtActivateMessageTitle.SetPosition( messageTypeBase.txtMessage.GetPosition().x, st_cenPo - offsetDateHeight - offsetMessageHeight  );
				txtActivateMessage.SetPosition( messageTypeBase.txtMessage.GetPosition().x, st_cenPo - offsetDateHeight );
				txtActivateMessageDate.SetPosition( messageTypeBase.txtMessage.GetPosition().x, st_cenPo );
				
				ccResultSort = SCROLL_SORT_TYPE.REVERSE;
			}
		}
		
		// The body is stretched to the summed text height and centred at halfMessageSizeY. The
		// caps sit half a body plus half a cap away and overlap it by 2 pixels: with centre 84,
		// height 100 and cap 20, piece 1 sits at 84 − 50 − 10 + 2 = 26 and piece 3 at 84 + 50 + 10
		// − 2 = 142.
		sprActivateBalloon[2].SetScaleYPixel( sumHeight );
		sprActivateBalloon[2].SetPosition( 563, halfMessageSizeY );
		sprActivateBalloon[0].SetPosition( 252, 52 );
		
		// The lower cap's rect is read again to get the cap height used for both caps.
		sprActivateBalloon[1].GetBoundaryRect( out balloonRect );
		sprActivateBalloon[1].SetPosition( 562, halfMessageSizeY - sumHeight * 0.5f -balloonRect.height * 0.5f + 2 );
		
		sprActivateBalloon[3].SetPosition( 562, halfMessageSizeY + sumHeight * 0.5f + balloonRect.height * 0.5f - 2 );
		
		if( messageTypeBase.aniMessageItemIcon != null )
		{
			// The popup icon uses the animation index after the entry icon's, at the entry icon's
			// X and the body's Y. The entry icon is hidden until CloseActivateMessageContent calls
			// ActivateMessageItemIcon.
			aniActivateMessageTypeIcon = AnimationPlay.CreateAnimationPlay( playobjectActivatePanel, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_MESSAGE_BUTTON.ANI", messageTypeBase.aniMessageItemIcon.CurrAniIdx + 1 );
			aniActivateMessageTypeIcon.SetPosition( messageTypeBase.aniMessageItemIcon.GetPosition().x, sprActivateBalloon[2].GetPosition().y);
			messageTypeBase.aniMessageItemIcon.InActive();
		}
		
		// Refreshes the popup's transforms so the new positions take effect before the caller uses
		// it.
		playobjectActivatePanel.UpdateAnimationRecursively();
		
		return ccResultSort;
	}
	
	/// <summary>
	/// Static, so it acts on the most recently opened popup and needs that popup to have taken the
	/// BEGIN path, where sprElmeMexName is created. It moves the panel to the origin and restacks
	/// the texts from (280, 32) using their measured sizes.
	/// </summary>
	public static void SetActivateContainer_Begin()
	{
		playobjectActivatePanel.SetPosition( Vector2.zero );
		sprElmeMexName.SetPosition( 157, 53 );
		float fTitleHeight = txtActivateMessageTitle.GetSize().y;
		float fMessageHeight = txtActivateMessage.GetSize().y;
		txtActivateMessageTitle.SetPosition( 280, 32 );
		txtActivateMessage.SetPosition( 280, 32+fTitleHeight );
		txtActivateMessageDate.SetPosition( 280, 32+fTitleHeight+fMessageHeight );
		playobjectActivatePanel.UpdateAnimationRecursively();
	}
	
	//---------------------------------------
	
	/// <summary>
	/// 쪽지 컨테이너 위치 설정
	/// </summary>
	public void SetContainerPosition( float fPrevPositionY,  float fPrevHeight, bool bReverse = false )
	{
		// Entries are spaced centre to centre. With previous Y 100, previous height 60 and this
		// entry 40 high, Y becomes 100 + (30 + 20 + 10) = 160, or 40 when bReverse flips the
		// direction.
		SERect cBoundaryRect;
		GetBoundaryRectActivateOnly( out cBoundaryRect );
		
		float positiveY = 1;
		if(bReverse)
			positiveY = -1;
		
		parentObjectPanel.SetPosition( 0, fPrevPositionY + ( fPrevHeight/2 + cBoundaryRect.height/2 + 10) * positiveY ); // 10은 쪽지간 간격
		parentObjectPanel.UpdateAnimationRecursively();
	}
	
	/// <summary>
	/// 쪽지 디테일을 닫습니다
	/// </summary>
	public void CloseActivateMessageContent()
	{
		// 창닫기
		playobjectActivatePanel.Destroy();
		
		// 쪽지 읽음 표시
		messageTypeBase.SetReadMessageContent();
		// 아이템 쪽지 보상 확인
		messageTypeBase.ActivateMessageItemIcon();
		
		// Refresh after SetReadMessageContent resized the balloon to 28 and the item icon was
		// shown again.
		parentObjectPanel.UpdateAnimationRecursively();
	}
	
	/// <summary>
	/// 띄어쓰기 타입 여부에 따른 텍스트 Flag
	/// </summary>
	private bool bIsTextCheck_WordStyle()
	{
		// True only for HANGUL or ENGLISH. The subclass constructors test HANGUL or KOREAN for
		// their one-line text.
		if( BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL || BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.ENGLISH )
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Passes SetZTest to the check button, its mark and every part of the message type.
	/// </summary>
	public void SetZTest()
	{
		sprCheckBtn.SetZTest();
		sprCheckBtn_Mark.SetZTest();
		messageTypeBase.SetZTest();
	}

}
//--------------------------------------------------------------
// 쪽지 관련 데이터
public class MessageTypeBase
{
	/// <summary>
	/// 쪽지 캐릭터명 
	/// </summary>
	public PlayObjectBase		messageUserName;
	
	/// <summary>
	/// 쪽지 상세 내용 표시
	/// </summary>
	public SETextMesh_Play		txtMessageFullContent;
	
	/// <summary>
	/// 쪽지 내용 표시
	/// </summary>
	public SETextMesh_Play		txtMessage;
	
	/// <summary>
	/// 쪽지 내용 표시(한 줄짜리)
	/// </summary>
	public SETextMesh_Play		txtMessageOneLine;
	
	/// <summary>
	/// 쪽지 풍선 모습
	/// </summary>
	public SpritePlay[]			sprMessageBalloon = new SpritePlay[4];		// 0 : 상단 맨 왼쪽, 1: 하단 왼쪽, 2: 가운데 몸, 3:하단 맨 오른쪽
	
	/// <summary>
	/// 쪽지 받은 시간(MAC에서 받은 동시간대 Tick 사용)
	/// </summary>
	public long					messageTimeTick;
	
	/// <summary>
	/// 쪽지 타입
	/// </summary>
	public MESSENGER_MESSAGETYPE	messageType;
	
	/// <summary>
	/// 아이템 획득 쪽지시 메세지 타입에 따른 아이콘 표시( enum -> ENUM_MESSENGER_MESSAGETYPE )
	/// </summary>
	public AnimationPlay		aniMessageItemIcon;
	
	/// <summary>
	/// 보상 아이템 ID(area > 그룹 > type > 아이템)
	/// </summary>
	public uint					presentGoods;
	
	/// <summary>
	/// CreateMessageType replaces this with the dictionary reference held by the UserMessengerData.
	/// </summary>
	public System.Collections.Generic.Dictionary<uint, uint>	dicGoodInfos = new System.Collections.Generic.Dictionary<uint, uint>();
	
	/// <summary>
	/// 메세지 내용에 대한 테이블 ID
	/// </summary>
	protected int				messageContentTableID;
	
	/// <summary>
	/// 유저 쪽지 ID
	/// DB고유의 시리얼 ID. Region과 GAmeCode가 섞여있다. Message를 처리할땐 해당 Region과 GameCode만 제거하여 처리하도록 한다.
	/// DB면 bigint UNSIGNED이다.
	/// </summary>
	public ulong				sn;
	/// <summary>
	/// Copied from the data together with sn by CreateMessageType.
	/// </summary>
	public ulong				local_sn;
	
	//--------------------------------------------------------------------------------
	
	public MessageTypeBase() { }
	
	/// <summary>
	/// SYSTEM returns a fixed name. Otherwise messageUserName is cast to a text mesh; the Match and
	/// Present constructors store one there.
	/// </summary>
	public string GetUserName()
	{
		if( messageType == MESSENGER_MESSAGETYPE.SYSTEM )
			return "ElmeMex";
		return ((SETextMesh_Play)messageUserName).textMesh.GetText();
	}
	
	///<summary>
	/// 보드 박어서 무브되지 않는 오브젝트일 경우 (대상 : 시스템 메세지) 거기에 맞춰서 바운더리가 형성되어 있기 때문에 이거 아니면 무시
	///</summary>	
	public void GetBoundaryRectActiveOnly( out SERect rt )
	{
		// Bounds start inverted at ±100000. If no part is merged, these values come back
		// unchanged.
		rt.left   = 100000.0f;
		rt.right  = -100000.0f;
		rt.top    = 100000.0f;
		rt.bottom = -100000.0f;
		
		//----------------------
		
		SERect	tempRt;
		if( messageUserName != null )
		{
			if( messageUserName.IsActive() )
			{
				messageUserName.GetBoundaryRect( out tempRt );
				rt.MergeRect( tempRt );
			}
		}
		
		//---------------------------
		
		if( txtMessageFullContent != null )
		{
			if( txtMessageFullContent.IsActive() )
			{
				txtMessageFullContent.GetBoundaryRect( out tempRt );
				rt.MergeRect( tempRt );
			}
		}
		
		if( txtMessage != null )
		{
			if( txtMessage.IsActive() )
			{
				txtMessage.GetBoundaryRect( out tempRt );
				rt.MergeRect( tempRt );
			}
		}
		
		if( txtMessageOneLine != null )
		{
			if( txtMessageOneLine.IsActive() )
			{
				txtMessageOneLine.GetBoundaryRect( out tempRt );
				rt.MergeRect( tempRt );
			}
		}
		
		if( aniMessageItemIcon != null )
		{
			// The item icon is merged whenever it exists, even while hidden; the other parts count
			// only while active.
			aniMessageItemIcon.GetBoundaryRect( out tempRt );
			rt.MergeRect( tempRt );
		}
		
		//---------------------------
		
		foreach( SpritePlay sprBalloon in sprMessageBalloon )
		{
			// Null or hidden balloon pieces add nothing to the bounds.
			if( sprBalloon != null )
			{
				if( sprBalloon.IsActive() )
				{
					sprBalloon.GetBoundaryRect( out tempRt );
					rt.MergeRect( tempRt );
				}
			}
		}		
	}
	
	/// <summary>
	/// 메세지 타입 세부 생성
	/// </summary>
	public static MessageTypeBase CreateMessageType( PlayObjectBase parentBase, UserMessengerData messengerDATA )
	{
		// Picks the subclass from the data's message type, then copies the shared fields.
		MessageTypeBase returnClass = null;
		
		if( messengerDATA.messageType == MESSENGER_MESSAGETYPE.SYSTEM )
		{
			returnClass = new MessageTypeSystem( parentBase, messengerDATA );
		}
		else if( messengerDATA.messageType == MESSENGER_MESSAGETYPE.MATCH )
		{
			returnClass = new MessageTypeMatch( parentBase, messengerDATA );
		}
		else if( messengerDATA.messageType == MESSENGER_MESSAGETYPE.PRESENT )
		{
			returnClass = new MessageTypePresent( parentBase, messengerDATA );
		}
		else if( messengerDATA.messageType == MESSENGER_MESSAGETYPE.VISITOR )
		{
			returnClass = new MessageTypeVisitor( parentBase, messengerDATA );
		}
	
		// These fields are set after the subclass constructor returns, so no constructor can read
		// them.
		returnClass.presentGoods		= messengerDATA.presentGoods;
		returnClass.dicGoodInfos        = messengerDATA.dicGoodInfos;
		returnClass.sn = messengerDATA.sn;
		returnClass.local_sn = messengerDATA.local_sn;
		
		return returnClass;
	}
	
	/// <summary>
	/// 아이템 쪽지 에니메이션 사용
	/// </summary>
	public virtual void ActivateMessageItemIcon()
	{
		// Shows the item icon again, for example after the popup hid it; null icons are skipped.
		if( aniMessageItemIcon != null )
		{
			aniMessageItemIcon.Active();
		}
	}
	
	//----------------------------------------------------------
	
	/// <summary>
	/// 메세지 이미지(풍선)만 생성
	/// </summary>
	protected void InitMessageImageOnly( PlayObjectBase parentObject )
	{
		// 0 : 상단 맨 왼쪽, 1: 하단 왼쪽, 2: 가운데 몸, 3:하단 맨 오른쪽
		sprMessageBalloon[0] = SpritePlay.CreateSpritePlay( parentObject, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 7 );
		// Piece 0 starts at (252, −52) and AdjustMessageBalloon later moves it to (252, 52).
		// Pieces 1 and 3 share one frame, and piece 3 is flipped to form the opposite cap.
		sprMessageBalloon[0].SetPosition( 252, -52 );
		
		sprMessageBalloon[1] = SpritePlay.CreateSpritePlay( parentObject, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 9 );
		sprMessageBalloon[3] = SpritePlay.CreateSpritePlay( parentObject, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 9 );
		sprMessageBalloon[3].SetScale( 1, -1 );
		
		sprMessageBalloon[2] = SpritePlay.CreateSpritePlay( parentObject, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 8 );
	}
	
	/// <summary>
	/// 이미지 사이즈 변경
	/// </summary>
	protected void AdjustMessageBalloon( float height )
	{
		// The body stays centred at Y 52 and its caps sit at half the height plus half a cap:
		// height 28 and cap 20 give 52 − 14 − 10 + 2 = 30 and 52 + 14 + 10 − 2 = 74.
		float halfMessageSizeY = 52;
		
		sprMessageBalloon[2].SetScaleYPixel( height );
		sprMessageBalloon[2].SetPosition( 562, halfMessageSizeY );
		sprMessageBalloon[0].SetPosition( 252, 52 );
		SERect balloonRect;
		sprMessageBalloon[1].GetBoundaryRect( out balloonRect );
		sprMessageBalloon[1].SetPosition( 562, halfMessageSizeY - height * 0.5f - balloonRect.height * 0.5f + 2 );
		sprMessageBalloon[3].SetPosition( 562, halfMessageSizeY + height * 0.5f + balloonRect.height * 0.5f - 2 );
	}
	
	/// <summary>
	/// 메세지 읽음 여부에 따른 이미지 표시
	/// </summary>
	protected void MessageReadCheck( bool bRead )
	{
		// Only a read message changes frames, to 4, 6, 5, 6; an unread one keeps the frames 7, 9,
		// 8, 9 set at creation.
		if( bRead == true )
		{
			sprMessageBalloon[0].SetMotion( 4 );
			sprMessageBalloon[1].SetMotion( 6 );
			sprMessageBalloon[2].SetMotion( 5 );
			sprMessageBalloon[3].SetMotion( 6 );
		}
	}
	
	/// <summary>
	/// 메세지 창이 단순 읽혔을 때 표시
	/// </summary>
	public void SetReadMessageContent()
	{
		// Same read frames as MessageReadCheck, plus a reset of the balloon to the 28-pixel
		// one-line height.
		sprMessageBalloon[0].SetMotion( 4 );
		sprMessageBalloon[1].SetMotion( 6 );
		sprMessageBalloon[2].SetMotion( 5 );
		sprMessageBalloon[3].SetMotion( 6 );
		AdjustMessageBalloon( 28 );
	}
	
	public void SetZTest()
	{
		// The name is a sprite for system messages and a text mesh for Match and Present, so the
		// type is checked before the cast.
		if( messageUserName.GetPlayObjectType() == enPlayObjectType.SPR )
		{
			((SpritePlay)messageUserName).SetZTest();
		}
		else if( messageUserName.GetPlayObjectType() == enPlayObjectType.TEXT )
		{
			((SETextMesh_Play)messageUserName).textMesh.SetZTest();
		}
		txtMessage.textMesh.SetZTest();
		txtMessageOneLine.textMesh.SetZTest();
		txtMessageFullContent.textMesh.SetZTest();
		
		// Every balloon slot is expected to be filled, as InitMessageImageOnly does.
		for( int i = 0; i < sprMessageBalloon.Length; i++ )
		{
			sprMessageBalloon[i].SetZTest();
		}
		if( aniMessageItemIcon != null )
		{
			aniMessageItemIcon.SetZTest();
		}
		
	}
	
	//--------------------------------------------------------------
	// 각종 버튼에 따른 기능들
	
	/// <summary>
	/// 하위 셋에 따라 상속 오버라이드가 필요로 합니다
	/// </summary>
	public virtual void InitMessage()
	{
        
	}
	
	/// <summary>
	/// 하위 셋에 따라 상속 오버라이드가 필요로 합니다
	/// </summary>
	public virtual void ReadMessage()
	{
        
	}
	/// <summary>
	/// 아이템 받기 함수
	/// </summary>
    public virtual void PushMessageIcon()
	{

	}
}

/// <summary>
/// 매치 요청 메세지 타입
/// </summary>
public class MessageTypeMatch : MessageTypeBase
{
	/// <summary>
	/// The sender name is centred text, and the hidden txtMessage is table string 411020030
	/// formatted with that name. The visible one-line copy is cut to 450 wide and the hidden
	/// full-content copy feeds the popup. Icon animation 6 sits at (820, 52).
	/// </summary>
	public MessageTypeMatch( PlayObjectBase parentObject, UserMessengerData messengerDATA_ )
	{
		messageType = MESSENGER_MESSAGETYPE.MATCH;
		
		SETextMesh_Play userName = SETextMesh_Play.CreateTextMeshPlay( parentObject, 411050010 );
		userName.SetCenterAlignment();
		userName.textMesh.SetText( messengerDATA_.name );
		messageUserName = userName;
		
		InitMessageImageOnly( parentObject );

		txtMessage = SETextMesh_Play.CreateTextMeshPlay( parentObject, 411020030 );
        txtMessage.textMesh.SetAppendFormatInTable(0, userName.textMesh.strText);
		
		txtMessage.SetLeftUpAlignment();
		txtMessage.SetPosition( 282, 40 );
		txtMessage.InActive();
		
		//------------------------
		
		txtMessageOneLine = SETextMesh_Play.CreateTextMeshPlay( parentObject, 411020030 );
		txtMessageOneLine.SetLeftUpAlignment();
		txtMessageOneLine.SetPosition( 282, 40 );
		
		txtMessageFullContent = SETextMesh_Play.CreateTextMeshPlay( parentObject, 411020030 );
		// Copies the already formatted text, so the full content carries the sender name too.
		txtMessageFullContent.textMesh.SetText( txtMessage.textMesh.GetText() );
		txtMessageFullContent.SetPosition( 282, 40 );
		
		txtMessageFullContent.InActive();
		
		// Word-based single-line cut for HANGUL or KOREAN, another setter for the rest.
		if( BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL || BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.KOREAN )
		{
			txtMessageOneLine.SetTextOneLine_ApplyWord( txtMessage.textMesh.GetText(), 450 );
		}
		else
		{
			txtMessageOneLine.SetTextOneLine_NonWord( txtMessage.textMesh.GetText(), 450 );
		}
		
		AdjustMessageBalloon( 28 );
		
		//----------------------------
		
		messageUserName.SetPosition( 156, 52 );

		// Runs after AdjustMessageBalloon, so the read state changes only frames, never positions.
		MessageReadCheck( messengerDATA_.bRead );
		
		messageTimeTick = messengerDATA_.dateTimeTick;
		
		// Created for every Match message; the popup hides it while open and
		// CloseActivateMessageContent shows it again.
		aniMessageItemIcon = AnimationPlay.CreateAnimationPlay( parentObject, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_MESSAGE_BUTTON.ANI", 6 );
		aniMessageItemIcon.SetPosition( 820, 52 );
		
		parentObject.UpdateAnimationRecursively();
	}
	
	/// <summary>
	/// Opens the challenge request with one-entry lists holding the sender name and sn. The cast to
	/// uint keeps only the low 32 bits of sn in an unchecked context.
	/// </summary>
	public override void PushMessageIcon() {

        List<string> name = new List<string>();
        List<uint> sendSn = new List<uint>();
        name.Add(GetUserName());
        sendSn.Add((uint)sn);

        GUIGlobalMultiChallengeRequest.Show(null, name, sendSn);

    }

    private bool PushMessageMatchOK()
    {
        return true;
    }
}

/// <summary>
/// 보상 아이템 쪽지 타입
/// </summary>
public class MessageTypePresent : MessageTypeBase
{
	/// <summary>
	/// Same layout as the Match type, with table string 411020040 and icon animation 8.
	/// </summary>
	public MessageTypePresent( PlayObjectBase parentObject, UserMessengerData messengerDATA_ )
	{
		messageType = MESSENGER_MESSAGETYPE.PRESENT;
		
		SETextMesh_Play userName = SETextMesh_Play.CreateTextMeshPlay( parentObject, 411050010 );
		userName.SetCenterAlignment();
		userName.textMesh.SetText( messengerDATA_.name );
		messageUserName = userName;
		
		InitMessageImageOnly( parentObject );
		
		txtMessage = SETextMesh_Play.CreateTextMeshPlay( parentObject, 411020040);

        txtMessage.textMesh.SetAppendFormatInTable(0, userName.textMesh.strText);

        txtMessage.SetLeftUpAlignment();
		txtMessage.SetPosition( 282, 40 );
		txtMessage.InActive();
		
		//---------------------------
		
		txtMessageOneLine = SETextMesh_Play.CreateTextMeshPlay( parentObject, 411020040 );
		txtMessageOneLine.SetLeftUpAlignment();
		txtMessageOneLine.SetPosition( 282, 40 );
		
		txtMessageFullContent = SETextMesh_Play.CreateTextMeshPlay( parentObject, 411020040 );
		txtMessageFullContent.textMesh.SetText( txtMessage.textMesh.GetText() );
		txtMessageFullContent.SetPosition( 282, 40 );
		txtMessageFullContent.InActive();
		
		if( BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL || BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.KOREAN )
		{
			txtMessageOneLine.SetTextOneLine_ApplyWord( txtMessage.textMesh.GetText(), 450 );
		}
		else
		{
			txtMessageOneLine.SetTextOneLine_NonWord( txtMessage.textMesh.GetText(), 450 );
		}
		
		//------------------------------
		
		AdjustMessageBalloon( 28 );
		
		messageUserName.SetPosition( 156, 52 );

		MessageReadCheck( messengerDATA_.bRead );
		
		messageTimeTick = messengerDATA_.dateTimeTick;
		
		aniMessageItemIcon = AnimationPlay.CreateAnimationPlay( parentObject, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_MESSAGE_BUTTON.ANI", 8 );
		aniMessageItemIcon.SetPosition( 820, 52 );
		
		parentObject.UpdateAnimationRecursively();
	}
	
	public override void PushMessageIcon() {

        // Passes the full 64-bit sn to the gift box.
        UserGiftBoxInfo.shared.ReceiveGift(sn);

    }
}

/// <summary>
/// 시스템(스톰 아이)에서 보낸 쪽지 타입
/// </summary>
public class MessageTypeSystem : MessageTypeBase
{
	/// <summary>
	/// The name is sprite frame 24, the same frame the popup uses for sprElmeMexName.
	/// </summary>
	public MessageTypeSystem( PlayObjectBase parentObject, UserMessengerData messengerDATA_ )
	{
		messageType = MESSENGER_MESSAGETYPE.SYSTEM;
		
		// 이름 생략
		messageUserName = SpritePlay.CreateSpritePlay( parentObject, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 24 );
		InitMessageImageOnly( parentObject );
		
		
		// When both IDs are positive the texts come from the string table; otherwise style
		// 411060010 is used with the raw title and content from the data.
		if( messengerDATA_.contentTitleID > 0 && messengerDATA_.contentID > 0 )
		{
			txtMessage = SETextMesh_Play.CreateTextMeshPlay( parentObject, messengerDATA_.contentTitleID );
			txtMessageOneLine = SETextMesh_Play.CreateTextMeshPlay( parentObject, messengerDATA_.contentTitleID );
			txtMessageFullContent = SETextMesh_Play.CreateTextMeshPlay( parentObject, messengerDATA_.contentID );
		}
		else
		{
			txtMessage = SETextMesh_Play.CreateTextMeshPlay( parentObject, 411060010 );
			txtMessage.textMesh.SetText( messengerDATA_.contentTitle );
			
			txtMessageOneLine = SETextMesh_Play.CreateTextMeshPlay( parentObject, 411060010 );
			txtMessageOneLine.textMesh.SetText( messengerDATA_.contentTitle );
			
			txtMessageFullContent = SETextMesh_Play.CreateTextMeshPlay( parentObject, 411060010 );
			txtMessageFullContent.textMesh.SetText( messengerDATA_.content );
		}
		
		// The one-line copy is cut from the title text at 450 wide.
		if( BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL || BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.KOREAN )
		{
			txtMessageOneLine.SetTextOneLine_ApplyWord( txtMessage.textMesh.GetText(), 450 );
		}
		else
		{
			txtMessageOneLine.SetTextOneLine_NonWord( txtMessage.textMesh.GetText(), 450 );
		}
		
		txtMessage.SetLeftUpAlignment();
		txtMessage.SetPosition( 282, 40 );
		txtMessage.InActive();
		
		txtMessageOneLine.SetLeftUpAlignment();
		txtMessageOneLine.SetPosition( 282, 40 );
		
		txtMessageFullContent.SetLeftUpAlignment();
		txtMessageFullContent.SetPosition( 282, 40 );
		txtMessageFullContent.InActive();
		
		AdjustMessageBalloon( 28 );
		
		//-----------------
		
		txtMessage.UpdateAnimationRecursively();

		//----------------------------
		
		messageUserName.SetPosition( 156, 52 );

		MessageReadCheck( messengerDATA_.bRead );
		
		messageTimeTick = messengerDATA_.dateTimeTick;
		
		// System messages have no item icon. GetBoundaryRectActiveOnly and SetZTest skip it, and
		// ActivateMessageContent creates no popup icon.
		aniMessageItemIcon = null;
		
		parentObject.UpdateAnimationRecursively();
    }

	
	/// <summary>
	/// Empty, since there is no icon to show again after the popup closes.
	/// </summary>
	public override void ActivateMessageItemIcon(){}
}
