/*
 * Static shortcuts that play fixed GUI sound effects, chosen by table index, through the shared
 * SESoundManager.
 */
using UnityEngine;

public class BF2Sound {
	
	//PUSH BUTTON ----------------------------------------------------
	public static void PlayButtonPush(){
		SESoundManager.shared.PlayClip( enSoundType.GUI, 28);
	}
	
	//GUI SHOP
	public static void PlayBuyItem(){
		SESoundManager.shared.PlayClip(enSoundType.GUI, 33);
	}
	
}
