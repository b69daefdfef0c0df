/// <summary>
/// Kind of a messenger message. Stored as an int with the message.
/// </summary>
public enum MESSENGER_MESSAGETYPE
{
	SYSTEM,
	MATCH,
	PRESENT,
	VISITOR,
}
