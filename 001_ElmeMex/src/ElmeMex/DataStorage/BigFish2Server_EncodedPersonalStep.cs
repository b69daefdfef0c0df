namespace ElmeMex.DataStorage
{
	/// <summary>
	/// Named by StageMultiUser's BF2STEP alias, which nothing uses; this keeps the alias and the
	/// namespace valid.
	/// </summary>
	internal static class BigFish2Server_EncodedPersonalStep
	{
	}
}
