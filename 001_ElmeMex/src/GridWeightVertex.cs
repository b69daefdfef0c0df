/// <summary>
/// Plain data for a grid weight: a short index range, split counts, a weight range, a type code and
/// a linearGizimo pair.
/// </summary>
public class GridWeightVertex
{
	public short rangeStart;
	public short rangeEnd;
	public int widthSpllitCount;
	public int heightSpllitCount;
	public float minWeight;
	public float maxWeight;
	public sbyte weightType;

	public float linearGizimoX;
	public float linearGizimoY;

	public sbyte GetWeightType()
	{
		return weightType;
	}
}
