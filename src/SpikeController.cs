/*
 * Runs a two-team ball match. The steps are: spawn both teams, place them in a fan on each side of
 * the centre, count down, drop the ball, then tick a match clock until it hits zero. StopCombat
 * then records a win, loss or draw on the profile, saves, and shows an outcome dialog. Player
 * input drives Move, PassThornax, the launch methods and Tackle, while ScoreGoal resets positions
 * and replays the countdown. team1 is the human side, and the member held in playerInput.glatorian
 * has its AI turned off. ballHolder is derived from the players' hasThornax flags, and tackleInfo
 * is shared by Tackle, DoTackle and DrawTackleInfo.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SpikeController : MiniGame
{
	private static SpikeController instance;

	/// <summary>
	/// Recognizable entry point for everyone's fucking sanity.
	/// </summary>
	static public SpikeController @get
	{
		get
		{
			// Lazy lookup: the first read searches the scene, and Init runs only when a controller
			// was found and cached.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(SpikeController)) as SpikeController;

				if(instance != null)
					instance.Init();
				else
					Debug.LogError(string.Format("No spike controller found in scene {0}", Application.loadedLevelName));
			}

			return instance;
		}
	}
	
	/// <summary>
	/// Destroy multiple instance after first instance.
	/// </summary>
	void Awake()
	{
		// Acts only once @get has already cached an instance, so the cached controller keeps the
		// role.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);

			// Destroy takes effect at the end of the frame, so disabling also stops this copy's
			// Update and OnGUI for the rest of the current frame.
			enabled = false;
		}
	}

	void Init()
	{
		
	}

	/// <summary>
	/// Read whenever AI modules are switched on, at spawn, after countdowns and on a control
	/// switch; changing it later doesn't touch AI already running.
	/// </summary>
	public bool enableAI;

	public SpikeTeam team1;
	public SpikeTeam team2;

	public Transform playerArrow;

	/// <summary>
	/// Number of players SpawnTeam creates for each team; index 0 becomes the captain.
	/// </summary>
	public int playersPerTeam;
	/// <summary>
	/// Total fan angle in degrees that ResetTeam spreads the non-captain players across.
	/// </summary>
	public int glatorianSpread;

	/// <summary>
	/// Distance from the arena origin to each captain's start spot.
	/// </summary>
	public float distanceToCenter;
	/// <summary>
	/// Distance each teammate stands beyond the captain, along its fan direction.
	/// </summary>
	public float distanceToCaptain;

	public SpikeThornax thornaxPrefab;
	/// <summary>
	/// Used as the downward drop force for a freshly spawned ball and as the shot force for team1
	/// shooters.
	/// </summary>
	public float thornaxBaseForce;
	
	private SpikeInput playerInput;

	/// <summary>
	/// Remaining match time, set to matchLength at start and drained by Update while playing.
	/// </summary>
	private TimeSpan playTime;

	/// <summary>
	/// The length of a match in seconds.
	/// </summary>
	public float matchLength = 120f;

	public override string continueButtonTexture
	{
		get { return "Spikeball"; }
	}

	/// <summary>
	/// Scoreboard block opened at match start, closed by the outcome dialog's Exit button.
	/// </summary>
	GUIController.GUIBlock guiBlock;

	SpikeGlatorian _passTarget;
	public SpikeGlatorian passTarget // The glatorian that is the pass receiver
	{
		get { return _passTarget; }
		set { _passTarget = value; }
	}
	
	/// <summary>
	/// Scans the combined players of both teams for the first with hasThornax; null while the ball
	/// is loose.
	/// </summary>
	public SpikeGlatorian ballHolder // The glatorian that is holding the thornax
	{
		get
		{
			foreach(SpikeGlatorian glatorian in team1.players + team2.players)
				if(glatorian.hasThornax)
					return glatorian;
			
			return null;
		}
		// Clears every flag before setting one, so at most one player holds the ball. When the new
		// holder is on team1, control moves to it: the previous controlled player's AI follows
		// enableAI and the new one's AI is switched off. A team2 holder leaves control unchanged.
		set
		{
			foreach(SpikeGlatorian glatorian in team1.players)
				glatorian.hasThornax = false;

			foreach(SpikeGlatorian glatorian in team2.players)
				glatorian.hasThornax = false;

			value.hasThornax = true;
			if(team1.players.Contains(value))
			{
				playerInput.glatorian.aiModule.enabled = enableAI;
				playerInput.glatorian = value;
				playerInput.glatorian.aiModule.enabled = false;
			}
		}
	}

	/// <summary>
	/// The most recently spawned or shot ball; only this class replaces it.
	/// </summary>
	SpikeThornax _ball;
	public SpikeThornax ball
	{
		get { return _ball; }
		private set { _ball = value; }
	}
	
	// Use this for initialization
	void Start()
	{
		// playerInput has to be found before StartCombat, because DoStartCombat writes its
		// glatorian straight away.
		playerInput = FindObjectOfType(typeof(SpikeInput)) as SpikeInput;
		StartCombat();
	}

	void Update()
	{
		// The clock only runs while playing, so countdowns and goal resets don't use up match
		// time.
		if(playing)
		{
			playTime -= TimeSpan.FromSeconds(Time.deltaTime);

			// Clamped at zero so the scoreboard never shows negative time.
			if(playTime <= TimeSpan.Zero)
			{
				playTime = TimeSpan.Zero;
				StopCombat();
			}
		}

		// Keeps the marker arrow over the controlled player's puppet.
		if(playerArrow && playerInput.glatorian)
			playerArrow.position = playerInput.glatorian.puppet.position;
	}

	/// <summary>
	/// Starts the combat.
	/// </summary>
	public void StartCombat()
	{
		StartCoroutine(DoStartCombat());
	}

	/// <summary>
	/// Order matters: teams must exist before ResetTeam and before control is handed out, and the
	/// ball and AI only come in after the countdown. playing is set last so the clock starts with
	/// the ball.
	/// </summary>
	IEnumerator DoStartCombat()
	{
		SpawnTeam(team2);
		SpawnTeam(team1);
		ResetTeam(team1, Vector3.forward);
		ResetTeam(team2, Vector3.back);
		// Index 0 is the captain, which ResetTeam places at distanceToCenter.
		playerInput.glatorian = team1.players[0];
		playerInput.glatorian.aiModule.enabled = false;
		playTime = TimeSpan.FromSeconds(matchLength);
		// Splits the scoreboard texture into quarter, half and quarter widths; for a 400 px
		// texture the left score gets 0 to 100, the timer 100 to 300, and the right score 300 to
		// 400.
		leftScoreRect = new Rect(0, 0, scoreBoardBackground.width / 4f, scoreBoardBackground.height);
		timerRect = new Rect(scoreBoardBackground.width / 4f, 0, scoreBoardBackground.width / 2f, scoreBoardBackground.height);
		rightScoreRect = new Rect(scoreBoardBackground.width * 3 / 4f, 0, scoreBoardBackground.width / 4f, scoreBoardBackground.height);
		guiBlock = GUIController.@get.ShowBlock(new GUIController.DrawCustomBlock(DrawGUI));

		// Waits for the whole countdown coroutine before the ball appears.
		yield return StartCoroutine(DoCountdown(TimeSpan.FromSeconds(3f)));
		SpawnThornax(Vector3.zero);
		// The camera follows the sphere GetInterestSphere recomputes around ball, holder and
		// player.
		CameraController.@get.SetPrimaryBehaviour(new ShowSphere(GetInterestSphere));
		
		// Every player except the controlled one gets its AI set from enableAI.
		foreach(SpikeGlatorian glatorian in team1.players + team2.players)
			if(glatorian != playerInput.glatorian)
				glatorian.aiModule.enabled = enableAI;

		playing = true;
	}
	
	/// <summary>
	/// Forces a team2 lead before ending: at 2 to 2, team2 becomes max(3, 2) = 3, so StopCombat
	/// records a loss; a team2 lead stays as it is.
	/// </summary>
	public override void ForceEndGame()
	{
		team2.goals = Mathf.Max(team1.goals + 1, team2.goals);
		
		StopCombat();
	}

	/// <summary>
	/// Compares goals once to pick crowd sound and profile result; only a win passes the score, and
	/// a draw plays no sound.
	/// </summary>
	public void StopCombat()
	{
		_playing = false;
		// Takes the ball out, so a shot still in the air can't score after the end.
		if(ball != null)
			Destroy(ball.gameObject);

		CameraController.@get.ClearPrimaryBehaviour();
		CameraController.@get.ClearEffect();

		foreach(SpikeGlatorian glatorian in team1.players + team2.players)
		{
			glatorian.Idle();
		}

		if(team1.goals > team2.goals)
		{
			AudioController.@get.PlaySound("Crowd going crazy!");
			PlayerProfileController.@get.currentProfile.avatar.WinSpike(team1.goals, team2.goals);
		}
		else if(team1.goals < team2.goals)
		{
			AudioController.@get.PlaySound("Crowd going uuuuh");
			PlayerProfileController.@get.currentProfile.avatar.LoseSpike();
		}
		else
		{
			PlayerProfileController.@get.currentProfile.avatar.DrawSpike();
		}

		// and step back in 3...2...
		Storage.Execute(new StorageOperation.SimpleSaveGame());

		GUIController.@get.ShowBlock(new GUIController.DrawCustomBlock(DrawMatchOutcome));
	}

	/// <summary>
	/// Uses the same goal comparison as StopCombat to pick the localized message.
	/// </summary>
	void DrawMatchOutcome(GUIController.GUIBlock block)
	{
		Rect screenRect = CameraController.@get.screenRect;
		
		// let's start drawing (TM pending)
		GUILayout.BeginArea(screenRect);
		
		GUIUtilities.BeginCenter();
		GUILayout.BeginVertical(GUI.skin.window);
		
		string matchMessage;
		
		if(team1.goals > team2.goals)
			matchMessage = Local.STR["WinSpike"];
		else if(team1.goals < team2.goals)
			matchMessage = Local.STR["LoseSpike"];
		else
			matchMessage = Local.STR["DrawSpike"];

		GUIUtilities.HorizontalCentered(GUIElementType.LABEL, matchMessage);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if(GUIUtilities.Button(new GUIContent(AssetController.@get.GetTexture2DByName("Exit"), Local.STR["Exit"]), Styles.@get.iconButton))
		{
			// Both this dialog and the scoreboard block are closed before leaving for the ShowRoom
			// scene.
			GUIController.@get.CloseBlock(block);
			GUIController.@get.CloseBlock(guiBlock);
			LevelLoader.@get.Load(Scene.ShowRoom);
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		GUIUtilities.EndCenter();
		// stop drawing
		GUILayout.EndArea();
	}

	/// <summary>
	/// Appends to team.players without clearing it; an empty name becomes Team1 or Team2, and
	/// players are named like Team1_&lt;template&gt;_0.
	/// </summary>
	void SpawnTeam(SpikeTeam team)
	{
		if(team.name == "")
			team.name = team == team1 ? "Team1" : "Team2";

		for(int i = 0; i < playersPerTeam; i++)
		{
			SpikeGlatorian glatorian = SpawnGlatorian(team.templateID, Vector3.zero);
			glatorian.name = string.Format("{0}_{1}_{2}", team.name, team.templateID, i);
			
			// DoStartCombat later turns the controlled player's AI back off.
			if(enableAI)
				glatorian.aiModule.enabled = true;

			team.players.Add(glatorian);
		}
	}

	/// <summary>
	/// Builds a bare GameObject named after the template and adds the player component to it.
	/// </summary>
	SpikeGlatorian SpawnGlatorian(TemplateID templateID, Vector3 position)
	{
		GameObject obj = new GameObject(templateID.ToString());
		SpikeGlatorian glatorian = obj.AddComponent(typeof(SpikeGlatorian)) as SpikeGlatorian;

		glatorian.templateID = templateID;
		glatorian.position = position;

		return glatorian;
	}

	/// <summary>
	/// The captain (i = 0) stands at startVector scaled to distanceToCenter. Every other player is
	/// pushed a further distanceToCaptain along the captain's direction turned about the Y axis.
	/// With spread 60 and 4 players the angles are 30, 0 and -30 degrees; with 2 players the only
	/// teammate gets 30. Everyone then faces the origin and idles.
	/// </summary>
	void ResetTeam(SpikeTeam team, Vector3 startVector)
	{
		for(int i = 0; i < team.players.Count; i++)
		{
			Vector3 target = startVector.normalized * distanceToCenter;
			if(i > 0)
			{
				// glatorianSpread is an int, so glatorianSpread / 2 is integer division: a spread
				// of 61 starts at 30. Max(..., 1) avoids dividing by zero when a team has two
				// players.
				float deg = glatorianSpread / 2 - glatorianSpread * ((i - 1f) / Mathf.Max(team.players.Count - 2f, 1f));

				deg *= Mathf.Deg2Rad;

				// Turns target about Y by deg; for team1's target (0, 0, d) at 30 degrees this
				// gives (0.5d, 0, 0.866d).
				Vector3 offset = new Vector3(target.z * Mathf.Sin(deg) + target.x * Mathf.Cos(deg), target.y, target.z * Mathf.Cos(deg) - target.x * Mathf.Sin(deg));
				target += offset.normalized * distanceToCaptain;
			}

			team.players[i].position = target;
			team.players[i].LookAt(Vector3.zero);
			// Restores a solid collider on each reset.
			team.players[i].puppetCollider.isTrigger = false;
			team.players[i].Idle();
		}
	}

	/// <summary>
	/// The height is always forced to 2, and the ball gets a downward push before becoming the
	/// tracked ball.
	/// </summary>
	public void SpawnThornax(Vector3 position)
	{
		position.y = 2f;
		SpikeThornax thornax = Instantiate(thornaxPrefab, position, Quaternion.identity) as SpikeThornax;
		thornax.rigidbody.AddForce(Vector3.down * thornaxBaseForce);
		ball = thornax;
	}

	/// <summary>
	/// Drains countdown by scaled deltaTime each frame while the countdown block is shown, then
	/// closes the block.
	/// </summary>
	IEnumerator DoCountdown(TimeSpan countdownTime)
	{
		GUIController.GUIBlock countdownBlock = GUIController.@get.ShowBlock(new GUIController.DrawCustomBlock(DrawCountDown));
		countdown = countdownTime;

		while(countdown > TimeSpan.Zero)
		{
			countdown -= TimeSpan.FromSeconds(Time.deltaTime);
			yield return 0;
		}

		GUIController.@get.CloseBlock(countdownBlock);
	}

	public Font countdownFont;

	private TimeSpan countdown;

	private TackleInfo tackleInfo;

	void DrawCountDown(GUIController.GUIBlock block)
	{
		Rect screenRect = CameraController.@get.screenRect;
		GUIStyle secondsStyle = new GUIStyle(GUI.skin.label);
		secondsStyle.font = countdownFont;

		GUILayout.BeginArea(screenRect);

		GUIUtilities.BeginCenter();
		
		// Grows each digit through its second: at 2.75 s left, Milliseconds is 750 and the scale
		// is 1; at 2.25 s it is 3; just before the next second it nears 4.
		float scale = (1f - countdown.Milliseconds / 1000f) * 4f;
		Vector2 s = new Vector2(scale, scale);
		GUIUtility.ScaleAroundPivot (s, new Vector2 (screenRect.width / 2, screenRect.height / 2));
		// Whole seconds pick the text, so 2.25 s shows key SpikeCountdown_2 and the final
		// part-second shows SpikeCountdown_0.
		GUILayout.Label(GetCountdownText(countdown.Seconds), secondsStyle);

		GUIUtilities.EndCenter();

		GUILayout.EndArea();
	}

	string GetCountdownText(int seconds)
	{
		// A missing localization key shows an empty label.
		return Local.STR.ContainsKey("SpikeCountdown_" + seconds) ? Local.STR["SpikeCountdown_" + seconds] : "";
	}

	/// <summary>
	/// Gets the team of the given glatorian.
	/// </summary>
	/// <returns>The team that holds the glatorian.</returns>
	/// <param name="glatorian">The glatorian.</param>
	public SpikeTeam GetTeam(SpikeGlatorian glatorian)
	{
		// Anyone not in team1, including a null player, is treated as team2.
		return team1.players.Contains(glatorian) ? team1 : team2;
	}

	/// <summary>
	/// Gets the other team.
	/// </summary>
	/// <returns>The other team.</returns>
	/// <param name="glatorian">The glatorian.</param>
	public SpikeTeam GetOtherTeam(SpikeGlatorian glatorian)
	{
		return team1.players.Contains(glatorian) ? team2 : team1;
	}

	/// <summary>
	/// Gets the closest ally to the given glatorian.
	/// </summary>
	/// <returns>The closest ally.</returns>
	/// <param name="glatorian">The glatorian.</param>
	public SpikeGlatorian GetClosestAlly(SpikeGlatorian glatorian)
	{
		return GetClosestAlly(glatorian.position, glatorian);
	}

	/// <summary>
	/// Gets the closest ally to the given position on the same team as the given glatorian but excluding it.
	/// </summary>
	/// <returns>The closest ally.</returns>
	/// <param name="position">The position.</param>
	/// <param name="excludeGlatorian">The glatorian.</param>
	public SpikeGlatorian GetClosestAlly(Vector3 position, SpikeGlatorian excludeGlatorian)
	{
		// Searches the player's own team but skips the player itself.
		return GetClosestGlatorianOnTeam(excludeGlatorian, GetTeam(excludeGlatorian), position);
	}

	/// <summary>
	/// Gets the closest ally to this position within the given team.
	/// </summary>
	/// <returns>The closest ally.</returns>
	/// <param name="position">The position.</param>
	/// <param name="team">The team.</param>
	public SpikeGlatorian GetClosestAlly(Vector3 position, SpikeTeam team)
	{
		// A null exclusion lets every member of the team qualify.
		return GetClosestGlatorianOnTeam(null, team, position);
	}

	/// <summary>
	/// Gets the closest enemy to the given glatorian.
	/// </summary>
	/// <returns>The closest enemy.</returns>
	/// <param name="glatorian">The glatorian.</param>
	public SpikeGlatorian GetClosestEnemy(SpikeGlatorian glatorian)
	{
		return GetClosestEnemy(glatorian.position, glatorian);
	}

	/// <summary>
	/// Gets the closest enemy to the given position that is not on the same team as the given glatorian.
	/// </summary>
	/// <returns>The closest enemy.</returns>
	/// <param name="position">The position.</param>
	/// <param name="excludeGlatorian">The glatorian.</param>
	public SpikeGlatorian GetClosestEnemy(Vector3 position, SpikeGlatorian excludeGlatorian)
	{
		return GetClosestGlatorianOnTeam(excludeGlatorian, GetOtherTeam(excludeGlatorian), position);
	}

	/// <summary>
	/// Compares squared distances, which gives the same order as real distances. A tie keeps the
	/// earlier player, and an empty team or one holding only the excluded player returns null.
	/// </summary>
	SpikeGlatorian GetClosestGlatorianOnTeam(SpikeGlatorian glatorian, SpikeTeam team, Vector3 position)
	{
		float shortestDist = Mathf.Infinity;
		SpikeGlatorian closestGlatorian = null;

		foreach(SpikeGlatorian other in team.players)
		{
			if(glatorian == null || other != glatorian)
			{
				float d = (other.position - position).sqrMagnitude;
				
				// is this enemy closer then the closest?
				if(d < shortestDist)
				{
					// then this is the closest enemy
					shortestDist = d;
					closestGlatorian = other;
				}
			}
		}

		return closestGlatorian;
	}

	/// <summary>
	/// Probes a 0.25-radius sphere one unit up and a quarter of direction ahead; any arena-wall or
	/// goal collider there blocks the step. A longer direction probes further out.
	/// </summary>
	private bool RoomToMove(SpikeGlatorian current, Vector3 direction)
	{
		return Physics.OverlapSphere(current.position + Vector3.up + direction * 0.25f, 0.25f, 1 << Globals.ArenaWallLayer | 1 << Globals.SpikeGoalLayer).Length == 0;
	}

	/// <summary>
	/// Grows a box around whichever of these exist: the ball, its holder and the controlled player.
	/// It adds the enemy goal when the player holds the ball, and the enemy captain when there is
	/// neither ball nor holder. Each first contributor moves the empty box's centre onto itself so
	/// the origin isn't pulled in.
	/// </summary>
	private Sphere GetInterestSphere()
	{
		Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);

		if(ball != null)
		{
			Renderer ballRenderer = Utilities.GetLargestRenderer(ball.gameObject);

			bounds.center = bounds.size == Vector3.zero ? ballRenderer.bounds.center : bounds.center;
			bounds = ExpandBounds(bounds, ballRenderer.bounds);
		}

		if(ballHolder != null)
		{
			Renderer ballHolderRenderer = Utilities.GetLargestRenderer(ballHolder.puppet.gameObject);
			
			bounds.center = bounds.size == Vector3.zero ? ballHolderRenderer.bounds.center : bounds.center;
			bounds = ExpandBounds(bounds, ballHolderRenderer.bounds);
		}

		if(playerInput != null && playerInput.glatorian != null)
		{
			Renderer playerRenderer = Utilities.GetLargestRenderer(playerInput.glatorian.puppet.gameObject);

			bounds.center = bounds.size == Vector3.zero ? playerRenderer.bounds.center : bounds.center;
			bounds = ExpandBounds(bounds, playerRenderer.bounds);

			if(ballHolder == playerInput.glatorian)
			{
				Renderer enemyGoalRenderer = Utilities.GetLargestRenderer(team2.goal.gameObject);
				
				bounds = ExpandBounds(bounds, enemyGoalRenderer.bounds);
			}
		}

		if(ball == null && ballHolder == null)
		{
			Renderer enemyRenderer = Utilities.GetLargestRenderer(GetOtherTeam(playerInput.glatorian).players[0].puppet.gameObject);

			bounds.center = bounds.size == Vector3.zero ? enemyRenderer.bounds.center : bounds.center;
			bounds = ExpandBounds(bounds, enemyRenderer.bounds);
		}

		// This reduces to extents.magnitude, half the box diagonal; extents (3, 4, 0) give a
		// radius of 5.
		float radius = (bounds.center - (bounds.center + bounds.extents)).magnitude * 1f;

		return new Sphere(bounds.center, radius);
	}

	/// <summary>
	/// Encapsulates all eight corners of other, one call per sign combination of its extents.
	/// </summary>
	private Bounds ExpandBounds(Bounds bounds, Bounds other)
	{
		bounds.Encapsulate(other.center + new Vector3(other.extents.x, other.extents.y, other.extents.z));
		bounds.Encapsulate(other.center + new Vector3(other.extents.x, other.extents.y, -other.extents.z));
		bounds.Encapsulate(other.center + new Vector3(other.extents.x, -other.extents.y, other.extents.z));
		bounds.Encapsulate(other.center + new Vector3(other.extents.x, -other.extents.y, -other.extents.z));
		bounds.Encapsulate(other.center + new Vector3(-other.extents.x, other.extents.y, other.extents.z));
		bounds.Encapsulate(other.center + new Vector3(-other.extents.x, other.extents.y, -other.extents.z));
		bounds.Encapsulate(other.center + new Vector3(-other.extents.x, -other.extents.y, other.extents.z));
		bounds.Encapsulate(other.center + new Vector3(-other.extents.x, -other.extents.y, -other.extents.z));

		return bounds;
	}

	void OnDrawGizmos()
	{
		// Draw debug information, yellow cirlce with radiius focused on focus.
		if(Application.isPlaying)
		{
			// Draws the camera's interest sphere in the scene view during play.
			GizmoUtilities.DrawSphere(GetInterestSphere().center, GetInterestSphere().radius, Color.yellow, 0.25f);
			GizmoUtilities.DrawWireSphere(GetInterestSphere().center, GetInterestSphere().radius, Color.yellow, 0.25f);
		}
	}

	///////////////////////////////////////////////////////////////////////////////////////////////////
	//This method gets called by the SPIKE PLAYER'S input
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public void Move(SpikeGlatorian glatorian, Vector3 direction)
	{
		// A zero direction idles from any state; otherwise movement starts only from IDLE or MOVE
		// and only when RoomToMove finds the way clear.
		if(direction == Vector3.zero)
			glatorian.Idle();
		else if(glatorian.state == SpikeGlatorian.State.IDLE || glatorian.state == SpikeGlatorian.State.MOVE)
		{
			if(RoomToMove(glatorian, direction))
				glatorian.Move(direction);
		}
	}

	/// <summary>
	/// Only a moving player is idled, so other states such as a tackle carry on.
	/// </summary>
	public void StopMove(SpikeGlatorian glatorian)
	{
		if(glatorian.state == SpikeGlatorian.State.MOVE)
			glatorian.Idle();
	}
	
	/// <summary>
	/// Turns the holder to its nearest teammate and records it in passTarget before shooting.
	/// </summary>
	public void PassThornax(SpikeGlatorian glatorian)
	{
		SpikeGlatorian closestAlly = GetClosestAlly(glatorian);
		
		if(glatorian.state == SpikeGlatorian.State.IDLE || glatorian.state == SpikeGlatorian.State.MOVE)
		{
			if(glatorian.hasThornax)
			{
				glatorian.LookAt(closestAlly.position);
				passTarget = closestAlly;
				glatorian.ShootThornax();
			}
		}
	}

	/// <summary>
	/// Aims the holder at the opposing team's goal before shooting.
	/// </summary>
	public void LaunchThornaxAtGoal(SpikeGlatorian glatorian)
	{
		if(glatorian.state == SpikeGlatorian.State.IDLE || glatorian.state == SpikeGlatorian.State.MOVE)
		{
			if(glatorian.hasThornax)
			{
				glatorian.LookAt(GetOtherTeam(glatorian).goal.position);
				glatorian.ShootThornax();
			}
		}
	}
	
	public void LaunchThornax(SpikeGlatorian glatorian)
	{
		if(glatorian.state == SpikeGlatorian.State.IDLE || glatorian.state == SpikeGlatorian.State.MOVE)
		{
			if(glatorian.hasThornax)
			{
				// we're not calculating a trajectory in this prototype stage, shoot it forward aye
				glatorian.ShootThornax();
			}
		}
	}

	/// <summary>
	/// Spawns the ball at the SpikeBallMount_Loc transform in the shooter's puppet, points it
	/// level, and pushes it forward. team2 shooters use 1000 and team1 shooters use
	/// thornaxBaseForce. Clearing hasThornax afterwards makes ballHolder null while the ball flies.
	/// </summary>
	public void DoLaunchThornax(SpikeGlatorian shooter)
	{
		Transform locator = Utilities.FindTransformByName(shooter.puppet, thornaxLocatorName);

		if(thornaxPrefab)
		{
			if(locator)
			{
				SpikeThornax thornax = Instantiate(thornaxPrefab, locator.position, locator.rotation) as SpikeThornax;
				// Dropping the Y part levels the shot: a mount pitched down still sends the ball
				// horizontally.
				Vector3 pF = thornax.transform.TransformDirection(Vector3.forward);
				pF.y = 0f;
				thornax.transform.rotation = Quaternion.LookRotation(pF, Vector3.up);

				// Keeps the new ball from colliding with the shooter's own puppet.
				Physics.IgnoreCollision(thornax.collider, shooter.puppetCollider);
				
				thornax.rigidbody.AddForce(thornax.transform.TransformDirection(Vector3.forward) * (team2.players.Contains(shooter) ? 1000 : thornaxBaseForce));
				
				ball = thornax;
				
				shooter.hasThornax = false;
			}
			else
				Debug.Log(string.Format("No thornax locator named {0} found on glatorian ({1})", thornaxLocatorName, shooter.templateID.ToString()));
		}
		else
			Debug.Log(string.Format("No thornax prefab found in the FightController, please drag one onto the reference"));
	}

	/// <summary>
	/// Does two jobs. From IDLE or MOVE, a valid tackle on the holder freezes game time, records
	/// both sides, puts them into the tackle state, and starts DoTackle. While already tackling and
	/// not paused, each call is a vote on the outcome.
	/// </summary>
	public void Tackle(SpikeGlatorian glatorian)
	{
		if(glatorian.state == SpikeGlatorian.State.IDLE || glatorian.state == SpikeGlatorian.State.MOVE)
		{
			if(CanTackle(glatorian, ballHolder))
			{
				// timeScale 0 stops physics and scaled time; DoTackle counts real time so the
				// tackle still ends.
				Time.timeScale = 0f;

				tackleInfo = new TackleInfo();
				tackleInfo.inProgress = true;
				tackleInfo.attacker = glatorian;
				tackleInfo.defender = ballHolder;

				tackleInfo.attacker.Tackle();
				tackleInfo.defender.Tackle();

				StartCoroutine(DoTackle());
			}
		}
		else if(glatorian.state == SpikeGlatorian.State.TACKLE && !paused) //Tackle is in process, and did vote
		{
			// The sum of two 0 to 0.1 rolls gives 0 to 0.2, most often near 0.1; the attacker's
			// votes add and the defender's subtract.
			float vote = UnityEngine.Random.Range(0f, 0.1f) + UnityEngine.Random.Range(0f, 0.1f);

			tackleInfo.progress += glatorian == tackleInfo.attacker ? vote : -vote;
		}
	}

	/// <summary>
	/// Needs the enemy to hold the ball, be on the other team and be closer than 1.5 units (squared
	/// distance under 2.25).
	/// </summary>
	public bool CanTackle(SpikeGlatorian glatorian, SpikeGlatorian enemy)
	{
		return enemy != null && enemy.hasThornax && GetTeam(glatorian) != GetTeam(enemy) && (glatorian.position - enemy.position).sqrMagnitude < maxTackleDistance * maxTackleDistance;
	}

	public const float tackleTime = 1.5f; //In seconds

	public const float maxTackleDistance = 1.5f;

	public const bool aiCanTackle = true;
	
	public const bool aiStunAware = false;

	/// <summary>
	/// A progress of exactly 0 or below counts as a win for the defender.
	/// </summary>
	class TackleInfo
	{
		public SpikeGlatorian attacker;
		public SpikeGlatorian defender;
		public bool inProgress;
		public float progress;

		public SpikeGlatorian winner
		{
			get { return progress > 0 ? attacker : defender; }
		}

		public SpikeGlatorian loser
		{
			get { return winner == attacker ? defender : attacker; }
		}
	}

	/// <summary>
	/// Adds up real time only while not paused. lastTimestamp moves on every frame, so a pause
	/// isn't counted when it ends.
	/// </summary>
	IEnumerator DoTackle()
	{
		float lastTimestamp = Time.realtimeSinceStartup;

		float time = 0;

		while(time < tackleTime)
		{
			float now = Time.realtimeSinceStartup;
			if(!paused)
				time += now - lastTimestamp;

			lastTimestamp = now;
			yield return 0;
		}

		// Going through the ballHolder setter gives the winner the ball and may move player
		// control to it.
		ballHolder = tackleInfo.winner;
		tackleInfo.inProgress = false;
		tackleInfo.winner.Idle();
		// Time.time stood still while timeScale was 0, so this 0.35 s window starts counting once
		// time resumes.
		tackleInfo.winner.canShotHack = Time.time + 0.35f;
		
		tackleInfo.loser.TackleImpact();

		// Restores normal time only after the winner and loser states are set.
		Time.timeScale = 1;
	}

	const string thornaxLocatorName = "SpikeBallMount_Loc";

	const float minDistanceToWall = 0.5f;

	/// <summary>
	/// Entry point for goal triggers; the reset runs as a coroutine.
	/// </summary>
	public void ScoreGoal(Transform goal)
	{
		StartCoroutine(DoScoreGoal(goal));
	}

	/// <summary>
	/// Hitting team1's goal scores for team2 and the reverse; an unknown goal only logs a warning
	/// and the reset still runs. AI and the clock are stopped while positions reset and the
	/// countdown replays.
	/// </summary>
	IEnumerator DoScoreGoal(Transform goal)
	{
		AudioController.@get.PlaySound("Spikeball hitting goal pillar");

		if(goal == team1.goal)
			SpikeController.@get.team2.goals++;
		else
		if(goal == team2.goal)
			SpikeController.@get.team1.goals++;
		else
			Debug.LogWarning("reported goal isn't associated with a team");

		foreach(SpikeGlatorian glatorian in team1.players + team2.players)
			glatorian.aiModule.enabled = false;

		playing = false;

		yield return 0;

		ResetTeam(team1, Vector3.forward);
		ResetTeam(team2, Vector3.back);
		
		// Set directly rather than through ballHolder; all AI is already off and the loop below
		// re-enables everyone but this player.
		playerInput.glatorian = team1.players[0];

		yield return StartCoroutine(DoCountdown(TimeSpan.FromSeconds(3)));

		// The ball respawns at the captain of the team whose goal was hit.
		SpawnThornax(goal == team2.goal ? SpikeController.@get.team2.players[0].position : SpikeController.@get.team1.players[0].position);

		foreach(SpikeGlatorian glatorian in team1.players + team2.players)
			if(glatorian != playerInput.glatorian)
				glatorian.aiModule.enabled = enableAI;

		playing = true;
	}

	/// <summary>
	/// Its pixel size sets the scoreboard's size and the score and timer rectangles.
	/// </summary>
	public Texture2D scoreBoardBackground;
	public GUIStyle tackleSlider;
	public GUIStyle tackleSliderThumb;
	public GUIStyle scoreLabel;
	public GUIStyle scoreLabelShadow;
	public GUIStyle timeLabelShadow;
	/// <summary>
	/// Offset for the shadow labels, which are drawn first so the main text sits on top.
	/// </summary>
	public Vector2 shadowPosition;

	Rect leftScoreRect;
	Rect rightScoreRect;
	Rect timerRect;

	/// <summary>
	/// Timer text is minutes:seconds:centiseconds; 83.456 s remaining reads 1:23:45, since 456 / 10
	/// is integer division giving 45.
	/// </summary>
	void DrawScoreBoard(Rect area)
	{
		// Begin the grouping
		GUI.BeginGroup(area);
		
		// Create local area for internal objects to be placed
		Rect scoreBoardRect = new Rect(0, 0, area.width, area.height);
		
		// Draw background
		GUI.DrawTexture(scoreBoardRect, scoreBoardBackground, ScaleMode.StretchToFill, true);

		// draw left score
		GUI.Label(Utilities.ModifyRect(leftScoreRect, shadowPosition.x, shadowPosition.y), team1.goals.ToString(), scoreLabelShadow);
		GUI.Label(leftScoreRect, team1.goals.ToString(), scoreLabel);

		// draw right score
		GUI.Label(Utilities.ModifyRect(rightScoreRect, shadowPosition.x, shadowPosition.y), team2.goals.ToString(), scoreLabelShadow);
		GUI.Label(rightScoreRect, team2.goals.ToString(), scoreLabel);

		// draw timer
		GUI.Label(Utilities.ModifyRect(timerRect, shadowPosition.x, shadowPosition.y), string.Format(@"{0:0}:{1:00}:{2:00}", playTime.Minutes, Mathf.Abs(playTime.Seconds), Mathf.Abs(playTime.Milliseconds / 10)), timeLabelShadow);
		GUI.Label(timerRect, string.Format(@"{0:0}:{1:00}:{2:00}", playTime.Minutes, Mathf.Abs(playTime.Seconds), Mathf.Abs(playTime.Milliseconds / 10)), scoreLabel);
		
		// end groping
		GUI.EndGroup();
	}

	/// <summary>
	/// Projects the midpoint of the two players to the screen and flips Y into GUI coordinates.
	/// This places a 100 by 30 slider centred above it.
	/// </summary>
	void DrawTackleInfo()
	{
		Vector3 midPoint = (tackleInfo.attacker.position + tackleInfo.defender.position) / 2;
		Vector2 tackleInfoPosition = CameraController.@get.closeCamera.WorldToScreenPoint(midPoint);

		Rect tackleInfoRect = new Rect(tackleInfoPosition.x - 50, Screen.height - tackleInfoPosition.y - 30, 100, 30);

		// The sign is flipped for a team2 attacker, so a positive slider always means team1 is
		// winning the tackle.
		int signOrientation = team2.players.Contains(tackleInfo.attacker) ? -1 : 1;
		GUI.HorizontalSlider(tackleInfoRect, tackleInfo.progress * signOrientation, -1, 1, tackleSlider, tackleSliderThumb);
	}

	/// <summary>
	/// The tackle meter only shows during an active tackle, and the AI panel only in the editor.
	/// </summary>
	public void OnGUI()
	{
		if(playing)
		{
			if(tackleInfo != null && tackleInfo.inProgress)
				DrawTackleInfo();
			
			if(UnityEngine.Application.isEditor) DrawAIGUI();
		}
	}

	/// <summary>
	/// Centres the scoreboard at the top of a screen rect scaled to 95%.
	/// </summary>
	void DrawGUI(GUIController.GUIBlock block)
	{
		Rect screenRect = CameraController.@get.screenRect;
		screenRect = Utilities.Scale(screenRect, 0.95f, true);

		GUI.BeginGroup(screenRect);

		Rect scoreBoardRect = new Rect((screenRect.width / 2) - (scoreBoardBackground.width / 2), 0, scoreBoardBackground.width, scoreBoardBackground.height);
		DrawScoreBoard(scoreBoardRect);

		GUI.EndGroup();
	}

	/// <summary>
	/// Stacks a 26 px toggle bar 2 px above a 144 px status panel at the bottom left. The AI toggle
	/// writes straight into enableAI.
	/// </summary>
	void DrawAIGUI()
	{
		Rect screenRect = CameraController.@get.screenRect;

		Rect aiModeRect = new Rect(screenRect.x, screenRect.height - 2 - 26 - 144, 250, 26);
		GUILayout.BeginArea(aiModeRect, GUI.skin.box);
		GUILayout.BeginHorizontal();
		enableAI = GUILayout.Toggle(enableAI, "AI enabled");
		// The two toggles after this are drawn greyed out with fixed values.
		GUI.enabled = false;
		GUILayout.Space(4);
		GUILayout.Toggle(true, "Tackles");
		GUILayout.Space(4);
		GUILayout.Toggle(false, "Stun aware");
		GUI.enabled = true;
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();

		Rect aiStateRect = new Rect(screenRect.x, screenRect.height - 144, 250, 144);
		GUILayout.BeginArea(aiStateRect, GUI.skin.box);
		foreach(SpikeTeam team in new SpikeTeam[2]{ team1, team2 })
			for(int i = 0; i < team.players.Count; i++)
			{
				SpikeGlatorianAI ai = team.players[i].gameObject.GetComponent(typeof(SpikeGlatorianAI)) as SpikeGlatorianAI;
				DrawAIState(team.players[i], ai, i);
			}
		GUILayout.EndArea();
	}

	/// <summary>
	/// One row per player: ball marker, team colour, team name, index, and HUMAN or the AI state. A
	/// Get ball button appears on rows whose AI is off.
	/// </summary>
	void DrawAIState(SpikeGlatorian glatorian, SpikeGlatorianAI ai, int number)
	{
		GUILayout.BeginHorizontal();

		if(glatorian.hasThornax)
		{
			GUI.color = Color.white;
			GUILayout.Label ("ball");
		}
		else
			GUILayout.Space(GUI.skin.label.CalcSize(new GUIContent("ball")).x + 4);
		
		GUI.color = glatorian.team == team1 ? new Color(1.0f, 0.5f, 0.5f) : new Color(0.5f, 0.5f, 1.0f);
		string text = string.Format("{0} #{1}:", glatorian.team.name, number);
		text += " " + (!(ai.enabled) ? "HUMAN" : ai.state.ToString());
		GUILayout.Label (text);

		GUILayout.FlexibleSpace();

		if (!(ai.enabled))
		{
			GUI.color = Color.white;
			
			if (GUILayout.Button ("Get ball"))
			{
				// The button only moves the ball when someone holds it; a loose ball is left
				// alone.
				if (ballHolder)
					ballHolder = glatorian;
				else
					Debug.Log ("Go pickup the ball yourself you lazy bastard");
			}
		}

		if(glatorian.hasThornax)
		{
			GUI.color = Color.green;
			GUILayout.Label(">>>");
		}
		else
			GUILayout.Space(GUI.skin.label.CalcSize(new GUIContent(">>>")).x + 4);

		GUILayout.EndHorizontal();
	}
}
