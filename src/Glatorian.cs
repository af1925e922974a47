/*
 * A fighter in an arena fight, holding its health, thornax charge and ammo, and a combat state
 * that other code reads through the is-properties. Each action method sets the state, stops every
 * coroutine running on this object, then starts a coroutine that plays an animation, waits timed
 * delays, may call FightController to land a hit or launch a thornax, and ends in Idle. Update
 * zeroes the thornax charge outside charging or firing, then eases the HUD values (green bar, life
 * counter angle, colour index, blue bar) toward targets derived from health and charge.
 * InfoController.get and FightController.get supply the tuning values and resolve hits.
 */
using UnityEngine;

public class Glatorian : Agent
{

	#region Animations
	const string combatIdleAnimation = "CombatIdle";
	const string parryInAnimation = "ParryIn";
	const string parryIdleAnimation = "Parry";
	const string parryOutAnimation = "ParryOut";
	const string forwardAnimation = "CombatMoveForward";
	const string backwardsAnimation = "WalkBackwards";
	const string dodgeLeftAnimation = "SideStepLeft";
	const string dodgeRightAnimation = "SideStepRight";
	const string lightAttackAnimation = "LightAttack";
	const string heavyAttackAnimation = "HeavyAttack";
	const string thornaxAttackAnimation = "ThornaxAttack";
	const string lightImpactAnimation = "LightImpact";
	const string heavyImpactAnimation = "HeavyImpact";
	const string thornaxImpactAnimation = "ThornaxImpact";
	const string winAnimation = "Victorious";
	const string loseAnimation = "Defeated";
	#endregion

	#region Constants
	const float blendTime = 0.15f;
	/// <summary>
	/// Seconds into each attack clip at which the hit or launch call fires; afterwards the
	/// coroutine waits out the rest of the clip, e.g. a clip of length L gives the light hit at
	/// 0.708 s and Idle at L.
	/// </summary>
	const float lightAttackTime = 0.708f;
	const float heavyAttackTime = 1.042f;
	const float thornaxAttackTime = 0.583f;
	const float lightStunTime = 1f;
	const float heavyStunTime = 1f;
	const float thornaxStunTime = 1f;
	/// <summary>
	/// Units per second; each move step multiplies by Time.deltaTime.
	/// </summary>
	const float combatForwardSpeed = 1.8711f;
	const float combatBackwardsSpeed = 1.8f;
	const float combatSideStepSpeed = 0.9294f;

	/// <summary>
	/// With the divisor of 12 in healthTabs, 60 health gives 5 tabs.
	/// </summary>
	public const float MAX_HEALTH = 60f;
	#endregion

	public enum State
	{
		IDLE,
		MOVE,
		STUNNED,
		PARRY_IN,
		PARRY_IDLE,
		PARRY_OUT,
		LIGHT_ATTACK,
		HEAVY_ATTACK,
		THORNAX_CHARGE,
		THORNAX_ATTACK,
		DODGE_RIGHT_BEGIN,
		DODGE_RIGHT_END,
		DODGE_LEFT_BEGIN,
		DODGE_LEFT_END
	}

	/// <summary>
	/// Replaced with a fresh instance by ResetHealthAndStats.
	/// </summary>
	public FightStats fightStats = new FightStats();

	float _health = MAX_HEALTH;
	float _thornaxCharge;
	/// <summary>
	/// Stays at int.MaxValue until ResetHealthAndStats copies FightController's ammo count.
	/// </summary>
	int _thornaxAmmo = int.MaxValue;
	State _state;

	/// <summary>
	/// Starts at 5 to match a full 60 health; UpdateVisualVariables sets it to healthTabs only once
	/// the life counter has stopped turning.
	/// </summary>
	int _healthColorIndex = 5;
	float _lifeCounterAngle = 300f; // 360 degrees - 60 degrees for each tab
	float _greenBarScale = 1f; // 0-1
	float _blueBarScale;
	float greenBarSpeed = 1f; // 100% per 1s

	/// <summary>
	/// Degrees per second the life counter turns down, so losing one 60-degree tab takes 1 s.
	/// </summary>
	float liftTabSpeed = 60f;
	/// <summary>
	/// Set once the green bar has drained to zero after a tab was lost; it allows the bar to refill
	/// at four times speed.
	/// </summary>
	bool greenBarIncreasing;

