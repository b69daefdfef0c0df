/// <summary>
/// Tab of the messenger.
/// </summary>
public enum MESSENGER_TYPE
{
	MESSAGE,
}
