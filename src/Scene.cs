/// <summary>
/// The game's scenes; the names are the level names.
/// </summary>
public enum Scene
{
	ShowRoom,
	FightArena,
	FightTutorial,
	SpikeArena,
	SpikeTutorial,
	Entrance,
	Credits
}
