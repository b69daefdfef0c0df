using System;
using UnityEngine;

/// <summary>
/// Tuning of one angler character, filled in on the AnglerInfo component like the other info
/// components of the scene. Stat values are added to the equipment totals.
/// </summary>
[Serializable]
public class AnglerInfoData
{
	// Animation under BF2FilePath.CHARACTER without ".ANI", and the result cut-scene sprite.
	public string	ResourceFile = string.Empty;
	public string	CutSceneFile = string.Empty;
	// Stand position at stage ratio 1.
	public Vector2	Position;

	// Casting gauge accuracy bands in pixels, with and without stamina left.
	public int		accuracy_Step1;
	public int		accuracy_Step2;
	public int		accuracy_NoStamina_Step1;
	public int		accuracy_NoStamina_Step2;
	// Seconds for one sweep of the casting gauge.
	public float	GageProgressTime = 3f;
	// Casting distance in percent of the screen's casting range.
	public float	maxDistance;
	public float	highTensionBar;
	public float	upgradeGrade;
	public float	goldenfish;
	// Percent cut of the wait before a high-tension head shake.
	public float	headShakeEvent;
	public float	reelingTension;
	public float	fishStamina;
	public float	stamina;
	public float	groggy;
}
