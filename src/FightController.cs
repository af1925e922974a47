/*
 * Runs a two-fighter arena match, from spawning and placing both fighters through player and AI
 * actions to picking the winner and drawing the HUD. StartCombat runs a coroutine that spawns or
 * reuses both fighters, counts down, then sets _playing so that Update begins keeping the fighters
 * facing each other and checking for a result. Action methods take a bool that picks player2 when
 * true and player1 otherwise, and most act only from IDLE or MOVE. Hits and thornax launches read
 * both fighters' stats from InfoController and write damage and fightStats. The HUD draws
 * player2's panel, then mirrors the GUI matrix to draw player1's panel with the same layout.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FightController : MiniGame {
	// -------- CONSTANTS --------

	private const string thornaxLocatorName = "SpikeBallMount_Loc";

	/// <summary>
	/// LIGHT and HEAVY share one range, dodge, parry and damage path in Hit; THORNAX only plays the
	/// impact and counts the hit there, because the projectile gets its damage in LaunchThornax.
	/// </summary>
	public enum AttackType {
		LIGHT = 0,
		HEAVY = 1,
		THORNAX = 2,
	}

	// -------- SINGLETON --------

	private static FightController instance;
	
	/// <summary>
	/// Finds the controller in the scene on first access, caches it and calls Init once; when none
	/// is found it logs an error and returns null, and later calls search again.
	/// </summary>
	public static FightController get {
		get {
			if(instance == null) {
				instance = FindObjectOfType(typeof(FightController)) as FightController;
				if(instance != null) {
					instance.Init();
				} else {
					Debug.LogError(string.Format("No fight controller found in scene {0}", Application.loadedLevelName));
				}
			}
			return instance;
		}
	}
	
	void Awake() {
		// Only a second controller is destroyed, and only after the first has been cached through
		// get; before any lookup, instance is still null and nothing is removed.
		if(instance != null && instance != this) {
			Destroy(gameObject);
			enabled = false;
		}
	}

	void Init() {

	}

	// -------- INSPECTOR VARIABLES --------
	
	public TemplateID player1ID;
	public TemplateID player2ID;
	public Glatorian player1;
	public Glatorian player2;
	[HideInInspector]
	public Glatorian winner;
	[HideInInspector]
	public Glatorian loser;

	public float maxAttackDistance = 2.5f;
	public float minDistanceBetweenGlatorians = 1.5f;
	public float minDistanceToWall = 1.5f;

	public FightThornax thornaxPrefab;

	public float minDistanceToLaunchThornax = 5;

	public int thornaxAmmo = 3;

	/// <summary>
	/// The fighters start 8 units apart on the x axis, player1 on the positive side.
	/// </summary>
	Vector2 _startPosition1 = new Vector3(4, 0, 0);
	Vector2 _startPosition2 = new Vector3(-4, 0, 0);

	// -------- GUI --------

	GUIController.GUIBlock glatorianHUDBlock;

	public Font countdownFont;

	/// <summary>
	/// Shared with DrawCountDown, which reads the remaining time each GUI pass to pick the text and
	/// its scale.
	/// </summary>
	TimeSpan countdown = TimeSpan.Zero;

	/// <summary>
	/// Each fighter's state from the previous Update, used to tell a new dodge that starts right
	/// after one ends from a dodge still in progress.
	/// </summary>
	Glatorian.State player1_LastState, player2_LastState;

	public Texture2D mainBackground, lifeCounter;

	public Vector2 lifeCounterPosision = Vector2.zero;

	public Texture2D thornax, thornaxBackground;

	public Vector2 thornacPosition = Vector2.zero, thornacBackgroundPosition = Vector2.zero;

	public Texture2D barBackground, greenBar, blueBar;

	public Rect greenBarRect, blueBarRect;

	/// <summary>
	/// Tint for the health bar, indexed by the fighter's healthColorIndex, so that index must stay
	/// inside this array's length.
	/// </summary>
	public Color[] healthColors = new Color[6];

	public Vector2 thornaxPosition = Vector2.zero;

	public float thornaxSpace;

	// -------- METHODS --------

	public override string continueButtonTexture {
		get {
			return "Challenge";
		}
	}

	[ContextMenu("Start Combat")]
	public void StartCombat() {
		StartCoroutine(DoStartCombat());
	}

	IEnumerator DoStartCombat() {
		// Fighter identities come from InfoController on every start; a fighter assigned in the
		// inspector is reused and only gets its template and visibility set.
		player1ID = (TemplateID)InfoController.get.player1.id;
		player2ID = (TemplateID)InfoController.get.player2.id;

		if(player1 == null) {
			player1 = SpawnGlatorian(player1ID);
		}
		player1.templateID = player1ID;
		player1.visible = true;
        if (player2 == null) {
			player2 = SpawnGlatorian(player2ID);
		}
		player2.templateID = player2ID;
		player2.visible = true;

		ResetGlatorian(player1, _startPosition1);
		ResetGlatorian(player2, _startPosition2);

		// Waits one frame after placing the fighters before the camera and HUD start reading them.
		yield return 0;

		CameraController.get.SetPrimaryBehaviour(new ShowSphere(GetInterestSphere));
		glatorianHUDBlock = GUIController.get.ShowBlock(DrawGlatorianHUD);
		// _playing is set only after the countdown, so Update does no turning or winner checks
		// while the count is on screen.
		yield return StartCoroutine(DoCountdown(TimeSpan.FromSeconds(3)));

		_playing = true;
	}

	void ResetGlatorian(Glatorian glatorian, Vector3 position) {
		glatorian.position = position;
		// Turns each fighter toward the other; by this point both exist, because both are spawned
		// before either is reset.
		glatorian.LookAt((glatorian == player1 ? player2 : player1).gameObject);
        glatorian.Idle();
        glatorian.ResetHealthAndStats();
	}

    public GlatorianStats GetStats(Glatorian glatorian) {
        // Any fighter other than player1, null included, gets player2's stats.
        return glatorian == player1 ? InfoController.get.player1.stats : InfoController.get.player2.stats;
	}

	IEnumerator DoCountdown(TimeSpan countdownTime) {
		GUIController.GUIBlock countdownBlock = GUIController.get.ShowBlock(DrawCountDown, 0);
        countdown = countdownTime;
        // The do-while subtracts at least one frame even when the time given is zero; the fight
        // intro signal is sent only after the block closes.
        do {
            countdown -= TimeSpan.FromSeconds(Time.deltaTime);
            yield return 0;
        } while (countdown > TimeSpan.Zero);
        GUIController.get.CloseBlock(countdownBlock, 0);
        GameController.get.SendSignal("s_" + FightFlow.fightIntroState);
	}

    void DrawCountDown(GUIController.GUIBlock block) {
        Rect viewRect = CameraController.get.screenRect;
        GUIStyle countdownStyle = new GUIStyle(GUI.skin.label);
        countdownStyle.font = countdownFont;
        GUILayout.BeginArea(viewRect);
        GUIUtilities.BeginCenter();
        // The label grows from 0 to 4 times its size within each second. For example, at 2.75 s
        // left Milliseconds is 750 and the scale is 1; at 2.25 s it is 250 and the scale is 3.
        float scale = (1 - (countdown.Milliseconds / 1000f)) * 4;
        GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(viewRect.width / 2f, viewRect.height / 2f));
        GUILayout.Label(GetCountdownText(countdown.Seconds), countdownStyle);
        GUIUtilities.EndCenter();
        GUILayout.EndArea();
    }

    private string GetCountdownText(int seconds) {
        // Looks up a localized string keyed by the whole seconds left, such as FightCountdown_2; a
        // missing key shows nothing.
        return Local.STR.ContainsKey("FightCountdown_" + seconds) ? Local.STR["FightCountdown_" + seconds] : "";
    }

	public void ExitCombat() {
		GUIController.get.CloseBlock(glatorianHUDBlock);
		LevelLoader.get.Load(Scene.ShowRoom);
	}

	public override void ForceEndGame() {
		// Zeroes player1's health and halts both fighters' walking, then settles the fight
		// straight away through DetermineWinner.
		player1.health = 0;
		StopMove(true);
		StopMove(false);
		DetermineWinner();
	}

	private void DetermineWinner() {
		// Called every frame while playing; while both fighters are up it only clears winner and
		// loser.
		if(player1.alive && player2.alive) {
			winner = null;
			loser = null;
		} else {
			if(player1.alive && !player2.alive){
				winner = player1;
				loser = player2;
				// A win records player1's fight stats, remaining health and opponent on the
				// current profile; a loss records the loss and saves the game.
				PlayerProfileController.get.currentProfile.avatar.WinFight(player1.fightStats, player1.health, (GlatorianID) player2.templateID);
				AudioController.get.PlaySound("Crowd going crazy");
			}
			if(player2.alive && !player1.alive) {
				winner = player2;
				loser = player1;
				PlayerProfileController.get.currentProfile.avatar.LoseFight();
				AudioController.get.PlaySound("Crowd going uuuuh");
				Storage.Execute(new StorageOperation.SimpleSaveGame());
			}
			player1.visible = false;
			player2.visible = false;
			GUIController.get.CloseBlock(glatorianHUDBlock);
			// The signal names the won state only when winner is player1; any other value sends
			// the lost state, suffixed with player1's template ID.
			string state = winner == player1 ? FightFlow.fightWonState : FightFlow.fightLostState;
			GameController.get.SendSignal("s_" + state + "_" + player1ID);
			// Clearing _playing stops Update from calling this again, so the result is recorded
			// once.
			_playing = false;			
		}
	}

	// -------- PRIVATE METHODS --------

	Sphere GetInterestSphere() {
		// Starts as a zero-size box at player1's position; without both puppets the sphere stays
		// at that point.
		Bounds bounds = new Bounds(player1.position, Vector3.zero);
		Renderer renderer;

		if(player1.puppet && player2.puppet) {
			renderer = Utilities.GetLargestRenderer(player1.puppet.gameObject);
			bounds = ExpandBounds(bounds, renderer.bounds);
			renderer = Utilities.GetLargestRenderer(player2.puppet.gameObject);
			bounds = ExpandBounds(bounds, renderer.bounds);
		}

		// The radius is 70% of the half-diagonal. Extents of (3, 2, 1) have magnitude about 3.74,
		// giving a radius of about 2.62.
		float radius = (bounds.center - (bounds.center + bounds.extents)).magnitude * 0.7f;
		return new Sphere(bounds.center, radius);
	}

	Bounds ExpandBounds(Bounds bounds, Bounds other) {
		// Encapsulates all eight corners of the other box, which covers it as a whole.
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

	Glatorian SpawnGlatorian(TemplateID templateID) {
		// Builds a bare GameObject named after the template and adds a Glatorian set to the fight
		// arena scene; looks and stats come later through templateID.
		GameObject op = new GameObject(templateID.ToString());
		Glatorian glatorian = op.AddComponent(typeof(Glatorian)) as Glatorian;
		glatorian.scene = Scene.FightArena;
		return glatorian;
	}

	// -------- MONOBEHAVIOUR --------

	void Update() {
		if(playing) {
			// Player1 turns toward player2 unless player2 is mid-dodge. A dodge BEGIN that
			// directly follows an END of the same side still counts as turning, so a chained dodge
			// is tracked.
			if(((player2.state != Glatorian.State.DODGE_RIGHT_BEGIN && player2.state != Glatorian.State.DODGE_RIGHT_END
			    && player2.state != Glatorian.State.DODGE_LEFT_BEGIN && player2.state != Glatorian.State.DODGE_LEFT_END)
			    || (player2.state == Glatorian.State.DODGE_RIGHT_BEGIN && player2_LastState == Glatorian.State.DODGE_RIGHT_END)
			    || (player2.state == Glatorian.State.DODGE_LEFT_BEGIN && player2_LastState == Glatorian.State.DODGE_LEFT_END))) {
				player1.LookAt(player2.position);
			}
			if(((player1.state != Glatorian.State.DODGE_RIGHT_BEGIN && player1.state != Glatorian.State.DODGE_RIGHT_END
			    && player1.state != Glatorian.State.DODGE_LEFT_BEGIN && player1.state != Glatorian.State.DODGE_LEFT_END)
			    || (player1.state == Glatorian.State.DODGE_RIGHT_BEGIN && player1_LastState == Glatorian.State.DODGE_RIGHT_END)
			    || (player1.state == Glatorian.State.DODGE_LEFT_BEGIN && player1_LastState == Glatorian.State.DODGE_LEFT_END))) {
				player2.LookAt(player1.position);
			}
			// States are stored after both checks, so each check above compares against the
			// previous frame.
			player1_LastState = player1.state;
			player2_LastState = player2.state;

			DetermineWinner();
		}

		if(player1 && player2) {
			// The camera azimuth follows the line from player1 to player2. The angle to world left
			// is treated as degrees and turned into radians, so player2 straight to player1's left
			// gives pi.
			float angle = Utilities.AngleBetween(player2.position - player1.position, Vector3.left);
			CameraController.get.azimuth = (Mathf.PI - angle * Mathf.Deg2Rad);
		}
	}
	public float distanceBetweenGlatorians {
		get {
			return (player1.position - player2.position).magnitude;
		}
	}

    public void ChargeThornax(bool AI) {
        Glatorian glatorian = AI ? player2 : player1;
        GlatorianStats myStats = glatorian == player1 ? InfoController.get.player1.stats : InfoController.get.player2.stats;

        // Charging needs IDLE or MOVE and more than minDistanceToLaunchThornax between fighters.
        // Too close does nothing, and an empty ammo count only plays a notification.
        if((glatorian.state == Glatorian.State.IDLE) || glatorian.state == Glatorian.State.MOVE) {
            if(distanceBetweenGlatorians > minDistanceToLaunchThornax) {
                if(glatorian.thornaxAmmo > 0) {
                    // The charge rate is 1 + mind * mindChargeFactor; with mind 0.5 and a factor
                    // of 0.4 that is 1.2.
                    glatorian.ChargeThornax(1 + myStats.mindModifier * InfoController.get.mindChargeFactor);
                }
                else {
                    AudioController.get.PlaySound("notification");
                }
            }
        }
    }

    public void ThornaxAttack(bool AI) {
        Glatorian glatorian = AI ? player2 : player1;
        
        // Releases only a thornax that is being charged; from any other state the call is ignored.
        if(glatorian.state == Glatorian.State.THORNAX_CHARGE) {
            glatorian.ThornaxAttack();
        }
    }

    public void LaunchThornax(Glatorian shooter) {
        // The projectile spawns at a named locator on the shooter's puppet; without the locator or
        // a prefab it only logs and no ammo is used.
        Transform attackMount = Utilities.FindTransformByName(shooter.puppet, thornaxLocatorName);
        Glatorian targetGlatorian = shooter == player1 ? player2 : player1;
        GlatorianStats myStats = shooter == player1 ? InfoController.get.player1.stats : InfoController.get.player2.stats;
        GlatorianStats enemyStats = shooter == player1 ? InfoController.get.player2.stats : InfoController.get.player1.stats;

        if(thornaxPrefab) {
            if(attackMount) {
                FightThornax attack = Instantiate(thornaxPrefab, attackMount.position, attackMount.rotation) as FightThornax;
                attack.shooter = shooter;
                Vector3 launchDirection = targetGlatorian.position - attack.transform.position;
                // The vertical part is dropped so the projectile flies level toward the target.
                launchDirection.y = 0;
                attack.transform.rotation = Quaternion.LookRotation(launchDirection, Vector3.up);
                // Charge scales bonus damage linearly. Base 1, charge 50 of 100 and bonus 2 give
                // 2; target toughness 0.5 with factor 0.4 keeps 0.8 of that, giving 1.6, which is
                // then converted with healthPerTab.
                float baseDamage = InfoController.get.thornaxBaseDamage + ((float)shooter.thornaxCharge / InfoController.get.thornaxMaxCharge) * InfoController.get.thornaxMaxBonusDamage;
                baseDamage *= Mathf.Clamp01(1 - (enemyStats.toughnessModifier * InfoController.get.toughnessThornaxFactor));
                attack.SetDamage(baseDamage * InfoController.get.healthPerTab);
                attack.speed *= 1 + myStats.mindModifier;
                // Keeps the new projectile from hitting the fighter who threw it.
                Physics.IgnoreCollision(attack.collider, shooter.puppetCollider);
                shooter.fightStats.thornaxAttacks++;
                // Ammo is spent on launch, not when charging starts.
                shooter.thornaxAmmo -= 1;
            }
            else {
                Debug.Log(string.Format("No thornax locator named {0} found on glatorian ({1})", thornaxLocatorName, shooter.templateID.ToString()));
            }
        }
        else {
            Debug.Log(string.Format("No thornax prefab found in the FightController, please drag one onto the reference"));
        }
    }

    public void HeavyAttack(bool AI) {
        Glatorian glatorian = AI ? player2 : player1;
        
        // Only starts the attack animation and counts it; range and damage are settled later in
        // Hit, through HeavyHit.
        if((glatorian.state == Glatorian.State.IDLE) || glatorian.state == Glatorian.State.MOVE) {
            glatorian.HeavyAttack();
            glatorian.fightStats.heavyAttacks++;
        }
    }

    public void HeavyHit(Glatorian attacker) {
        Hit(attacker, AttackType.HEAVY);
    }

    public void LightAttack(bool AI) {
        Glatorian glatorian = AI ? player2 : player1;
        
        if((glatorian.state == Glatorian.State.IDLE) || glatorian.state == Glatorian.State.MOVE) {
            glatorian.LightAttack();
            glatorian.fightStats.lightAttacks++;
        }
    }

    public void LightHit(Glatorian attacker) {
        Hit(attacker, AttackType.LIGHT);
    }

    /// <summary>
    /// Resolves a landed swing or thornax against the fighter who is not the attacker.
    /// </summary>
    public void Hit(Glatorian attacker, AttackType attackType) {
        Glatorian glatorian = attacker == player1 ? player2 : player1;
        GlatorianStats enemyStats = attacker == player1 ? InfoController.get.player2.stats : InfoController.get.player1.stats;
        GlatorianStats myStats = attacker == player1 ? InfoController.get.player1.stats : InfoController.get.player2.stats;
        bool parrying = glatorian.state == Glatorian.State.PARRY_IN || glatorian.state == Glatorian.State.PARRY_IDLE;

        if(parrying) {
            // A parry is counted whenever the defender is in a parry state as any hit arrives,
            // before range or attack type is checked.
            glatorian.fightStats.parries++;
        }

        switch(attackType) {

            case (AttackType.LIGHT):
            case (AttackType.HEAVY):
                // Swings beyond maxAttackDistance do nothing; a defender in a dodge END state
                // takes no damage and gets a dodge counted, while dodge BEGIN states take the hit.
                if(distanceBetweenGlatorians < maxAttackDistance) {
                    if(glatorian.state != Glatorian.State.DODGE_LEFT_END && glatorian.state != Glatorian.State.DODGE_RIGHT_END) {
                        float parryModifier = 0f;
                        if(parrying) {
                            float baseParry = (attackType == AttackType.LIGHT) ? InfoController.get.baseParryLight : InfoController.get.baseParryHeavy;
                            float maxParry = (attackType == AttackType.LIGHT) ? InfoController.get.maxParryLight : InfoController.get.maxParryHeavy;
                            float minParry = (attackType == AttackType.LIGHT) ? InfoController.get.minParryLight : InfoController.get.minParryHeavy;
                            // Parry reduction rises by the defender's agility over the attacker's
                            // and is clamped per attack type; base 0.5 plus 0.2 minus 0.1 gives
                            // 0.6 before clamping.
                            parryModifier = baseParry + (enemyStats.agilityModifier - myStats.agilityModifier);
                            parryModifier = Mathf.Clamp(parryModifier, minParry, maxParry);
                        }
                        float damageModifier = 0;
                        damageModifier = myStats.strengthModifier - enemyStats.toughnessModifier;
                        damageModifier = Mathf.Clamp(damageModifier, InfoController.get.minDamageModifier, InfoController.get.maxDamageModifier);
                        float baseDamage = (attackType == AttackType.LIGHT) ? InfoController.get.baseDamageLight : InfoController.get.baseDamageHeavy;
                        // With base 10 and strength 0.3 against toughness 0.1, the clamped
                        // modifier 0.2 gives 12; a 0.6 parry then leaves 4.8.
                        float damage = baseDamage + (baseDamage * damageModifier);
                        damage -= damage * parryModifier;
                        glatorian.health -= damage;

                        if(attackType == AttackType.LIGHT) {
                            attacker.fightStats.lightHits++;
                            // A parried hit still does its reduced damage but plays no impact
                            // reaction.
                            if(!parrying) {
                                glatorian.LightImpact();
                            }
                        } else {
                            attacker.fightStats.heavyHits++;
                            if(!parrying) {
                                glatorian.HeavyImpact();
                            }
                        }
                    } else {
                        glatorian.fightStats.dodges++;
                    }

                }
                break;
            
            case (AttackType.THORNAX):
                glatorian.ThornaxImpact();
                attacker.fightStats.thornaxHits++;
                break;

            default:
                Debug.LogWarning(string.Format("AttackType {0} not implemented", attackType.ToString()));
                break;
        }
    }

    public void DodgeIn(bool AI) {
        Glatorian glatorian = AI ? player2 : player1;
        
        if((glatorian.state == Glatorian.State.IDLE) || glatorian.state == Glatorian.State.MOVE) {
            // Facing right on screen, dodging in goes to the fighter's own left and dodging out to
            // its own right. Each dodge needs clear space toward a wall in that direction.
            if(IsFacingRight(glatorian)) {
                if(RoomToMove(glatorian, Vector3.left)) glatorian.DodgeLeft();
            } else {
                if(RoomToMove(glatorian, Vector3.right)) glatorian.DodgeRight();
            }
        }
    }
    
    public void DodgeOut(bool AI) {
        Glatorian glatorian = AI ? player2 : player1;
        
        if((glatorian.state == Glatorian.State.IDLE) || glatorian.state == Glatorian.State.MOVE) {
            if(IsFacingRight(glatorian)) {
               if( RoomToMove(glatorian, Vector3.right)) glatorian.DodgeRight();
            } else {
                if(RoomToMove(glatorian, Vector3.left)) glatorian.DodgeLeft();
            }
        }
    }
    
    public void Dodge(bool ai) {
       // Picks dodge in or dodge out with equal odds, for the AI or the player.
       if(UnityEngine.Random.value > 0.5f) {
           DodgeIn(ai);
       } else {
           DodgeOut(ai);
       }
    }

    public void StartParry(bool AI) {
        Glatorian glatorian = AI ? player2 : player1;
        
        if((glatorian.state == Glatorian.State.IDLE) || glatorian.state == Glatorian.State.MOVE) {
            glatorian.StartParry();
        }
    }

    public void StopParry(bool AI) {
        Glatorian glatorian = AI ? player2 : player1;
        
        // Ends a parry only while one is running, so a stray release has no effect.
        if((glatorian.state == Glatorian.State.PARRY_IN) || (glatorian.state == Glatorian.State.PARRY_IDLE)) {
            glatorian.StopParry();
        }
    }

    public void MoveRight(bool AI) {
        Glatorian glatorian = AI ? player2 : player1;

        if((glatorian.state == Glatorian.State.IDLE) || glatorian.state == Glatorian.State.MOVE) {
            
            // When facing right, moving right is moving forward and stops short of
            // minDistanceBetweenGlatorians. Otherwise it is moving backward and stops at a wall.
            if(IsFacingRight(glatorian)) {
                if(distanceBetweenGlatorians > minDistanceBetweenGlatorians) {
                    glatorian.MoveForward();
                } else {
                    StopMove(AI);
                }
            } else {
                if(RoomToMove(glatorian, Vector3.back)) {
                    glatorian.MoveBackwards();
                } else {
                    StopMove(AI);
                }
            }

        }
    }

    public void MoveLeft(bool AI) {
        Glatorian glatorian = AI ? player2 : player1;
        
        if((glatorian.state == Glatorian.State.IDLE) || glatorian.state == Glatorian.State.MOVE) {
            
            // Mirror of MoveRight: facing right, moving left means backing away, which needs room
            // behind.
            if(IsFacingRight(glatorian)) {
                if(RoomToMove(glatorian, Vector3.back)) {
                    glatorian.MoveBackwards();
                } else {
                    StopMove(AI);
                }
            } else {
                if(distanceBetweenGlatorians > minDistanceBetweenGlatorians) {
                    glatorian.MoveForward();
                } else {
                    StopMove(AI);
                }
            }

        }
    }

    public void MoveForward(bool AI) {
        Glatorian glatorian = AI ? player2 : player1;
        
        // Turns the fighter-relative direction into a screen direction, so the forward-spacing and
        // wall checks in MoveRight and MoveLeft still apply.
        if(IsFacingRight(glatorian)) {
            MoveRight(AI);
        } else {
            MoveLeft(AI);
        }   
    }
    
    public void MoveBackward(bool AI) {
        Glatorian glatorian = AI ? player2 : player1;
        
        if(IsFacingRight(glatorian)) {
            MoveLeft(AI);
        } else {
            MoveRight(AI);
        }  
    }

    public void StopMove(bool AI) {
        Glatorian glatorian = AI ? player2 : player1;

        // Only walking is cancelled; attacks, dodges and parries run on.
        if(glatorian.state == Glatorian.State.MOVE) {
            glatorian.Idle();
        }
    }

    bool IsFacingRight(Agent agent) {
        Vector3 forward = agent.TransformDirection(Vector3.forward);
        // The fighter's forward is moved into camera space; a positive x means it points to the
        // right of the screen.
        return CameraController.main.transform.InverseTransformDirection(forward).x > 0;
    }

    bool RoomToMove(Glatorian current, Vector3 direction) {
        //Method to ensure glator don't walk through wall.
        return !Physics.Raycast(current.position + Vector3.up, current.TransformDirection(direction), minDistanceToWall, 1 << Globals.ArenaWallLayer);
    }

    // -------- GUI -------

    void DrawGlatorianHUD(Glatorian glatorian, Rect area) {
		Rect arenaBounds = Utilities.Scale(CameraController.get.screenRect, 0.95f);
        
        GUI.BeginGroup(area);
            Rect rect = new Rect(0, 0, mainBackground.width, mainBackground.height);
            GUI.DrawTexture(rect, mainBackground, ScaleMode.ScaleToFit, true);
        
            Matrix4x4 matrixBackup = GUI.matrix;


            // Finds the life counter's center under the current horizontal and vertical GUI scale.
            // With scale 1 it is lifeCounterPosision plus half the texture; with scale -1 it is
            // mirrored to the arena width minus that.
            Vector2 angleOrigin = new Vector2(arenaBounds.width / 2f - arenaBounds.width / 2f * GUI.matrix[0, 0] + (lifeCounterPosision.x + lifeCounter.width / 2) * GUI.matrix[0, 0], 
			                                  arenaBounds.height / 2f - arenaBounds.height / 2f * GUI.matrix[1, 1] + (lifeCounterPosision.y + lifeCounter.height / 2) * GUI.matrix[1, 1]);

            Vector3 pivot = angleOrigin;
            Vector2 scalePivot = new Vector2(Screen.width + pivot.x * Mathf.Sign(GUI.matrix[0, 0]), Screen.height + pivot.y * Mathf.Sign(GUI.matrix[1, 1]));

            // The counter is rotated by lifeCounterAngle about its center; the matrix is restored
            // afterwards so the bars are not rotated.
            GUIUtility.ScaleAroundPivot(new Vector2(GUI.matrix[0,0], GUI.matrix[1,1]), scalePivot);
            GUIUtility.RotateAroundPivot(glatorian.lifeCounterAngle, pivot);
                rect = new Rect(lifeCounterPosision.x, lifeCounterPosision.y, lifeCounter.width, lifeCounter.height);
                GUI.DrawTexture(rect, lifeCounter, ScaleMode.ScaleToFit, true);
        
            GUI.matrix = matrixBackup;


            // Each bar gets a background rect grown by ModifyRect behind it; the fill is scaled by
            // the fighter's bar value, and the green fill is tinted for health.
            GUI.DrawTexture(Utilities.ModifyRect(greenBarRect, -1, -1, 2, 2), barBackground, ScaleMode.StretchToFill, true);
            Rect greenRect = Utilities.Scale(greenBarRect, glatorian.greenBarScale);
            Color backupColor = GUI.color;
            GUI.color = healthColors[glatorian.healthColorIndex];
            GUI.DrawTexture(greenRect, greenBar, ScaleMode.StretchToFill, true);
            GUI.color = backupColor;


            GUI.DrawTexture(Utilities.ModifyRect(blueBarRect, -1, -1, 2, 2), barBackground, ScaleMode.StretchToFill, true);
            Rect blueRect = Utilities.Scale(blueBarRect, glatorian.blueBarScale);
            GUI.DrawTexture(blueRect, blueBar, ScaleMode.StretchToFill, true);

        GUI.EndGroup();
    }

    void DrawThornaxCharges(Glatorian glatorian, Rect area) {
        GUI.BeginGroup(area);
            Rect rect = new Rect(0, 0, area.width, area.height);
            GUI.DrawTexture(rect, thornaxBackground, ScaleMode.ScaleToFit, true);

            // Draws one icon per remaining thornax, each step being the icon width plus
            // thornaxSpace; a 20-pixel icon with spacing 4 puts icons at offsets 0, 24 and 48.
            for(int i = 0; i < glatorian.thornaxAmmo; i++) {
                float x = thornaxPosition.x + i * (thornax.width + thornaxSpace);
                Rect thornaxRect = new Rect(x, thornaxPosition.y, thornax.width, thornax.height);
                GUI.DrawTexture(thornaxRect, thornax, ScaleMode.ScaleToFit, true);
            }
        GUI.EndGroup();
    }

    public void DrawGlatorianHUD(GUIController.GUIBlock block) {
        Rect arenaBounds = Utilities.Scale(CameraController.get.screenRect, 0.95f);

        GUI.BeginGroup(arenaBounds);
            // Player2's panel is drawn unmirrored first; the matrix is then reset so the mirror
            // below does not stack on earlier transforms.
            GUIUtility.ScaleAroundPivot(new Vector2(1, 1),new Vector2(arenaBounds.width / 2f, arenaBounds.height / 2f));
            Rect rect = new Rect(0, 0, mainBackground.width, mainBackground.height);
            DrawGlatorianHUD(player2, rect);

            Rect rect2 = new Rect(thornacBackgroundPosition.x, thornacBackgroundPosition.y, thornaxBackground.width, thornaxBackground.height);
            DrawThornaxCharges(player2, rect2);
            GUI.matrix = Matrix4x4.identity;

            // Flipping x around the arena center draws player1's panel with the same layout
            // coordinates on the opposite side of the screen.
            GUIUtility.ScaleAroundPivot(new Vector2(-1, 1), new Vector2(arenaBounds.width / 2f, arenaBounds.height / 2f));
            Rect rect3 = new Rect(0, 0, mainBackground.width, mainBackground.height);
            DrawGlatorianHUD(player1, rect3);

            Rect rect4 = new Rect(thornacBackgroundPosition.x, thornacBackgroundPosition.y, thornaxBackground.width, thornaxBackground.height);
            DrawThornaxCharges(player1, rect4);

            GUI.matrix = Matrix4x4.identity;
        GUI.EndGroup();
    }

}
