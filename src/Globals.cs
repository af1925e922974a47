/// <summary>
/// Layers of the game's objects.
/// </summary>
public static class Globals
{
	public const int IgnoreRaycastLayer = 2;
	public const int PlayerLayer = 8;
	public const int AgentLayer = 9;
	public const int TriggerBoxLayer = 10;
	public const int GroundLayer = 11;
	public const int ArenaWallLayer = 12;
	public const int SpikeGoalLayer = 13;
}
