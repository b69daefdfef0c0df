/*
 * Applies the multiplayer attack and help items that the server reports, both to the local player
 * and to the other players. ServerEventHandler turns each NOTIFY_OPPO_PLAYED_ITEM into one or more
 * Apply calls. Apply runs the local effects, keeps a per-user guard flag, and starts countdowns
 * for timed items through SetItemTime, keyed by nickname. FixedUpdate counts those timers down,
 * removes each expired item from its user's GUI entry, and stops the local wave sound or fish
 * group. isHasItemTime lets callers ask whether the local user still has an item active.
 */
using UnityEngine;
using System.Collections.Generic;
using ElmeMex.Game.BigFish2;

public class StageMultiItem : BFPacketHandler
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy.
	/// </summary>
	public static StageMultiItem shared = null;
	
	/// <summary>
	/// Each nickname's list holds at most one entry per item, because SetItemTime overwrites an
	/// existing entry instead of adding another. Expired entries stay in the list with fTime at or
	/// below zero.
	/// </summary>
	Dictionary<string, List<MultiItemTime>> dicListItemTime = new Dictionary<string, List<MultiItemTime>>();

	protected override void Awake()
	{
		base.Awake();
		shared = this;
	}
	
	/// <summary>
	/// A user sn that is not in dicUsers is ignored. Reapplying an item the user already has
	/// restarts its timer at fTime rather than adding to it.
	/// </summary>
	void SetItemTime(uint sn, enMULTI_ITEM item, float fTime)
	{
		if(MultiplayData.shared.dicUsers.ContainsKey(sn) == false) {
			return;
		}
		string nickname = MultiplayData.shared.dicUsers[sn].serverUserInfo.Nickname;
		if(dicListItemTime.ContainsKey(nickname) == false) {
			dicListItemTime.Add(nickname, new List<MultiItemTime>());
		}		
		List<MultiItemTime> listItemTime = dicListItemTime[nickname];
		bool bIsAddItem = false;
		for(int i=0; i<listItemTime.Count; i++) {
			if(listItemTime[i].item == item) {
				listItemTime[i].fTime = fTime;
				bIsAddItem = true;
				break;
			}			
		}
		if(bIsAddItem == false) {
			MultiItemTime multiItemTime = new MultiItemTime();
			listItemTime.Add(multiItemTime);
			multiItemTime.item = item;
			multiItemTime.fTime = fTime;
		}
		
		// The item is added to the user's GUI entry on every call, including when an existing
		// timer is only being refreshed.
		GUIStageMultiUser guiStageMultiUser = GUIStageMultiUserInfo.shared.GetGUIMultiUser(nickname);
		if(guiStageMultiUser != null) {
			guiStageMultiUser.AddItem(item);
		}
	}
	
	/// <summary>
	/// Checks only the local user's timers. Entries whose time has run out are still in the list,
	/// so an item counts only while its time is above zero.
	/// </summary>
	public bool isHasItemTime(enMULTI_ITEM item)
	{
		string nickname = MultiplayData.shared.GetMyUser().serverUserInfo.Nickname;
		if(dicListItemTime.ContainsKey(nickname) == false) {
			return false;
		}		
		List<MultiItemTime> listItemTime = dicListItemTime[nickname];
		for(int i=0; i<listItemTime.Count; i++) {
			if(listItemTime[i].item == item && listItemTime[i].fTime > 0.0f) {
				return true;
			}			
		}
		return false;
	}
	
	/// <summary>
	/// Only timers that are still positive are decremented, so the expiry branch runs at most once
	/// per timer. Users without a GUI entry are skipped and their timers are left untouched.
	/// </summary>
	void FixedUpdate()
	{		
		foreach(KeyValuePair<string, List<MultiItemTime>> kvp in dicListItemTime) {
			GUIStageMultiUser guiStageMultiUser = GUIStageMultiUserInfo.shared.GetGUIMultiUser(kvp.Key);
			if(guiStageMultiUser == null) {
				continue;
			}
			List<MultiItemTime> listItemTime = kvp.Value;
			for(int i=0; i<listItemTime.Count; i++) {
				if(listItemTime[i].fTime > 0.0f) {
					listItemTime[i].fTime -= Time.deltaTime;
					if(listItemTime[i].fTime < 0.0f) {
						guiStageMultiUser.RemoveItem(listItemTime[i].item);
						// The wave sound and the fish group exist only for the local player, so
						// they are stopped only when the expired timer belongs to the local user.
						if(kvp.Key.Equals(MultiplayData.shared.GetMyUser().serverUserInfo.Nickname) == true) {
							switch(listItemTime[i].item) {
							case enMULTI_ITEM.ATTACK_WAVE:					SESoundManager.shared.StopClip(enSoundType.NPC, 29);	break;
							case enMULTI_ITEM.HELP_FISHES:					{
								if(EffectFishGroup.shared != null) {
									EffectFishGroup.shared.HideFishGroup();
								}
							}
							break;
							}
						}
					}
				}			
			}
		}
	}	

	/// <summary>
	/// sn is the user the item lands on and fromSN is the user credited as its sender. A guard set
	/// earlier with the same fromSN absorbs the item: the guard is cleared and the method returns
	/// with no effect, no timer and no message.
	/// </summary>
	public void Apply(uint sn, uint fromSN, enMULTI_ITEM item)
	{
		float fItemTime = 0.0f;
		if(MultiplayData.shared.dicUsers.ContainsKey(sn) && MultiplayData.shared.dicUsers[sn].bDefenceON && MultiplayData.shared.dicUsers[sn].defenceFromSN == fromSN) {
			MultiplayData.shared.dicUsers[sn].bDefenceON = false;
			MultiplayData.shared.dicUsers[sn].defenceFromSN = 0;
			return;
		}
		switch(item) {
		case enMULTI_ITEM.HELP_GUARD:			
			{
				if(MultiplayData.shared.dicUsers.ContainsKey(sn) == false) {
					break;
				}
				// defenceFromSN stores fromSN. The check at the top of Apply later uses up the
				// guard only when an item arrives with that same fromSN.
				MultiplayData.shared.dicUsers[sn].bDefenceON = true;
				MultiplayData.shared.dicUsers[sn].defenceFromSN = fromSN;
				if(sn == MultiplayData.shared.GetMyUser().serverUserInfo.UserSN) {
					GUIStageMultiItem.shared.RemoveGuardItem();
					GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.CUSTUM_MESSAGE_GOOD, 403020400);
				}
			}
			break;
		case enMULTI_ITEM.ATTACK_WAVE:				
			{
				if(sn == MultiplayData.shared.GetMyUser().serverUserInfo.UserSN) {
					SESoundManager.shared.StopClip(enSoundType.NPC, 29);				
					SESoundManager.shared.PlayClip(enSoundType.NPC, 29);
					StageManager.shared.SetWaveEffect(10.0f);
				}
				// Durations are in seconds, and the local effects use the same length as the
				// recorded timer. HELP_GUARD and ATTACK_DOWNGRADE leave fItemTime at 0, so they
				// get no timer.
				fItemTime = 10.0f;
			} 
			break;
		case enMULTI_ITEM.ATTACK_DOWNGRADE:		
			{
				if(MultiplayData.shared.dicUsers.ContainsKey(sn) == true) {				
					SESoundManager.shared.PlayClip(enSoundType.GUI, 37);	
					GUIStageMultiUser guiStageMultiUser = GUIStageMultiUserInfo.shared.GetGUIMultiUser(MultiplayData.shared.dicUsers[sn].serverUserInfo.Nickname);
					if(guiStageMultiUser != null) {
						guiStageMultiUser.ShowEffect(3.0f);
					}
				}
			}
			break;
		case enMULTI_ITEM.ATTACK_FLASH:		
			{
				if(sn == MultiplayData.shared.GetMyUser().serverUserInfo.UserSN) {
					SESoundManager.shared.PlayClip(enSoundType.GUI, 36);	
					StageLeftMode.shared.SetFlashEffect(7.0f);
				}
				fItemTime = 7.0f;
			}
			break;
		case enMULTI_ITEM.ATTACK_CONFUSE:			
			{
				if(sn == MultiplayData.shared.GetMyUser().serverUserInfo.UserSN) {
					SESoundManager.shared.PlayClip(enSoundType.GUI, 38);	
					ProAngler.shared.SetConfuse(15.0f);				
				}
				fItemTime = 15.0f;
			}
			break;
		case enMULTI_ITEM.ATTACK_LIGHTING:		
			{
				if(sn == MultiplayData.shared.GetMyUser().serverUserInfo.UserSN) {
					ProAngler.shared.SetLighting(5.0f);
				}
				fItemTime = 5.0f;
			}
			break;
		case enMULTI_ITEM.ATTACK_EXHASUTION:		
			{
				if(sn == MultiplayData.shared.GetMyUser().serverUserInfo.UserSN) {
					ProAngler.shared.SetLowStaminaTime(30.0f);
				}
				fItemTime = 30.0f;
			}
			break;
		case enMULTI_ITEM.ATTACK_TOBY:
			{ 
				// A Toby steal is created only when the local player is fishing and no steal is
				// already running. The 30-second timer is recorded in every case.
				if( sn == MultiplayData.shared.GetMyUser().serverUserInfo.UserSN &&
					ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING &&
					StageTobySteal.shared == null)
				{
					StageTobySteal.Create();
				}
				fItemTime = 30.0f;
			}
			break;
		case enMULTI_ITEM.HELP_FISHES:		
			{				
				if(sn == MultiplayData.shared.GetMyUser().serverUserInfo.UserSN) {
					SESoundManager.shared.PlayClip(enSoundType.GUI, 39);	
					if(ProAngler.shared.state == enANGLER_ACTION_STATE.STAND && EffectFishGroup.shared != null) {
						EffectFishGroup.shared.ShowFishGroup();
					}
				}
				fItemTime = 60.0f;
			}
			break;
		case enMULTI_ITEM.HELP_GROUNDBAIT:			
			{
				if(sn == MultiplayData.shared.GetMyUser().serverUserInfo.UserSN) {
					SESoundManager.shared.PlayClip(enSoundType.GUI, 39);	
				}
				fItemTime = 60.0f;
			}
			break;		
		case enMULTI_ITEM.HELP_BIGFISH:			
			{
				if(sn == MultiplayData.shared.GetMyUser().serverUserInfo.UserSN) {
					SESoundManager.shared.PlayClip(enSoundType.GUI, 39);	
				}
				fItemTime = 90.0f;
			}
			break;
		}
		// Items without a duration, including unknown values, skip the timer and the GUI item
		// icon.
		if(fItemTime > 0.0f) {
			SetItemTime(sn, item, fItemTime);
		}
		
		// Only the attack items listed below have a name string. Help and guard items leave
		// itemElement null, so only attacks show the sender's nickname and the item name,
		// formatted into string 403020420.
		if(sn == MultiplayData.shared.GetMyUser().serverUserInfo.UserSN) {
			BF2TableElementString itemElement = null;
			switch(item) {
			case enMULTI_ITEM.ATTACK_WAVE:					itemElement = BF2Table.shared.GetElement_STRING(403020440);	break;	
			case enMULTI_ITEM.ATTACK_DOWNGRADE:				itemElement = BF2Table.shared.GetElement_STRING(403020450);	break;
			case enMULTI_ITEM.ATTACK_FLASH:					itemElement = BF2Table.shared.GetElement_STRING(403020460);	break;
			case enMULTI_ITEM.ATTACK_CONFUSE:				itemElement = BF2Table.shared.GetElement_STRING(403020470);	break;
			case enMULTI_ITEM.ATTACK_LIGHTING:				itemElement = BF2Table.shared.GetElement_STRING(403020480);	break;
			case enMULTI_ITEM.ATTACK_EXHASUTION:			itemElement = BF2Table.shared.GetElement_STRING(403020490);	break;
			case enMULTI_ITEM.ATTACK_TOBY:	        		itemElement = BF2Table.shared.GetElement_STRING(403020500);	break;
			}
			if(itemElement != null && MultiplayData.shared.dicUsers.ContainsKey(fromSN)) {
				string text = BF2Table.shared.GetElement_STRING(403020420).AppendFormat(0, 
					MultiplayData.shared.dicUsers[fromSN].serverUserInfo.Nickname,
					itemElement.GetString());
				GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.MULTI_ITEM, 403020420, text);	
			}
		}
	}
		
	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);
		
		switch(code) {
		case NOTIFY_EVENT_CODE.NOTIFY_OPPO_PLAYED_ITEM:
			{
				// param1 is cast to AppliedItemInfo. The first slot is applied only when its item
				// type is 2 and its target score delta is zero.
				AppliedItemInfo aItemInfo = (AppliedItemInfo)param1;
				if(aItemInfo.FirstItemType == 2 && aItemInfo.FirstTargetScoreDelta == 0) {
					Apply((uint)aItemInfo.FirstItemUserSN, (uint)aItemInfo.FirstTargetSN, (enMULTI_ITEM)aItemInfo.FirstItemType);	
				}
				
				if(aItemInfo.SecondItemType == 8 || aItemInfo.SecondItemType == 9 || aItemInfo.SecondItemType == 7) {   // 자신에게만 시전하는 아이템일 때 처리
					// For these item types the caster is both sn and fromSN. The local user's own
					// cast is not reapplied here.
					if(aItemInfo.SecondItemUserSN != MultiplayData.shared.GetMyUser().serverUserInfo.UserSN) {
						Apply((uint)aItemInfo.SecondItemUserSN, (uint)aItemInfo.SecondItemUserSN, (enMULTI_ITEM)aItemInfo.SecondItemType);	
					}
				} 
				else {
					// A target of 0 sends the item to every user in dicUsers except the one who
					// played it.
					if(aItemInfo.SecondTargetSN == 0) {
						foreach(uint sn in MultiplayData.shared.dicUsers.Keys) {
							if(sn == aItemInfo.SecondItemUserSN) {
								continue;								
							}
							Apply((uint)sn, (uint)aItemInfo.SecondItemUserSN, (enMULTI_ITEM)aItemInfo.SecondItemType);	
						}
					} else {
						Apply((uint)aItemInfo.SecondTargetSN, (uint)aItemInfo.SecondItemUserSN, (enMULTI_ITEM)aItemInfo.SecondItemType);	
					}
				}
				// The gauge is refreshed once, after every Apply call for this notification has
				// run.
				if(GUIStageMultiUserInfo.shared != null) {
					GUIStageMultiUserInfo.shared.UpdateGauge();
				}
			}
			break;
		}	
	}

	protected override void OnDestroy()
	{
		// During application quit, the base cleanup is skipped and shared is kept.
		if(BF2Global.bOnApplicationQuit) {
			return;
		}
		base.OnDestroy();
		shared = null;
	}
}
