/*
 * Builds each level in code as a parameterless builder registered with Engine under its level
 * name, so Register must run before any of these levels loads. Each builder makes a main camera,
 * collider-and-renderer boxes for ground, walls and props, and the game's components. It then
 * fills their public fields with positions, GUI rectangles and blank named textures. The fight and
 * spikeball builders each serve an arena level and a tutorial level, passing only a different AI
 * flag. The helpers at the end keep no state, and every call creates new objects.
 */
using System;
using UnityEngine;

/// <summary>
/// Builds, in code, what each scene holds for the game's scripts to run. Art is blank placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>Registers every scene builder with the engine.</summary>
	public static void Register()
	{
		// These names must match those given to Application.LoadLevel and to TriggerBox.level. The
		// lambdas fix the flag, so one builder serves two levels.
		Engine.RegisterScene("ShowRoom", Showroom);
		Engine.RegisterScene("FightArena", () => Fight(true));
		Engine.RegisterScene("FightTutorial", () => Fight(false));
		Engine.RegisterScene("SpikeArena", () => Spike(true));
		Engine.RegisterScene("SpikeTutorial", () => Spike(false));
		Engine.RegisterScene("Entrance", Entrance);
		// Credits holds only a camera, placed 10 units back and looking at the origin.
		Engine.RegisterScene("Credits", () => MainCamera(new Vector3(0, 1, -10), Vector3.zero));
	}

	static void Showroom()
	{
		// The camera stands 4 units in front of the origin at height 2.5 and looks at the shield
		// wall at z = 4.
		MainCamera(new Vector3(0, 2.5f, -4), new Vector3(0, 2.5f, 4));
		ShowRoom room = new GameObject("ShowRoom").AddComponent<ShowRoom>();
		// Tex makes blank textures, so the sizes here only set their dimensions.
		room.characterSheetBackground = Tex("CharacterSheet", 1024, 768);
		room.characterSheetLogo = Tex("CharacterSheetLogo", 256, 96);
		room.keyboardTexture = Tex("KeyboardTutorial", 1024, 768);
		room.spikeTexture = Tex("SpikeTutorial", 1024, 768);
		room.fightTexture = Tex("FightTutorial", 1024, 768);
		// GUI pixel rectangles given as x, y, width, height. The left column starts at x 60 and
		// the right at x 560. The three 80-pixel buttons on row y 660 sit 100 apart, at 700, 800
		// and 900, and exitRect and tutorialExitRect are the same rectangle.
		room.mainTitleRect = new Rect(40, 20, 400, 100);
		room.statsNameRect = new Rect(60, 130, 360, 90);
		room.statsTitleRect = new Rect(60, 230, 360, 30);
		room.statsRect = new Rect(60, 265, 260, 150);
		room.statsModifierRect = new Rect(320, 265, 100, 150);
		room.infoTitleRect = new Rect(60, 430, 360, 30);
		room.statsInfoRect = new Rect(60, 465, 360, 150);
		room.info1TitleRect = new Rect(560, 130, 400, 30);
		room.info1Rect = new Rect(560, 165, 400, 200);
		room.info2TitleRect = new Rect(560, 380, 400, 30);
		room.info2Rect = new Rect(560, 415, 400, 200);
		room.exitRect = new Rect(900, 660, 80, 80);
		room.tutorialExitRect = new Rect(900, 660, 80, 80);
		room.spikeRect = new Rect(700, 660, 80, 80);
		room.fightRect = new Rect(800, 660, 80, 80);
		room.spikeOpponentWindow = new Rect(0, 0, 700, 420);
		room.selectedColor = new Color(1, 0.8f, 0.2f);
		room.hoverColor = Color.white;
		room.availableColor = new Color(0.75f, 0.75f, 0.75f);
		room.lockedColor = new Color(0.3f, 0.3f, 0.3f);

		// A shield and a banner for each playable fighter; each fighter after the first is unlocked by a league.
		GlatorianID[] ids = { GlatorianID.Gresh, GlatorianID.Atakus, GlatorianID.Berix, GlatorianID.Metus, GlatorianID.Raanu, GlatorianID.Skrall };
		// The shields array follows the order of ids, so shields[i] belongs to ids[i].
		room.shields = new Transform[ids.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			// Centres the six on x = 0 with 1.1 spacing: i = 0 gives -2.75 and i = 5 gives 2.75.
			float x = (i - 2.5f) * 1.1f;
			GameObject shield = Box(ids[i] + "Shield", new Vector3(x, 5.5f, 4), new Vector3(0.8f, 0.8f, 0.1f), 0);
			shield.AddComponent<ChooseGlatorian>().glatorianID = ids[i];
			HideUnlessLeague hide = shield.AddComponent<HideUnlessLeague>();
			hide.alwaysOn = i == 0;
			// Fighter i uses league i - 1, so i = 3 gets league 2. Math.Max keeps the first
			// fighter at league 0, so the cast never receives -1.
			hide.league = (GlatorianLeague.ID)Math.Max(i - 1, 0);
			room.shields[i] = shield.transform;

			// Each banner shares its shield's x but stands further back at z 7 and lower at 4.2.
			GameObject banner = Box(ids[i] + "Banner", new Vector3(x, 4.2f, 7), new Vector3(0.6f, 1.2f, 0.05f), 0);
			banner.AddComponent<Animation>();
			banner.AddComponent<ShowBanner>().glatorianID = ids[i];
		}

		// Layer-0 boxes that each carry a signal name through SendSignalOnClick. Four stand in a
		// row at height 2.5, and the exit gate sits lower at 0.5.
		Clickable("ShieldColumn", new Vector3(-4.2f, 2.5f, 4), new Vector3(0.8f, 3, 0.5f), "ShieldColumnClicked");
		Clickable("BigShield", new Vector3(-2.4f, 2.5f, 4), new Vector3(1.2f, 1.2f, 0.2f), "BigShieldClicked");
		Clickable("AwardBanner", new Vector3(2.4f, 2.5f, 4), new Vector3(1, 2, 0.1f), "AwardBannerClicked");
		Clickable("TutorialShield", new Vector3(4.2f, 2.5f, 4), new Vector3(1, 1, 0.2f), "TutorialShieldClicked");
		Clickable("ExitGate", new Vector3(2.4f, 0.5f, 4), new Vector3(1.5f, 1, 0.2f), "ExitClicked");

		AwardEffect award = new GameObject("AwardEffect").AddComponent<AwardEffect>();
		GameObject particles = new GameObject("AwardParticles");
		// The emitter lives on a child of the award object, and that child's component is what the
		// effect field holds.
		particles.transform.parent = award.transform;
		award.effect = particles.AddComponent<ParticleEmitter>();
	}

	/// <summary>The fight arena; the tutorial's opponent is left to the second player's keys instead of the AI.</summary>
	static void Fight(bool ai)
	{
		MainCamera(new Vector3(0, 3, -10), new Vector3(0, 1, 0));
		// Arena(12, 12) gives a 26 by 26 floor, walled on all four sides.
		Arena(12, 12);

		// The template from Engine.NewAsset becomes a physics ball with a 0.2-radius sphere
		// collider, a Rigidbody and a renderer. Its FightThornax is what the controller holds as
		// thornaxPrefab.
		GameObject prefab = Engine.NewAsset("FightThornax");
		prefab.AddComponent<SphereCollider>().radius = 0.2f;
		prefab.AddComponent<Rigidbody>();
		prefab.AddComponent<MeshRenderer>();
		FightThornax thornax = prefab.AddComponent<FightThornax>();

		GameObject go = new GameObject("FightController");
		FightController fight = go.AddComponent<FightController>();
		fight.thornaxPrefab = thornax;
		fight.mainBackground = Tex("HudBackground", 300, 120);
		fight.lifeCounter = Tex("LifeCounter", 64, 64);
		fight.thornax = Tex("ThornaxCharge", 24, 24);
		fight.thornaxBackground = Tex("ThornaxBackground", 120, 32);
		fight.barBackground = Tex("BarBackground", 8, 8);
		fight.greenBar = Tex("HealthBar", 8, 8);
		fight.blueBar = Tex("ThornaxBar", 8, 8);
		// HUD placements are in GUI pixels. The 200-wide bars sit at x 90, with health at y 30 and
		// thornax at y 60.
		fight.lifeCounterPosision = new Vector2(10, 20);
		fight.thornacBackgroundPosition = new Vector2(90, 100);
		fight.thornaxPosition = new Vector2(6, 4);
		fight.thornaxSpace = 4;
		fight.greenBarRect = new Rect(90, 30, 200, 16);
		fight.blueBarRect = new Rect(90, 60, 200, 10);
		// Six colours run from red through orange and yellow to green.
		fight.healthColors = new Color[] { Color.red, new Color(1, 0.4f, 0), new Color(1, 0.7f, 0), Color.yellow, new Color(0.6f, 1, 0), Color.green };
		// FightFlow, FightInput and the AI share the controller's object. Only enableAI differs
		// between arena and tutorial.
		go.AddComponent<FightFlow>();
		go.AddComponent<FightInput>();
		go.AddComponent<GlatorianFightAI>().enableAI = ai;
	}

	/// <summary>The spikeball arena; in the tutorial the other fighters stand still.</summary>
	static void Spike(bool ai)
	{
		// The camera looks at the centre from 14 up and 20 back, high enough to take in the long
		// field.
		MainCamera(new Vector3(0, 14, -20), new Vector3(0, 0, 0));
		// Arena(10, 18) gives a 22 by 38 floor with walls centred at x ±10.5 and z ±18.5.
		Arena(10, 18);

		GameObject prefab = Engine.NewAsset("SpikeThornax");
		prefab.AddComponent<SphereCollider>().radius = 0.3f;
		prefab.AddComponent<Rigidbody>();
		prefab.AddComponent<MeshRenderer>();
		SpikeThornax ball = prefab.AddComponent<SpikeThornax>();

		SpikeController spike = new GameObject("SpikeController").AddComponent<SpikeController>();
		spike.enableAI = ai;
		spike.thornaxPrefab = ball;
		spike.thornaxBaseForce = 1000;
		spike.playersPerTeam = 3;
		spike.glatorianSpread = 90;
		spike.distanceToCenter = 5;
		spike.distanceToCaptain = 3;
		spike.scoreBoardBackground = Tex("ScoreBoard", 320, 64);
		// These are fresh default styles, so the controller's style fields are not null.
		spike.tackleSlider = new GUIStyle();
		spike.tackleSliderThumb = new GUIStyle();
		spike.scoreLabel = new GUIStyle();
		spike.scoreLabelShadow = new GUIStyle();
		spike.timeLabelShadow = new GUIStyle();
		spike.shadowPosition = new Vector2(2, 2);
		spike.playerArrow = new GameObject("PlayerArrow").transform;
		// Team 1 (the player's) starts on the +z half and defends the goal there.
		spike.team1 = new SpikeTeam { templateID = (TemplateID)InfoController.get.player1.id };
		spike.team2 = new SpikeTeam { templateID = (TemplateID)InfoController.get.player2.id };
		// The goals stand at z ±16, inside the end walls at ±18.5, on the spike goal layer.
		spike.team1.goal = Box("Team1Goal", new Vector3(0, 1.5f, 16), new Vector3(4, 3, 1), Globals.SpikeGoalLayer).transform;
		spike.team2.goal = Box("Team2Goal", new Vector3(0, 1.5f, -16), new Vector3(4, 3, 1), Globals.SpikeGoalLayer).transform;
		new GameObject("SpikeInput").AddComponent<SpikeInput>();
	}

	static void Entrance()
	{
		MainCamera(new Vector3(0, 10, -12), new Vector3(0, 0, 2));
		// The 30 by 30 ground carries the HeightFinder and PathFinder.
		GameObject ground = Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(30, 1, 30), Globals.GroundLayer);
		ground.AddComponent<HeightFinder>();
		ground.AddComponent<PathFinder>();
		MouseController mouse = new GameObject("MouseController").AddComponent<MouseController>();
		// Each cursor wraps a blank 32 by 32 icon named after its role.
		mouse.defaultCursor = Cursor("CursorDefault");
		mouse.walkCursor = Cursor("CursorWalk");
		mouse.talkCursor = Cursor("CursorTalk");
		mouse.changeSceneCursor = Cursor("CursorChangeScene");
		mouse.unavilableCursor = Cursor("CursorUnavailable");

		new GameObject("Player").AddComponent<Player>().position = new Vector3(0, 0, -4);
		// The object name "Tarduk" matters, because ConversationAgent builds its line's key from
		// it as "NPC_Tarduk".
		ConversationAgent npc = new GameObject("Tarduk").AddComponent<ConversationAgent>();
		npc.templateID = TemplateID.Tarduk;
		npc.position = new Vector3(3, 0, 3);

		// A box on layer 0 whose TriggerBox names ShowRoom as its level.
		Box("ShowRoomGate", new Vector3(-5, 1.5f, 6), new Vector3(3, 3, 1), 0).AddComponent<TriggerBox>().level = "ShowRoom";
	}

	static void MainCamera(Vector3 position, Vector3 target)
	{
		GameObject go = new GameObject("Main Camera");
		// The MainCamera tag is what Camera.main finds, and CameraController.get adds itself to
		// that camera.
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
		go.transform.position = position;
		// LookAt runs after the position is set, because it aims from the current position.
		go.transform.LookAt(target);
	}

	/// <summary>Ground and four walls around a floor of half-size x by z.</summary>
	static void Arena(float x, float z)
	{
		// Each wall is 1 thick and centred half a unit outside the half-size. For x = 12 the east
		// wall spans 12 to 13, which meets the floor edge at 13 (half of 2·12 + 2). The walls are
		// 3 high from 0, level with the floor top, since the floor is centred at -0.5 with a
		// thickness of 1.
		Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(2 * x + 2, 1, 2 * z + 2), Globals.GroundLayer);
		Box("WallEast", new Vector3(x + 0.5f, 1.5f, 0), new Vector3(1, 3, 2 * z + 2), Globals.ArenaWallLayer);
		Box("WallWest", new Vector3(-x - 0.5f, 1.5f, 0), new Vector3(1, 3, 2 * z + 2), Globals.ArenaWallLayer);
		Box("WallNorth", new Vector3(0, 1.5f, z + 0.5f), new Vector3(2 * x + 2, 3, 1), Globals.ArenaWallLayer);
		Box("WallSouth", new Vector3(0, 1.5f, -z - 0.5f), new Vector3(2 * x + 2, 3, 1), Globals.ArenaWallLayer);
	}

	/// <summary>A visible box with a collider; size is its scale.</summary>
	static GameObject Box(string name, Vector3 position, Vector3 size, int layer)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.position = position;
		// The size becomes localScale, so the collider added next is scaled by it.
		go.transform.localScale = size;
		go.AddComponent<BoxCollider>();
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static void Clickable(string name, Vector3 position, Vector3 size, string signal)
	{
		// Clickables always go on layer 0.
		Box(name, position, size, 0).AddComponent<SendSignalOnClick>().signal = signal;
	}

	static MouseController.CursorInfo Cursor(string name)
	{
		return new MouseController.CursorInfo { icon = Tex(name, 32, 32) };
	}

	static Texture2D Tex(string name, int width, int height)
	{
		// Every call makes a new texture, even for a name already used.
		Texture2D texture = new Texture2D(width, height);
		texture.name = name;
		return texture;
	}
}
