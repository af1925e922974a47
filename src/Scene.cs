/// <summary>
/// The scenes the code loads by value; the names are the level names.
/// </summary>
public enum Scene
{
	ShowRoom,
	FightArena,
	FightTutorial,
	SpikeArena,
	SpikeTutorial
}
