/*
 * Holds three untyped ArrayList collections, each created empty with the instance.
 */
using UnityEngine;
using System.Collections;

internal class ResourceList
{
	public ArrayList arrSprData = new ArrayList( );
	public ArrayList arrAniData = new ArrayList( );
	public ArrayList arrParData = new ArrayList( );
}
