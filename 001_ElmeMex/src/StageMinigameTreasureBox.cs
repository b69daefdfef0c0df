/*
 * Runs the treasure-box minigame: three box kinds spawn on separate random timers, a touch hooks
 * one, and the hooked box is reeled in with the lure and scored. Awake reads the spawn ranges from
 * data row 601000070 and sets the first timers. FixedUpdate spawns boxes, moves the caught box and
 * scores it once it is close enough. CheckCollision turns a touched box into the caught copy, and
 * PlayEndDelegate removes boxes that finish their single play.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageMinigameTreasureBox : MonoBehaviour
{
	public static StageMinigameTreasureBox shared = null;
	
	/// <summary>
	/// Spawned boxes per kind; the index is also the enTREASURE_BOX_TYPE value returned on a catch.
	/// </summary>
	protected internal List<AnimationPlay>[] listAniTreasures = new List<AnimationPlay>[3];
	
	/// <summary>
	/// Copy of the touched box that follows the lure; null while nothing is hooked.
	/// </summary>
	protected internal AnimationPlay aniCatchTreasure = null;
	/// <summary>
	/// The scale and feet distance at the moment of the catch are the starting points for the lerp
	/// toward full size.
	/// </summary>
	float fCatchScale;
	float fCatchDistance;
	enTREASURE_BOX_TYPE catchBoxType;
	
	BF2TableElementData dataPeriod = null;
	/// <summary>
	/// Seconds until the next spawn for each kind.
	/// </summary>
	float[] fRemainTime = new float[3] {0.0f, 0.0f, 0.0f};
	
	void Awake()
	{
		shared = this;
		
		dataPeriod = BF2Table.shared.GetElement_DATA(601000070);
		
		for(int i = 0; i < listAniTreasures.Length; i++)
		{
			listAniTreasures[i] = new List<AnimationPlay>();
			
			TableElementDataRangeInt elementDataDuration = 
					dataPeriod.datas[i] as TableElementDataRangeInt;
			// The first spawn uses the float overload, from 0.1 up to iMax seconds, so a first box
			// can appear well before iMin.
			fRemainTime[i] = Random.Range(0.1f, elementDataDuration.iMax);

		}
	}
	
	/// <summary>
	/// Boxes play once; when one ends, it is removed from whichever list holds it and destroyed.
	/// </summary>
	public void PlayEndDelegate(PlayObjectBase obj)
	{
		for(int i = 0; i < listAniTreasures.Length; i++)
		{
			listAniTreasures[i].Remove(obj as AnimationPlay);
		}
		
		(obj as AnimationPlay).Destroy();
	}
	
	/// <summary>
	/// Returns NONE for a touch outside any cell or on a cell where casting is disabled; Y is
	/// flipped before the cell lookup.
	/// </summary>
	public enTREASURE_BOX_TYPE CheckCollision(Vector2 vPos)
	{
		BF2Stage_Cell gameDataCell = BF2Stage.shared.GetCurrentMap().GetGameData().GetCell();
		BF2Stage_Cell_Info cellInfo = gameDataCell.GetCellInfoFromScreenPos(BF2Screen.FlipY(vPos));
		if (cellInfo == null)
			return enTREASURE_BOX_TYPE.NONE;
		
		if (cellInfo.bCastingEnable == false)
			return enTREASURE_BOX_TYPE.NONE;
		
		for(int i = 0; i < listAniTreasures.Length; i++)
		{
			// Iterates a copy because the hit box is removed from its list inside the loop; lists
			// are checked in index order, so the first hit in the lowest index wins.
			AnimationPlay[] listAni = listAniTreasures[i].ToArray();
			foreach(AnimationPlay ani in listAni)
			{
				if(ani.checkCollisionWithPoint(vPos) != -1)
				{
					// catch box
					AnimationData tmpScriptAniData = ani.GetAniTrackAnimationPlay(0).GetAnimationData();
					int tmpIndex = ani.GetAniTrackAnimationPlay(0).CurrAniIdx;
					int tmpFrame = ani.GetAniTrackAnimationPlay(0).CurrentFrame;

					// Rebuilds the box's first track as a standalone animation on the same clip,
					// then replays tmpFrame frames so it resumes at the same point.
					aniCatchTreasure = AnimationPlay.CreateAnimationPlay(tmpScriptAniData, tmpIndex);
					aniCatchTreasure.SetPosition(vPos);
					aniCatchTreasure.SetScale(ani.GetAniTrackAnimationPlay(0).
							aniMatrix._11);
					fCatchScale = aniCatchTreasure.GetScale().x;
					// Feet from LB at the touch point; FixedUpdate uses it as the full reel
					// distance.
					fCatchDistance = CELL_SIZE.GetFeetLengthFromLB(aniCatchTreasure.GetPosition());
					BF2Stage.shared.GetCurrentMap().InsertCustumObjectToFront(BF2STAGE_LAYER.B2, aniCatchTreasure);
					
					for(int j = 0; j < tmpFrame; j++)
						aniCatchTreasure.FixedPlay();

					listAniTreasures[i].Remove(ani);
					ani.Destroy();

					// Indexes 0, 1 and 2 map straight onto the box type.
					catchBoxType = (enTREASURE_BOX_TYPE)i;

					// 이펙트음 발생
					SESoundManager.shared.PlayClip(enSoundType.OBJECT, 2);

					return catchBoxType;
				}
			}
		}
		
		return enTREASURE_BOX_TYPE.NONE;
	}
	
	void FixedUpdate()
	{
		// 메뉴중 비활성화
		if(BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() > 0)
			return;
		
		// Spawning and reeling stop once the minigame's time has run out.
		if(GUIStageMinigameTreasure.shared.fRemainTime <= 0.0f)
			return;
		
		// 맵 접속시 황금비늘 매칭정보 열린 후 부터 플레이 가능
		if(GUIPopupFishingPlayInfo_Minigame.shared.IsPlayInfoShowEnd() == false)
			return;
		
		if(aniCatchTreasure != null)
		{
			// The caught box grows from its catch scale toward 1 as it nears. Catch scale 0.5,
			// start 100 ft and now 40 ft give t = 0.6 and scale 0.8; Lerp clamps t, so beyond the
			// start distance the scale stays at 0.5.
			aniCatchTreasure.SetPosition(WellMadeFishingGut.shared.vLure);
			
			float anglerLength = CELL_SIZE.GetFeetLengthFromLB(
					aniCatchTreasure.GetPosition());

			aniCatchTreasure.SetScale(Mathf.Lerp(fCatchScale, 1.0f, 1.0f - 
					(anglerLength / fCatchDistance)));

			// Inside the catch area, the box is counted and scored, the reel and line are reset,
			// the angler stands, and the copy is destroyed.
			if (anglerLength <= CELL_SIZE.CATCH_AREA_FEET)
			{
				GUIStageMinigameTreasure_GetCount.shared.AddBox(catchBoxType);
				
				GUIStageMinigameTreasure.shared.AddPoint(catchBoxType);
				
				// fishingreel
				GUIFishingReel.shared.Hide();
				WellMadeFishingGut.shared.SetState(enFISHING_GUT_STATE.NONE);
				ProAngler.shared.SetState(enANGLER_ACTION_STATE.STAND);
				
				aniCatchTreasure.Destroy();
				aniCatchTreasure = null;
				
				//먼저 획득음 발생
				SESoundManager.shared.PlayClip(enSoundType.CHARACTER, 9);
			}
		}
		
		// Each kind counts down separately; when one reaches zero, a box spawns and that timer
		// restarts.
		for(int i = 0; i < fRemainTime.Length; i++)
		{
			fRemainTime[i] -= Time.deltaTime;
			
			if (fRemainTime[i] <= 0.0f)
			{
				AnimationPlay newAni;
				
				// Kind 0 uses the _03 file, kind 1 _02, and kind 2 _01.
				if (i == 0)
				{
					newAni = AnimationPlay.CreateAnimationPlay(
							BF2FilePath.MINIGAME + "MINIGAME_TREASUREBOX_03.ANI");
				}
				else if(i == 1)
				{
					newAni = AnimationPlay.CreateAnimationPlay(
							BF2FilePath.MINIGAME + "MINIGAME_TREASUREBOX_02.ANI");
				}
				else 
				{
					newAni = AnimationPlay.CreateAnimationPlay(						
							BF2FilePath.MINIGAME + "MINIGAME_TREASUREBOX_01.ANI");
				}
				
				listAniTreasures[i].Add(newAni);
				newAni.playEndDelegate = PlayEndDelegate;
				newAni.SetPosition(BF2Screen.center);
				newAni.gameObject.SetActive(false);
				
				BF2Stage.shared.GetCurrentMap().InsertCustumObjectToFront(
						BF2STAGE_LAYER.B2, newAni);

				TableElementDataRangeInt elementDataDuration = 
						dataPeriod.datas[i] as TableElementDataRangeInt;
				// Both bounds are ints, so Unity's int overload returns iMin up to iMax − 1; for
				// example, 5 and 10 give 5 to 9 seconds.
				fRemainTime[i] = Random.Range(elementDataDuration.iMin, 
				                              elementDataDuration.iMax);
				
				// Starts a random clip set to play once, so PlayEndDelegate removes the box
				// afterwards; the box is activated only after this setup.
				newAni.SetAnimation(newAni.GetAnimationData().GetRandomAniIndex());
				newAni.bEndAnimation = false;
				newAni.SetMaxLoopCnt(1);
				
				newAni.gameObject.SetActive(true);
			}
		}
	}
	
	void OnDestroy()
	{
		shared = null;
	}
}
