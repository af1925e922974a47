using System.Collections;
using UnityEngine;

/**
 * A spikeball glatorian. Can be controlled by a human player
 * or via computer AI.
 * 
 * @see SpikeTeam
 * @see SpikeGlatorianAI
 */
public class SpikeGlatorian : Agent {
	/// <summary>
	/// IDLE, MOVE and TACKLE are set directly by the public methods; STUNNED and THORNAX last until
	/// their coroutine calls Idle() or another state call stops it.
	/// </summary>
	public enum State { IDLE, MOVE, STUNNED, THORNAX, TACKLE };
	private State		_state;
	private bool		_hasThornax;
	private SpikeTeam	_team;
	private SpikeTeam	_enemyTeam;
	private SpikeGlatorianAI _aiModule;
	
    private const string	idleAnimation = "CombatIdle";
	private const string	moveAnimation = "Run";
	private const string	shotThornaxAnimation = "ThornaxFastAttack";
	private const string	tackleAnimation = "ThornaxImpact";
	private const float		blendTime = 0.3f;
	private const float		thornaxAttackTime = 0.375f;
	
	public float			canShotHack;
	
	/**
	 * The current state of this spikeball glatorian.
	 */
	public State state {
		get {
			return _state;
		}
		private set {
			_state = value;
			// Any state but STUNNED gives the collider back, also when it cuts a stun short.
			if (value != State.STUNNED)
				puppetCollider.isTrigger = false;
		}
	}
	
	/**
	 * Test if this spikeball glatorian is tackling the opponent.
	 * 
	 * @return			True if this spikeball glatorian is tackling its opponent, false if not.
	 */
	public bool isTackling {
		get {
			return state == State.TACKLE;
		}
	}
	
	/**
	 * Test if this spikeball glatorian is stunned.
	 * 
	 * @return			True if this spikeball glatorian is stunned, false if not.
	 */
	public bool isStunned {
		get {
			return state == State.STUNNED;
		}
	}
	
	public override bool inScene {
		get {
			return true;
		}
	}
	
	/**
	 * Checks of changes the visibility of the thornax prop.
	 * 
	 * @param value	True if this glatorian has a thornax, false if not.
	 */
	public bool hasThornax {
		get {
			return _hasThornax;
		}
		set {
			_hasThornax = value;
			if (value) {
				SetPropVisibility("SpikeThornaxProp", true);
			} else {
				SetPropVisibility("SpikeThornaxProp", false);
			}
		}
	}
	
	/**
	 * The spikeball team of which this spikeball glatorian is a member.
	 * 
	 * @see SpikeTeam#players
	 */
	public SpikeTeam team {
		get {
			if (_team == null) {
				_team = SpikeController.get.GetTeam(this);
			}
			return _team;
		}
	}
	
	/**
	 * The spikeball team against this spikeball glatorian is playing.
	 * 
	 * @see SpikeTeam#players
	 */
	public SpikeTeam enemyTeam {
		get {
			if (_enemyTeam == null) {
				_enemyTeam = SpikeController.get.GetOtherTeam(this);
			}
			return _enemyTeam;
		}
	}
	
	/**
	 * The AI module of this spikeball glatorian.
	 * 
	 * @see SpikeGlatorianAI
	 */
	public SpikeGlatorianAI aiModule {
		get {
			return _aiModule;
		}
		private set {
			_aiModule = value;
		}
	}
	
	/// <summary>
	/// The AI starts disabled; the input switcher enables it on the fighter it leaves and disables
	/// it on the one it takes over.
	/// </summary>
	private void Awake() {
		aiModule = gameObject.AddComponent(typeof(SpikeGlatorianAI)) as SpikeGlatorianAI;
		aiModule.enabled = false;
	}
	
	/**
	 * Set this spikeball glatorian as moving.
	 * 
	 * @param direction	The movement direction.
	 */
	public void Move(Vector3 direction) {
		state = State.MOVE;
		// Moving cancels a running stun or throw coroutine, so a Move call during a stun ends the
		// stun early.
		StopAllCoroutines();
		if (!animationController.IsPlaying(moveAnimation)) {
			BlendAnimation(moveAnimation, blendTime);
		}
		// Flattened so the fighter only turns about the vertical axis; a purely vertical or zero
		// direction gives LookRotation nothing to face.
		direction.y = 0f;
		rotation = Quaternion.LookRotation(direction);
		
		// Speed depends on who drives: a disabled AI module means the human player controls this
		// fighter.
		position += TransformDirection(Vector3.forward) * Time.deltaTime * (!aiModule.enabled ? InfoController.get.humanSpikeSpeed : InfoController.get.aiSpikeSpeed);
	}

	/**
	 * Sets this spikeball glatorian as tackling.
	 */
	public void Tackle() {
		state = State.TACKLE;
		StopAllCoroutines();
	}
	
	public void TackleImpact() {
        state = State.STUNNED;
        StopAllCoroutines();
        StartCoroutine(DoStun(tackleAnimation));
    }
	
	/**
	 * Sets this spikeball glatorian as stunned.
	 */
	private IEnumerator DoStun(string animation) {
        BlendAnimation(animation, blendTime, false);
        // While stunned the collider becomes a trigger, so others pass through; the next line
        // after the wait restores it.
        puppetCollider.isTrigger = true;
        yield return new WaitForSeconds(InfoController.get.spikeStunTime);
        puppetCollider.isTrigger = false;
        Idle();
    }
	
	/**
	 * Sets this spikeball glatorian as throwing the thornax.
	 */
	public void ShootThornax() {
		state = State.THORNAX;
		StopAllCoroutines();
		StartCoroutine(DoShootThornax());
	}
	
	 private IEnumerator DoShootThornax() {
        BlendAnimation(shotThornaxAnimation, blendTime, false);
        // The ball leaves the hand partway into the clip, after thornaxAttackTime seconds.
        yield return new WaitForSeconds(thornaxAttackTime);
		SpikeController.get.DoLaunchThornax(this);
		hasThornax = false;
        // Waits out the rest of the clip, e.g. a 1.0 s clip leaves 0.625 s after release before
        // returning to idle.
        yield return new WaitForSeconds(animationController.GetAnimationLength(shotThornaxAnimation) - thornaxAttackTime);
        Idle();
	}
	
	 private IEnumerator Translate(Vector3 direction, float speed, float time) {
		while (time > 0f) {
			time -= Time.deltaTime;
			position += TransformDirection(direction) * Time.deltaTime * speed;
			yield return 0;
		}
	}
	
	/**
	 * Sets this spikeball glatorian as idling.
	 */
	public void Idle() {
		// StopAllCoroutines here also ends any Translate still running.
		state = State.IDLE;
		StopAllCoroutines();
		BlendAnimation(idleAnimation, blendTime);
	}
	
	private void OnDrawGizmos() {
		base.OnDrawGizmos();
		if (Application.isPlaying && SpikeController.get) {
			// Team 1 draws reddish, the other team bluish; stunned fighters draw at 70%
			// brightness.
			var color = (team == SpikeController.get.team1) ? new Color(1f, 0.5f, 0.5f) : new Color(0.5f, 0.5f, 1f);
			color = color * ((!isStunned) ? 1f : 0.7f);
			GizmoUtilities.DrawWireSphere(position, 1.5f, color);
			if (hasThornax) {
				SpikeThornax.DrawGizmo(position);
			}
		}
	}
}
