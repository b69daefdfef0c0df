/// <summary>
/// Input layers (InputControl's Override_GUI list) of GUI controls. The value is the layer index:
/// lower layers see a touch first. Kept clear of the dialog layers (-90000 to -110000) and of the
/// other fixed layers (-121, -2147483646).
/// </summary>
public enum EGUIControlState
{
	ReceivedInputEventAllTouch = -1000,
}
