/// <summary>
/// What the mouse input may do, as flags.
/// </summary>
[System.Flags]
public enum InputMode
{
	CAN_MOVE = 1
}
