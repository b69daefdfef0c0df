/*
 * Runs the ring-shaped progress gauge shown on a panel after a strengthen result. OnStart records
 * the target colour, builds the panel, the main-frame animation and the ring, then stores the end
 * callback. Each DrawGauge call while the panel exists adds one step. SetGaugeValue passes the
 * clamped fraction to the ring and tints it from white toward the target colour. When the ring
 * reports it is fully shown, OnEnd destroys the panel and the callback runs.
 */
using UnityEngine;

public class GUIDonutGaugeMain
{
	Vector2 centerPosition = Vector2.zero;

	PlayObjectPanel playObjectStrengthenPanel;
	AnimationPlay aniMainFrame;

	SpritePlay sprStrengthenGaugeMove;

	GUIDonutGaugePlay donutGaugePlay;
	Color targetDonutColor = Color.white;

	float fGaugeValue;
	/// <summary>
	/// Number of steps that maps to a full ring. Init_UIs computes it, and it divides both the fill
	/// rate and the colour blend.
	/// </summary>
	float fGaugeValueMax;
	int strengthenBeforeEnchant;

	CloseDialog_End deleEndDonutGauge;

	public GUIDonutGaugeMain()
	{
		centerPosition = new Vector2 (175.0f, 23.0f);
	}

	public bool IsStrengthen()
	{
		return playObjectStrengthenPanel != null;
	}

	// 도넛게이지
	void SetGaugeValue(float gaugeValue_)
	{
		fGaugeValue = gaugeValue_;
		
		// The fraction is capped at 1 because the ring cannot take a rate above 1. A true return
		// means its last segment is fully opaque.
		if ( donutGaugePlay.SetRemainingRate( Mathf.Min( fGaugeValue/fGaugeValueMax, 1.0f ) ) == true )
		{
			// The panel is destroyed before the callback runs, so IsStrengthen already returns
			// false inside it.
			GaugeEndProcess();
			
			if ( deleEndDonutGauge != null )
			{
				deleEndDonutGauge();
			}
		}
		donutGaugePlay.UpdateAnimationRecursively();
		donutGaugePlay.SetColor(GetGaugeAdjustColor());
	}
	
	Color GetGaugeAdjustColor()
	{
		// Blends linearly from white at rate 0 to the target at rate 1. For example, target
		// (1,0,0,1) at rate 0.5 gives white minus (0,1,1,0)*0.5, which is (1,0.5,0.5,1).
		Color sub = Color.white - targetDonutColor;
		
		float rate = Mathf.Min( fGaugeValue / fGaugeValueMax, 1.0f );;
		
		return (Color.white - sub * rate);
	}
	
	void Init_UIs(bool bIsLuckyFeather)
	{
		// A second OnStart while the panel exists keeps the current UI and only updates the
		// colour, level and callback.
		if ( playObjectStrengthenPanel != null )
		{
			return;
		}

		playObjectStrengthenPanel = PlayObjectPanel.CreatePanel(PlayObjectRoot.shared , "playObjectStrengthenPanel" );
		playObjectStrengthenPanel.SetWorldPosition(BF2Screen.center);

		if (bIsLuckyFeather)
		{
			aniMainFrame = AnimationPlay.CreateAnimationPlay(playObjectStrengthenPanel, BF2FilePath.BUILTIN_SHOP + "UPGRADE/SHOP_UPGRADE.ANI", 0 ); //특화도 성공
		}
		else
		{
			aniMainFrame = AnimationPlay.CreateAnimationPlay(playObjectStrengthenPanel, BF2FilePath.BUILTIN_SHOP + "UPGRADE/SHOP_UPGRADE.ANI", 1 ); //일반 성공
		}

		aniMainFrame.SetPosition(0.0f, -1.0f);
		aniMainFrame.SetMaxLoopCnt(1);
		aniMainFrame.playEndDelegate = AniMainFrameEnd;
		fGaugeValueMax = aniMainFrame.TotalFrame + 1;

		donutGaugePlay = GUIDonutGaugePlay.CreateDonutGaugePlay( playObjectStrengthenPanel, BF2FilePath.BUILTIN_SHOP + "UPGRADE/SHOP_UPGRADE_EFFECT.ISP", ( -90.0f ), 2.0f, targetDonutColor  );
		donutGaugePlay.SetPosition( 180.0f, 20.0f );
		
		// Subtracts the number of calls a segment needs to fade in, about 20 at the ring's 0.05
		// step. The last segment only starts fading once the rate reaches 1, so the fill plus that
		// final fade takes about TotalFrame + 1 steps in all.
		fGaugeValueMax -= donutGaugePlay.GetVertexAlphaPerFrame();

		playObjectStrengthenPanel.UpdateAnimationRecursively();
	}

	// 메인UI - Open( 강화 팝업이 나오는 Ani )
	void AniMainFrameEnd(PlayObjectBase obj)
	{
		aniMainFrame.GetAniTrackPlayObjectBaseForName("FIRE").InActive();
	}

	public void OnStart( int beforeEnchant, bool bLuckyFeather_, Color targetColor, CloseDialog_End deleEndDonutGauge_ )
	{
		strengthenBeforeEnchant = beforeEnchant;
		targetDonutColor = targetColor;

		// UI Init
		Init_UIs(bLuckyFeather_);

		// donut gauge end delegate
		deleEndDonutGauge = deleEndDonutGauge_;
	}

	public void OnEnd()
	{
		// Nulling the panel makes IsStrengthen false, and DrawGauge does nothing until the next
		// OnStart.
		if ( playObjectStrengthenPanel != null )
		{
			playObjectStrengthenPanel.Destroy();
			playObjectStrengthenPanel = null;
		}
		
		fGaugeValue = 0.0f;
	}

	void GaugeEndProcess()
	{
		OnEnd();
	}

	void ResultSuccessed(uint id, int level)
	{
		GUIStrengthenMainFrame.shared.OnSuccessStrengthenImage(id, level);
	}

	void ResultFailed(uint id, int level, bool bKeepEnchant_)
	{
		GUIStrengthenMainFrame.shared.OnFailedStrengthenImage(id, level, bKeepEnchant_);
	}

	void SetStaticImageModeComplete()
	{
	}

	// for ArcadeDebug
	public void DrawGauge()
	{
		if ( playObjectStrengthenPanel != null )
		{
			SetGaugeValue(fGaugeValue+1.0f);
		}
	}
};
