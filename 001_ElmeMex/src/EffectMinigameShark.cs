/*
 * Runs the shark minigame through a static shared instance and three lists. listShark is the pool
 * of idle and spawning sharks, listAttack holds the rising ones, and listDie holds those playing a
 * death animation. Attack spawns sharks on casting-enabled cells, and FixedUpdate calls it at a
 * rate that grows with GUIStageMinigameSharkAttack.fTime while bSharkAttack is set. When a spawn
 * animation (3, 7 or 11) ends, PlayEndDelegate_Shark turns the shark into a rising attacker or a
 * bonus object and moves it to listAttack. FixedUpdate raises attackers, scores sharks that hit
 * the angler or reach the top, and moves hits to listDie. When a death animation ends, the shark
 * returns to listShark.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class EffectMinigameShark : MonoBehaviour 
{
	public bool bShowFishGroup = false;

	public static EffectMinigameShark shared = null;

    bool bSharkAttack = false;

	List<AnimationPlay> listShark = new List<AnimationPlay>();
	List<AnimationPlay> listAttack = new List<AnimationPlay>();
	List<AnimationPlay> listDie = new List<AnimationPlay>();

	float fBaseAttackSpeed = 5.0f;
	/// <summary>
	/// Seconds between spawns at power 1.
	/// </summary>
	float fBaseBornTiming = 0.5f;

   	void Awake() 
	{
        EffectMinigameShark.shared = this;

		for(int i = 0 ; i < 30 ; ++i)
			CreateAnimationPlay();
    }

	AnimationPlay CreateAnimationPlay()
	{
		AnimationPlay ap = AnimationPlay.CreateAnimationPlay(BF2FilePath.MINIGAME+"MINI_SHARK.ANI");
		ap.gameObject.SetActive(false);
		ap.playEndDelegate = PlayEndDelegate_Shark;
		listShark.Add(ap);
        return ap;
    }


    void PlayEndDelegate_Shark(PlayObjectBase obj)
	{
		// A spawn animation ending becomes an attacker. Crossing fTime 10 in this step makes it
		// item 18. Otherwise the modulo-20 test comes first, so the first shark (count 0) and
		// every twentieth become object 16, and other multiples of 7 become 15. From fTime 100
		// sharks use the faster attack index +2, and before that +1. For example, 11 becomes 12
		// early and 13 late.
		AnimationPlay ap = obj as AnimationPlay;

		// 공격 
		if(ap.CurrAniIdx == 11 || ap.CurrAniIdx == 7 || ap.CurrAniIdx == 3)
		{
			// 보너스 타임 시작 -> 보너스 타임 알림 이펙트 보여주기
			if(GUIStageMinigameSharkAttack.shared.fPrevTime < 10 && GUIStageMinigameSharkAttack.shared.fTime >= 10)
			{
				ap.SetAnimation(18);		// 보너스 점수,코인 아이템 표시
				// The object is moved to the end of layer C.
				ap.Detach();
				BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.C, ap);
			}
			else if(GUIStageMinigameSharkAttack.shared.fPrevTime < 130 && GUIStageMinigameSharkAttack.shared.fTime >= 130)
			{
			}
			// 일반 상어 출연
			else if(sharkAttackCount % 20 == 0)
			{
				ap.SetAnimation(16);		// 보너스 코인
				ap.Detach();
				BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.C, ap);
			}
			else if(sharkAttackCount % 7 == 0)
			{
				ap.SetAnimation(15);		// 보너스 코인
				ap.Detach();
				BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.C, ap);
			}
			else if(GUIStageMinigameSharkAttack.shared.fTime >= 100)
			{
				ap.SetAnimation(ap.CurrAniIdx + 2);
			}
			else
			{
				ap.SetAnimation(ap.CurrAniIdx + 1);
			}

			sharkAttackCount ++;
			// Resets the size shrink from CreateShark to 1 while keeping the facing. For example,
			// an x scale of -0.7 becomes -1.
			ap.SetScale(ap.GetScale().x / Mathf.Abs(ap.GetScale().x), 1.0f );

			ap.SetMaxLoopCnt(0);
			ap.bEndAnimation = false;
			// Rising starts below the screen at y -100, with x between 30 and 930.
			ap.SetPosition(30+UnityEngine.Random.Range(0.0f, 900.0f), -100);

			listAttack.Add(ap);
			// This runs inside the play-end callback, so list membership changes here, not in
			// FixedUpdate.
			listShark.Remove(ap);
		}
		else if(ap.CurrAniIdx == 14 || ap.CurrAniIdx == 10 || ap.CurrAniIdx == 6 || ap.CurrAniIdx == 17)
		{
			// Death animations (6, 10, 14) and the object pickup animation 17 return the shark to
			// the pool hidden.
			ap.gameObject.SetActive(false);
			ap.Detach();
			listDie.Remove(ap);
			listShark.Add(ap);
		}
	}

    public void SharkAttackStart()
    {
        bSharkAttack = true;
    }

    public void SharkAttackEnd()
    {
        bSharkAttack = false;
    }

    public void Attack(int count)
    {
        BF2Stage_Cell cell = (BF2Stage.shared.GetMap(0).GetGameData() as BF2Stage_GameData).GetCell();

		int currentAttackingSharkCount = 0;
		
		foreach(AnimationPlay ap in listShark)
		{
			if(ap.gameObject.activeSelf || ap.bActiveReserved)
			{
				currentAttackingSharkCount ++;
			}
		}
		
		// Every shark in play counts against the cell's castingEnableCount. For example, a limit
		// of 10 with 8 in play cuts a request for 5 down to 2, and a zero or negative result
		// spawns nothing.
		currentAttackingSharkCount += listDie.Count;
		currentAttackingSharkCount += listAttack.Count;

		if(count > cell.castingEnableCount - currentAttackingSharkCount)
			count = cell.castingEnableCount - currentAttackingSharkCount;

		int j = 0;
        while (count > 0)
        {
            // Keeps drawing random cells and skips those without bCastingEnable.
            int index = UnityEngine.Random.Range(0, cell.cellInfo.Length);

            if (!cell.cellInfo[index].bCastingEnable)
            {
                continue;
            }
			CreateShark(cell.cellInfo[index].CellCenterPosition());
			j ++;
            count -= 1;
        }
    }

	void CreateShark(Vector2 vPosition)
	{
		AnimationPlay ap = null;
        foreach(AnimationPlay a in listShark)
		{
			// Unlike the fish-group pool, this pool check ignores bActiveReserved.
			if(a.gameObject.activeSelf)
				continue;

			ap = a;
			break;
		}

		if(ap == null)
			ap = CreateAnimationPlay();

		// 60% small (11), 30% medium (7), 10% big (3).
		int r = UnityEngine.Random.Range(0,100);

		if(r < 60) 			// 작은 상어 확률 높임, 나중에 주로 잡아야 하는 애들이니까 UI Element가 많으니까..
		{
			ap.SetAnimation(11);
		}
		else if(r < 90)
		{
			ap.SetAnimation(7);
		}
		else
			ap.SetAnimation(3);

		float power =  CELL_CASTING_POWER.GetCastingPower(vPosition).y;
		// The two lines below reduce to 1 - power. For example, a power of 0 gives scale 1, 0.25
		// gives 0.75 and 0.5 gives 0.5.
		float adjSharkScale = 1.0f - power * 2;		// y 축 사이즈가 커질수록 상어크기는 1이 되고, y 축 사이즈가 작아질수록 상어크기는 0.5가 된다.
		adjSharkScale = 0.5f + adjSharkScale * 0.5f;

		BF2Stage.shared.GetCurrentMap().InsertCustumObjectToFront(BF2STAGE_LAYER.C, ap);

		// A negative x scale mirrors the shark. PlayEndDelegate_Shark keeps this sign.
		if(UnityEngine.Random.Range(0,100) < 50) 
		{
			ap.SetScale(adjSharkScale, Mathf.Abs(adjSharkScale));
		}
		else
		{
			ap.SetScale(-adjSharkScale, Mathf.Abs(adjSharkScale));
		}

		ap.bEndAnimation = false;
		// One loop, so the play-end callback fires after a single spawn play.
		ap.SetMaxLoopCnt(1);
		ap.SetPosition(vPosition);
		ap.UpdateAnimationRecursively();
		ap.gameObject.SetActive(true);

		// Per-shark speed multiplier between 1.0 and 1.5, which FixedUpdate reads back as a float.
		ap.custumData = UnityEngine.Random.Range(1.0f, 1.5f);
	}
	
	int sharkAttackCount = 0;
	float fSharkBornTime = 0;

	void FixedUpdate()
	{
		// Nothing moves or spawns while the stage is paused, the play info is still showing, or
		// aniALEffect is visible.
		if(BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() > 0)	// 일시 중지
		{
			return;
		}
		
		
		if(GUIPopupFishingPlayInfo_Minigame.shared.IsPlayInfoShowEnd() == false)
		{
			return;
		}
		
		if(GUIStageMinigameSharkAttack.shared.aniALEffect.gameObject.activeSelf)
		{
			return;
		}


		// Difficulty tiers by elapsed fTime. For example, fTime 45 gives power 1.6 and a BGM pitch
		// of 1.4. Below 20 both stay at 1.
		float power = 1.0f;
		float scale = 1.0f;

		if(GUIStageMinigameSharkAttack.shared.fTime >= 130)
		{
			power = 3.0f;
			scale = 2.0f;
		}
		else if(GUIStageMinigameSharkAttack.shared.fTime >= 100)
		{
			power = 2.2f;
			scale = 1.8f;
		}
		else if(GUIStageMinigameSharkAttack.shared.fTime >= 60)
		{
			power = 1.9f;
			scale = 1.6f;
		}
		else if(GUIStageMinigameSharkAttack.shared.fTime >= 40)
		{				
			power = 1.6f;
			scale = 1.4f;
		}
		else if(GUIStageMinigameSharkAttack.shared.fTime >= 20)
		{
			power = 1.3f;
			scale = 1.2f;
		}

        if (bSharkAttack)
        {

			BGMScript.shared.audio.pitch = scale;

            fSharkBornTime += Time.deltaTime;

            // Spawns one shark every 0.5/power seconds. For example, power 2 spawns every 0.25 s,
            // and the loop catches up on long steps.
            while (fSharkBornTime > fBaseBornTiming/power)
            {
				fSharkBornTime -= fBaseBornTiming/power;
                Attack(1);
            }
        }

		// Rise per step is 5 × power × custumData, and objects rise 1.5 times faster. For example,
		// power 1 and custumData 1.2 give 6 units.
		float shark_speed = fBaseAttackSpeed * power;
		// Removals are collected here and applied after the loop, because changing listAttack
		// inside the foreach would throw.
		List<AnimationPlay> curList = new List<AnimationPlay>();
		foreach(AnimationPlay ap in listAttack)
		{
			bool bObject = (ap.CurrAniIdx == 16 || ap.CurrAniIdx == 15 || ap.CurrAniIdx == 18); // 오브젝트인지, 적인지 체크


			float curY = ap.GetPosition().y;

			if(bObject) 		// 오브젝트는 1.5배 빠르게
			{
				curY += shark_speed * (float)ap.custumData * 1.5f;
			}
			else
			{
				curY += shark_speed * (float)ap.custumData;
			}
			
			bool bAttack = false;
			bool bScored = false;
			
			// A shark passing y 600 stops there and scores once. bScored keeps the points from
			// being added again below.
			if(curY > 600 && bObject == false)		// 상어들이 올라가다가 주인공에게 부딪힌 경우(오브젝트는 소멸한다)
			{
				curY = 600;
				bScored = true;

				if(ap.CurrAniIdx == 12 || ap.CurrAniIdx == 13)
				{
                    bAttack = true;
                    GUIStageMinigameSharkAttack.shared.AddPoint(enSHARK_TYPE.SMALL);
				}
				else if(ap.CurrAniIdx == 8 || ap.CurrAniIdx == 9)
				{
                    bAttack = true;
                    GUIStageMinigameSharkAttack.shared.AddPoint(enSHARK_TYPE.MEDIUM);
				}
				else
				{
                    bAttack = true;
                    GUIStageMinigameSharkAttack.shared.AddPoint(enSHARK_TYPE.BIG);
				}
			}
			else
			{
				// Only objects can pass 700, since sharks are clamped at 600 above. They leave
				// without effect.
				if(curY > 700)		// 위로 완전히 올라간 경우
				{
					ap.Detach();
					ap.gameObject.SetActive(false);
					curList.Add(ap);
					listShark.Add(ap);
					continue;
				}
				else if(bSharkAttack) 			// 상어들이 올라감				
				{
					// Collision with the angler uses the CHIN track when present, and is checked
					// only while bSharkAttack is set.
					PlayObjectBase chin = ap.GetAniTrackPlayObjectBaseForName("CHIN");
					
					if(chin == null)
						chin = ap;
					
					if(chin.checkCollisionWithObject((SharkAngler.shared).animationPlay))
					{
						// Stamina loss is 0.2 for small, 0.4 for medium and 1.0 for big.
						// AddStamina's result decides whether the shark dies.
						if(ap.CurrAniIdx == 12 || ap.CurrAniIdx == 13)
						{
                            bAttack = (SharkAngler.shared).AddStamina(-0.2f);
						}
						else if(ap.CurrAniIdx == 8 || ap.CurrAniIdx == 9)
						{
                            bAttack = (SharkAngler.shared).AddStamina(-0.4f);
						}
						else if(ap.CurrAniIdx == 4 || ap.CurrAniIdx == 5)
						{
                            bAttack = (SharkAngler.shared).AddStamina(-1.0f);
						}
                        else if(ap.CurrAniIdx == 16)	// 오브젝트(별)
						{
							GUIStageMinigameSharkAttack.shared.AddCoin(10);
                            bAttack = true;
						}
						else if(ap.CurrAniIdx == 15)		// BONUS
						{
                            bAttack = true;
							GUIStageMinigameSharkAttack.shared.AddCoin(2);
						}
						else if(ap.CurrAniIdx == 18)
						{
							// The item pickup returns the object to the pool at once, with no
							// death animation.
							GUIStageMinigameSharkAttack.shared.GetItem();
                            bAttack = false;
							ap.Detach();
							ap.gameObject.SetActive(false);
							curList.Add(ap);
							listShark.Add(ap);
							continue;
						}
					}
				}
			}
			
			// A hit switches to the matching death animation and awards points unless they were
			// already given at the top. Objects use 17 and give no points.
			if(bAttack)
			{
				if(ap.CurrAniIdx == 12 || ap.CurrAniIdx == 13)
				{
					ap.SetAnimation(14);
					
                    if(!bScored) GUIStageMinigameSharkAttack.shared.AddPoint(enSHARK_TYPE.SMALL);
				}
				else if(ap.CurrAniIdx == 8 || ap.CurrAniIdx == 9)
				{
					ap.SetAnimation(10);
					
                    if(!bScored) GUIStageMinigameSharkAttack.shared.AddPoint(enSHARK_TYPE.MEDIUM);
				}
				else if(ap.CurrAniIdx == 16 || ap.CurrAniIdx == 15)
				{
					ap.SetAnimation(17);
				}
				else
				{
					ap.SetAnimation(6);
					
                    if(!bScored) GUIStageMinigameSharkAttack.shared.AddPoint(enSHARK_TYPE.BIG);
				}
				ap.SetMaxLoopCnt(1);
				ap.bEndAnimation = false;
				PlayObjectRoot.dicPlayEndDelegate.Remove(ap);
				curList.Add(ap);
				listDie.Add(ap);
			}
			
			// Only y changes, and x stays at its spawn value.
			ap.SetPosition(ap.GetPosition().x, curY);
		}

		foreach(AnimationPlay ap in curList)
		{
			listAttack.Remove(ap);
		}
	}

	public void DoAllStar()
    {
        // Turns every rising entry into a bonus object: small and medium sharks become 15, and
        // everything else, including existing objects, becomes 16.
        foreach (AnimationPlay ap in listAttack)
        {
			if(ap.CurrAniIdx == 12 || ap.CurrAniIdx == 13)
			{
				ap.SetAnimation(15);
			}
			else if(ap.CurrAniIdx == 8 || ap.CurrAniIdx == 9)
			{
				ap.SetAnimation(15);
			}
			else
			{
				ap.SetAnimation(16);
			}
        }
    }

    void OnDestroy()
	{
		// The static reference is left alone during application quit.
		if(BF2Global.bOnApplicationQuit == true)
			return;
		
        EffectMinigameShark.shared = null;
    }
}
