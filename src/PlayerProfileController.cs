/// <summary>
/// Holds the player's profile; the first use loads the saved game.
/// </summary>
public class PlayerProfileController
{
	private static PlayerProfileController instance;

	public static PlayerProfileController get
	{
		get
		{
			Load();
			return instance;
		}
	}

	/// <summary>
	/// Loads the saved game (profile, InfoController variables, awards, options, volume) unless already done.
	/// </summary>
	public static void Load()
	{
		if (instance == null) {
			instance = new PlayerProfileController();
			Storage.Execute(new StorageOperation.SimpleLoadGame());
		}
	}

	private PlayerProfile _currentProfile = new PlayerProfile();

	public PlayerProfile currentProfile { get { return _currentProfile; } }
}
