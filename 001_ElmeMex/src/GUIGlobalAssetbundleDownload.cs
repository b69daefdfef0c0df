/*
 * Shows a dimmed, modal download overlay while asset bundles stream. TryGetStreaming creates the
 * component, keeps the caller's callback and hands the request to SEWebStreaming, which reports
 * each bundle to Delegate_WebStreamingResult. Awake builds the panel, loading sprite and gauge and
 * disables input; Update keeps them placed and, once streaming has been pending for two seconds,
 * fades the panel in and fills the gauge. On the final result the callback runs once, successful
 * bundles are unloaded if any failed, and the object is destroyed with input enabled again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GUIGlobalAssetbundleDownload : MonoBehaviour {

	/// <summary>
	/// Only moves from HIDE to FADE_IN here, so the fade-in starts once per download.
	/// </summary>
	private enGlobalAssetbundleDownload_State state = enGlobalAssetbundleDownload_State.HIDE;

	private PlayObjectPanel panel = null;
	
	private SpritePlay sprEntire = null;
	private SpritePlay sprLoading = null;
	
	PlayObjectPanel panelGauge = null;
	SpritePlay sprGaugeBG = null;
	SpritePlay sprProgressBar = null;
	OrientedRect rcGauge = null;
	
	System.Action<AssetBundleRefCount[] , bool> actionResult = null;
	List<AssetBundleRefCount> listAssetBundleRef = new List<AssetBundleRefCount>();
	
	
	bool bAllSuccess = true;
	
	float fDownloadTime = 0;
	float fLastProgress = 0;

	public static void TryGetStreaming ( System.Action<AssetBundleRefCount[] , bool> actionResult , params object[] objs )
	{
		GameObject gmoButton = new GameObject("GUIGlobalAssetbundleDownload");
		GUIGlobalAssetbundleDownload com = gmoButton.AddComponent<GUIGlobalAssetbundleDownload>();
		com.actionResult = actionResult;
		
		
		SEWebStreaming.shared.TryGetStreaming( com.Delegate_WebStreamingResult, objs );
	}
	
	void Awake()
	{			
		panel = PlayObjectPanel.CreatePanel( BF2Global.shared.GetCurrentGUICustum(), "DownloadPanel"); 
		panel.gameObject.SetActive( false );
		
		sprEntire = SpritePlay.CreateEntireImage( panel );
		sprEntire.SetColor( new Color( 0.0f , 0.0f, 0.0f, 0.8f) );
		
		sprLoading = SpritePlay.CreateSpritePlay( panel , BF2FilePath.BUILTIN + "DOWNLOAD_PROGRESS/DOWNLOAD_PROGRESS.ISP" , 2 );
		
		
		panelGauge = PlayObjectPanel.CreatePanel( panel , "GaugePanel" );
		
		sprGaugeBG = SpritePlay.CreateSpritePlay( panelGauge , BF2FilePath.BUILTIN + "DOWNLOAD_PROGRESS/DOWNLOAD_PROGRESS.ISP" , 0 );
		
		sprProgressBar = SpritePlay.CreateSpritePlay( panelGauge , BF2FilePath.BUILTIN + "DOWNLOAD_PROGRESS/DOWNLOAD_PROGRESS.ISP" , 1 );
		// Collision box 10 of the gauge background gives the bar's full width and left edge.
		rcGauge =  sprGaugeBG.getCollisionBoxWithID( 10 , false );
		
		SetGaugeProgress( 0 );
		
		sprProgressBar.SetPosition(rcGauge.GetBoundaryRect().left, 0);
		
		// Called once so positions and layout are set before the first frame.
		Update();
		
		InputControl.shared.InputDisable();
	}
	void SetGaugeProgress( float fGaugeValue )
	{
		// Bar width is gauge width times the fraction, e.g. 0.5 on a 300-pixel gauge gives 150.
		sprProgressBar.SetScalePixel( rcGauge.Width() * fGaugeValue , sprProgressBar.currentSprInfo.originHeight );
	}

	
	
	void Update()
	{
		
		// scaling
		if( PlayObjectRootGUI.shared != null )
		{
			sprLoading.SetWorldPosition( 0 , 100 );
			panelGauge.SetWorldPosition( 0 , 0 );
		}
		else
		{
			sprLoading.SetWorldPosition( 480 , 420 );
			panelGauge.SetWorldPosition( 480 , 320 );
		}
		
		
		panel.UpdateAnimationRecursively();
		
		
		if( SEWebStreaming.shared.GetRemainingCount() == 0 )
		{
			fDownloadTime = 0;
		}
		else
		{
			fDownloadTime += Time.deltaTime;
			
			// The overlay appears only after 2 seconds of continuous pending work; the timer
			// resets whenever none remain.
			if( fDownloadTime >= 2.0f )
			{
				if( state == enGlobalAssetbundleDownload_State.HIDE )
				{
					state = enGlobalAssetbundleDownload_State.FADE_IN;
					panel.gameObject.SetActive( true );
					
					PlayObjectTransitionManager.shared.Remove( panel );		
					PlayObjectTransitionColor.CreateTransitionFadeIn( panel , 0.5f , null );
				}
				
				float fGaugeValue = 0;
				if( SEWebStreaming.shared.GetRemainingCount() > 0 )
				{
					int nNowDoneCount = SEWebStreaming.shared.GetRequestedCount() - SEWebStreaming.shared.GetRemainingCount();
					
					// Finished bundles plus the current one's progress, each weighted 1/requested;
					// e.g. 4 requested, 1 remaining at 0.6 gives 3/4 + 0.6/4 = 0.9.
					fGaugeValue = nNowDoneCount * ( 1.0f / SEWebStreaming.shared.GetRequestedCount() );
					
					fGaugeValue += SEWebStreaming.shared.GetCurrentProgress()* ( 1.0f / SEWebStreaming.shared.GetRequestedCount() );
					
				}
				else
				{
					fGaugeValue = SEWebStreaming.shared.GetCurrentProgress();
				}
				SetGaugeProgress( fGaugeValue );
				
			}
		}
	}
	
		
	void Delegate_WebStreamingResult( AssetBundleRefCount assetBundleRef, bool bSuccess )
	{
		
		if( bSuccess == false )
		{
			bAllSuccess = false;
		}
		else
		{
			listAssetBundleRef.Add( assetBundleRef );
		}
		
		
		// A remaining count of 1 is treated as this being the final result; earlier results only
		// collect.
		if( SEWebStreaming.shared.GetRemainingCount() == 1 )
		{
			if( bAllSuccess == false )
			{
				foreach ( AssetBundleRefCount refCount in listAssetBundleRef )
				{
					SEWebStreaming.shared.UnLoadAssetbundles( refCount.name );
				}
			}
			actionResult( listAssetBundleRef.ToArray(), bAllSuccess);
			
			GameObject.DestroyImmediate( gameObject );
			
			InputControl.shared.InputEnable();
		}
	}

	void OnDestroy()
	{
		panel.Destroy();
	}

}
