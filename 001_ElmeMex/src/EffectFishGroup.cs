/*
 * Shows animated fish-school markers on map cells during a normal stage, through a static shared
 * instance. Awake fills a pool of three markers and schedules the first show after 5 seconds.
 * ShowFishGroup clears the cell flags and winds down the old markers. If the guide-book flag is
 * set, it may first place a golden-fish marker on a distant cell, then places one regular marker
 * on a random active cell. Each marker after the first is delayed one more second. The pool grows
 * when every marker is busy. GetFishGroupCellInfoAtPos maps a screen point near a visible marker
 * back to its cell.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class EffectFishGroup : MonoBehaviour {
    public bool bShowFishGroup = false;

    public static EffectFishGroup shared = null;

    List<AnimationPlay> listFishGroup = new List<AnimationPlay>();

    void Awake()
    {
        EffectFishGroup.shared = this;

        for(int i = 0 ; i < 3 ; ++i)
            CreateFishGroupAnimationPlay();

        // Invoke finds the parameterless ShowFishGroup by its name, so renaming that method breaks
        // the first show.
        Invoke("ShowFishGroup", 5.0f);
    }

    AnimationPlay CreateFishGroupAnimationPlay()
    {
        AnimationPlay ap = AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT+"FISH_GROUP.ANI");
        BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.B1, ap);
        ap.gameObject.SetActive(false);
        ap.playEndDelegate = PlayEndDelegate;
        listFishGroup.Add(ap);

        return ap;
    }

    void PlayEndDelegate(PlayObjectBase obj)
    {
        // Markers loop until HideFishGroup limits them to one more loop. A marker is hidden only
        // when IsWillAnimationEnd reports true.
        if((obj as AnimationPlay).IsWillAnimationEnd())
            obj.gameObject.SetActive(false);

    }

    public void HideFishGroup()
    {
        foreach(AnimationPlay ap in listFishGroup)
        {
            if(ap.gameObject.activeSelf)
            {
                // Visible markers finish their current loop rather than vanish. Markers still
                // waiting on a delayed activation are cancelled.
                ap.SetMaxLoopCnt(1);
            }

            if(ap.bActiveReserved)
                ap.CancelActivateWithDelay();
        }
        bShowFishGroup = false;
    }

    public void ShowFishGroup()
	{
		// These two stage IDs and tutorial mode get no fish groups.
		if(StageManager.shared.tableStage.UIID == 301010090 || StageManager.shared.tableStage.UIID == 301010091)
			return;
		
        if(StageManager.shared.bTutorialMode)
        {
			return;
		}

		BF2Stage_Cell cell = BF2Stage.shared.GetMap(0).GetGameData().GetCell();

		foreach(BF2Stage_Cell_Info info in cell.listFishGroup_Activate)
        {
			info.bGoldenFish = false;
			info.bIsShowFishGroup = false;
		}
		
        HideFishGroup();

        //현재 출조일을 체크하여 가이드북을 보고왔는지?
        int delayCount = 0;	// 출조 시작 순서에 따라 추가는 Delay Time( 0 ~ )
        if(UserStagePlayingData.shared.GetPlayingData().bGuideBook)  {
            // 일반 어군 Activate 목록에서 Golden Fish를 출연시킬 목록을 뽑는다
            List<BF2Stage_Cell_Info> listGoldenFishCell = new List<BF2Stage_Cell_Info>();
            foreach( BF2Stage_Cell_Info info in cell.listFishGroup_Activate )	{
                float length = CELL_SIZE.GetFeetLengthFromLB( info.CellCenterPosition() );
                // Only cells whose GetFeetLengthFromLB distance is at least 180 can hold the
                // golden fish.
                if( length >= 180.0f )
                    listGoldenFishCell.Add( info );
            }
            // 조건에 맞는 목록에서 랜덤하게 1개를 뽑아 출연여부를 체크 마킹하고 어군 표시
            if( listGoldenFishCell.Count > 0 ) {
                int choiceIdx = UnityEngine.Random.Range( 0, listGoldenFishCell.Count );
                listGoldenFishCell[choiceIdx].bGoldenFish = true;
                listGoldenFishCell[choiceIdx].bIsShowFishGroup = true;

                ShowFishGroup(listGoldenFishCell[choiceIdx].CellCenterPosition(), 0, listGoldenFishCell[choiceIdx].bGoldenFish);
                // A golden marker shown here pushes the regular marker one second later.
                delayCount++;
            }
        }

        // Only one regular marker is shown per call.
        int iShowFishGroupCount = 1;

        // With an empty list, Random.Range(0, 0) returns 0 and the count is clamped to 0, so the
        // loop below does not run.
        int randomStartIndex = UnityEngine.Random.Range(0, cell.listFishGroup_Activate.Count);
        if(cell.listFishGroup_Activate.Count < iShowFishGroupCount)
            iShowFishGroupCount = cell.listFishGroup_Activate.Count;

        while(iShowFishGroupCount > 0)
        {
            iShowFishGroupCount--;
            // The index wraps around the list. If it lands on the golden cell, it steps back one
            // slot. For example, with 4 cells, a start of 3 and a golden cell 3, the marker goes
            // to cell 2, and a step back from 0 wraps to 3.
            int showIndex = (randomStartIndex + iShowFishGroupCount) % cell.listFishGroup_Activate.Count;
            if(cell.listFishGroup_Activate[showIndex].bGoldenFish)
                showIndex--;
                if(showIndex == -1)
                    showIndex = cell.listFishGroup_Activate.Count - 1;

            cell.listFishGroup_Activate[showIndex].bIsShowFishGroup = true;
            ShowFishGroup(cell.listFishGroup_Activate[showIndex].CellCenterPosition(), delayCount * 1.0f, cell.listFishGroup_Activate[showIndex].bGoldenFish);
            delayCount ++;
        }

        bShowFishGroup = true;
    }

    void ShowFishGroup(Vector2 vPosition, float fDelay, bool bGoldenFish)
    {
        AnimationPlay ap = null;
        foreach(AnimationPlay a in listFishGroup)
        {
            // A pool entry is free only when it is neither visible nor waiting on a delayed
            // activation.
            if(a.gameObject.activeSelf || a.bActiveReserved)
                continue;

            ap = a;
            break;
        }

        if(ap == null)
            ap = CreateFishGroupAnimationPlay();

        if(bGoldenFish)
        {
            ap.SetAnimation(1);	// 낚시터에서 180m 이상 떨어진 거리에서 Golden Fish가 출연하는 Effect
        }
        else
        {
            ap.SetAnimation(0);	// 낚시터에서 근접 한 거리에서 일반 어군이 출연하는 Effect
        }

        ap.bEndAnimation = false;
        // A loop limit of 0 is used for showing, and HideFishGroup later sets it to 1 to end the
        // marker.
        ap.SetMaxLoopCnt(0);
        ap.SetPosition(vPosition);

        // Half the markers are mirrored horizontally.
        if(UnityEngine.Random.Range(0,100)< 50)
        {
            ap.SetScale(-1,1);
        }
        else
        {
            ap.SetScale(1,1);
        }

        // The new animation, position and scale are applied before the delayed activation is
        // scheduled.
        ap.UpdateAnimationRecursively();
        ap.SetActiavteWithDelay(fDelay);
    }

    public BF2Stage_Cell_Info GetFishGroupCellInfoAtPos(Vector2 vPos)
    {
        BF2Stage_Cell cells = BF2Stage.shared.GetCurrentMap().GetGameData().GetCell();
        foreach(AnimationPlay ap in listFishGroup)
        {
            if(!ap.gameObject.activeSelf)
                continue;
            else if (Vector2.Distance(vPos,ap.GetWorldPosition()) < 50)
            {
                return cells.GetCellInfoFromScreenPos(BF2Screen.FlipY(ap.GetWorldPosition()));
            }
        }
        return null;
    }

    void OnDestroy()
    {
        // The static reference is left alone during application quit.
        if(BF2Global.bOnApplicationQuit == true)
            return;

        EffectFishGroup.shared = null;
    }
}
