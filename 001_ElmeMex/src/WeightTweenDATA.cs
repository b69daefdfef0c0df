/*
 * Per-key data for a grid weight: it references a GridWeightVertex and holds angle, scale,
 * position, the gizimo pairs, wave settings and four random weights with direction flags.
 */
using UnityEngine;

public class WeightTweenDATA
{
	public GridWeightVertex gridWeightVertex;

	public float angle;
	public float scaleX;
	public float scaleY;
	public float gizimoX;
	public float gizimoY;
	public float linkerGizimoX;
	public float linkerGizimoY;
	public float posX;
	public float posY;

	public bool wave;
	public float wavePosX, wavePosY;
	public float waveDistance;
	public float wavePower;

	public bool[] randWeightDir = new bool[4];
	public float[] randWeight = new float[4];
}