	public float health
	{
		get
		{
			return _health;
		}
		set
		{
			// Only the lower bound is clamped, so this setter alone does not cap health at
			// MAX_HEALTH.
			_health = Mathf.Clamp(value, 0f, float.PositiveInfinity);
		}
	}

	public float subHealth
	{
		get
		{
			// Health within the current tab. With healthPerTab 12: 30 gives 6; 24 gives 0 from the
			// modulo but counts as a full 12 because health is above zero; 0 gives 0.
			float value = _health % InfoController.get.healthPerTab;
			if (Mathf.Approximately(value, 0) && _health > 0)
				value = InfoController.get.healthPerTab;
			return value;
		}
		private set
		{
			// Health moves by the clamped difference, so gains stop at the top of the current tab:
			// from 23 (sub 11) adding 3 clamps to 12 and raises health only to 24, and further
			// adds at 24 change nothing.
			value = Mathf.Clamp(value, 0f, InfoController.get.healthPerTab);
			health += value - subHealth;

			// Sets the bar directly, without the eased movement in UpdateVisualVariables.
			greenBarScale = subHealth/InfoController.get.healthPerTab;
		}
	}

	// How many tabs of life does this Glatorian have
	public int healthTabs
	{
		get
		{
			// Examples: 60 gives ceil(4.99999) = 5, 25 gives 3, 0.5 gives 1, and 0 gives 0.
			return Mathf.CeilToInt((_health - 0.0001f) / 12f);
		}
	}

	public bool alive
	{
		get
		{
			return health > 0f;
		}
	}

    public float thornaxCharge
    {
        get
        {
            return _thornaxCharge;
        }
        private set
        {
            _thornaxCharge = value;
        }
    }

    public int thornaxAmmo
    {
        get
        {
            return _thornaxAmmo;
        }
        set
        {
            _thornaxAmmo = value;
        }
    }

	public State state
	{
		get
		{
			return _state;
		}
		private set
		{
			_state = value;
		}
	}



	public bool isParrying
	{
		get
		{
			return state == State.PARRY_IN || state == State.PARRY_IDLE;
		}
	}

	public bool isDodging
	{
		get
		{
			return state == State.DODGE_LEFT_BEGIN || state == State.DODGE_LEFT_END || state == State.DODGE_RIGHT_BEGIN || state == State.DODGE_RIGHT_END;
		}
	}

	public bool isAttacking
	{
		get
		{
			return state == State.LIGHT_ATTACK || state == State.HEAVY_ATTACK;
		}
	}

	public bool isChargingThornax
	{
		get
		{
			return state == State.THORNAX_CHARGE;
		}
	}

	public bool isThornaxFullyCharged
	{
		get
		{
			return thornaxCharge >= InfoController.get.thornaxMaxCharge;
		}
	}

	public bool isFiringThornax
	{
		get
		{
			return state == State.THORNAX_ATTACK;
		}
	}

	public bool canHit
	{
		get
		{
			// Only distance is checked; state and facing play no part here.
			return FightController.get.distanceBetweenGlatorians <= FightController.get.maxAttackDistance;
		}
	}

	public override bool inScene
	{
		get
		{
			return true;
		}
	}


    #region General
	/// <summary>
	/// Restores full health and the HUD bars and counter; the ammo count is copied from
	/// FightController.
	/// </summary>
	public void ResetHealthAndStats()
	{
		health = MAX_HEALTH;
        thornaxAmmo = FightController.get.thornaxAmmo;
		_lifeCounterAngle = 300f;
		_greenBarScale = 1f;
		_blueBarScale = 0f;

		fightStats = new FightStats();
	}
    #endregion


	#region Visuals
	public int healthColorIndex
	{
		get
		{
			return _healthColorIndex;
		}
		private set
		{
			_healthColorIndex = value;
		}
	}

	public float lifeCounterAngle
	{
		get
		{
			return _lifeCounterAngle;
		}
		private set
		{
			_lifeCounterAngle = value;
		}
	}

