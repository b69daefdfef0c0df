/*
 * Editor camera that publishes itself through the static shared field, steps the zoom one level at
 * a time, and rebuilds its projection as the backup matrix times the rate for the current level.
 */
using UnityEngine;

public class AquariumEditorCamera : AquariumMainCamera
{
	public static AquariumEditorCamera shared = null;
	
	//줌인
	public bool ACT_NextZoomLevel()
	{
		// Zooming in lowers the level index; nothing changes unless InRange accepts the new index.
		if(BF2Math.InRange(GetCurrentCameraLevel()-1, 0, (int)AQUA_CAMERA_LEVEL.LV4_05)) // 총 5단계
		{
			ACT_SetZoomLevel((AQUA_CAMERA_LEVEL)(GetCurrentCameraLevel()-1));
			return true;
		}
		return false;
	}
	//줌아웃
	public bool ACT_PrevZoomLevel()
	{
		if(BF2Math.InRange(GetCurrentCameraLevel()+1, 0, (int)AQUA_CAMERA_LEVEL.LV4_05)) // 총 5단계
		{
			ACT_SetZoomLevel((AQUA_CAMERA_LEVEL)(GetCurrentCameraLevel()+1));
			return true;
		}
		return false;
	}
	
	//카메라 강제 리플레쉬
	public void ReflashCameraMatrix()
	{
		camera.projectionMatrix = backupProjMat * DicCameraRate[currAquaCameraLevel];
	}
	
	protected override void Awake()
	{
		shared = this;
		DefaultCameraSetting(camera, 0.8f);
		ReflashCameraMatrix();
	}
	
	private void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit == true)
			return;
		shared = null;
	}
	
	protected override void FixedUpdate()
	{
		ZoomTest();
		ProcessCameraZoom(camera);
	}
}
