/// <summary>
/// The cursors the MouseController shows.
/// </summary>
public enum MouseCursor
{
	NONE,
	DEFAULT,
	WALK,
	TALK,
	CHANGE_SCENE,
	UNAVAILABLE
}