	public float greenBarScale
	{
		get
		{
			return _greenBarScale;
		}
		private set
		{
			_greenBarScale = value;
		}
	}

	public float blueBarScale
	{
		get
		{
			return _blueBarScale;
		}
		private set
		{
			_blueBarScale = value;
		}
	}
	
	void UpdateVisualVariables()
	{
		float greenBarTargetScale = subHealth/InfoController.get.healthPerTab;
		// Simplifies to 60 times healthTabs, e.g. 3 tabs give a target of 180 degrees.
		float lifeCounterTargetAngle = 360f - ( 360f - (60f * healthTabs) );

        // The blue bar shows the charge as a fraction of thornaxMaxCharge.
        float blueBarTargetScale = thornaxCharge/InfoController.get.thornaxMaxCharge;

		//=============================================================================================================
		// GreenBar
		if (greenBarTargetScale < greenBarScale)
		{
			// Health within the tab fell, so the bar shrinks at greenBarSpeed per second and stops
			// at the target.
			greenBarScale = Mathf.Clamp(greenBarScale - (greenBarSpeed * Time.deltaTime), greenBarTargetScale, InfoController.get.healthPerTab);
			greenBarIncreasing = false;
		}
		else if (greenBarTargetScale > greenBarScale)
		{
			// The target is above the bar when a whole tab was lost: from 25 to 23 health,
			// subHealth goes 1 to 11, target 11/12. The bar first drains to zero (else branch),
			// which sets greenBarIncreasing, and refills at four times speed only after the
			// counter angle reaches its target.
			if (greenBarIncreasing && lifeCounterTargetAngle == lifeCounterAngle)
			{
				greenBarScale = Mathf.Clamp(greenBarScale + (4 * greenBarSpeed * Time.deltaTime), greenBarScale, greenBarTargetScale);
				greenBarIncreasing = greenBarScale != greenBarTargetScale;
			}
			else
			{
				greenBarScale = Mathf.Clamp(greenBarScale - (greenBarSpeed * Time.deltaTime), 0, InfoController.get.healthPerTab);
				greenBarIncreasing = greenBarScale == 0;
			}
			
		}
		else if (lifeCounterTargetAngle < lifeCounterAngle)
		{
			// The bar already matches but a tab was lost, e.g. 36 to 24 health keeps subHealth at
			// 12; nudging the bar below its target sends the next frames down the
			// drain-then-refill path.
			greenBarIncreasing = false;
			greenBarScale -= (greenBarSpeed * Time.deltaTime);
		}

		//=============================================================================================================
		// LifeCounter
		if (lifeCounterTargetAngle < lifeCounterAngle)
		{
			// The counter only turns downward; upward jumps happen only by direct assignment, as
			// in ResetHealthAndStats.
			lifeCounterAngle = Mathf.Clamp(lifeCounterAngle - (liftTabSpeed * Time.deltaTime), lifeCounterTargetAngle, 360f);
		}

		//=============================================================================================================
		// Color
		if (lifeCounterAngle == lifeCounterTargetAngle)
		{
			// The colour changes only after the counter has finished turning.
			healthColorIndex = healthTabs;
		}

		//=============================================================================================================
		// BlueBar
		blueBarScale = blueBarTargetScale;
	}
	#endregion


	protected override void Update()
	{
		base.Update();

        // The charge is kept only while charging or firing; every other state clears it each
        // frame.
        if (state != State.THORNAX_CHARGE && state != State.THORNAX_ATTACK)
        {
            thornaxCharge = 0;
        }

		UpdateVisualVariables();
	}

	#region Animatable Things
	public void MoveForward()
	{
		state = State.MOVE;
		// Movement happens once per call, scaled by deltaTime, so it must be called every frame to
		// keep moving; it also cancels any running action or healing.
		StopAllCoroutines();

		// Blending only when the clip is not already playing keeps repeated calls from restarting
		// the crossfade.
		if (!animationController.IsPlaying(forwardAnimation))
			BlendAnimation(forwardAnimation, blendTime);

		position += TransformDirection(Vector3.forward) * Time.deltaTime * combatForwardSpeed;
	}

