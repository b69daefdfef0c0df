using UnityEngine;
using System.Collections.Generic;

// An animation file (.ANI): a library of sprite and animation files, and animations whose named
// tracks draw from that library. The file is text, one entry per line; '#' starts a comment and
// a name with spaces goes in double quotes:
//   lib sprite <path.ISP>  |  lib ani <path.ANI>   a library entry (index in order of appearance)
//   animation [name]                               starts an animation
//   bound <left> <top> <right> <bottom>            its boundary rect (optional)
//   track <name> <lib>                             starts a track of it, drawing library entry <lib>
//   key <frame> <motion> <x> <y> <rotate> <scaleX> <scaleY> <r> <g> <b> <a> [step]
//                                                  a key of that track; values glide to the next key
//                                                  unless "step"; <motion> is the sprite motion or the
//                                                  animation index of the library entry
//   event <frame> <loop 0|1> custum <data1> <data2>
//   event <frame> <loop 0|1> sound <soundType> <index>
//   event <frame> <loop 0|1> volume <soundType> <index> <volume>
//   sort <track> <track> ...                       draw order of its tracks, first drawn first (optional)
// A missing file gives a blank placeholder with no animations and no tracks.
/// <summary>
/// Data of one animation file, shared by every AnimationPlay that plays it.
/// </summary>
public class AnimationData
{
	public string strPath = "";
	public AniLib aniLib = new AniLib();
	public Animation_[] aniInfos = new Animation_[0];
	public bool bDontRendering;

	public int GetAniInfoCount()
	{
		return aniInfos.Length;
	}

	public Animation_ GetAniInfo(int idx)
	{
		if(idx < 0 || idx >= aniInfos.Length)
			return null;
		return aniInfos[idx];
	}

	public int GetRandomAniIndex()
	{
		if(aniInfos.Length == 0)
			return 0;
		return Random.Range(0, aniInfos.Length);
	}

	public void Load(List<string[]> lines)
	{
		List<SprMot> listLib = new List<SprMot>();
		List<Animation_> listAni = new List<Animation_>();
		List<AniTrack> listTrack = null;
		List<AnimationEventBase> listEvent = null;
		AniTrack track = null;

		foreach(string[] t in lines)
		{
			switch(t[0].ToLowerInvariant())
			{
			case "lib":
				{
					SprMot lib = new SprMot();
					lib.strPath = (t.Length > 2) ? t[2] : "";
					if(t.Length > 1 && t[1].ToLowerInvariant() == "ani")
						lib.aniData = SprMotManager.GetAniDataPtr(0, SprMotManager.GetAniDataIdx(0, lib.strPath));
					else
						lib.sprData = SprMotManager.GetSprPtr(0, SprMotManager.GetSpriteDataIdx(0, lib.strPath));
					listLib.Add(lib);
				}
				break;
			case "animation":
				{
					FinishAnimation(listAni, listTrack, listEvent);
					Animation_ ani = new Animation_();
					ani.name = (t.Length > 1) ? t[1] : "";
					ani.aniTracks = new AniTrack[0];
					ani.events = new AnimationEventBase[0];
					ani.sortLinkTracks = new int[0];
					listAni.Add(ani);
					listTrack = new List<AniTrack>();
					listEvent = new List<AnimationEventBase>();
					track = null;
				}
				break;
			case "bound":
				if(listAni.Count > 0)
					listAni[listAni.Count - 1].boundaryRect = new SERect(SprMotManager.ToFloat(t, 1), SprMotManager.ToFloat(t, 2), SprMotManager.ToFloat(t, 3), SprMotManager.ToFloat(t, 4));
				break;
			case "track":
				if(listTrack != null)
				{
					track = new AniTrack();
					track.name = (t.Length > 1) ? t[1] : "";
					track.libIdx = SprMotManager.ToInt(t, 2);
					listTrack.Add(track);
				}
				break;
			case "key":
				if(track != null)
				{
					AniKey key = new AniKey();
					key.frameIdx = SprMotManager.ToInt(t, 1);
					key.motionIdx = SprMotManager.ToInt(t, 2);
					key.vPosition = new Vector2(SprMotManager.ToFloat(t, 3), SprMotManager.ToFloat(t, 4));
					key.fRotate = SprMotManager.ToFloat(t, 5);
					key.vScale = new Vector2(SprMotManager.ToFloat(t, 6, 1.0f), SprMotManager.ToFloat(t, 7, 1.0f));
					key.color = new Color(SprMotManager.ToFloat(t, 8, 1.0f), SprMotManager.ToFloat(t, 9, 1.0f), SprMotManager.ToFloat(t, 10, 1.0f), SprMotManager.ToFloat(t, 11, 1.0f));
					key.bStep = t.Length > 12 && t[12].ToLowerInvariant() == "step";
					int idx = track.listKey.Count;
					while(idx > 0 && track.listKey[idx - 1].frameIdx > key.frameIdx)
						idx--;
					track.listKey.Insert(idx, key);
				}
				break;
			case "event":
				if(listEvent != null && t.Length > 3)
				{
					AnimationEventBase eventBase = CreateEvent(t);
					if(eventBase != null)
					{
						eventBase.frameIdx = SprMotManager.ToInt(t, 1);
						eventBase.bLoop = SprMotManager.ToInt(t, 2) != 0;
						listEvent.Add(eventBase);
					}
				}
				break;
			case "sort":
				if(listAni.Count > 0)
				{
					int[] sort = new int[t.Length - 1];
					for(int i = 1; i < t.Length; i++)
						sort[i - 1] = SprMotManager.ToInt(t, i);
					listAni[listAni.Count - 1].sortLinkTracks = sort;
				}
				break;
			}
		}
		FinishAnimation(listAni, listTrack, listEvent);

		aniLib.libSprMot = listLib.ToArray();
		aniInfos = listAni.ToArray();
	}

	static AnimationEventBase CreateEvent(string[] t)
	{
		switch(t[3].ToLowerInvariant())
		{
		case "custum":
			{
				AnimationEventCustum e = new AnimationEventCustum();
				e.custumData1 = SprMotManager.ToInt(t, 4);
				e.custumData2 = SprMotManager.ToInt(t, 5);
				return e;
			}
		case "sound":
			{
				AnimationEventSound e = new AnimationEventSound();
				e.soundType = (enSoundType)SprMotManager.ToInt(t, 4);
				e.soundIndex = SprMotManager.ToInt(t, 5);
				return e;
			}
		case "volume":
			{
				AnimationEventVolumeChange e = new AnimationEventVolumeChange();
				e.soundType = (enSoundType)SprMotManager.ToInt(t, 4);
				e.soundIndex = SprMotManager.ToInt(t, 5);
				e.fVolume = SprMotManager.ToFloat(t, 6, 1.0f);
				return e;
			}
		}
		return null;
	}

	static void FinishAnimation(List<Animation_> listAni, List<AniTrack> listTrack, List<AnimationEventBase> listEvent)
	{
		if(listAni.Count == 0 || listTrack == null)
			return;
		listAni[listAni.Count - 1].aniTracks = listTrack.ToArray();
		listAni[listAni.Count - 1].events = listEvent.ToArray();
	}
}
