using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Camera of the aquarium. Each tank size (AQUA_CAMERA_LEVEL 0 = largest) has a zoom rate that
/// fits its editor rect to the view: 960 / 960, 840, 720, 600 and 480 px wide. A new level is
/// eased into over about a third of a second.
/// </summary>
public class AquariumMainCamera : MonoBehaviour
{
	static readonly float[] fRectWidth = { 960f, 840f, 720f, 600f, 480f };

	protected Matrix4x4					backupProjMat = Matrix4x4.identity;
	protected int						currAquaCameraLevel = 0;
	protected Dictionary<int, Matrix4x4>	DicCameraRate = new Dictionary<int, Matrix4x4>();
	float								fViewRate = 1f;
	float								fZoomRate = 1f;
	float								fToZoomRate = 1f;

	protected virtual void Awake()
	{
		DefaultCameraSetting(camera, 1f);
	}

	/// <summary>
	/// Keeps the camera's own projection and builds the zoom of every level, scaled by fViewRate
	/// (the part of the screen the aquarium view takes).
	/// </summary>
	protected void DefaultCameraSetting(Camera cam, float fViewRate_)
	{
		backupProjMat = cam.projectionMatrix;
		fViewRate = fViewRate_;
		DicCameraRate.Clear();
		for(int level = 0; level <= (int)AQUA_CAMERA_LEVEL.LV4_05; level++)
		{
			DicCameraRate[level] = GetZoomMatrix(GetZoomRate(level));
		}
		if(AquariumPlay.shared != null && AquariumPlay.shared.CurrAquaCameraLevel >= 0)
		{
			currAquaCameraLevel = AquariumPlay.shared.CurrAquaCameraLevel;
		}
		fZoomRate = fToZoomRate = GetZoomRate(currAquaCameraLevel);
	}

	float GetZoomRate(int level)
	{
		level = Mathf.Clamp(level, 0, fRectWidth.Length - 1);
		return fRectWidth[0] / fRectWidth[level] * fViewRate;
	}

	static Matrix4x4 GetZoomMatrix(float fRate)
	{
		return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(fRate, fRate, 1f));
	}

	public int GetCurrentCameraLevel()
	{
		return currAquaCameraLevel;
	}

	public void ACT_SetZoomLevel(AQUA_CAMERA_LEVEL level)
	{
		currAquaCameraLevel = (int)level;
		fToZoomRate = GetZoomRate(currAquaCameraLevel);
	}

	/// <summary>
	/// Follows the tank size AquariumPlay reports, so the view matches a resized tank.
	/// </summary>
	protected void ZoomTest()
	{
		if(AquariumPlay.shared != null && AquariumPlay.shared.CurrAquaCameraLevel >= 0 && AquariumPlay.shared.CurrAquaCameraLevel != currAquaCameraLevel)
		{
			ACT_SetZoomLevel((AQUA_CAMERA_LEVEL)AquariumPlay.shared.CurrAquaCameraLevel);
		}
	}

	protected void ProcessCameraZoom(Camera cam)
	{
		if(fZoomRate == fToZoomRate)
		{
			return;
		}
		fZoomRate = Mathf.MoveTowards(fZoomRate, fToZoomRate, Time.deltaTime * 3f);
		cam.projectionMatrix = backupProjMat * GetZoomMatrix(fZoomRate);
	}

	protected virtual void FixedUpdate()
	{
		ZoomTest();
		ProcessCameraZoom(camera);
	}
}
