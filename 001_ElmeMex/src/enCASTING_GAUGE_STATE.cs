/// <summary>
/// State of the casting gauge in the order it runs through them; COMPLETE and HIDE both come
/// after the power was set.
/// </summary>
public enum enCASTING_GAUGE_STATE
{
	NONE,
	SHOW,
	READY,
	POWER,
	ACC,
	COMPLETE,
	HIDE,
}
