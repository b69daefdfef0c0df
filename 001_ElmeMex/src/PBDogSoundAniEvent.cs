/*
 * Tracks PBSoundManager channel indices for one owner. A check drops the finished ones, and a stop
 * request stops and forgets all remaining ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class PBDogSoundAniEvent
{
	protected List<int> listPlayingSound = new List<int>();
	
	public void CheckPlayingSound()
	{
		for(int i=0; i<listPlayingSound.Count; i++)
		{
			if( PBSoundManager.shared.isPlaying( listPlayingSound[i] ) == false )
			{
				listPlayingSound.RemoveAt(i);
				// Steps back so the element that shifted into slot i is not skipped.
				i--;
			}
		}
	}

	public void StopPlayingSound()
	{
		foreach( int nValue in listPlayingSound )
		{
			PBSoundManager.shared.Stop(nValue);
		}
		
		listPlayingSound.Clear();
	}
}
