/*
 * Builds a hidden menu panel of eight tappable text labels in two columns plus a reset-ranking
 * line, and sends a tap on a label to the matching ranking view on GUIRankingMain.shared before
 * fading itself out. Awake creates every label under the shared ranking panel and registers
 * TouchBegin on its own input layer; OnDestroy unregisters it unless the application is quitting.
 * Show and Hide are guarded by bShow and fade the panel, and their end callbacks turn off the
 * current map's stage transform or the panel itself. UpdateResetRank fills the reset line from
 * GUIRankingMain.shared.resetRank and, the first time, fades it in and starts a blink that
 * FixedUpdate advances.
 */
using System.Collections.Generic;
using UnityEngine;
using ElmeMex.Game.BigFish2;
using BF2UI;

/// <summary>
/// 바다 월드 랭킹 선택 윈도우
/// </summary>
public class GUIRankingTypeSelect : MonoBehaviour
{
    /// <summary>
    /// Root of every label here; all hit tests and fades act on this panel, and its active state is
    /// what TouchBegin checks first.
    /// </summary>
    protected internal PlayObjectPanel		panel;

    private SETextMesh_Play					textTitle;
    private SETextMesh_Play					textFishes;
    private SETextMesh_Play					textSingle;
    private SETextMesh_Play					textMulti;
	private SETextMesh_Play					textAqua;
		
	/// <summary>
	/// Right-hand column of labels, laid out on the same rows as the left column.
	/// </summary>
	private SETextMesh_Play					textMini_Casting;
	private SETextMesh_Play					textMini_LongCast;
	private SETextMesh_Play					textMini_Treasure;
	private SETextMesh_Play					textMini_SharkAttack;
	
	/// <summary>
	/// Starts fully transparent; the blink is created only after its first fade-in completes.
	/// </summary>
	private SETextMesh_Play					textResetRanking;
	private PlayObjectBlink					blinkResetRanking;
	
    /// <summary>
    /// Guards Show and Hide against repeats; it is set before each fade starts, not when the fade
    /// ends.
    /// </summary>
    public bool								bShow;

