/*
 * Acts as the root of a scene's play-object tree, stepping and drawing it. Awake makes the newest
 * instance the static shared root, and PlayObjectInsert adds children to that root. Each
 * FixedUpdate runs the queued end callbacks, resets the root's animated matrix and color to its
 * local ones, then steps the children and the sound manager. OnRenderObject stores the camera's
 * view-projection in matVP before drawing the tree.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class PlayObjectRoot : PlayObjectBase, IPlayObjectManager
{
    public static PlayObjectRoot prevShared = null;							// 1つ前のシーン
	public static PlayObjectRoot shared = null;								// 現在のシーン


	// ルートのプレイオブジェクト
	public static Matrix4x4 matVP;											// ルートカメラの射影行列

	/// <summary>
	/// Static queue of end callbacks keyed by the finished object, so each object holds at most one
	/// pending callback.
	/// </summary>
	public static Dictionary<PlayObjectBase, PlayEndDelegate> dicPlayEndDelegate = new Dictionary<PlayObjectBase, PlayEndDelegate>();
	private Camera aquariumEditorCamera = null;

	#region public Method
	
	public static void PlayObjectInsert( int layer, IPlayObjectManager playObject )
	{
		// Throws NullReferenceException until some root has run Awake and set shared.
		shared.playObjectManager.Insert( layer, playObject );
	}
	#endregion

	#region MonoBehaviour 関数

	protected override void Awake()
	{
		base.Awake();

		prevShared	= shared;
		shared		= this;

		// A disabled MonoBehaviour gets no FixedUpdate calls from Unity, but this public method
		// can still be called directly.
		if( Application.loadedLevelName.Contains( "Test" ) == false )
		{
			enabled	= false;
		}
	}

	// Use this for initialization
	void Start()
	{
	}

	public void FixedPlay()
	{
	}
	

	public void FixedUpdate()
	{
		// 再生終了デリゲート
		int nCount = dicPlayEndDelegate.Count;
		if( nCount > 0 )
		{
			PlayEndDelegate	[]delegateValueList	= new PlayEndDelegate[ nCount ];
			PlayObjectBase	[]keyList			= new PlayObjectBase[ nCount ];

			// Dictionary Keys and Values enumerate in matching order, so keyList[i] pairs with
			// delegateValueList[i].
			dicPlayEndDelegate.Keys.CopyTo( keyList, 0 );
			dicPlayEndDelegate.Values.CopyTo( delegateValueList, 0 );

			for( int i = 0; i < delegateValueList.Length; i++ )
			{
				// Example: with entries A and B, A's callback queues C. After A is removed the
				// count is 2 against nCount 1, so the loop restarts over B and C.
				delegateValueList[ i ]( keyList[ i ] );

				dicPlayEndDelegate.Remove( keyList[ i ]);
				nCount--;

				// nCount already counts this entry's removal. A different count means the
				// callback removed or queued other entries, so the loop restarts on a fresh copy.
				if( nCount != dicPlayEndDelegate.Count )
				{
					//配列が変わった場合は最初やり直し
					i	= -1;
					nCount	= dicPlayEndDelegate.Count;
					delegateValueList	= new PlayEndDelegate[ nCount ];
					keyList				= new PlayObjectBase[ nCount ];
					dicPlayEndDelegate.Keys.CopyTo( keyList, 0 );
					dicPlayEndDelegate.Values.CopyTo( delegateValueList, 0 );
				}
			}
			dicPlayEndDelegate.Clear();
		}

		aniMatrix = localMatrix;
		aniColor = localColor;

		playObjectManager.FixedPlay();

        if ((SESoundManager.shared != null))
		{
            SESoundManager.shared.FixedPlay();
		}
	}
	#endregion

	private void OnRenderObject()
	{
        // Draws only for the main camera or the aquarium editor camera, and skips cameras whose
        // culling mask is empty.
        if( Camera.current == Camera.main || Camera.current == aquariumEditorCamera ) {
            if (Camera.current.cullingMask != 0) {
                if (GUIFacebookWeb.shared != null)
                {
                    GUIFacebookWeb.shared.RootRenderObject(playObjectManager);
                }
                else
                {
                    // Passing true when the camera renders into a texture lets Unity adjust the
                    // projection for that target.
                    Matrix4x4 proj = GL.GetGPUProjectionMatrix(Camera.current.projectionMatrix, Camera.current.targetTexture != null);
                    Matrix4x4 view = Camera.current.worldToCameraMatrix;
                    matVP = proj * view;

                    playObjectManager.OnRenderObject();
                }
            }
        }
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
