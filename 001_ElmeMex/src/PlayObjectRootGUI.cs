/*
 * Runs a second root tree, drawn only through FloatZoomCamera.shared's camera, with its own
 * shared, prevShared and end-callback queue. FixedUpdate fires and clears the queued callbacks,
 * resets the animated matrix and color, and steps the children and the sound manager.
 * OnRenderObject writes PlayObjectRoot.matVP for the tree it draws.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlayObjectRootGUI : PlayObjectBase, IPlayObjectManager
{
    public static PlayObjectRootGUI prevShared = null;							// 1つ前のシーン
	public static PlayObjectRootGUI shared = null;								// 現在のシーン

	public static Dictionary<PlayObjectBase, PlayEndDelegate> dicPlayEndDelegate = new Dictionary<PlayObjectBase, PlayEndDelegate>();
	
	public static void PlayObjectInsert( int layer, IPlayObjectManager playObject )
	{
		shared.playObjectManager.Insert( layer, playObject );
	}


	#region MonoBehaviour 関数
	
	// Use this for initialization
	protected override void Awake()
	{
		base.Awake();

		prevShared	= shared;
		shared		= this;

		if( Application.loadedLevelName.Contains( "Test" ) == false )
		{
			enabled	= false;
		}
	}

	void Start()
	{
	}
	

	public void FixedPlay()
	{
	}
	

	public void FixedUpdate()
	{
		// Callbacks must leave this dictionary unchanged, because altering a Dictionary during
		// foreach throws InvalidOperationException.
		foreach( KeyValuePair<PlayObjectBase,PlayEndDelegate> data in dicPlayEndDelegate )
		{
			data.Value( data.Key );
		}
		dicPlayEndDelegate.Clear();

		aniMatrix = localMatrix;
		aniColor = localColor;

		playObjectManager.FixedPlay();

		if( ( SESoundManager.shared != null ) )
		{
		SESoundManager.shared.FixedPlay();
	}
	}
	#endregion


	private void OnRenderObject()
	{
		if( Camera.current != FloatZoomCamera.shared.camera )
		{
			return;
		}

		if( GUIFacebookWeb.shared != null )
		{
			GUIFacebookWeb.shared.RootRenderObject( playObjectManager );
			return;
		}

		// Unlike PlayObjectRoot, the projection is never flagged as rendering into a texture.
		Matrix4x4 proj = GL.GetGPUProjectionMatrix(Camera.current.projectionMatrix, false);
		Matrix4x4 view = Camera.current.worldToCameraMatrix;
		// Writes the matVP shared with PlayObjectRoot, so whichever root drew last sets the value.
		PlayObjectRoot.matVP = proj * view;

		playObjectManager.OnRenderObject();
	}


	#region IPlayObjectManger メンバ
	public GameObject GetGameObject()
	{
		return gameObject;
	}

	public PlayObjectManager GetPlayObjectManager()
	{
		return playObjectManager;
	}

	public void SetLayerInManager( int nLayer )
	{
		nLayerInManager = nLayer;
	}

	public int GetLayerInManager()
	{
		return nLayerInManager;
	}

	public override enPlayObjectType GetPlayObjectType()
	{
		return enPlayObjectType.ROOT;
	}
	
	public void Destroy()
	{
		GetPlayObjectManager().DestroyAllObject( true );
	}
	#endregion
}
