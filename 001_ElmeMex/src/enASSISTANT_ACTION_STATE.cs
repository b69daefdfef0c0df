/// <summary>
/// State of the assistant; indexes ProAssistant.actions, whose slot 0 is the plain base action.
/// </summary>
public enum enASSISTANT_ACTION_STATE
{
	STAND = 1,
	MOVE_IN = 2,
	MOVE_OUT = 3,
}
