/*
 * Drives an experience gauge panel that fills toward a target fraction and shows the player's
 * level as digit sprites. Setup builds the sprites and leaves the panel hidden. Show_InGame slides
 * the panel on screen, and when the slide ends the gauge target is set from the current
 * experience, with GaugeProgressComplete as the finish callback. FixedUpdate moves fGaugeValue
 * toward fToGaugeValue each tick and fires the pending callback once they meet, which opens the
 * level-up popup. Closing that popup syncs the server profile, runs the fishing-result follow-up
 * and redraws the level digits.
 */
using UnityEngine;
using System;

public class GUIGlobalLevelExpBar : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before the component wakes and after it
    /// is destroyed.
    /// </summary>
    public static GUIGlobalLevelExpBar shared = null;

    protected internal PlayObjectPanel      panel;

    /// <summary>
    /// Displayed fill fraction, which FixedUpdate moves toward fToGaugeValue; the drawn gauge width
    /// is the rcGauge width times this value.
    /// </summary>
    private float                           fGaugeValue;
    private float                           fToGaugeValue;
    private SpritePlay                      expGauge;
    private SpritePlay                      sprLevelText;
    private SpritePlay                      sprLevel;

    /// <summary>
    /// Callback waiting for the animated fill to reach its target; null when nothing is pending, in
    /// which case FixedUpdate neither stops the rise sound nor calls anything.
    /// </summary>
    private Action                          actionGaugeMoveEnd;
    private OrientedRect                    rcGauge;

    private bool                            bHide = false;

    public void Setup( PlayObjectBase parent, float fGaugeValue_ )
    {
        // Current and target start equal, so FixedUpdate has nothing to animate until
        // SetfGaugeValue is called.
        fToGaugeValue = fGaugeValue = fGaugeValue_;

        panel = PlayObjectPanel.CreatePanel( parent, "GUIGlobalLevelExpBar" );
        expGauge = SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN + "UI/UI_EXPGAGE.ISP", 2 );
        SpritePlay sprRect = SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN + "UI/UI_EXPGAGE.ISP", 1 );
        // Frame 1 is used to read collision box 10, whose width is the gauge length at full fill;
        // the level text sprite is later parented to this frame.
        rcGauge = sprRect.getCollisionBoxWithID( 10, false );
        expGauge.SetScalePixel( rcGauge.Width() * fGaugeValue, expGauge.currentSprInfo.originHeight );

        sprLevelText = SpritePlay.CreateSpritePlay( sprRect, BF2FilePath.BUILTIN + "UI/UI_EXPGAGE.ISP", 0 );

        expGauge.SetPosition( rcGauge.GetBoundaryRect().left, 0.0f );

        // The panel starts inactive with bHide true, which Show_InGame needs before it will slide
        // in.
        panel.gameObject.SetActive( false );
        bHide = true;
        SESoundTable.shared.GetSoundInfo( enSoundType.ETC, 21 );

        UpdateLevel();
    }

    public void SetPosition( Vector2 vPos )
    {
        panel.SetPosition( vPos );
    }

    public void SetfGaugeValue( float fToGaugeValue_, bool bImmediate, Action action )
    {
        // Only the upper bound is clamped, so any value above 1 becomes 1.
        if ( fToGaugeValue_ > 1.0f )
            fToGaugeValue_ = 1.0f;

        actionGaugeMoveEnd = action;
        // An immediate change, or a target equal to the current value, resizes at once and runs
        // the callback synchronously without the rise sound. FixedUpdate then finds the values
        // equal with no callback and does nothing more.
        if ( bImmediate || fGaugeValue == fToGaugeValue_ )
        {
            fGaugeValue = fToGaugeValue = fToGaugeValue_;
            expGauge.SetScalePixel( rcGauge.Width() * fGaugeValue, expGauge.currentSprInfo.originHeight );
            if ( actionGaugeMoveEnd != null )
                actionGaugeMoveEnd();
            actionGaugeMoveEnd = null;
        }
        else
        {
            // Only the target moves here; FixedUpdate animates the fill, then stops the sound and
            // runs the callback when the fill arrives.
            fToGaugeValue = fToGaugeValue_;

            // 게이지 상승 사운드 (시작)
            SESoundManager.shared.PlayClip( SESoundTable.shared.GetSoundInfo( enSoundType.ETC, 21 ).audioClip, true, false );
        }
    }

	void Awake()
	{
		shared = this;
	}

    void FixedUpdate()
    {
        // The step is a quarter of the frame time, so a full 0 to 1 fill takes four seconds; for
        // example, 0.25 to 0.75 takes two.
        fGaugeValue = Mathf.MoveTowards( fGaugeValue, fToGaugeValue, Time.deltaTime / 4.0f );
        expGauge.SetScalePixel( rcGauge.Width() * fGaugeValue, expGauge.currentSprInfo.originHeight );

        if ( fGaugeValue == fToGaugeValue )
        {
            // Checking for a pending callback makes the sound stop and the callback run once per
            // animated move, not on every tick the bar stays at its target.
            if ( actionGaugeMoveEnd != null )
            {
                // 게이지 상승 사운드 (끝)
                SESoundManager.shared.StopClip( SESoundTable.shared.GetSoundInfo( enSoundType.ETC, 21 ).audioClip );
                actionGaugeMoveEnd();
                actionGaugeMoveEnd = null;
            }
        }
    }

	void OnDestroy()
	{
		shared = null;
	}

    void UpdateLevel()
    {
        // 현재 레벨 스프라이트
        if ( sprLevel != null )
        {
            sprLevel.Destroy();
            sprLevel = null;
        }

        // Digit frames start at index 3. Level 27 draws frame 5 for the tens and frame 10 for the
        // ones, with the ones sprite 20 pixels to the right; level 7 draws frame 10 alone.
        if ( UserProfileInfo.shared.Level >= 10 )
        {
            sprLevel = SpritePlay.CreateSpritePlay( sprLevelText, BF2FilePath.BUILTIN + "UI/UI_EXPGAGE.ISP", 3 + UserProfileInfo.shared.Level/10 );
            sprLevel.SetPosition( -185.0f, -18.0f );

            SpritePlay sprLevel2 = SpritePlay.CreateSpritePlay( sprLevel, BF2FilePath.BUILTIN + "UI/UI_EXPGAGE.ISP", 3 + UserProfileInfo.shared.Level%10 );
            sprLevel2.SetPosition( 20.0f, 0.0f );
        }
        else
        {
            sprLevel = SpritePlay.CreateSpritePlay( sprLevelText, BF2FilePath.BUILTIN + "UI/UI_EXPGAGE.ISP", 3 + UserProfileInfo.shared.Level );
            sprLevel.SetPosition( -185.0f, -18.0f );
        }
    }

    void LevelUpPopupEnd()
    {
        if ( BFProxyServer.shared.Server.IsLogin == true )
        {
            // Only a logged-in session is touched. The server's level and experience are rewritten
            // only when they differ from the local level plus one or from the local current
            // experience.
            if ( BFProxyServer.shared.Server.Me.Level != (byte)( UserProfileInfo.shared.Level + 1 )
                || (int)BFProxyServer.shared.Server.Me.Star != (int)UserProfileInfo.shared.currentLevelExp )
                BFProxyServer.shared.Server.Me.UpdateLevel( (byte)( UserProfileInfo.shared.Level + 1 ), (uint)UserProfileInfo.shared.currentLevelExp );
        }

		GUIPopupFishingResult.shared.Process_AfterFishingResultClose();

        // Redrawn last, after the server sync and the fishing-result step.
        UpdateLevel();
    }

    void GaugeProgressComplete()
    {
        GUIPopupFishingLevelUp.shared.SetupLevelUp( LevelUpPopupEnd );
    }

    void PlayObjectTransitionEndDelegate_Show_InGame( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase )
    {
        // Float division, so 150 of 200 needed gives 0.75; anything at or above the requirement is
        // clamped to a full bar.
        int     nLevelUpNeedExp = UserProfileInfo.GetLevelUpNeedExpByLevelType( UserProfileInfo.shared.LevelType );
        float   fTemp = (float)UserProfileInfo.shared.currentLevelExp / (float)nLevelUpNeedExp;

        if ( fTemp >= 1.0f )
            fTemp = 1.0f;

        // GaugeProgressComplete is passed whatever the fraction is, so the level-up popup opens
        // when this fill finishes.
        SetfGaugeValue( fTemp, false, GaugeProgressComplete );
    }

    public void Show()
    {
        panel.gameObject.SetActive( true );
        bHide = false;
    }

    public void Hide()
    {
        SESoundManager.shared.StopClip( SESoundTable.shared.GetSoundInfo( enSoundType.ETC, 21 ).audioClip );
        panel.gameObject.SetActive( false );
        bHide = true;
    }

    public void Show_InGame()
    {
        if ( bHide == false)
            return;

        // The panel starts at y -100 and slides to y 60 over 0.5. It is activated right away so
        // the slide is visible, and the gauge fill only begins in the end delegate.
        panel.SetPosition( 480.0f, -100.0f );
        PlayObjectTransitionPosition.CreateTransition( panel, new Vector2( 480.0f, 60.0f ), 0.5f, 1000,
                                                        new PlayObjectTransitionEndDelegate( PlayObjectTransitionEndDelegate_Show_InGame ) );
        panel.gameObject.SetActive( true );
        bHide = false;
    }

    void PlayObjectTransitionEndDelegate_Hide_InGame( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase )
    {
        // Deactivation waits for the slide-out to finish, so the panel stays visible while it
        // moves.
        panel.gameObject.SetActive( false );
    }

    public void Hide_InGame()
    {
        if ( bHide == true )
            return;

        // bHide flips before the slide, so a second call during the slide returns early.
        bHide = true;
        PlayObjectTransitionPosition.CreateTransition( panel, new Vector2( 480.0f, -100.0f ), 0.5f, 1000, 
                                                        new PlayObjectTransitionEndDelegate( PlayObjectTransitionEndDelegate_Hide_InGame ) );
    }

}