	public void MoveBackwards()
	{
		state = State.MOVE;
		StopAllCoroutines();

		if (!animationController.IsPlaying(backwardsAnimation))
			BlendAnimation(backwardsAnimation, blendTime);

		position += TransformDirection(Vector3.back) * Time.deltaTime * combatBackwardsSpeed;
	}

	public void StartParry()
	{
		state = State.PARRY_IN;
		StopAllCoroutines();
		StartCoroutine(DoStartParry());
	}
	System.Collections.IEnumerator DoStartParry()
	{
		// Healing runs as its own coroutine beside the parry and ends with the next
		// StopAllCoroutines, including the one in StopParry, so health regenerates only while the
		// parry is held.
		StartCoroutine(Heal());

		BlendAnimation(parryInAnimation, blendTime, false);
		yield return new WaitForSeconds(animationController.GetAnimationLength(parryInAnimation));

		state = State.PARRY_IDLE;
		PlayAnimation(parryIdleAnimation);
	}

	public void StopParry()
	{
		state = State.PARRY_OUT;
		StopAllCoroutines();
		StartCoroutine(DoStopParry());
	}
	System.Collections.IEnumerator DoStopParry()
	{
		// When released during parry-in, parry-out is handed 1 minus the parry-in progress and
		// only that fraction of its length is waited: 40% into parry-in, parry-out gets 0.6 and
		// waits 0.4 of its length.
		if (animationController.IsPlaying(parryInAnimation))
		{
			AnimationState parryInState = animationController.GetState(parryInAnimation);

			animationController.BlendAt(parryOutAnimation, blendTime, false, 1f - parryInState.normalizedTime);
			yield return new WaitForSeconds(animationController.GetAnimationLength(parryOutAnimation) * parryInState.normalizedTime);
		}
		else
		{
			BlendAnimation(parryOutAnimation, blendTime, false);
			yield return new WaitForSeconds(animationController.GetAnimationLength(parryOutAnimation));
		}

		Idle();
	}

	System.Collections.IEnumerator Heal()
	{
		// Regeneration starts one second after the parry begins.
		yield return new WaitForSeconds(1f);

		while (true)
		{
			// The per-second rate is base plus bonus times the agility modifier; going through
			// subHealth means healing cannot refill past the current tab. yield return 0 resumes
			// next frame.
			subHealth += Time.deltaTime * (InfoController.get.baseRegeneration + InfoController.get.baseRegenerationBonus * FightController.get.GetStats(this).agilityModifier);

			yield return 0;
		}
	}

	public void ChargeThornax(float chargeSpeed)
	{
		state = State.THORNAX_CHARGE;
		StopAllCoroutines();
		StartCoroutine(DoChargeThornax(chargeSpeed));
	}
	System.Collections.IEnumerator DoChargeThornax(float chargeSpeed)
	{
		BlendAnimation(combatIdleAnimation, blendTime);

		// Fills at chargeSpeed per second up to the maximum, e.g. maximum 100 at speed 50 takes 2
		// s; it then holds thornaxMaxHold seconds and fires by itself unless another action
		// interrupts first.
		while (thornaxCharge < InfoController.get.thornaxMaxCharge)
		{
			thornaxCharge = Mathf.Clamp(thornaxCharge + (chargeSpeed * Time.deltaTime), 0, InfoController.get.thornaxMaxCharge);

			yield return 0;
		}

		yield return new WaitForSeconds(InfoController.get.thornaxMaxHold);

		ThornaxAttack();
	}

	public void ThornaxAttack()
	{
		state = State.THORNAX_ATTACK;
		StopAllCoroutines();
		StartCoroutine(DoThornaxAttack());
	}
	System.Collections.IEnumerator DoThornaxAttack()
	{
		BlendAnimation(thornaxAttackAnimation, blendTime, false);

		yield return new WaitForSeconds(thornaxAttackTime);

		// The charge is cleared only after this call, so the call still sees the charged value.
		FightController.get.LaunchThornax(this);
		thornaxCharge = 0;

		yield return new WaitForSeconds(animationController.GetAnimationLength(thornaxAttackAnimation) - thornaxAttackTime);

		Idle();
	}

