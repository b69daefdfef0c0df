/*
 * Plain data holder pairing an enMULTI_ITEM value with a float time; it has no behaviour.
 */
using UnityEngine;

public class MultiItemTime
{
	public enMULTI_ITEM item;
	public float fTime;
}
