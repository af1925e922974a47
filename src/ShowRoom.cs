/*
 * Runs the showroom hub scene. On start it spawns the player's glatorian model, shows a
 * notification for any pending awards, and saves once the level fade has finished. String signals
 * from GameController decide which GUIController block to open: the character sheet, the game
 * menu, the awards book, options, the tutorial or the unlock dialog. Each block is an
 * immediate-mode draw callback that GUIController runs until it is closed. The options, tutorial
 * and unlock blocks are kept in fields so a repeated click does not open a duplicate, and each
 * field is nulled on close. Edits go to the player profile, to InfoController variables and to
 * Options.shadow, and several of the exit paths end with a SimpleSaveGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Handles the showroom where the players can find glatorians and games, as well as options and other stuff.
/// </summary>
public class ShowRoom : MonoBehaviour
{
	#region Fields

	/// <summary>
	/// The glatorian that the player selects for their use.
	/// </summary>
	private Glatorian selectedGlatorian;

	/// <summary>
	/// The transform for the shield spin effect that appears on the currently selected glatorian's shield when he is selected again.
	/// </summary>
	public Transform shieldSpinEffect;

	/// <summary>
	/// The transforms used for instantiating each glatorian shield.
	/// </summary>
	public Transform[] shields;

	/// <summary>
	/// The current position of the scroll.
	/// </summary>
	private Vector2 scrollPosition;

	/// <summary>
	/// This character sheet's background texture.
	/// </summary>
	public Texture2D characterSheetBackground;

	/// <summary>
	/// This character sheet's logo.
	/// </summary>
	public Texture2D characterSheetLogo;

	/// <summary>
	/// The fancy headline font.
	/// </summary>
	public Font headlineFont;

	/// <summary>
	/// The name font.
	/// </summary>
	public Font nameFont;

	/// <summary>
	/// The rect for the showroom title/logo.
	/// </summary>
	public Rect mainTitleRect;

	/// <summary>
	/// The rect for the stats title.
	/// </summary>
	public Rect statsTitleRect;

	/// <summary>
	/// The rect for the selected glatorian's and league's name.
	/// </summary>
	public Rect statsNameRect;

	/// <summary>
	/// The rect for the selected glatorian's stats.
	/// </summary>
	public Rect statsRect;

	/// <summary>
	/// Teh rect for the stat modifier buttons.
	/// </summary>
	public Rect statsModifierRect;

	/// <summary>
	/// The rect for the info title.
	/// </summary>
	public Rect infoTitleRect;

	/// <summary>
	/// The rect for the effect stats.
	/// </summary>
	public Rect statsInfoRect;

	/// <summary>
	/// The rect for the first info field's title.
	/// </summary>
	public Rect info1TitleRect;

	/// <summary>
	/// Teh rect for the first info field's name.
	/// </summary>
	public Rect info1Rect;

	/// <summary>
	/// The rect for the second info field's title.
	/// </summary>
	public Rect info2TitleRect;

	/// <summary>
	/// THe rect for the second info field's text.
	/// </summary>
	public Rect info2Rect;

	/// <summary>
	/// The button to exit this screen.
	/// </summary>
	public Rect exitRect;

	/// <summary>
	/// Color of the darker red.
	/// </summary>
	private readonly Color darkRed = new Color(66f / 255f, 2f / 255f, 8f / 255f);

	/// <summary>
	/// How many points the user has added to strength.
	/// </summary>
	private int addedStrength;

	/// <summary>
	/// How many points the user has added to toughness.
	/// </summary>
	private int addedToughness;

	/// <summary>
	/// How many points the user has added to agility.
	/// </summary>
	private int addedAgility;

	/// <summary>
	/// How many points the user has added to mind.
	/// </summary>
	private int addedMind;

	/// <summary>
	/// Font to use for headlines in the fight league GUI.
	/// </summary>
	public Font fightLeagueFont;

	/// <summary>
	/// Color to display the selected glatorian shield.
	/// </summary>
	public Color selectedColor;

	/// <summary>
	/// Color to display the mouse-hovered glatorian shield.
	/// </summary>
	public Color hoverColor;

	/// <summary>
	/// Color to display available glatorian shields.
	/// </summary>
	public Color availableColor;

	/// <summary>
	/// Color to display locked glatorian shields.
	/// </summary>
	public Color lockedColor;

	/// <summary>
	/// The block of options.
	/// </summary>
	private GUIController.GUIBlock optionsBlock;

	/// <summary>
	/// The scroll position of the key scrollview.
	/// </summary>
	private Vector2 keyScroll;

	/// <summary>
	/// A custom style for section labels.
	/// </summary>
	private GUIStyle headlineLabel;


	/// <summary>
	/// Window area for spike opponent selection.
	/// </summary>
	public Rect spikeOpponentWindow;

	/// <summary>
	/// Texture for keyboard tutorial.
	/// </summary>
	public Texture2D keyboardTexture;

	/// <summary>
	/// Texture for spikeball tutorial.
	/// </summary>
	public Texture2D spikeTexture;

	/// <summary>
	/// Texture for fight tutorial.
	/// </summary>
	public Texture2D fightTexture;

	/// <summary>
	/// The rect for the exit button on the spikeball tutorial.
	/// </summary>
	public Rect tutorialExitRect;

	/// <summary>
	/// Rect for the spikeball button on the spikeball tutorial.
	/// </summary>
	public Rect spikeRect;

	/// <summary>
	/// Rect for the fight button on the spikeball tutorial.
	/// </summary>
	public Rect fightRect;

	/// <summary>
	/// Texture for the tutorial that is drwan.
	/// </summary>
	private Texture2D drawTexture;

	/// <summary>
	/// Block for tutorial.
	/// </summary>
	private GUIController.GUIBlock tutorialBlock;

	/// <summary>
	/// Block for unlocking the last glatorian.
	/// </summary>
	private GUIController.GUIBlock unlockBlock;

	/// <summary>
	/// The "secret" code for that glatorian.
	/// </summary>
	private string code;

	#endregion // Fields


	/// <summary>
	/// Creates the model first so that selectedGlatorian exists before any GlatorianSelected signal
	/// can reach Signal. The save runs as a coroutine so it can wait for the level fade without
	/// blocking Start.
	/// </summary>
	void Start()
	{
		CreatePlayerModel();

		// Refreshes the award controller's state before CheckForNewAwards reads its newAwards
		// list.
		AwardController.get.UpdateNewAwards();
		CheckForNewAwards();

		StartCoroutine("SaveGame");
	}


	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable means a disabled showroom gets no signals,
	/// and re-enabling it does not register the handler twice.
	/// </summary>
	void OnEnable()
	{
		GameController.get.signalEvent += Signal;
	}


	void OnDisable()
	{
		// The check keeps the handler from calling GameController.get when the controller no
		// longer exists. In that case there is nothing left to unsubscribe from.
		if (GameController.exist)
		{
			GameController.get.signalEvent -= Signal;
		}
	}


	/// <summary>
	/// Yields one frame per loop for as long as LevelLoader reports a fade, then writes one save.
	/// Start launches it by name, so StopCoroutine("SaveGame") would cancel a save that is still
	/// waiting.
	/// </summary>
	private IEnumerator SaveGame()
	{
		while (LevelLoader.get.isFading == true)
		{
			yield return 0;
		}

		Storage.Execute(new StorageOperation.SimpleSaveGame());
	}


	/// <summary>
	/// React to global signals.
	/// </summary>
	/// <param name="message">The message.</param>
	void Signal(string message)
	{
		// Every case does nothing while GUIController.waitingForUser is set, so clicks on scene
		// objects open nothing during that time. Messages that match no case are ignored.
		switch (message)
		{
			case "GlatorianSelected":
				if (!GUIController.get.waitingForUser)
				{
					// Reads the avatar id from the profile again so the model shows whichever
					// glatorian the profile now holds. SaveAndUpdate sends this signal after an
					// unlock code is accepted.
					selectedGlatorian.templateID = (TemplateID)PlayerProfileController.get.currentProfile.avatar.id;
				}

				break;

			case "AvatarClicked":
				if (!GUIController.get.waitingForUser)
				{
					GUIController.get.ShowBlock(DrawCharacterSheet, true);
					AudioController.get.PlaySound("Impact sound - sword on shield");
				}

				break;

			case "ExitClicked":
				if (!GUIController.get.waitingForUser)
				{
					GUIController.get.ShowBlock(DrawExitMenu, true);
					AudioController.get.PlaySound("Impact sound - sword on shield");
				}

				break;

			case "AwardBannerClicked":
				if (!GUIController.get.waitingForUser)
				{
					GUIController.get.ShowBlock(DrawAwards, true);
					AudioController.get.PlaySound("Book flip");
				}

				break;

			case "BigShieldClicked": // These messages are just getting ridiculous ... must stop!
				if (!GUIController.get.waitingForUser)
				{
					// ShowOptions refuses to open a second options block, but the clang sound
					// still plays on every click.
					ShowOptions();
					AudioController.get.PlaySound("Small Clang when clicking on shields 2");
				}

				break;

			case "TutorialShieldClicked":
				if (!GUIController.get.waitingForUser)
				{
					// ShowTutorial also ignores the request while a tutorial block is already
					// open.
					ShowTutorial();
					AudioController.get.PlaySound("Small Clang when clicking on shields 2");
				}
				break;

			case "ShieldColumnClicked":
				if (!GUIController.get.waitingForUser)
				{
					ShowUnlockGlatorian();
					AudioController.get.PlaySound("Impact sound - sword on shield");
				}
				break;
		}
	}


	/// <summary>
	/// Instantiate the selected glatorian.
	/// </summary>
	void CreatePlayerModel()
	{
		// The model gets its own new GameObject. It is kept in selectedGlatorian so that the
		// GlatorianSelected signal can change its template later.
		selectedGlatorian = new GameObject("SelectedGlatorian").AddComponent(typeof(ShowRoomGlatorian)) as Glatorian;
		// The template comes from the avatar id of the current profile, so the model matches the
		// glatorian chosen in the profile.
		selectedGlatorian.templateID = (TemplateID)PlayerProfileController.get.currentProfile.avatar.id;
		selectedGlatorian.position = new Vector3(0.2f, 0.0f, 3.8f);
		selectedGlatorian.Idle();
	}


	/// <summary>
	/// Draws a starting game block.
	/// </summary>
	/// <param name="gameButtonTexture">The game button texture.</param>
	/// <param name="tooltip">Tooltip for the game button.</param>
	/// <param name="caller">The caller GUIBlock.</param>
	/// <returns>Whether the game button was clicked.</returns>
	bool StartGameButton(string gameButtonTexture, string tooltip, GUIController.GUIBlock caller)
	{
		// Only the game button sets this to true. The back button closes the caller block but
		// still returns false, so callers start a game only when the result is true.
		bool started = false;

		GUIStyle iconButton = new GUIStyle(Styles.get.iconButton);

		GUILayout.BeginHorizontal();
		{
			GUILayout.Space(15.0f);

			GUILayout.BeginVertical();
			{
				GUILayout.FlexibleSpace();
				GUILayout.Box("", Styles.get.seperatorLine, GUILayout.Height(4.0f), GUILayout.ExpandWidth(true));
				GUILayout.FlexibleSpace();
			}
			GUILayout.EndVertical();

			GUILayout.Space(20.0f);

			// An empty texture name leaves out the game button and draws only the back button.
			// DrawAwards uses it this way.
			if (gameButtonTexture != "")
			{
				if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName(gameButtonTexture), tooltip), iconButton))
				{
					started = true;
				}

				GUILayout.Space(20.0f);
			}
			// Back closes whichever block is passed in as caller, so the same helper serves the
			// awards, fight and spikeball screens.
			if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName("Exit"), Local.STR["Back"]), iconButton))
			{
				GUIController.get.CloseBlock(caller);
			}

			GUILayout.Space(20.0f);

			GUILayout.BeginVertical();
			{
				GUILayout.FlexibleSpace();
				GUILayout.Box("", Styles.get.seperatorLine, GUILayout.Height(4.0f), GUILayout.ExpandWidth(true));
				GUILayout.FlexibleSpace();
			}
			GUILayout.EndVertical();

			GUILayout.Space(15.0f);
		}
		GUILayout.EndHorizontal();

		return started;
	}


	/// <summary>
	/// Draws three centred rows: the upper-cased headline, two separator lines with 15 pixels at
	/// the outer edges and a fixed 300-pixel gap between them, and the sub-headline. The local
	/// headlineLabel hides the field of the same name, so the options screen's styled field is left
	/// as it is.
	/// </summary>
	void DrawHeadline(string headline, string subHeadline)
	{
		GUIStyle headlineLabel = new GUIStyle(GUI.skin.label);
		headlineLabel.alignment = TextAnchor.MiddleCenter;

		GUILayout.BeginHorizontal();
		{
			GUILayout.FlexibleSpace();

			GUILayout.Label(headline.ToUpper(), headlineLabel);

			GUILayout.FlexibleSpace();
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		{
			GUILayout.Space(15.0f);

			GUILayout.BeginVertical();
			{
				GUILayout.Box("", Styles.get.seperatorLine, GUILayout.Height(4.0f), GUILayout.ExpandWidth(true));
			}
			GUILayout.EndVertical();

			GUILayout.Space(300.0f);

			GUILayout.BeginVertical();
			{
				GUILayout.Box("", Styles.get.seperatorLine, GUILayout.Height(4.0f), GUILayout.ExpandWidth(true));
			}
			GUILayout.EndVertical();

			GUILayout.Space(15.0f);
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		{
			GUILayout.FlexibleSpace();

			GUILayout.Label(subHeadline, headlineLabel);

			GUILayout.FlexibleSpace();
		}
		GUILayout.EndHorizontal();
	}


	/// <summary>
	/// The attribute lets this be run from the component's context menu in the editor. It passes
	/// null so no block is closed.
	/// </summary>
	[ContextMenu("Check for new awards")]
	void CheckForNewAwards()
	{
		CheckForNewAwards(null);
	}


	void CheckForNewAwards(GUIController.GUIBlock caller)
	{
		// With no new awards the method does nothing, so calling it on every start is harmless.
		if (AwardController.get.newAwards.Count > 0)
		{
			// The cheat buttons pass their own block here. It is closed with zero duration so the
			// notification can appear at once.
			if (caller != null)
			{
				// Close the block with no time (it will be opened later again)
				GUIController.get.CloseBlock(caller, 0.0f); 
			}
			// The key depends on the count, which is at least 1 here. With 1 new award the key is
			// "AwardUnlocked", with 3 it is "AwardsUnlocked". The literal "{0}" in the localized
			// text is then replaced by the count, for example "3".
			string text = Local.STR[string.Format("Award{0}Unlocked", AwardController.get.newAwards.Count <= 1 ? "" : "s")].Replace("{0}", AwardController.get.newAwards.Count.ToString());
			// ShowAwardEffect runs only when the player confirms the notification with OK.
			GUIController.get.ShowNotification(text, Local.STR["Congratulations"], new Notification.Option[] { Notification.OKButton(Local.STR["OK"], new CallBack(ShowAwardEffect)) });
			AwardController.get.UpdateNewAwards(); // Convert new awards into old ones, in case when the GUIBlock is closed but the awards are shown again, and so the effect isn't played again
		}
	}


	/// <summary>
	/// Sends the effect signal, then scans the unlocked awards for one named "Champion". The first
	/// time such an award is found, it sets CreditsShown and loads the Credits scene. Later calls
	/// skip the load because the variable is already set.
	/// </summary>
	void ShowAwardEffect()
	{
		GameController.get.SendSignal("ShowAwardEffect");

		bool found = false;
		Award award;

		// The loop does not stop at a match. Once found is true it stays true for the rest of the
		// scan.
		foreach (Award a in AwardController.get.unlockedAwards)
		{
			award = (Award)a;
			if (award.name == "Champion")
			{
				found = true;
			}
		}

		if (!InfoController.get.IsVariableSet("CreditsShown"))
		{
			if (found)
			{
				InfoController.get.SetVariable("CreditsShown");
				LevelLoader.get.Load("Credits");
			}
		}
	}


	/// <summary>
	/// Full-screen awards book. The headline shows unlocked and total counts, for example "(7/20)".
	/// </summary>
	void DrawAwards(GUIController.GUIBlock me)
	{
		Rect screen = CameraController.get.screenRect;
		GUILayout.BeginArea(screen, GUI.skin.window);
		{
			DrawHeadline(Local.STR["BionicleAwards"], string.Format("{0} ({1}/{2})", Local.STR["YourCollection"], AwardController.get.unlockedAwards.Count, AwardController.get.awards.Count));
			GUILayout.Space(20.0f);
			GUILayout.BeginHorizontal();
			{
				GUILayout.Space(20.0f);
				{
					// Applies wheel input to scrollPosition before BeginScrollView reads it, so
					// the scroll takes effect in the same GUI pass.
					GUIUtilities.ApplyMouseScroll(ref scrollPosition);
					scrollPosition = GUILayout.BeginScrollView(scrollPosition);
					{
						GUILayout.BeginHorizontal();
						{
							GUILayout.BeginVertical();
							{
								// The two inclusive ranges meet without a gap and use integer
								// division. With 10 awards the left column gets indices 0 to 3 and
								// the right column gets 4 to 9. With 11 awards they get 0 to 3 and
								// 4 to 10.
								DrawAwardRange(0, AwardController.get.awards.Count / 2 - 2);
							}
							GUILayout.EndVertical();
						
							GUILayout.BeginVertical();
							{
								DrawAwardRange(AwardController.get.awards.Count / 2 - 1, AwardController.get.awards.Count - 1);
							}
							GUILayout.EndVertical();
						}
						GUILayout.EndHorizontal();
					}
					GUILayout.EndScrollView();
				}
				GUILayout.Space(20.0f);
			}
			GUILayout.EndHorizontal();
			GUILayout.Space(20.0f);
			if (StartGameButton("", "", me))
			{
				GUIController.get.CloseBlock(me);
			}
		}
		GUILayout.EndArea();
	}


	/// <summary>
	/// Draws one row per award from first to last inclusive. The indices refer to the sorted copy,
	/// not to the controller's own order.
	/// </summary>
	void DrawAwardRange(int first, int last)
	{
		// GetRange over the whole list makes a copy, so sorting it does not reorder
		// AwardController.awards. The copy is made and sorted again on every call, which means
		// twice per GUI pass.
		List<Award> awards = AwardController.get.awards.GetRange(0, AwardController.get.awards.Count);
		awards.Sort(new Award.Comparer());
		for (int i = first; i <= last; i++)
		{
			Award award = awards[i];

			GUILayout.BeginHorizontal();
			
			// The complement of availableColor keeps availableColor's alpha. For example, (0.8,
			// 0.6, 0.2, 1) becomes (0.2, 0.4, 0.8, 1). The alpha is reset because subtracting from
			// white would also invert it.
			Color faded = Color.white - availableColor;
			faded.a = availableColor.a;

			// A locked award gets lockedColor. An unlocked award without a colour picture gets
			// availableColor. An unlocked award with a colour picture gets the faded tint, and its
			// text colour is set separately below.
			GUI.contentColor = !award.unlocked ? lockedColor : (!award.colorPicture ? availableColor : faded);

			GUIStyle style = new GUIStyle(GUI.skin.label);
			if (award.colorPicture && award.unlocked)
			{
				style.normal.textColor = availableColor;
			}
			else
			{
				style.normal.textColor = Color.white;
			}
			GUILayout.Box(new GUIContent(" " + award.localizedName, award.picture, award.localizedText), style);

			GUILayout.EndHorizontal();
		}
		// Resets the tint so GUI drawn after the award list is not coloured by the last row.
		GUI.contentColor = Color.white;
	}


	/// <summary>
	/// Everything is drawn inside a group at the screen rect, so the inspector rects such as
	/// statsRect are relative to that group. Leaving the sheet clears the session's stat counters
	/// and saves the profile.
	/// </summary>
	void DrawCharacterSheet(GUIController.GUIBlock block)
	{
		GUIStyle headlineLabel = new GUIStyle(GUI.skin.label);
		headlineLabel.alignment = TextAnchor.MiddleCenter;
		headlineLabel.normal.textColor = darkRed;
		headlineLabel.font = headlineFont;

		GUIStyle labelstyle = new GUIStyle(GUI.skin.label);
		labelstyle.font = nameFont;

		Rect screen = CameraController.get.screenRect;
		GUI.BeginGroup(screen);
		{
			Rect bgrect = new Rect(0.0f, 0.0f, screen.width, screen.height);
			GUI.DrawTexture(bgrect, characterSheetBackground, ScaleMode.ScaleToFit, true);

			GUI.DrawTexture(mainTitleRect, characterSheetLogo, ScaleMode.ScaleToFit, true);

			#region Statss

			GUILayout.BeginArea(statsNameRect);
			{
				GUILayout.FlexibleSpace();

				GUILayout.BeginHorizontal();
				GUILayout.Label(Local.STR["Glatorian"] + ":", labelstyle);
				GUILayout.Space(20.0f);
				// labelstyle is shared by both rows, so the value is turned dark red only briefly
				// and the previous colour is restored after each value label.
				Color tempcolor = labelstyle.normal.textColor;
				labelstyle.normal.textColor = darkRed;
				GUILayout.Label(Local.STR[PlayerProfileController.get.currentProfile.avatar.id.ToString()], labelstyle);
				labelstyle.normal.textColor = tempcolor;
				GUILayout.EndHorizontal();

				GUILayout.FlexibleSpace();

				GUILayout.BeginHorizontal();
				GUILayout.Label(Local.STR["League"] + ":", labelstyle);
				GUILayout.Space(20.0f);
				Color tempcolor2 = labelstyle.normal.textColor;
				labelstyle.normal.textColor = darkRed;
				// The league enum is converted to a one-based key, so league 0 reads the text
				// "League1".
				GUILayout.Label(Local.STR["League" + ((int)PlayerProfileController.get.currentProfile.avatar.bestFightOpponent.league + 1)], labelstyle);
				labelstyle.normal.textColor = tempcolor2;
				GUILayout.EndHorizontal();
			}
			GUILayout.EndArea();

			// The unused-point count is shown in brackets when any points are unspent or any were
			// added during this session. For example, 0 unspent with 2 added to strength shows "
			// [0]".
			bool hasModifiers = PlayerProfileController.get.currentProfile.avatar.unusedStatPoints > 0 || addedStrength > 0 || addedToughness > 0 || addedAgility > 0 || addedMind > 0;
			string toAdd = string.Format(" [{0}]", PlayerProfileController.get.currentProfile.avatar.unusedStatPoints);
			GUI.Label(statsTitleRect, Local.STR["Abilities"] + (!hasModifiers ? "" : toAdd), headlineLabel);
			DrawStats(statsRect);
			DrawStatModifiers(statsModifierRect);

			GUI.Label(infoTitleRect, Local.STR["Effects"], headlineLabel);
			DrawEffects(statsInfoRect);

			GUI.Label(info1TitleRect, Local.STR["YourFightStats"], headlineLabel);
			DrawFightStats(info1Rect);

			GUI.Label(info2TitleRect, Local.STR["YourSpikeStats"], headlineLabel);
			DrawSpikeStats(info2Rect);

			if (GUIUtilities.Button(exitRect, new GUIContent(AssetController.get.GetTexture2DByName("Exit"), Local.STR["Back"]), Styles.get.iconButton))
			{
				// Resetting the counters makes the minus buttons disabled the next time the sheet
				// opens. The points already moved into addedStats stay there, and the save stores
				// them.
				GUIController.get.CloseBlock(block);
				addedStrength = 0;
				addedToughness = 0;
				addedAgility = 0;
				addedMind = 0;
				Storage.Execute(new StorageOperation.SimpleSaveGame());
			}

			#endregion
		}
		GUI.EndGroup();
	}


	void DrawStats(Rect area)
	{
		GlatorianAvatarInfo user = PlayerProfileController.get.currentProfile.avatar;

		GUILayout.BeginArea(area);
		GUILayout.FlexibleSpace();
		{
			GUILayout.BeginHorizontal();
			// These buttons are drawn in label style so the stat names carry tooltips. Their click
			// result is ignored.
			GUIUtilities.Button(new GUIContent(Local.STR["Strength"], Local.STR["StrengthTooltip"]), GUI.skin.label);
			GUILayout.FlexibleSpace();
			GUILayout.Label(user.stats.strength.ToString(""));
			GUILayout.EndHorizontal();

			GUILayout.FlexibleSpace();

			// The buttons to change the value are parent to this script

			GUILayout.BeginHorizontal();
			GUIUtilities.Button(new GUIContent(Local.STR["Toughness"], Local.STR["ToughnessTooltip"]), GUI.skin.label);
			GUILayout.FlexibleSpace();
			GUILayout.Label(user.stats.toughness.ToString());
			GUILayout.EndHorizontal();

			GUILayout.FlexibleSpace();

			GUILayout.BeginHorizontal();
			GUIUtilities.Button(new GUIContent(Local.STR["Agility"], Local.STR["AgilityTooltip"]), GUI.skin.label);
			GUILayout.FlexibleSpace();
			GUILayout.Label(user.stats.agility.ToString());
			GUILayout.EndHorizontal();

			GUILayout.FlexibleSpace();

			GUILayout.BeginHorizontal();
			GUIUtilities.Button(new GUIContent(Local.STR["Mind"], Local.STR["MindTooltip"]), GUI.skin.label);
			GUILayout.FlexibleSpace();
			GUILayout.Label(user.stats.mind.ToString());
			GUILayout.EndHorizontal();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}


	/// <summary>
	/// Each row has a plus button and a minus button. Plus moves one unused point into addedStats,
	/// but only while points remain and the stat read from stats is below 40. Minus gives a point
	/// back only while this session's counter for that stat is positive. Each click changes three
	/// values together, so unusedStatPoints plus the four session counters stays the same while the
	/// sheet is open.
	/// </summary>
	void DrawStatModifiers(Rect area)
	{
		GlatorianAvatarInfo user = PlayerProfileController.get.currentProfile.avatar;

		GUILayout.BeginArea(area);
		GUILayout.FlexibleSpace();
		{
			GUILayout.BeginHorizontal();
			GUI.enabled = user.unusedStatPoints > 0 && user.stats.strength < 40;
			if (GUIUtilities.Button(new GUIContent(""), Styles.get.plus))
			{
				user.addedStats.strength++;
				addedStrength++;
				user.unusedStatPoints--;
			}
			// GUI.enabled is reset after every button so the condition for one button does not
			// disable the spacing or the next button.
			GUI.enabled = true;
			GUILayout.FlexibleSpace();
			GUI.enabled = addedStrength > 0;
			if (GUIUtilities.Button("", Styles.get.minus))
			{
				user.addedStats.strength--;
				addedStrength--;
				user.unusedStatPoints++;
			}
			GUI.enabled = true;
			GUILayout.EndHorizontal();

			GUILayout.FlexibleSpace();

			GUILayout.BeginHorizontal();
			GUI.enabled = user.unusedStatPoints > 0 && user.stats.toughness < 40;
			if (GUIUtilities.Button("", Styles.get.plus))
			{
				user.addedStats.toughness++;
				addedToughness++;
				user.unusedStatPoints--;
			}
			GUI.enabled = true;
			GUILayout.FlexibleSpace();
			GUI.enabled = addedToughness > 0;
			if (GUIUtilities.Button("", Styles.get.minus))
			{
				user.addedStats.toughness--;
				addedToughness--;
				user.unusedStatPoints++;
			}
			GUI.enabled = true;
			GUILayout.EndHorizontal();

			GUILayout.FlexibleSpace();

			GUILayout.BeginHorizontal();
			GUI.enabled = user.unusedStatPoints > 0 && user.stats.agility < 40;
			if (GUIUtilities.Button("", Styles.get.plus))
			{
				user.addedStats.agility++;
				addedAgility++;
				user.unusedStatPoints--;
			}
			GUI.enabled = true;
			GUILayout.FlexibleSpace();
			GUI.enabled = addedAgility > 0;
			if (GUIUtilities.Button("", Styles.get.minus))
			{
				user.addedStats.agility--;
				addedAgility--;
				user.unusedStatPoints++;
			}
			GUI.enabled = true;
			GUILayout.EndHorizontal();

			GUILayout.FlexibleSpace();

			GUILayout.BeginHorizontal();
			GUI.enabled = user.unusedStatPoints > 0 && user.stats.mind < 40;
			if (GUIUtilities.Button("", Styles.get.plus))
			{
				user.addedStats.mind++;
				addedMind++;
				user.unusedStatPoints--;
			}
			GUI.enabled = true;
			GUILayout.FlexibleSpace();
			GUI.enabled = addedMind > 0;
			if (GUIUtilities.Button("", Styles.get.minus))
			{
				user.addedStats.mind--;
				addedMind--;
				user.unusedStatPoints++;
			}
			GUI.enabled = true;
			GUILayout.EndHorizontal();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}


	void DrawEffects(Rect area)
	{
		GlatorianAvatarInfo user = PlayerProfileController.get.currentProfile.avatar;

		GUIStyle infoStyle = new GUIStyle(GUI.skin.label);
		infoStyle.wordWrap = false;

		GUILayout.BeginArea(area);
		GUILayout.FlexibleSpace();
		{
			GUILayout.BeginHorizontal();
			GUIUtilities.Button(new GUIContent(Local.STR["StrengthEffectDesc"] + ":", Local.STR["StrengthEffectDescTooltip"]), GUI.skin.label);
			GUILayout.FlexibleSpace();
			// The "##0" format rounds to a whole percentage. A modifier of 0.254 gives 25.4, shown
			// as "25%". A modifier of 0 still shows "0%" because the last placeholder is a 0.
			float percent = user.stats.strengthModifier * 100f;
			GUILayout.Label(percent.ToString("##0") + "%", infoStyle);
			GUILayout.EndHorizontal();

			GUILayout.FlexibleSpace();

			GUILayout.BeginHorizontal();
			GUIUtilities.Button(new GUIContent(Local.STR["ToughnessEffectDesc"] + ":", Local.STR["ToughnessEffectDescTooltip"]), GUI.skin.label);
			GUILayout.FlexibleSpace();
			percent = user.stats.toughnessModifier * 100f;
			GUILayout.Label(percent.ToString("##0") + "%", infoStyle);
			GUILayout.EndHorizontal();

			GUILayout.FlexibleSpace();

			GUILayout.BeginHorizontal();
			GUIUtilities.Button(new GUIContent(Local.STR["AgilityEffectDesc"] + ":", Local.STR["AgilityEffectDescTooltip"]), GUI.skin.label);
			GUILayout.FlexibleSpace();
			percent = user.stats.agilityModifier * 100f;
			GUILayout.Label(percent.ToString("##0") + "%", infoStyle);
			GUILayout.EndHorizontal();

			GUILayout.FlexibleSpace();

			GUILayout.BeginHorizontal();
			GUIUtilities.Button(new GUIContent(Local.STR["MindEffectDesc"] + ":", Local.STR["MindEffectDescTooltip"]), GUI.skin.label);
			GUILayout.FlexibleSpace();
			// Mind is shown as a multiplier with one decimal, for example 1.5 as "x 1.5" and 0.5
			// as "x 0.5".
			GUILayout.Label("x " + user.stats.mindModifier.ToString("#0.0"), infoStyle);
			GUILayout.EndHorizontal();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}


	/// <summary>
	/// Totals are summed over every avatar in the profile, not only the selected one. For example,
	/// avatars with 3 and 5 fights show 8.
	/// </summary>
	void DrawFightStats(Rect area)
	{
		int total = 0, won = 0, lost = 0;

		foreach (GlatorianAvatarInfo glatorianInfo in PlayerProfileController.get.currentProfile.avatars)
		{
			total += glatorianInfo.fightsTotal;
			won += glatorianInfo.fightsWon;
			lost += glatorianInfo.fightsLost;
		}

		GUILayout.BeginArea(area);
		GUILayout.BeginHorizontal();
		GUILayout.Label(Local.STR["FightNr"] + ":");
		GUILayout.FlexibleSpace();
		GUILayout.Label(total.ToString());
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.Label(Local.STR["FightWon"] + ":");
		GUILayout.FlexibleSpace();
		GUILayout.Label(won.ToString());
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.Label(Local.STR["FightLost"] + ":");
		GUILayout.FlexibleSpace();
		GUILayout.Label(lost.ToString());
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}


	/// <summary>
	/// Same layout as DrawFightStats, but it sums the spikeball counters of every avatar in the
	/// profile.
	/// </summary>
	void DrawSpikeStats(Rect area)
	{
		int total = 0, won = 0, lost = 0;

		foreach (GlatorianAvatarInfo glatorianInfo in PlayerProfileController.get.currentProfile.avatars)
		{
			total += glatorianInfo.spikesTotal;
			won += glatorianInfo.spikesWon;
			lost += glatorianInfo.spikesLost;
		}

		GUILayout.BeginArea(area);
		GUILayout.BeginHorizontal();
		GUILayout.Label(Local.STR["SpikeNr"] + ":");
		GUILayout.FlexibleSpace();
		GUILayout.Label(total.ToString());
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.Label(Local.STR["SpikeWon"] + ":");
		GUILayout.FlexibleSpace();
		GUILayout.Label(won.ToString());
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.Label(Local.STR["SpikeLost"] + ":");
		GUILayout.FlexibleSpace();
		GUILayout.Label(lost.ToString());
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}


	/// <summary>
	/// Switches the shared skin font to fightLeagueFont for everything drawn in this window and
	/// puts the saved font back after EndArea, so other blocks keep the default font.
	/// </summary>
	void FightOpponent(GUIController.GUIBlock me)
	{
		// Save a copy from the original skin, to change it back later
		Font defaultFont = GUI.skin.font;
		GUI.skin.font = fightLeagueFont;

		GlatorianAvatarInfo info = PlayerProfileController.get.currentProfile.avatar;

		Rect area = Utilities.ModifyRect(CameraController.get.screenRect, 10.0f, 10.0f, -20.0f, -20.0f);
		GUILayout.BeginArea(area, GUI.skin.window);
		{
			DrawHeadline(Local.STR["GlatorianLeagues"], Local.STR["ChooseOpponent"]);

			GUILayout.Space(10.0f);

			GUILayout.BeginHorizontal();
			{
				GUILayout.FlexibleSpace();

				// Draws one column per league enum value and uses the enum's int value as the
				// index into leagues. The leagues array must therefore follow the enum's order.
				foreach (GlatorianLeague.ID id in System.Enum.GetValues(typeof (GlatorianLeague.ID)))
				{
					GUILayout.Space(15.0f);
					DrawLeague(InfoController.get.leagues[(int)id], info, area);
					GUILayout.Space(15.0f);
				}

				GUILayout.FlexibleSpace();
			}
			GUILayout.EndHorizontal();

			GUILayout.Space(10.0f);

			// Starting sets player1 to the avatar and looks up player2 from the leagues and the
			// stored fightOpponent. The first fight loads FightTutorial and sets the flag, so
			// later fights load FightArena.
			if (StartGameButton("Challenge", Local.STR["FightCountdown_0"], me))
			{
				GUIController.get.CloseBlock(me);
				InfoController.get.player1 = info;
				InfoController.get.player2 = info.GetOpponent(InfoController.get.leagues, info.fightOpponent);
				LevelLoader.get.Load(!InfoController.get.fightTutorialShown ? Scene.FightTutorial : Scene.FightArena);
				InfoController.get.fightTutorialShown = true;
			}

			// In the editor only, a button at the bottom-left of the area records a win against
			// the selected opponent. It then checks awards, which closes this block if any award
			// is new.
			if (Application.isEditor)
			{
				Rect temp = new Rect(0.0f, area.height - 25.0f, 200.0f, 25.0f);
				if (GUIUtilities.Button(temp, "Cheat (win fight)", Styles.get.defaultButton))
				{
					info.WinFight(null, 0.0f, info.GetOpponent(InfoController.get.leagues, info.fightOpponent).id);
					CheckForNewAwards(me);
				}
			}
		}
		GUILayout.EndArea();

		// Change back to original skin
		GUI.skin.font = defaultFont;
	}


	/// <summary>
	/// Draws one framed league column with a shield button for each glatorian in that league except
	/// the player's own. Shields are tinted for hover, selection, availability or lock, and
	/// clicking one stores it as the fight opponent.
	/// </summary>
	void DrawLeague(GlatorianLeague league, GlatorianAvatarInfo info, Rect screen)
	{
		// Access depends on the best opponent's league. With a best league of 2, leagues 0 to 2
		// are drawn enabled and higher leagues are drawn disabled.
		bool hasAccess = (int)info.bestFightOpponent.league >= (int)league.leagueID;

		GUIStyle labelStyle = new GUIStyle(GUI.skin.label);
		labelStyle.alignment = TextAnchor.MiddleCenter;

		// Every state of the style copies GUIStyle.none's normal state, so shields are drawn
		// without a button frame or hover change.
		GUIStyle iconButton = new GUIStyle(GUI.skin.button);
		iconButton.normal = GUIStyle.none.normal;
		iconButton.active = iconButton.normal;
		iconButton.hover = iconButton.normal;
		iconButton.alignment = TextAnchor.MiddleCenter;

		GUIStyle leagueStyle = new GUIStyle(Styles.get.framedBox);
		if (hasAccess)
		{
			// Setting hover to normal keeps the frame of an accessible league from changing under
			// the mouse.
			leagueStyle.hover = leagueStyle.normal;
		}

		GUI.enabled = hasAccess;
		GUILayout.BeginVertical(leagueStyle, GUILayout.Width(GetLeagueWidth(labelStyle)));
		{
			GUILayout.Label(GetLeagueName(league.leagueID), labelStyle, GUILayout.ExpandWidth(true));
			GUILayout.Box("", Styles.get.seperatorLine, GUILayout.Height(1.0f), GUILayout.ExpandWidth(true));

			GUILayout.Space(5.0f);

			// Walks the array from the end and counts id down only for entries that are not the
			// player. The positions therefore run 0, 1, 2 … with the player's own slot left out.
			// With 5 entries and the player at index 2: index 4 gets 0, index 3 gets 1, index 1
			// gets 2 and index 0 gets 3.
			int id = league.glatorians.Length;
			for (int i = league.glatorians.Length - 1; i >= 0; i--)
			{
				GlatorianInfo glatorian = league.glatorians[i];
				if (glatorian.id != info.id) // No self-challenges allowed!
				{
					id--;

					GlatorianLeague.Position pos = (GlatorianLeague.Position)(league.glatorians.Length - 1 - id);
					// Every shield is unlocked in a league below the best league. In the best
					// league itself, a shield is unlocked only if its position number is at least
					// the best position. For example, with a best position of 2, positions 2 and 3
					// are unlocked and 0 and 1 are not.
					bool unlocked = (int)info.bestFightOpponent.league > (int)league.leagueID || (int)info.bestFightOpponent.position <= (int)pos;
					GUI.enabled = hasAccess && unlocked;

					string name = glatorian.id.ToString();
					GUIContent heroShield = new GUIContent(AssetController.get.GetTexture2DByName(string.Format("{0}Shield", glatorian.id.ToString())), name);

					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();

					// GetRect reserves the shield's layout space. The returned rect is used both
					// for the hover test and for drawing the button.
					Rect heroButton = GUILayoutUtility.GetRect(heroShield, iconButton, GUILayout.ExpandWidth(false)); // send to getRect-function, so we'll know w8h8 the mouse rect shud be!

					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();

					if (GUI.enabled)
					{
						Rect mouseRect = heroButton;
						// Input.mousePosition has its origin at the bottom-left of the screen.
						// Flipping it with Screen.height and subtracting the area's origin gives
						// the same area-local, top-left coordinates as heroButton.
						Vector2 mousePos = new Vector2(Input.mousePosition.x - screen.x, Screen.height - Input.mousePosition.y - screen.y);

						// Hover has priority over the stored selection, and the stored selection
						// over plain availability. Disabled shields always get lockedColor.
						if (Utilities.RectContainsPoint(mouseRect, mousePos))
						{
							GUI.contentColor = hoverColor;
						}
						else if (info.fightOpponent.league == league.leagueID && info.fightOpponent.position == pos)
						{
                            GUI.contentColor = selectedColor;
						}
						else
						{
							GUI.contentColor = availableColor;
						}
					}
					else
					{
						GUI.contentColor = lockedColor;
					}

					// A click stores this league and position as the fight opponent. Disabled
					// shields do not react because GUI.enabled is false.
					if (GUIUtilities.Button(heroButton, heroShield, iconButton))
					{
						info.fightOpponent.league = league.leagueID;
						info.fightOpponent.position = pos;
					}
                    
					GUI.contentColor = Color.white;
				}
			}

			GUILayout.Space(5.0f);
		}
		GUILayout.EndVertical();

		// The last shield can leave GUI.enabled false, so it is reset for the caller.
		GUI.enabled = true;
	}


	/// <summary>
	/// Measures every league name with the given style and returns the widest plus 30 pixels. This
	/// gives every league column the same width whatever its name.
	/// </summary>
	float GetLeagueWidth(GUIStyle style)
	{
		float value = 0.0f;

		foreach (GlatorianLeague.ID id in System.Enum.GetValues(typeof (GlatorianLeague.ID)))
		{
			float test = style.CalcSize(new GUIContent(GetLeagueName(id))).x;
			if (test > value)
			{
				value = test;
			}
		}

		return value + 30.0f;
	}


	string GetLeagueName(GlatorianLeague.ID id)
	{
		// Maps enum values to one-based keys, so value 0 reads "League1". The text is upper-cased.
		return Local.STR[string.Format("League{0}", (int)id + 1)].ToUpper(); // Just an alias name
	}


	void DrawExitMenu(GUIController.GUIBlock block)
	{
		Rect screen = CameraController.get.screenRect;
		GUILayout.BeginArea(screen);
		{
			GUIUtilities.BeginCenter();
			GUILayout.BeginHorizontal(GUI.skin.window);
			{
				if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName("Challenge"), Local.STR["FightGame"]), Styles.get.iconButton))
				{
					// The fight icon replaces this menu with the league picker instead of loading
					// a scene directly.
					GUIController.get.CloseBlock(block);
					GUIController.get.ShowBlock(FightOpponent, true);
				}
				GUILayout.Space(15.0f);
				if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName("Spikeball"), Local.STR["SpikeGame"]), Styles.get.iconButton))
				{
					// Closed with zero duration because a scene load follows. The first spikeball
					// visit goes to the tutorial, and later ones go straight to SpikeArena.
					GUIController.get.CloseBlock(block, 0.0f);
					LevelLoader.get.Load(!InfoController.get.spikeTutorialShown ? Scene.SpikeTutorial : Scene.SpikeArena);
					InfoController.get.spikeTutorialShown = true;
				}
				GUILayout.Space(15.0f);
				if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName("Tents"), Local.STR["TalkGame"]), Styles.get.iconButton))
				{
					GUIController.get.CloseBlock(block, 0.0f);
					LevelLoader.get.Load("Entrance");
				}
				GUILayout.Space(15.0f);
				if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName("Exit"), Local.STR["Back"]), Styles.get.iconButton))
				{
					GUIController.get.CloseBlock(block);
				}
			}
			GUILayout.EndHorizontal();
			GUIUtilities.EndCenter();
		}
		GUILayout.EndArea();
	}


	/// <summary>
	/// Opens only when no options block is open. The shadow is reset first, so the screen starts
	/// from the current settings and any edits left from an earlier cancel are dropped.
	/// </summary>
	void ShowOptions()
	{
		if (optionsBlock == null)
		{
			// Revert back to original settings
			Options.ResetShadow();

			optionsBlock = GUIController.get.ShowBlock(DrawOptions, true);
		}
	}


	void DrawOptions(GUIController.GUIBlock block)
	{
		// The field is rebuilt on every pass before DrawQuality, DrawSound and DrawKeyBindings
		// read it. Those methods must therefore be called after this assignment.
		headlineLabel = new GUIStyle(GUI.skin.label);
		headlineLabel.alignment = TextAnchor.MiddleCenter;
		headlineLabel.normal.textColor = darkRed;
		headlineLabel.font = headlineFont;

		GUILayout.BeginArea(Utilities.Scale(CameraController.get.screenRect, 0.95f, true));
		{
			GUIUtilities.BeginCenter();
			{
				GUILayout.BeginVertical(GUI.skin.window);
				{
					GUILayout.BeginHorizontal();
					DrawQuality();
					GUILayout.Space(10.0f);
					DrawSound();
					GUILayout.EndHorizontal();

					GUILayout.Space(10.0f);

					// This one is kinda wide, so we'll put it on its own line
					DrawKeyBindings();

					GUILayout.Space(10.0f);

					GUILayout.BeginHorizontal();
					DrawVersion();
					GUILayout.FlexibleSpace();
					// Credits hides the options, applies any pending shadow changes and then loads
					// the Credits scene.
					if (GUIUtilities.Button("Credits"))
					{
						HideOptions();

						if (Options.hasChanges)
						{
							Options.Apply(Options.shadow);
						}

						LevelLoader.get.Load("Credits");
					}
					GUILayout.Space(10.0f);
					DrawClose();
					GUILayout.EndHorizontal();
				}
				GUILayout.EndVertical();
			}
			GUIUtilities.EndCenter();
		}
		GUILayout.EndArea();
	}


	void DrawQuality()
	{
		GUILayout.BeginVertical(GUI.skin.box);
		{
			GUILayout.Label(Local.STR["QualityLevel"] + ":", headlineLabel);

			// The slider's float is rounded into the shadow, so 2.6 becomes 3. The level takes
			// effect only when Close or Credits applies the shadow.
			Options.shadow.qualityLevel = Mathf.RoundToInt(GUILayout.HorizontalSlider(Options.shadow.qualityLevel, 0, 5));

			GUILayout.BeginHorizontal();
			GUILayout.Label("Fastest");
			GUILayout.FlexibleSpace();
			GUILayout.Label("Best");
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();
	}


	void DrawSound()
	{
		GUILayout.BeginVertical(GUI.skin.box);
		{
			GUILayout.Label(Local.STR["MasterVolume"] + ":", headlineLabel);
			// Volume is written straight to AudioController. It changes at once, and Cancel does
			// not undo it.
			AudioController.get.masterVolume = GUILayout.HorizontalSlider(AudioController.get.masterVolume, 0.0f, 1.0f);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
		}
		GUILayout.EndVertical();
	}


	void DrawKeyBindings()
	{
		GUILayout.BeginVertical(GUI.skin.box);
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label(Local.STR["Key"], headlineLabel, GUILayout.MinWidth(120.0f));
			GUILayout.Space(10.0f);
			GUILayout.Label(Local.STR["FightGame"], headlineLabel);
			GUILayout.FlexibleSpace();
			GUILayout.Label(Local.STR["SpikeGame"], headlineLabel);
			GUILayout.Space(20.0f);
			GUILayout.EndHorizontal();

			GUIUtilities.ApplyMouseScroll(ref keyScroll);
			keyScroll = GUILayout.BeginScrollView(keyScroll);
			{
				// Lists the shadow's bindings. A 5-pixel gap goes before every row except the one
				// that is the same object as element 0.
				foreach (KeyBindingSet.KeyBinding binding in Options.shadow.keyBindings.listOfBindings)
				{
					GUILayout.Space(Options.shadow.keyBindings.listOfBindings[0] != binding ? 5 : 0);

					DrawKeyBinding(binding);
				}
			}
			GUILayout.EndScrollView();
		}
		GUILayout.EndVertical();
	}


	/// <summary>
	/// Clicking the key opens a KeyInputWindow on the shadow binding set, looked up by name. A
	/// rebind therefore goes through the same Close-and-apply path as the other options.
	/// </summary>
	void DrawKeyBinding(KeyBindingSet.KeyBinding binding)
	{
		GUIStyle keyStyle = new GUIStyle(GUI.skin.button);
		keyStyle.alignment = TextAnchor.MiddleCenter;

		GUIStyle infoStyle = new GUIStyle(GUI.skin.label);
		infoStyle.alignment = TextAnchor.MiddleLeft;

		GUILayout.BeginHorizontal();
		if (GUIUtilities.Button(binding.binding, keyStyle, GUILayout.MinWidth(120.0f)))
		{
			GUIController.get.ShowWindow(new KeyInputWindow(Local.STR["BindingTitle"], Options.shadow.keyBindings, binding.name), true);
		}
		GUILayout.Space(10.0f);
		GUILayout.BeginVertical();
		{
			// Localized text of the form "A / B" is split into a fight column "A" and a spike
			// column "B", with spaces trimmed. Text without '/' gives one part and is shown whole
			// in the else branch. Parts after the second are not shown.
			string[] temp = Local.STR[binding.name].Split('/');

			if (temp.Length > 1)
			{
				string fight = temp[0];
				string spike = temp[1];

				GUILayout.FlexibleSpace();
				GUILayout.BeginHorizontal();
				{
					GUILayout.Label(fight.Trim());
					GUILayout.FlexibleSpace();
					GUILayout.Label(spike.Trim(), GUIUtilities.SetAlignment(GUI.skin.label, TextAnchor.MiddleRight));
					GUILayout.Space(20.0f);
				}
				GUILayout.EndHorizontal();
				GUILayout.FlexibleSpace();
			}
			else // Assuming it's != 2
			{
				GUILayout.FlexibleSpace();
				GUILayout.Label(Local.STR[binding.name]);
				GUILayout.FlexibleSpace();
			}
		}
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
	}


	void DrawVersion()
	{
		GUILayout.Label(Local.STR["Version"] + ":");
		GUILayout.Space(5.0f);
		GUILayout.Label(Options.get.version);
	}


	/// <summary>
	/// Cancel only hides the block, so shadow edits stay unapplied and are reset the next time
	/// options open. Close applies the shadow, and only when Options reports changes.
	/// </summary>
	void DrawClose()
	{
		GUILayout.BeginHorizontal();
		if (GUIUtilities.Button("Cancel"))
		{
			HideOptions();
		}
		GUILayout.Space(10.0f);
		if (GUIUtilities.Button("Close"))
		{
			if (Options.hasChanges)
			{
				Options.Apply(Options.shadow);
			}
            HideOptions();
		}
		GUILayout.EndHorizontal();
	}


	void HideOptions()
	{
		// The null check makes extra calls do nothing. Clearing the field lets ShowOptions open
		// the block again, and every real close also saves.
		if (optionsBlock != null)
		{
			GUIController.get.CloseBlock(optionsBlock);
			optionsBlock = null;
			Storage.Execute(new StorageOperation.SimpleSaveGame());
		}
	}


	/// <summary>
	/// Spikeball opponent picker. It uses the same font swap as FightOpponent, one row of square
	/// name-and-shield buttons for the single spikeball league, and the same hover and selection
	/// tinting.
	/// </summary>
	void SpikeOpponent(GUIController.GUIBlock me)
	{
		// Save a copy from the original skin, to change it back later
		Font defaultFont = GUI.skin.font;
		GUI.skin.font = fightLeagueFont;
		GUIStyle button = new GUIStyle(Styles.get.framedBox);
		button.imagePosition = ImagePosition.ImageAbove;
		button.alignment = TextAnchor.MiddleCenter;
		button.font = fightLeagueFont;
		// The widest name is used as both width and height, so every button is a square that fits
		// the longest name.
		float maxWidth = GetOpponentNameWidth(button);

		// Get the user's avatar info
		GlatorianAvatarInfo info = PlayerProfileController.get.currentProfile.avatar;
		Rect area = GUIUtilities.CenterScreenRect(spikeOpponentWindow, CameraController.get.screenRect);
		GUILayout.BeginArea(area, GUI.skin.window);
		{
			DrawHeadline(Local.STR["SpikeballGame"], Local.STR["ChooseOpponent"]);
			GUILayout.Space(50.0f);
			GUILayout.BeginHorizontal();
			{
				GUILayout.FlexibleSpace();
				GUILayout.Space(5.0f);

				if (InfoController.get.spikeballLeague.glatorians.Length > 0)
				{
					GlatorianInfo[] glatorians = InfoController.get.spikeballLeague.glatorians;
					// position starts at Length - 1 and drops before each entry that is not the
					// player. With 4 entries and the player at index 1: index 0 gets 2, index 2
					// gets 1 and index 3 gets 0.
					int position = glatorians.Length - 1;
					for (int i = 0; i < glatorians.Length; i++)
					{
						if (glatorians[i].id != info.id) // No self-challenges allowed!
						{
							position--;
							GlatorianLeague.Position pos = (GlatorianLeague.Position)position;

							GUIContent heroShield = new GUIContent("\n" + glatorians[i].id.ToString().ToUpper(), AssetController.get.GetTexture2DByName(string.Format("{0}Shield", glatorians[i].id.ToString())));
							Rect heroButton = GUILayoutUtility.GetRect(heroShield, button, GUILayout.Width(maxWidth), GUILayout.Height(maxWidth));

							Rect mouseRect = heroButton;
							// Converts the mouse to area-local GUI coordinates in the same way as
							// DrawLeague, but relative to this window's area.
							Vector2 mousePos = new Vector2(Input.mousePosition.x - area.x, Screen.height - Input.mousePosition.y - area.y);
							if (Utilities.RectContainsPoint(mouseRect, mousePos))
							{
								GUI.contentColor = hoverColor;
							}
							else if (info.spikeOpponent.position == pos)
							{
								GUI.contentColor = selectedColor;
							}
							else
							{
								GUI.contentColor = availableColor;
							}

							// Text colour follows the tint so the name matches the shield's state.
							button.normal.textColor = GUI.contentColor;
							if (GUIUtilities.Button(heroButton, heroShield, button))
							{
								info.spikeOpponent.position = pos;
							}
							GUI.contentColor = Color.white;
						}

						// Adds flexible space only while position is strictly between 0 and Length
						// - 1. In the example above, spaces follow the entries numbered 2 and 1,
						// but none follows 0 at the right edge.
						if (position > 0 && position < glatorians.Length - 1)
						{
							GUILayout.FlexibleSpace();
						}
					}
				}
				else
				{
					Debug.LogWarning("No spikeball league glatorians entered in the InfoController!");
				}

				GUILayout.Space(5.0f);
				GUILayout.FlexibleSpace();
			}
			GUILayout.EndHorizontal();
			GUILayout.Space(50.0f);

			if (StartGameButton("Spikeball", Local.STR["SpikeCountdown_0"], me))
			{
				GUIController.get.CloseBlock(me);
				InfoController.get.player1 = info;
				// There is no tutorial check here. This path always loads SpikeArena.
				InfoController.get.player2 = info.GetOpponent(InfoController.get.spikeballLeague, info.spikeOpponent);
				LevelLoader.get.Load(Scene.SpikeArena);
			}

			if (Application.isEditor)
			{
				Rect temp = new Rect(0.0f, area.height - 25.0f, 200.0f, 25.0f);
				if (GUIUtilities.Button(temp, "Cheat (win fight)", Styles.get.defaultButton))
				{
					info.WinSpike(0, int.MaxValue);
					CheckForNewAwards(me);
				}
			}
		}
		GUILayout.EndArea();

		// Change back to original skin
		GUI.skin.font = defaultFont;
	}


	/// <summary>
	/// Returns the widest upper-cased spikeball league name, leaving out the player's own
	/// glatorian, plus 30 pixels. A league holding only the player gives 30.
	/// </summary>
	float GetOpponentNameWidth(GUIStyle style)
	{
		float value = 0.0f;

		foreach (GlatorianInfo otherGlatorian in InfoController.get.spikeballLeague.glatorians)
		{
			if (otherGlatorian.id != PlayerProfileController.get.currentProfile.avatar.id)
			{
				float szWidth = style.CalcSize(new GUIContent(otherGlatorian.id.ToString().ToUpper())).x;
				if (szWidth > value)
				{
					value = szWidth;
				}
			}
		}

		// Add some padding around the name
		return value + 30.0f;
	}


	/// <summary>
	/// Only one tutorial block opens at a time, and each opening starts again on the keyboard page.
	/// </summary>
	private void ShowTutorial()
	{
		if (tutorialBlock == null)
		{
			// Start with keyboard
			drawTexture = keyboardTexture;

			tutorialBlock = GUIController.get.ShowBlock(DrawTutorial, true);
		}
	}


	/// <summary>
	/// Draws the current page texture scaled to fit the whole screen. The spikeball and fight
	/// buttons switch pages, and Back closes the block and clears tutorialBlock so it can be
	/// reopened.
	/// </summary>
	void DrawTutorial(GUIController.GUIBlock block)
	{
		Rect screen = CameraController.get.screenRect;

		Rect bgrect = new Rect(0.0f, 0.0f, screen.width, screen.height);
		GUI.DrawTexture(bgrect, drawTexture, ScaleMode.ScaleToFit, true);

		if (GUIUtilities.Button(spikeRect, new GUIContent(AssetController.get.GetTexture2DByName("Spikeball"), Local.STR["SpikeGame"]), Styles.get.iconButton))
		{
			drawTexture = spikeTexture;
		}
		if (GUIUtilities.Button(fightRect, new GUIContent(AssetController.get.GetTexture2DByName("Challenge"), Local.STR["FightGame"]), Styles.get.iconButton))
		{
			drawTexture = fightTexture;
		}
		if (GUIUtilities.Button(tutorialExitRect, new GUIContent(AssetController.get.GetTexture2DByName("Exit"), Local.STR["Back"]), Styles.get.iconButton))
		{
			GUIController.get.CloseBlock(block);
			tutorialBlock = null;
		}
	}


	void ShowUnlockGlatorian()
	{
		if (unlockBlock == null)
		{
			// Same single-instance guard as the tutorial. The field is cleared by both closing
			// buttons in DrawUnlock.
			unlockBlock = GUIController.get.ShowBlock(DrawUnlock, true);
		}
	}


	void DrawUnlock(GUIController.GUIBlock block)
	{
		Rect screen = CameraController.get.screenRect;

		GUILayout.BeginArea(screen);
		GUIUtilities.BeginCenter();
		{
			GUILayout.BeginVertical(GUI.skin.window, GUILayout.Width(400.0f));
			{
				GUILayout.Label(Local.STR["ActivateText"]);

				// Naming and focusing the field on every pass keeps keyboard focus in it, so
				// typing and Enter go there without a click.
				GUI.SetNextControlName("TextField");
				GUI.FocusControl("TextField");
				code = GUILayout.TextField(code, GUILayout.Width(360.0f));

				GUILayout.Space(5.0f);

				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();

				// Pressing Enter or Return submits just like the Activate button.
				if (GUIUtilities.Button(Local.STR["Activate"]) || GUIUtilities.HotkeyRaw("enter") || GUIUtilities.HotkeyRaw("return"))
				{
					// Input is upper-cased before matching, so case does not matter. Each matching
					// entry sets an InfoController variable built from the league enum's name,
					// such as "LeagueLEAGUE_FIVE completed", then saves and signals through
					// SaveAndUpdate. One entry works only in the editor and sets all five
					// variables.
					switch (code.ToUpper())
					{
						case "5KR411":
							InfoController.get.SetVariable(string.Format("League{0} completed", GlatorianLeague.ID.LEAGUE_FIVE));
							SaveAndUpdate();
							break;
						case "M41UMZ":
							InfoController.get.SetVariable(string.Format("League{0} completed", GlatorianLeague.ID.LEAGUE_TWO));
							SaveAndUpdate();
							break;
						case "GR35H1":
							break;
						case "74R1XR":
							InfoController.get.SetVariable(string.Format("League{0} completed", GlatorianLeague.ID.LEAGUE_ONE));
							SaveAndUpdate();
							break;
						case "57R4KK":
							InfoController.get.SetVariable(string.Format("League{0} completed", GlatorianLeague.ID.LEAGUE_THREE));
							SaveAndUpdate();
							break;
						case "V0R0XR":
							InfoController.get.SetVariable(string.Format("League{0} completed", GlatorianLeague.ID.LEAGUE_FOUR));
							SaveAndUpdate();
							break;
						case "5R30N4":
							if (Application.isEditor) // Easy to unlock for testing
							{
								InfoController.get.SetVariable(string.Format("League{0} completed", GlatorianLeague.ID.LEAGUE_ONE));
								InfoController.get.SetVariable(string.Format("League{0} completed", GlatorianLeague.ID.LEAGUE_TWO));
								InfoController.get.SetVariable(string.Format("League{0} completed", GlatorianLeague.ID.LEAGUE_THREE));
								InfoController.get.SetVariable(string.Format("League{0} completed", GlatorianLeague.ID.LEAGUE_FOUR));
								InfoController.get.SetVariable(string.Format("League{0} completed", GlatorianLeague.ID.LEAGUE_FIVE));
								SaveAndUpdate();
							}
							break;
					}

					// Every submission, matched or not, closes the dialog and clears the text, so
					// a wrong entry must be typed again from scratch.
					GUIController.get.CloseBlock(block);
					unlockBlock = null;
					code = "";
				}

				GUILayout.Space(5.0f);

				if (GUIUtilities.Button(Local.STR["Close"]))
				{
					GUIController.get.CloseBlock(block);
					unlockBlock = null;
					code = "";
				}

				GUILayout.EndHorizontal();
			}
			GUILayout.EndVertical();
		}
		GUIUtilities.EndCenter();
		GUILayout.EndArea();
	}


	/// <summary>
	/// Saves first and then sends GlatorianSelected. Signal then applies the profile's avatar to
	/// the showroom model again, unless GUIController is waiting for the user.
	/// </summary>
	void SaveAndUpdate()
	{
		Storage.Execute(new StorageOperation.SimpleSaveGame());
		GameController.get.SendSignal("GlatorianSelected");
	}
}