	public void LightAttack()
	{
		state = State.LIGHT_ATTACK;
		StopAllCoroutines();
		StartCoroutine(DoLightAttack());
	}
	System.Collections.IEnumerator DoLightAttack()
	{
		BlendAnimation(lightAttackAnimation, blendTime, false);

		yield return new WaitForSeconds(lightAttackTime);

		// FightController resolves the hit at this fixed moment; this object only times it.
		FightController.get.LightHit(this);

		yield return new WaitForSeconds(animationController.GetAnimationLength(lightAttackAnimation) - lightAttackTime);

		Idle();
	}

	public void HeavyAttack()
	{
		state = State.HEAVY_ATTACK;
		StopAllCoroutines();
		StartCoroutine(DoHeavyAttack());
	}
	System.Collections.IEnumerator DoHeavyAttack()
	{
		BlendAnimation(heavyAttackAnimation, blendTime, false);

		yield return new WaitForSeconds(heavyAttackTime);

		FightController.get.HeavyHit(this);

		yield return new WaitForSeconds(animationController.GetAnimationLength(heavyAttackAnimation) - heavyAttackTime);

		Idle();
	}

	public void LightImpact()
	{
		state = State.STUNNED;
		StopAllCoroutines();
		// The stun lasts exactly the impact clip's length before returning to Idle.
		StartCoroutine(DoStun(lightImpactAnimation));
	}

	public void HeavyImpact()
	{
		state = State.STUNNED;
		StopAllCoroutines();
		StartCoroutine(DoStun(heavyImpactAnimation));
	}

	public void ThornaxImpact()
	{
		state = State.STUNNED;
		StopAllCoroutines();
		StartCoroutine(DoStun(thornaxImpactAnimation));
	}

	System.Collections.IEnumerator DoStun(string animation)
	{
		BlendAnimation(animation, blendTime, false);

		yield return new WaitForSeconds(animationController.GetAnimationLength(animation));

		Idle();
	}


	public void DodgeLeft()
	{
		state = State.DODGE_LEFT_BEGIN;
		StopAllCoroutines();
		StartCoroutine(DoDodgeLeft());
	}
	System.Collections.IEnumerator DoDodgeLeft()
	{
		BlendAnimation(dodgeLeftAnimation, blendTime, false);

		// The dodge is split into two equal halves so the state can switch from BEGIN to END at
		// the midpoint while isDodging stays true throughout; a 1 s clip moves about 0.465 units
		// per half.
		float halfAnimationLength = animationController.GetAnimationLength(dodgeLeftAnimation)/2f;

		// Yielding the nested coroutine waits until that translation finishes.
		yield return StartCoroutine(Translate(Vector3.left, combatSideStepSpeed, halfAnimationLength));

		state = State.DODGE_LEFT_END;

		yield return StartCoroutine(Translate(Vector3.left, combatSideStepSpeed, halfAnimationLength));

		Idle();
	}

	public void DodgeRight()
	{
		state = State.DODGE_RIGHT_BEGIN;
		StopAllCoroutines();
		StartCoroutine(DoDodgeRight());
	}
	System.Collections.IEnumerator DoDodgeRight()
	{
		BlendAnimation(dodgeRightAnimation, blendTime, false);

		float halfAnimationLength = animationController.GetAnimationLength(dodgeRightAnimation)/2f;
		
		yield return StartCoroutine(Translate(Vector3.right, combatSideStepSpeed, halfAnimationLength));

		state = State.DODGE_RIGHT_END;

		yield return StartCoroutine(Translate(Vector3.right, combatSideStepSpeed, halfAnimationLength));

		Idle();
	}

	System.Collections.IEnumerator Translate(Vector3 direction, float speed, float time)
	{
		while (time > 0f)
		{
			// The loop ends when time drops to zero or below, and the last frame moves a full
			// deltaTime, so the distance can overshoot slightly.
			time -= Time.deltaTime;

			position += TransformDirection(direction) * Time.deltaTime * speed;

			yield return 0;
		}
	}

	/// <summary>
	/// Coroutines call this as their last step; it also cancels whatever action or healing is
	/// running.
	/// </summary>
	public void Idle()
	{
		state = State.IDLE;
		StopAllCoroutines();

		BlendAnimation(combatIdleAnimation, blendTime);
	}
	#endregion
}
