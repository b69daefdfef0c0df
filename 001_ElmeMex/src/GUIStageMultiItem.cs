/*
 * Keeps up to three multiplayer item buttons on the stage HUD. Each is an AnimationPlay taken from
 * a pool and matched by index with its item in listItems. PushItem adds an item, trashing the
 * oldest first when full, then restacks the icons and shows an announcement. TouchBegin sends the
 * touched item to the multiplayer room, or shows a message for ATTACK_DOWNGRADE when the first
 * listed user is the local one, and for HELP_GUARD. Removal fades and slides an icon out, and
 * ItemDestroy_End puts it back in the pool. The two lists must stay the same length and order.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
public class GUIStageMultiItem : MonoBehaviour {
	public static GUIStageMultiItem shared = null;
	/// <summary>
	/// Once this many icons are held, PushItem trashes the one at index 0 before adding.
	/// </summary>
	private const int maxItemCount = 3;

	private PlayObjectPanel panel;
	/// <summary>
	/// Visible icons, index-aligned with listItems; RemoveItem takes the same index out of both.
	/// </summary>
	private List<AnimationPlay> listAniItemIcons = new List<AnimationPlay>();
	private List<enMULTI_ITEM> listItems = new List<enMULTI_ITEM>();
	/// <summary>
	/// Hidden icons ready for reuse: four are made in Awake, faded-out icons come back through
	/// ItemDestroy_End, and PushItem creates one when the pool is empty.
	/// </summary>
	private List<AnimationPlay> listAniPool = new List<AnimationPlay>();

	private void Awake() {
		shared = this;
		panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared, "GUIStageMultiItem");
		//아이템 풀 생성
		for( int i=0; i<4; ++i ) {
			AnimationPlay cloneAni = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT+"MULTIPLAY/UI_MULTI_BUTTON.ANI", 0);
			cloneAni.gameObject.SetActive(false);
			listAniPool.Add( cloneAni );
		}

		// The handler sits on the MULTI_ITEM input layer until OnDestroy removes that layer.
		InputControl.shared.ADD_DelegateMethod( TouchBegin, null, null, (int)enINPUT_LAYER.MULTI_ITEM );
	}

	bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {
		for( int i=0; i<listAniItemIcons.Count; ++i ) {
			// The touch is tested in screen-rate coordinates against each icon in list order, and
			// the first hit wins.
			if( listAniItemIcons[i].checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) ) {
				BF2Sound.PlayButtonPush();
				// If the first listed multiplayer user has the local user's nickname, downgrade is
				// not used; a message is shown and the item is kept.
				if( listItems[i] == enMULTI_ITEM.ATTACK_DOWNGRADE && GUIStageMultiUserInfo.shared.listMultiUser.Count > 0
					&& GUIStageMultiUserInfo.shared.listMultiUser[0].multiUser.serverUserInfo.Nickname.Equals( UserProfileInfo.shared.GetUserName() ) ) {
					bool bAlreadyShow = false;
					// The current font entry is appended for a moment so the duplicate check also
					// covers the message on screen now; it is removed again right after the loop.
					GUIFishingFont.shared.listFontData.Add( GUIFishingFont.shared.currentFontData );
					foreach( stGUI_FISHING_FONT_DATA fontData in GUIFishingFont.shared.listFontData ) {
						if( fontData.fontAni == enGUI_FISHING_FONT_ANI.CUSTUM_MESSAGE_GOOD && fontData.tableID == 403020390 ) {
							bAlreadyShow = true;
							break;
						}
					}
					GUIFishingFont.shared.listFontData.RemoveAt( GUIFishingFont.shared.listFontData.Count-1 );
					if( !bAlreadyShow ) {
						GUIFishingFont.shared.ShowFont( enGUI_FISHING_FONT_ANI.CUSTUM_MESSAGE_GOOD, 403020390, false );
					}
					return false;
				}

				// A touched guard is never spent here: it goes through the same duplicate-checked
				// message path with a different string ID and stays in the list.
				if( listItems[i] == enMULTI_ITEM.HELP_GUARD ) {
					bool bAlreadyShow = false;
					GUIFishingFont.shared.listFontData.Add( GUIFishingFont.shared.currentFontData );
					foreach( stGUI_FISHING_FONT_DATA fontData in GUIFishingFont.shared.listFontData ) {
						if( fontData.fontAni == enGUI_FISHING_FONT_ANI.CUSTUM_MESSAGE_GOOD && fontData.tableID == 403020410 ) {
							bAlreadyShow = true;
							break;
						}
					}
					GUIFishingFont.shared.listFontData.RemoveAt( GUIFishingFont.shared.listFontData.Count-1 );
					if( !bAlreadyShow ) {
						GUIFishingFont.shared.ShowFont( enGUI_FISHING_FONT_ANI.CUSTUM_MESSAGE_GOOD, 403020410, false );
					}
					return false;
				}

				// Every other item is sent to the room. The three HELP items below are also
				// applied at once for the local user's serial number.
				BFProxyServer.shared.CachedMultiRoom.PlayMultiItem( (byte)listItems[i] );
				if(	listItems[i] == enMULTI_ITEM.HELP_BIGFISH ||
					listItems[i] == enMULTI_ITEM.HELP_FISHES ||
					listItems[i] == enMULTI_ITEM.HELP_GROUNDBAIT
				){
					StageMultiItem.shared.Apply( MultiplayData.shared.GetMyUser().serverUserInfo.UserSN, 0, listItems[i] );
				}

				// false marks the item as used rather than trashed, so it leaves to the left.
				RemoveItem( i, false );
				UpdatePosition( false );
				return true;
			}
		}
		return false;
	}

	void RemoveItem( int index, bool bTrash ) {
		// An index past the end is ignored.
		if( listAniItemIcons.Count <= index )
			return;

		// Any transition still running on the icon, such as a reposition slide, is cleared before
		// the 0.25 s exit starts. The fade's end callback returns the icon to the pool.
		PlayObjectTransitionManager.shared.Remove( listAniItemIcons[index] );
		PlayObjectTransitionColor.CreateTransitionFadeOut( listAniItemIcons[index], 0.25f, ItemDestroy_End );

		if( bTrash ) {
			// Subtracting (-100,0) moves a trashed icon 100 to the right; a used icon moves 100 to
			// the left.
			PlayObjectTransitionPosition.CreateTransition( listAniItemIcons[index], listAniItemIcons[index].GetPosition()-new Vector2(-100, 0), 0.25f );
		} else {
			PlayObjectTransitionPosition.CreateTransition( listAniItemIcons[index], listAniItemIcons[index].GetPosition()-new Vector2(100, 0), 0.25f );
		}
		// The item is read before both lists drop the index.
		enMULTI_ITEM item = listItems[index];
		listAniItemIcons.RemoveAt( index );
		listItems.RemoveAt( index );

		//가드는 짤림 사유가 이것이기 때문에 서버쪽을 업데이트 해준다.
		if( bTrash && item == enMULTI_ITEM.HELP_GUARD ) {
			BFProxyServer.shared.CachedMultiRoom.AcquireMultiItem( (byte)enMULTI_ITEM.HELP_GUARD, false );
		}
	}

	//         NOTE.
	// 서버에서 가드 풀리면 알려준다. 알려 주기 전까지는 아이템이 버튼을 누르더라도
	// 삭제 하지 않는다.

	public void RemoveGuardItem() {
		for( int i=0; i<listItems.Count; ++i ) {
			if( listItems[i] == enMULTI_ITEM.HELP_GUARD ) {
				RemoveItem( i, false );
				UpdatePosition( false );
				break;
			}
		}
	}

	/// <summary>
	/// Linear scan; the guard reroll in Update uses it to avoid a second guard.
	/// </summary>
	public bool HasItem( enMULTI_ITEM item_ ) {
		foreach( var item in listItems ) {
			if( item == item_ )
				return true;
		}
		return false;
	}

	/// <summary>
	/// When the icon's first animation ends, it moves to the next index (item*2+1) and unhooks
	/// itself so this runs only once.
	/// </summary>
	public void PlayEndDelegate_GetEnd( PlayObjectBase obj ) {
		AnimationPlay ani = obj as AnimationPlay;
		ani.SetAnimation( ani.CurrAniIdx+1 );
		ani.playEndDelegate = null;
	}

	public void PushItem( enMULTI_ITEM item ) {
		// Full: the oldest icon is trashed, and if it is a guard the room is told the guard was
		// lost.
		if( listAniItemIcons.Count >= maxItemCount ) {
			RemoveItem( 0, true );
		}
		if( listAniPool.Count == 0 ) {
			listAniPool.Add( AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT+"MULTIPLAY/UI_MULTI_BUTTON.ANI", 0) );
		}

		AnimationPlay ani = listAniPool[0];
		listAniPool.RemoveAt( 0 );

		ani.playEndDelegate = PlayEndDelegate_GetEnd;
		ani.UpdateAniMatrix();
		// Each item has two animation indices: item*2 first, then item*2+1. For example, item
		// value 3 plays 6, then 7.
		ani.SetAnimation((int)item*2);
		ani.SetColor(new Color(1, 1, 1, 0.5f));
		// The icon is hidden and half transparent, then switched on after a 0.25 s delay.
		ani.gameObject.SetActive(false);
		ani.SetActiavteWithDelay( 0.25f );
		if( StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION ) {
			ani.SetScale( 0.7f );
		}

		listAniItemIcons.Add( ani );
		listItems.Add( item );
		
		//아이템 위치 재정렬
		UpdatePosition( true );

		// Gaining a guard is reported to the room with true; trashing one in RemoveItem reports
		// false.
		if( item == enMULTI_ITEM.HELP_GUARD )
			BFProxyServer.shared.CachedMultiRoom.AcquireMultiItem( (byte)enMULTI_ITEM.HELP_GUARD, true );

		BF2TableElementString msgTableElement = null;
		//403020430	[%d] 님이 [%d]를 사용합니다.
		switch( item ) {		
		case enMULTI_ITEM.ATTACK_WAVE:
			msgTableElement = BF2Table.shared.GetElement_STRING(403020440);
			break;
		case enMULTI_ITEM.ATTACK_DOWNGRADE:
			msgTableElement = BF2Table.shared.GetElement_STRING(403020450);
			break;
		case enMULTI_ITEM.HELP_GUARD:
			msgTableElement = BF2Table.shared.GetElement_STRING(403020540);
			break;
		case enMULTI_ITEM.ATTACK_FLASH:
			msgTableElement = BF2Table.shared.GetElement_STRING(403020460);
			break;
		case enMULTI_ITEM.ATTACK_CONFUSE:
			msgTableElement = BF2Table.shared.GetElement_STRING(403020470);
			break;
		case enMULTI_ITEM.ATTACK_LIGHTING:
			msgTableElement = BF2Table.shared.GetElement_STRING(403020480);
			break;
		case enMULTI_ITEM.ATTACK_EXHASUTION:
			msgTableElement = BF2Table.shared.GetElement_STRING(403020490);
			break;
		case enMULTI_ITEM.HELP_GROUNDBAIT:
			msgTableElement = BF2Table.shared.GetElement_STRING(403020530);
			break;
		case enMULTI_ITEM.HELP_BIGFISH:
			msgTableElement = BF2Table.shared.GetElement_STRING(403020520);
			break;
		case enMULTI_ITEM.HELP_FISHES:
			msgTableElement = BF2Table.shared.GetElement_STRING(403020510);
			break;
		case enMULTI_ITEM.ATTACK_TOBY:
			msgTableElement = BF2Table.shared.GetElement_STRING(403020500);
			break;
		}

		// An item with no case leaves msgTableElement null and shows nothing. Otherwise the item's
		// name fills slot 0 of template 403020430.
		if( msgTableElement != null ) {
			string message = BF2Table.shared.GetElement_STRING(403020430).AppendFormat( 0, msgTableElement.GetString() );
			GUIFishingFont.shared.ShowFont( enGUI_FISHING_FONT_ANI.MULTI_ITEM, 403020430, message, false );
		}
	}

	//시뮬레이션일 때는 좌표와 사이즈가 다르다ㅣ
	void UpdatePosition( bool bPushItem ) {
		for( int i=0; i<listAniItemIcons.Count; ++i ) {
			// Icons stack downward from (890,240) at 90 apart, or in simulation from (870,225) at
			// 70 apart. The third icon sits at y 420, or y 365 in simulation.
			Vector2 pos = new Vector2( 890.0f, 240.0f+0+90*i );

			if( StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION ) {
				pos = new Vector2( 870.0f, 225.0f+0+70*i );
			}

			// Only the just-pushed last icon snaps into place; every other icon slides over 0.25
			// s.
			if( bPushItem && listAniItemIcons.Count-1 == i ) {
				listAniItemIcons[i].SetPosition( pos );
			} else {
				PlayObjectTransitionPosition.CreateTransition( listAniItemIcons[i], pos, 0.25f );
			}
		}
	}

	void ItemDestroy_End(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase) {
		playObjectBase.gameObject.SetActive(false);
		// The faded-out icon goes back to the pool for PushItem to reuse.
		listAniPool.Add( playObjectBase as AnimationPlay );
	}

	void Update() {
		if( Input.GetKeyDown(KeyCode.F11) ) {
			enMULTI_ITEM randomItem;
			//가드는 중복 획득이 불가능 하니 획득했다면 다시 돌리기
			do {
				// F11 pushes a random item. Random.Range with ints excludes its upper bound, so
				// values run from 0 to 10.
				randomItem = (enMULTI_ITEM)Random.Range(0, 11);
			} while( randomItem == enMULTI_ITEM.HELP_GUARD && HasItem(randomItem) );

			PushItem( randomItem );
		}
	}

	private void OnDestroy() {
		// When the application is quitting, the static and the input layer are left as they are.
		if( BF2Global.bOnApplicationQuit )
			return;

		shared = null;
		InputControl.shared.DEL_DelegateMethod( (int)enINPUT_LAYER.MULTI_ITEM );
	}

}
