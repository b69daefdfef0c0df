public enum enTOBY_STEAL_STATE
{
	IDLE,	// idle state;
	
	COME,	// come state;
	SWIM,	// swim state;
	
	STEALING,		// stealing state;
	STEALING_SUCCESS,	// stealing success state;
	/// <summary>
	/// STEALING_FAIL is 6 and OUT is 5, so declaration order is not numeric order. IDLE to
	/// STEALING_SUCCESS are 0 to 4.
	/// </summary>
	STEALING_FAIL = 6,	// stealing fail state;
	
	OUT = 5,	// go out state;
}
