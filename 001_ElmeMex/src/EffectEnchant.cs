/*
 * Plays short effects at random points on the fishing rod of a target animation, one for every
 * fPeriod seconds that pass. The constructor fills a ring of hidden AnimationPlay copies and
 * inserts them into the target's playObjectManager. FixedUpdate counts time down and shows the
 * next copy in the ring for each period that has elapsed. The ring is sized so a copy is normally
 * reused only after its longest animation has finished. Destroy must be called to release the
 * copies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EffectEnchant
{
    AnimationPlay targetPOB;
    int collisionID;
    float fPeriod;
    string strEffectResPath;
    /// <summary>
    /// Starts at 0, so the first FixedUpdate fires an effect at once.
    /// </summary>
    float fRemainingTime;
    /// <summary>
    /// Ring position of the next copy to show; it wraps to 0 after the last entry.
    /// </summary>
    int currentBufferIndex;
    int aniCount;
    enEFFECT_ENCHANT_TYPE type;
    
	List<AnimationPlay> listEffect = new List<AnimationPlay>();

	public EffectEnchant(AnimationPlay targetPOB_, string strEffectResPath_, int collisionID_, float fPeriod_, enEFFECT_ENCHANT_TYPE type_)
	{
        type = type_;
        targetPOB = targetPOB_;
        strEffectResPath = strEffectResPath_;
        collisionID = collisionID_;
        fPeriod = fPeriod_;

        AnimationPlay ap = AnimationPlay.CreateAnimationPlay(strEffectResPath_);
        float fMax = 0;
        aniCount = ap.GetAnimationData().GetAniInfoCount();
        for(int i=0; i<aniCount; ++i)
        {
            fMax = Mathf.Max(fMax, ap.GetAnimationData().GetAniInfo(i).GetTotalFrame() / (float)BF2Global.GAME_FRAME);
        }

        // One copy per period that the longest animation can overlap, plus one. For example, a
        // longest animation of 1.2 s with a period of 0.5 s gives 2 + 1 = 3 copies.
        int bufferCount = (int)(fMax / fPeriod) + 1;

        listEffect.Add(ap);
        ap.gameObject.SetActive(false);
        // Each copy is set to deactivate itself when its play ends, so it sits hidden until it is
        // reused.
        ap.SetPlayEnd_InActivate();
        ap.linkTrackIndex = -1;
        targetPOB.playObjectManager.InsertToFront(ap);

        for (int i = 1; i < bufferCount; ++i)
        {
            AnimationPlay APEffect = AnimationPlay.CreateAnimationPlay(strEffectResPath_);
            APEffect.gameObject.SetActive(false);
            APEffect.SetPlayEnd_InActivate();
            APEffect.linkTrackIndex = -1;
            listEffect.Add(APEffect);
            targetPOB.playObjectManager.InsertToFront(APEffect);
        }
		
	}

    public void Destroy()
    {
        foreach(AnimationPlay ap in listEffect)
        {
            ap.Destroy();
        }
        listEffect.Clear();
    }

    public void FixedUpdate()
    {
        // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step.
        fRemainingTime -= Time.deltaTime;

        SpritePlay sp = targetPOB.GetAniTrackPlayObjectBaseForName("FISH ROD") as SpritePlay;
        if(sp == null)
            sp = targetPOB.GetAniTrackPlayObjectBaseForName("FISH_POLE") as SpritePlay;
        // The loop catches up when one step spans several periods. fPeriod must be positive, or
        // the loop cannot end.
        while(fRemainingTime <= 0)
        {
            if(sp != null && sp.currentSprInfo != null)
            {
                int i = 0;
                int index =0;
                // Draws random collision boxes until one has colType equal to collisionID, for at
                // most 100 draws. If none matches, no effect is shown for this period.
                do
                {
                    index = UnityEngine.Random.Range(0, sp.currentSprInfo.collisionBox.Length);
                    i ++;
                    if(i >= 100)
                        break;
                }while(sp.currentSprInfo.collisionBox[index].colType != collisionID);


                if (i < 100) {
                    OrientedRect orect = sp.getCollisionBoxWithIndex(index, true);

                    listEffect[currentBufferIndex].gameObject.SetActive(true);
                    // The integer Random.Range excludes its upper bound, so one of the animations
                    // type, type+1 or type+2 is picked.
                    listEffect[currentBufferIndex].SetAnimation(UnityEngine.Random.Range((int)type, (int)type+3));
                    listEffect[currentBufferIndex].bEndAnimation = false;
                    listEffect[currentBufferIndex].SetMaxLoopCnt(1);
                    listEffect[currentBufferIndex].SetWorldPosition(orect.GetRandomPt());
                    currentBufferIndex++;
                    if (currentBufferIndex >= listEffect.Count)
                        currentBufferIndex = 0;

                }
            }
            fRemainingTime += fPeriod;
        }
    }
}
