/*
 * Shows a horizontally scrolling bar chart of per-fish top records fetched from the server. Show
 * asks for a connection through Request; ServerEventHandler takes the GET_TOP_RANKING reply and
 * passes the array to PrivateShow, which maps each entry's rank mode to a fish code, updates the
 * matching GUIRankingWorldRecord_Fish column, sorts columns by best weight and lays them out fXGap
 * apart. Touch handlers on a dedicated input layer scroll by drag; Update adds inertia, springs
 * back past either end and snaps to a column edge, while Scrolling moves panelScroll with
 * rubber-band damping and UpdateList hides off-view columns. A toggle in the header swaps between
 * two sets of fish folders and rebuilds the chart from the last reply.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ElmeMex.Game.BigFish2;
using BF2UI;



/// <summary>
/// 바다 월드 랭킹
/// </summary>
public class GUIRankingWorldRecord : BFPacketHandler
{
    protected internal PlayObjectPanel              panel;

    private bool                                    bShow;
    /// <summary>
    /// One column per fish in the current region's folders; it is destroyed and refilled whenever
    /// the region toggles.
    /// </summary>
    List<GUIRankingWorldRecord_Fish>                listRank = new List<GUIRankingWorldRecord_Fish>();
    private SETextMesh_Play                         textTitle;
    private SETextMesh_Play                         textTitleSub;

    private SpritePlay                              sprBG;
    private SpritePlay                              sprMyColor;
    private SpritePlay                              sprBestColor;
    private SpritePlay                              sprMaskLeft;
    private SpritePlay                              sprMaskRight;

    private AnimationPlay                           aniRegionToggle;    
    
    private PlayObjectPanel                         panelScroll;
    /// <summary>
    /// Leftmost resting x of panelScroll, recomputed in PrivateShow from the column count.
    /// </summary>
    private float                                   fScrollMinX;
    /// <summary>
    /// Horizontal band where a drag may begin; UpdateList scales the same band to decide column
    /// visibility.
    /// </summary>
    private float                                   fViewMinX = 125;
    private float                                   fViewMaxX = 944;

    private SETextMesh_Play                         textCaptionFish;
    private SETextMesh_Play                         textCaptionChampion;
    private SETextMesh_Play                         textCaptionWeight;

    /// <summary>
    /// Last server reply, kept so a region toggle can rebuild the chart without a new request.
    /// </summary>
    private CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[] rankingInfos;
    private bool                                    bDrag;
    /// <summary>
    /// Set when a drag ends so Update snaps to a column edge; cleared once it has snapped or while
    /// springing back.
    /// </summary>
    private bool                                    bDragEnd;
    private Vector2                                 vDragPrev;
    /// <summary>
    /// Total absolute x travel of the current drag; under 4 counts as a tap.
    /// </summary>
    private float                                   fDragSize;
    private float                                   fDragSpeed;
    /// <summary>
    /// Sign (+1 or -1) of the last nonzero movement, which picks the snap direction.
    /// </summary>
    private float                                   fScrollDir;

    /// <summary>
    /// Finger that owns the drag; other fingers are ignored until it ends, and it is set to -1
    /// after a region toggle.
    /// </summary>
    private int                                     fingerID;
    


    /// <summary>
    /// Spacing between columns, used for layout, scroll limits, visibility and snapping.
    /// </summary>
    private float                                   fXGap = 146;

    /// <summary>
    /// Either 301u or 302u; TouchBegin flips it and loads the matching folders.
    /// </summary>
    private uint                                    currentRegion = 301u;

    protected override void Awake()
    {
        base.Awake();
        
        panel = PlayObjectPanel.CreatePanel(GUIRankingMain.shared.panel, "GUIRankingWorldRecord");
        panel.SetPosition(- BF2Screen.center);

        textTitle = SETextMesh_Play.CreateTextMeshPlay(panel, 408040230u );
        textTitle.SetPosition(40, 75);
        textTitle.SetLeftCenterAlignment();

        textTitleSub = SETextMesh_Play.CreateTextMeshPlay(panel, 408020390u );
        textTitleSub.SetPosition(40, 115);
        textTitleSub.SetLeftCenterAlignment();

        sprBG = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "RANKING/RANKING.ISP", 11);
        sprBG.SetPosition(480, 320);

        sprMyColor = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "RANKING/RANKING.ISP", 12);
        sprMyColor.SetPosition(111, 230);
        sprMyColor.CreateText(408040240u);
        sprMyColor.GetTextMesh_Play().SetPosition(0, 24);
        sprMyColor.GetTextMesh_Play().SetCenterUpAlignment();
		
        sprBestColor = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "RANKING/RANKING.ISP", 13);
        sprBestColor.SetPosition(111, 370);
        sprBestColor.CreateText(408040250u);	
        sprBestColor.GetTextMesh_Play().SetPosition(0, 24);
        sprBestColor.GetTextMesh_Play().SetCenterUpAlignment();

        textCaptionFish = SETextMesh_Play.CreateTextMeshPlay(panel, 408040260u );
        textCaptionFish.SetCenterAlignment();
        textCaptionFish.SetPosition(111, 535);
		
        textCaptionChampion = SETextMesh_Play.CreateTextMeshPlay(panel, 408040270u );
        textCaptionChampion.SetCenterAlignment();
        textCaptionChampion.SetPosition(111, 570);
        
        textCaptionWeight = SETextMesh_Play.CreateTextMeshPlay(panel, 408040280u );
        textCaptionWeight.SetCenterAlignment();
        textCaptionWeight.SetPosition(111, 605);

        sprMaskLeft = SpritePlay.CreateMask(panel);
        sprMaskLeft.SetPosition(0, 0);
        sprMaskLeft.SetScalePixel(200, 640);

        sprMaskRight = SpritePlay.CreateMask(panel);
        sprMaskRight.SetPosition(960-26, 0);
        sprMaskRight.SetScalePixel(100, 640);
        
        aniRegionToggle = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN + "UI/UI_TIMEMACHINE_BUTTON.ANI", 0);
        aniRegionToggle.SetPosition(640+155, 48);
        
       
        // Two nested panels: the outer fixes the chart origin at (220, 490) and the inner is the
        // one scrolled, so setting the inner to (0, 0) returns to the first column.
        PlayObjectPanel panelScrollPosition = PlayObjectPanel.CreatePanel(panel, "GUIRankingWorldRecord_ScrollPosition");
        panelScrollPosition.SetPosition(220, 490);
        panelScroll = PlayObjectPanel.CreatePanel(panelScrollPosition, "GUIRankingWorldRecord_Scroll");
        panelScroll.SetPosition(0, 0);
        
        currentRegion = 301u;
        // Initial region 301u uses folder 20101, matching the toggle's else branch.
        CollectFish( 20101 );
        panel.gameObject.SetActive(false);
        
        InputControl.shared.ADD_DelegateMethod(TouchBegin, TouchMove, TouchEnd, (int)enINPUT_LAYER.RANKING_WORLD_RECORD );	// 최상위
    }

    /// <summary>
    /// Appends one column per table element of the folder in table order; Set with an empty name,
    /// zero weights and maximum 1 gives empty bars until data arrives.
    /// </summary>
    void CollectFish(uint folderID)
    {
        foreach(BF2TableElementFish tableFish in BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.BF_FISH, folderID).GetElements())
        {
            GUIRankingWorldRecord_Fish fish = new GUIRankingWorldRecord_Fish(panelScroll, tableFish);
            fish.Set( string.Empty, 0, 0, 1);
            listRank.Add( fish );
            fish.SetZTest();
        }
    }

    public void Show()
    {
        Request(requestSend_GetTopRanking);
    }

    /// <summary>
    /// Connection callback: when connected it shows the waiting notice, sends the top-score request
    /// and returns true; otherwise it returns false and nothing is sent.
    /// </summary>
    bool requestSend_GetTopRanking(bool bConnect)
    {
        if( bConnect ) {
            GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.GET_TOP_RANKING);
            BFProxyServer.shared.Server.GetFishTopScores();

            return true;
        }
        return false;
    }

    protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, System.Object param1, System.Object param2)
    {
        base.ServerEventHandler(code, retCode, param1, param2);

        switch(code){
        case NOTIFY_EVENT_CODE.GET_TOP_RANKING :
            // Replies that arrive while not waiting are ignored, and only retCode 0 updates the
            // chart.
            if( ! bWaitingResponse ) break;
            bWaitingResponse = false;
            if( retCode == 0 ){
                CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[] rankingInfos = (CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[])param1;
                PrivateShow(rankingInfos);
            }
            break;
        case NOTIFY_EVENT_CODE.DISCONNECT_FROM_PRILEVIK:
            // A disconnect during a pending request clears bShow, so the next PrivateShow fades in
            // again.
            if( bWaitingResponse ) {
                bShow = false;
            }
            bWaitingResponse = false;
            break;
        }
    } 

    void PrivateShow(CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[] rankingInfos_)
    {
        // Fades in only if not already shown, so repeated replies refresh the data without another
        // fade.
        if( ! bShow) {
            PlayObjectTransitionColor.CreateTransitionFadeIn(panel, 0.5f, PlayObjectTransitionEndDelegate_Show).fDelay = 0.5f;
        }
        rankingInfos = rankingInfos_;
        bShow = true;
        panel.gameObject.SetActive(true);

        // Each refresh starts scrolled to the first column.
        panelScroll.SetPosition(0, 0);

        for( int i=0; i< rankingInfos.Length; i++ ){
  
            RANK_MODE rankMode = (RANK_MODE)rankingInfos[i].m_rankMode;
            uint uiFishCode = 0;
            // The rank mode's name without its first five characters is parsed as a number;
            // entries whose remainder is not numeric are skipped.
            if( !uint.TryParse(rankMode.ToString().Remove(0, 5), out uiFishCode) ) continue;

            // Chooses the prefix from the code's ten-thousands and hundred-thousands digits: 30012
            // gives 3, so it becomes 201030012, while 12 gives 0 and becomes 201010012.
            if( uiFishCode % 1000000 / 10000 > 0 ){
                uiFishCode = 201000000 + uiFishCode;
            } else {
                uiFishCode = 201010000 + uiFishCode;
            }

            // Linear search by UIID; entries with no column in the current region are dropped.
            for(int j=0; j<listRank.Count; j++ ){
                if( listRank[j].tableFish.UIID == uiFishCode ){
                    // The bar maximum is the largest of the table's weight entry 4 max, the
                    // player's record and the server best, so neither bar ratio exceeds 1. With
                    // 80, 50 and 90 the maximum is 90 and the bars are 50/90 and 1.
                    float fCurrMaxCatchWeight = listRank[j].tableFish.GetWeightArray()[4].max;
                    float fRecordCatchWeight =  UserFishRecord.shared.FishRecord.GetFishCatchInfo(uiFishCode).maxFishInfo.fWeight;
                    if( fRecordCatchWeight > fCurrMaxCatchWeight ) fCurrMaxCatchWeight = fRecordCatchWeight;
                    if( rankingInfos[i].m_score/100.0f > fCurrMaxCatchWeight ) fCurrMaxCatchWeight = rankingInfos[i].m_score/100.0f;

                    listRank[j].Set( rankingInfos[i].m_nickname, fRecordCatchWeight, rankingInfos[i].m_score/100.0f, fCurrMaxCatchWeight );
                    break;
                }
            }
        }

        // Descending by best weight; List.Sort is not stable, so columns with equal weight may
        // change order between calls.
        listRank.Sort(GUIRankingWorldRecord_Fish.Sort);

        int iCount = 0;
        foreach( GUIRankingWorldRecord_Fish fish in listRank ){
            // All columns are positioned, but only the first eight are activated here; the rest
            // keep their state until UpdateList runs on the next scroll.
            if( iCount < 8 ) {
                fish.panel.gameObject.SetActive(true);
            }
            fish.panel.SetPosition(iCount * fXGap, 0);
            iCount ++;
        }
        // With 20 columns this is -15 × 146 = -2190, where column 15 sits at x 0 and the last five
        // columns fill the view.
        fScrollMinX = - (listRank.Count-5) * fXGap;
    }

	
    /// <summary>
    /// Unlike Show, this keeps the panel active; the fade-out callback disables the panel and this
    /// component.
    /// </summary>
    public void Hide()
    {
        if( ! bShow ) return;
        bShow = false;
        PlayObjectTransitionColor.CreateTransitionFadeOut(panel, 0.5f, PlayObjectTransitionEndDelegate_Hide);
    }

    /// <summary>
    /// Returns false while inactive and true during a transition or when another finger touches
    /// mid-drag, so that touch is taken but not used.
    /// </summary>
    public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if( ! panel.gameObject.activeSelf ) return false;
        if( PlayObjectTransitionManager.shared.IsContain(panel) ) return true;
        if( bDrag && fingerID != touch.fingerId ) return true;
		
        // The strip above y 133 is a header: only the region toggle responds there, and the touch
        // always returns false.
        if( touch.GetLTScreenPositionRate().y < 133 ){
            if( aniRegionToggle.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) ) {
                // Every column is destroyed and rebuilt from the other region's folders, then
                // refilled from the stored reply; rankingInfos is set because the panel only
                // becomes active through PrivateShow.
                foreach(GUIRankingWorldRecord_Fish fish in listRank){
                    fish.Destroy();
                }
                listRank.Clear();

                if( currentRegion == 301u ) {
                    CollectFish( 20105 );
                    CollectFish( 20106 );
                    currentRegion = 302u;
                }
                else {
                    CollectFish( 20101 );
                    currentRegion = 301u;
                }

                PrivateShow(rankingInfos);

                // Clears all drag and inertia state so Update neither snaps nor coasts on the new
                // list, then Scrolling(0) refreshes which columns are visible.
                bDrag = false;
                bDragEnd = false;
                fDragSize= 0;
                fDragSpeed= 0;
                fScrollDir= 0;
                fingerID = -1;

                Scrolling(0);                
            }
            return false;
        }

        float fTouchPosX = touch.GetLTScreenPositionRate().x;
        // A drag starts only inside the 125 to 944 band; fDragSize is reset so TouchEnd can tell a
        // tap from a drag.
        if( fViewMinX <= fTouchPosX && fTouchPosX <= fViewMaxX ) {
            fDragSize = 0;
            fingerID = touch.fingerId;
            vDragPrev = touch.GetLTScreenPositionRate();
            fDragSpeed = 0;
            bDrag = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only the finger that began the drag is followed. Each move scrolls by the x delta, adds its
    /// size to fDragSize and stores it as the speed Update later coasts with.
    /// </summary>
    public void TouchMove(Vector2 vLTPos, BF2Touch touch)
    {
        if( fingerID != touch.fingerId ) return;

        if( bDrag ) {
            fDragSize += Mathf.Abs((touch.GetLTScreenPositionRate() - vDragPrev).x);
            Scrolling((touch.GetLTScreenPositionRate() - vDragPrev).x);
            fDragSpeed = (touch.GetLTScreenPositionRate() - vDragPrev).x;
            vDragPrev = touch.GetLTScreenPositionRate();
            if( fDragSpeed != 0 ) fScrollDir = fDragSpeed / Mathf.Abs(fDragSpeed);
        }
    }

    /// <summary>
    /// The final delta is merged with the last speed, keeping the larger magnitude in the final
    /// delta's direction and capping it at 10: a speed of 6 and a final delta of 14 give 14, capped
    /// to 10.
    /// </summary>
    public void TouchEnd(Vector2 vLTPos, BF2Touch touch)
    {
        if( fingerID != touch.fingerId ) return;
        
        if( bDrag ) {
            float fDiffpos = (touch.GetLTScreenPositionRate() - vDragPrev).x;
            if( fDiffpos < 0 ) {
                fDragSpeed = Mathf.Min(fDragSpeed, fDiffpos);
            } else {
                fDragSpeed = Mathf.Max(fDragSpeed, fDiffpos);
            }
            if( Mathf.Abs(fDragSpeed) > 10.0f )
                fDragSpeed = fDragSpeed/ Mathf.Abs(fDragSpeed)*10;

            if( fDragSpeed != 0 ) fScrollDir = fDragSpeed / Mathf.Abs(fDragSpeed);
            
            bDrag = false;
            bDragEnd = true;

            // Travel under 4 counts as a tap: the first column whose panel contains the point
            // opens the fish detail page and the chart hides.
            if( fDragSize < 4 ) {
                foreach(GUIRankingWorldRecord_Fish fish in listRank){
                    if( fish.panel.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) ){
                        GUIRankingMain.shared.guiDetailPage.Show(enRANKING_KIND.FISH, fish.tableFish);
                        Hide();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs only while the component is enabled, which the fade callbacks limit to when the chart
    /// is shown, and does nothing during a drag. Branches run in priority order: coasting,
    /// spring-back at either end, then snapping.
    /// </summary>
    void Update()
    {
        if( bDrag ) return; 
        // Coasting speed loses 10 per second and stops at once when Scrolling reports the
        // 150-pixel overrun.
        if( fDragSpeed > 3.0f){
            fDragSpeed = fDragSpeed - 10 * Time.deltaTime;
            if(Scrolling(fDragSpeed)){
                fDragSpeed = 0;
            }
        } else if(fDragSpeed < -3.0f){
            fDragSpeed = fDragSpeed + 10 * Time.deltaTime;
            if(Scrolling(fDragSpeed)){
                fDragSpeed = 0;
            }
        } else if(panelScroll.GetPosition().x > 0){
            // Past the right end the panel moves back a deltaTime × 10 fraction of the overrun
            // each frame, which eases it toward 0.
            float fTemp = Mathf.Lerp(0, panelScroll.GetPosition().x, Time.deltaTime*10);
            Scrolling(-fTemp);
            bDragEnd = false;
        } else if(panelScroll.GetPosition().x < fScrollMinX){
            float fTemp = panelScroll.GetPosition().x - fScrollMinX;
            fTemp = Mathf.Lerp(0, fTemp, Time.deltaTime*10);
            Scrolling(-fTemp);
            bDragEnd = false;
        } else if(bDragEnd){
            // Remainder past the last column edge: at x -300 it is 300 mod 146 = 8.
            int iTemp = Mathf.Abs((int)panelScroll.GetPosition().x) % (int)fXGap;
            float fTemp = 0;
            // With direction +1 the panel moves right by a deltaTime × 2 fraction of the
            // remainder, never more than the remainder, toward the edge at -292 in the example.
            if( fScrollDir == 1 ){
                fTemp = Mathf.Lerp(0, iTemp, Time.deltaTime*2);;
                if( fTemp > iTemp ){
                    fTemp = iTemp;
                }
                Scrolling(fTemp);
            } else {
                fTemp = Mathf.Lerp(0, fXGap - iTemp, Time.deltaTime*2);;
                if( fTemp > iTemp ){
                    fTemp = iTemp;
                }
                Scrolling(-fTemp);
            }
            // Snapping ends once the remainder is under one pixel.
            if( iTemp < 1 ){
                bDragEnd = false;
            }
        }

        // Speeds under 1 in either direction are zeroed.
        if(Mathf.Abs(fDragSpeed) < 1.0f) fDragSpeed = 0;
    }

    /// <summary>
    /// Within the range 0 to fScrollMinX the full delta applies; up to 150 past either end only
    /// half applies, and beyond that a tenth applies and true is returned. At x -10 with a delta of
    /// 40 the target 30 is past 0, so the panel moves to 10.
    /// </summary>
    bool Scrolling(float fPos)
    {
        Vector2 oldPos = panelScroll.GetPosition();
        float fLassticXPos = oldPos.x + fPos;

        bool bEnd = false;
        if(fLassticXPos > 150){
            fLassticXPos = oldPos.x + fPos*0.1f;
            bEnd = true ;
        }
        else if(fLassticXPos > 0){
            fLassticXPos = oldPos.x + fPos*0.5f;
        }

        if(fLassticXPos < fScrollMinX - 150){
            fLassticXPos = oldPos.x + fPos*0.1f;
            bEnd = true;
        }
        else if(fLassticXPos < fScrollMinX){
            fLassticXPos = oldPos.x + fPos*0.5f;
        }

        panelScroll.SetPosition(fLassticXPos, oldPos.y);
        // The animation matrix must be updated before UpdateList, which reads
        // panelScroll.aniMatrix.
        panelScroll.UpdateAniMatrix();
        UpdateList();	
        panelScroll.UpdateAnimationRecursively();

        return bEnd;
    }

    /// <summary>
    /// Scales the view band about the screen center by the panel's x scale, then hides a column
    /// whose origin is a full gap or more left of the band, so a partly visible column stays on, or
    /// at or beyond the band's right edge.
    /// </summary>
    void UpdateList()
    {
        float listMinX = BF2Screen.center.x + (fViewMinX-BF2Screen.center.x)*panelScroll.aniMatrix._11;
        float listMaxX = BF2Screen.center.x + (fViewMaxX-BF2Screen.center.x)*panelScroll.aniMatrix._11;
        foreach(GUIRankingWorldRecord_Fish fish in listRank)
        {
            Vector2 targetPos = (fish.panel.localMatrix*panelScroll.aniMatrix).MultiplyVector2(Vector2.zero);
            if(targetPos.x <= listMinX - fXGap){
                fish.panel.gameObject.SetActive(false);
            }
            else if(targetPos.x >= listMaxX){
                fish.panel.gameObject.SetActive(false);
            } else {
                fish.panel.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Enabling the component here starts Update only after the fade-in; the hide callback below
    /// stops it again.
    /// </summary>
    void PlayObjectTransitionEndDelegate_Show(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        this.enabled = true;
    }

    void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        this.enabled = false;
        panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// During application quit both the base cleanup and the input unregistering are skipped.
    /// </summary>
    protected override void OnDestroy()
    {
        if( BF2Global.bOnApplicationQuit ) return;
        base.OnDestroy();
        InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.RANKING_WORLD_RECORD);
    }
}
