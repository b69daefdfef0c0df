/*
 * Lists the animation states enSTAR_RECORD_ANI can take, including two fade-ins.
 */
using UnityEngine;

public class BF2AniListEnum
{
	public enum enSTAR_RECORD_ANI
	{
		DEACTIVE,
		YELLOW,
		RED,
		YELLOW_FADEIN,
		RED_FADEIN,
	}
}