    private void Awake()
    {
        panel = PlayObjectPanel.CreatePanel(GUIRankingMain.shared.panel);
        // Offsets the panel by the negated screen center, and the child positions below are given
        // in that shifted frame.
        panel.SetPosition(- BF2Screen.center);
        panel.gameObject.SetActive(false);

        textTitle = SETextMesh_Play.CreateTextMeshPlay(panel, 408040160u );
        textTitle.SetPosition(480, 80);
        textTitle.SetCenterAlignment();

        // Rows sit 85 apart from y 220, so index 0 to 3 gives y 220, 305, 390 and 475.
        float fGap  = 85;
        int index   = 0;
        textFishes  = SETextMesh_Play.CreateTextMeshPlay(panel, 408040170u );
		textFishes.SetPosition(260, 220 + fGap*index ); ++index;
		textFishes.SetCenterAlignment(); 

        textSingle  = SETextMesh_Play.CreateTextMeshPlay(panel, 408040180u );
		textSingle.SetPosition(260, 220 + fGap*index ); ++index;
		textSingle.SetCenterAlignment(); 

        textMulti   = SETextMesh_Play.CreateTextMeshPlay(panel, 408040190u );
		textMulti.SetPosition(260, 220 + fGap*index );	++index;
		textMulti.SetCenterAlignment(); 

		textAqua   = SETextMesh_Play.CreateTextMeshPlay(panel, 408040195u ); 
		textAqua.SetPosition(260, 220 + fGap*index ); 	 ++index;
		textAqua.SetCenterAlignment(); 

		// Resetting index lines the right column (x 700) up with the same four rows as the left
		// column (x 260).
		index = 0 ;
		textMini_Casting = SETextMesh_Play.CreateTextMeshPlay(panel, 408040200u ); 
		textMini_Casting.SetPosition(700, 220 + fGap*index ); ++index;
		textMini_Casting.SetCenterAlignment(); 

		textMini_LongCast = SETextMesh_Play.CreateTextMeshPlay(panel, 408040210u ); 
		textMini_LongCast.SetPosition(700, 220 + fGap*index ); ++index;
		textMini_LongCast.SetCenterAlignment(); 

		textMini_Treasure = SETextMesh_Play.CreateTextMeshPlay(panel, 408040220u ); 
		textMini_Treasure.SetPosition(700, 220 + fGap*index ); ++index;
		textMini_Treasure.SetCenterAlignment(); 

		textMini_SharkAttack = SETextMesh_Play.CreateTextMeshPlay(panel, 408040221u ); 
		textMini_SharkAttack.SetPosition(700, 220 + fGap*index ); ++index;
		textMini_SharkAttack.SetCenterAlignment(); 

        textResetRanking = SETextMesh_Play.CreateTextMeshPlay(panel, 408020400u);
        textResetRanking.SetPosition(480, 615);
        textResetRanking.SetCenterAlignment();
        // Alpha 0 here is the signal UpdateResetRank uses to decide that the line has not been
        // faded in yet.
        textResetRanking.SetColor( new Color(1, 1, 1, 0) );

        // Only a begin handler is registered on this layer; move and end are passed as null.
        InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, (int)enINPUT_LAYER.RANKING_TYPE_SELECT);	// 최상위
    }	
	
    /// <summary>
    /// Returns without changing anything when there is no reset rank, when Awake has not built the
    /// label yet, or when the fish code is not in the table.
    /// </summary>
    public void UpdateResetRank()
    {
        if( GUIRankingMain.shared.resetRank == null ) return;
        if( textResetRanking == null ) return;

		// The score is stored in hundredths, so 12345 becomes 123.45 before it is localized.
		float resetScoreInKg = stUserFishInfo.GetLocalizeWeight(GUIRankingMain.shared.resetRank.m_score/100.0f);
        BF2TableElementFish fish = BF2Table.shared.GetElement_FISH( GUIRankingMain.shared.resetRank.m_scoreParam );
        if( fish == null ) return;

        // Format arguments are, in order, nickname, localized weight and fish name.
        textResetRanking.textMesh.SetAppendFormatInTable(0, GUIRankingMain.shared.resetRank.m_nickname, resetScoreInKg, fish.GetElementStrName().GetString()); 

        // Fades in only while alpha is exactly 0, so later calls just refresh the text.
        if( textResetRanking.GetColor().a == 0) {
            PlayObjectTransitionColor.CreateTransitionFadeIn(textResetRanking, 0.5f, ResetRankText_FadeInComplete);
        }
    }

    /// <summary>
    /// The null check creates the blink once, so a second fade-in never replaces a running blink.
    /// </summary>
    void ResetRankText_FadeInComplete(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        if( blinkResetRanking == null ) {
            // The blink is built with a 0.7 value and white at alpha 0.2.
            blinkResetRanking = new PlayObjectBlink(playObjectBase, 0.7f, new Color(1, 1, 1, 0.2f));
        }
    }
    
    /// <summary>
    /// The blink has no update of its own; it advances only through this call.
    /// </summary>
    void FixedUpdate()
    {
        if( blinkResetRanking != null ){
            blinkResetRanking.FixedUpdate();
        }
    }

    /// <summary>
    /// The panel becomes active at once but stays invisible until the 0.5 s fade-in starts after a
    /// further 0.5 s delay.
    /// </summary>
    public void Show()
    {
        if( bShow ) return;
        bShow = true;
        panel.gameObject.SetActive(true);
        PlayObjectTransitionColor.CreateTransitionFadeIn(panel, 0.5f, PlayObjectTransitionEndDelegate_Show).fDelay = 0.5f;
    }

    /// <summary>
    /// Removing queued transitions first stops a pending fade-in from competing with the fade-out;
    /// the panel stays active until the fade-out callback.
    /// </summary>
    public void Hide()
    {
        if( ! bShow ) return;
        PlayObjectTransitionManager.shared.Remove( panel );
        bShow = false;
        PlayObjectTransitionColor.CreateTransitionFadeOut(panel, 0.5f, PlayObjectTransitionEndDelegate_Hide);
    }

    /// <summary>
    /// Returns false while the panel is inactive and true while any transition on it runs, so taps
    /// during a fade do nothing. Labels are tested in a fixed order and the first hit wins; each
    /// hit plays the button sound, opens its view and hides this menu.
    /// </summary>
    public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if( ! panel.gameObject.activeSelf ) return false;
        if( PlayObjectTransitionManager.shared.IsContain(panel) ) return true;

        // This label opens the world record chart; the labels below all open guiDetailPage with
        // their own ranking kind.
        if( textFishes.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) ){
            BF2Sound.PlayButtonPush();
            GUIRankingMain.shared.guiWorldRecord.Show();
            Hide();
            return true;
        }

        if( textSingle.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) ){
            BF2Sound.PlayButtonPush();
            GUIRankingMain.shared.guiDetailPage.Show( enRANKING_KIND.SINGLE );
            Hide();
            return true;
        }

        if( textMulti.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) ){
            BF2Sound.PlayButtonPush();
            GUIRankingMain.shared.guiDetailPage.Show( enRANKING_KIND.MUTLI );
            Hide();
            return true;
        }

		if( textAqua.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) ){
            BF2Sound.PlayButtonPush();
            GUIRankingMain.shared.guiDetailPage.Show( enRANKING_KIND.AQUARIUM );
            Hide();
            return true;
        }
		if( textMini_Casting.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) ){
            BF2Sound.PlayButtonPush();
            GUIRankingMain.shared.guiDetailPage.Show( enRANKING_KIND.MINI_CASTING );
            Hide();
            return true;
        }
		
		if( textMini_LongCast.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) ){
            BF2Sound.PlayButtonPush();
            GUIRankingMain.shared.guiDetailPage.Show( enRANKING_KIND.MINI_LONGCAST );
            Hide();
            return true;
        }
		if( textMini_Treasure.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) ){
            BF2Sound.PlayButtonPush();
            GUIRankingMain.shared.guiDetailPage.Show( enRANKING_KIND.MINI_TREASURE );
            Hide();
            return true;
        }
		if( textMini_SharkAttack.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) ){
            BF2Sound.PlayButtonPush();
            GUIRankingMain.shared.guiDetailPage.Show( enRANKING_KIND.MINI_SHARK );
            Hide();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Once the menu has faded in, the current map's stage transform is turned off.
    /// </summary>
    void PlayObjectTransitionEndDelegate_Show(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive(false);            
    }
    
    /// <summary>
    /// Deactivating only after the fade-out lets the fade remain visible.
    /// </summary>
    void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// During application quit the input layer is left registered.
    /// </summary>
    void OnDestroy()
    {
        if( BF2Global.bOnApplicationQuit ) return;
        InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.RANKING_TYPE_SELECT);
    } 
}
