/// <summary>
/// A unit of saving or loading work, run by Storage.Execute.
/// </summary>
public abstract class StorageOperation
{
	/// <summary>
	/// Directory of the one saved game.
	/// </summary>
	public const string SAVE_GAME_DIRECTORY = "/SaveGame/";

	public abstract void Execute();

	/// <summary>
	/// Saves the profile with its avatars, the InfoController variables, the unlocked awards, the
	/// options in use and the master volume.
	/// </summary>
	public class SimpleSaveGame : StorageOperation
	{
		public override void Execute()
		{
			Storage.directory = SAVE_GAME_DIRECTORY;
			Storage.Save(PlayerProfileController.get.currentProfile);
			Storage.Save(InfoController.get);
			Storage.Save(AwardController.get);
			Storage.Save(Options.get);
			Storage.Save(AudioController.get);
		}
	}

	/// <summary>
	/// Loads what SimpleSaveGame wrote; parts never saved take their defaults.
	/// </summary>
	public class SimpleLoadGame : StorageOperation
	{
		public override void Execute()
		{
			Storage.directory = SAVE_GAME_DIRECTORY;
			Storage.Load(PlayerProfileController.get.currentProfile);
			Storage.Load(InfoController.get);
			Storage.Load(AwardController.get);
			Storage.Load(Options.get);
			Storage.Load(AudioController.get);
		}
	}
}
