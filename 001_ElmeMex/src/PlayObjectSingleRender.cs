/*
 * Steps and draws a play-object tree for the main camera, but sets no static shared root, queues
 * no end callbacks and steps no sound. FixedUpdate resets the animated matrix and color to the
 * local ones before stepping the children. OnRenderObject writes PlayObjectRoot.matVP, or hands
 * drawing to GUIFacebookWeb when one exists.
 */
using UnityEngine;

/*
 * レンダリングにPlayObjectBaseのみをインスタンスしているオブジェクトを使用するタイプの管理クラス
 * 
 */

public class PlayObjectSingleRender : PlayObjectBase, IPlayObjectManager
{
	#region MonoBehaviour 関数

	protected override void Awake()
	{
		base.Awake();
	}
	

	public void FixedPlay()
	{
	}
	

	public void FixedUpdate()
	{
		aniMatrix = localMatrix;
		aniColor = localColor;

		playObjectManager.FixedPlay();
	}
	#endregion

	private void OnRenderObject()
	{
        // There is no culling-mask check here, so any render by Camera.main draws the tree.
        if( Camera.current == Camera.main )
		{
		    if( GUIFacebookWeb.shared != null )
			{
	            GUIFacebookWeb.shared.RootRenderObject( playObjectManager );
			}
			else
			{
                Matrix4x4 proj = GL.GetGPUProjectionMatrix(Camera.current.projectionMatrix, Camera.current.targetTexture != null);
                Matrix4x4 view = Camera.current.worldToCameraMatrix;
                PlayObjectRoot.matVP = proj * view;

			    playObjectManager.OnRenderObject();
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
