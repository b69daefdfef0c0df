/// <summary>
/// State of the angler; every value from IDLE on indexes ProAngler.actions (15 slots).
/// NONE marks no previous state. LURE_CONTROL is the fishing action, which moves the lure.
/// </summary>
public enum enANGLER_ACTION_STATE
{
	NONE = -1,
	IDLE = 0,
	STAND,
	CASTING_PREPARE,
	CASTING,
	WAITING_BITE,
	NIBBLE,
	BITE,
	HOOKING,
	FISHING,
	SUCCESS,
	MISSING,
	MINIGAME_END,
	CASTING_PREPARE_LONGCAST,
	CASTING_LONGCAST,
	FISHING_TREASURE,

	LURE_CONTROL = FISHING,
}
