/// <summary>
/// What the mouse input may do, as flags.
/// </summary>
[System.Flags]
public enum InputMode
{
	NONE = 0,
	CAN_MOVE = 1
}
