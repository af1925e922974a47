/*
 * Runs the second fighter in a two-fighter match, either from a keyboard or from a randomized
 * state machine driven each frame by Update. The Init coroutine waits for the FightController and
 * both Glatorians, then loads the per-character behaviour weights, and only after that does
 * UpdateAI run. Each AI frame classifies the current distance band and the opponent's incoming
 * attack, picks a new AIState through the Decide methods, then turns that state into
 * FightController commands. The fields state, lastState and wanderTimeLeft carry the decision
 * between frames, so states such as MOVE_TO_MELEE or CHARGE_THORNAX persist until a later frame
 * replaces them.
 */
using UnityEngine;
using System.Collections;
using System;

public class GlatorianFightAI : MonoBehaviour
{
    /// <summary>
    /// When false, Update reads the keyboard instead of running the AI.
    /// </summary>
    public bool enableAI;
    private bool initialized = false;
    /// <summary>
    /// Assigned by Init: me is player2 and enemy is player1 of the FightController.
    /// </summary>
    private Glatorian me;
    private Glatorian enemy;
    private GlatorianFightAIBehaviour aiBehaviour;
    /// <summary>
    /// state is the current decision; lastState is the state from the previous frame, used to fire
    /// one-shot commands only on the frame a state is entered.
    /// </summary>
    private AIState state = AIState.IDLE;
    private AIState lastState;
    /// <summary>
    /// Seconds left in a wander or retreat; counted down only while state is WANDER_FORWARD or
    /// WANDER_BACKWARD.
    /// </summary>
    private float wanderTimeLeft;
    private AttackType enemyAttack;

    /// <summary>
    /// Unity key names used only by UpdateInput for manual control.
    /// </summary>
    private string up = "w";
    private string down = "s";
    private string left = "a";
    private string right = "d";
    private string light = "q";
    private string heavy = "e";
    private string thornax = "r";
    private string parry = "f";

    /// <summary>
    /// States whose command is issued once on entry rather than every frame; IDLE is listed here
    /// and has no case below, so entering it issues nothing.
    /// </summary>
    private AIState[] oneShotStates = new AIState[]
    {
        AIState.DEFEND_AGGRESSIVE,
        AIState.DEFEND_PARRY,
        AIState.DEFEND_DODGE,
        AIState.FIRE_THORNAX,
        AIState.IDLE
    };

    enum AIState
    {
        DEFEND_AGGRESSIVE,
        DEFEND_PARRY,
        DEFEND_DODGE,
        CHARGE_THORNAX,
        FIRE_THORNAX,
        WANDER_FORWARD,
        WANDER_BACKWARD,
        LIGHT_ATTACK,
        HEAVY_ATTACK,
        MOVE_TO_LIGHT,
        MOVE_TO_MELEE,
        MOVE_TO_RANGED,
        HEAL,
        IDLE
    }

    private enum AttackDistance
    {
        LIGHT,
        HEAVY,
        DEADZONE,
        THORNAX
    }

    private enum AttackType
    {
        LIGHT,
        HEAVY,
        THORNAX,
        NONE
    }

    void Start()
    {
        initialized = false;
        StartCoroutine(Init());
    }

    /// <summary>
    /// Spins one frame at a time until the FightController and both players exist; the assignments
    /// inside the loop condition fill me and enemy as a side effect.
    /// </summary>
    IEnumerator Init()
    {
        while (FightController.get == null || (me = FightController.get.player2) == null || (enemy = FightController.get.player1) == null)
        {
            yield return 0;
        }

        aiBehaviour = InfoController.get.GetGlatorianBaseInfo((GlatorianID) me.templateID).fightAI;
        initialized = true;
    }
	
    /// <summary>
    /// Nothing runs unless a match is playing; in AI mode frames before Init has finished are
    /// skipped.
    /// </summary>
    void Update()
    {
        if (FightController.get && FightController.get.playing)
        {
            if (enableAI)
            {
                if (initialized)
                    UpdateAI();
            }
            else
            {
                UpdateInput();
            }
        }
    }

    /// <summary>
    /// Editor-only debug overlay showing both fighters' states and the classified enemy attack.
    /// </summary>
    void OnGUI()
    {
        if (Application.isEditor && enableAI && initialized)
        {
            aiBehaviour.DrawGUI();
            var winRect = new Rect(0, 300, 500, 500);
            GUI.Label(winRect, "me " + me.state + "\nstate " + state + "\nlast " + lastState + "\nenemy state " + enemy.state + "\nenemy attack " + enemyAttack);
        }
    }

    /// <summary>
    /// Order matters: classify, decide (which may change state), issue the continuous stop
    /// commands, then issue the command for the chosen state, and finally record lastState.
    /// </summary>
    void UpdateAI()
    {
        // Direction from this fighter toward the opponent, used to aim the thornax search sphere.
        var forward = enemy.position - me.position;
        var distance = FightController.get.distanceBetweenGlatorians;
        var attackDistance = GetAttackDistance(distance);
        enemyAttack = GetEnemyAttack(distance, forward);

        switch (enemyAttack)
        {
            case AttackType.HEAVY:
                // Against a heavy attack at light range, the AI sometimes counters with its own
                // light attack; the chance of that is about 1 - defenseStyle, since Dice returns
                // true with probability 1 - its argument.
                if (Dice(aiBehaviour.defenseStyle))
                {
                    switch (attackDistance)
                    {
                        case AttackDistance.LIGHT:
                            // DebugLog has an empty body, so the assignment inside the argument is
                            // the only effect of this line and of the similar calls below.
                            DebugLog(state = AIState.DEFEND_AGGRESSIVE);
                            break;
                        case AttackDistance.HEAVY:
                            DecideDefense();
                            break;
                        default:
                            PrintError();
                            break;
                    }
                }
                else
                {
                    DecideDefense();
                }
                break;
            case AttackType.LIGHT:
                DecideDefense();
                break;
            case AttackType.THORNAX:
                DecideThornaxDefense(attackDistance);
                break;
            case AttackType.NONE:
                // A charge in progress is only ended here: fire at once if the opponent is also
                // charging or the fighters are closer than thornax range, otherwise wait at range
                // until the thornax is fully charged.
                if (state == AIState.CHARGE_THORNAX)
                {
                    if (enemy.state == Glatorian.State.THORNAX_CHARGE)
                        DebugLog(state = AIState.FIRE_THORNAX);
                    else
                    {
                        switch (attackDistance)
                        {
                            case AttackDistance.THORNAX:
                                if (!me.isThornaxFullyCharged)
                                {
                                    break;
                                }
                                else
                                    DebugLog(state = AIState.FIRE_THORNAX);
                                break;
                            case AttackDistance.LIGHT:
                            case AttackDistance.HEAVY:
                            case AttackDistance.DEADZONE:
                                DebugLog(state = AIState.FIRE_THORNAX);
                                break;
                        }
                    }
                }
                else
                {
                    // While wandering, the timer runs down by frame time and DecideAttack runs
                    // once it reaches zero, e.g. 1 second lasts about 60 frames at 60 fps.
                    var wander = state == AIState.WANDER_FORWARD || state == AIState.WANDER_BACKWARD;
                    if (wander)
                    {
                        if (wanderTimeLeft <= 0)
                        {
                            DecideAttack(attackDistance);
                        }
                        else
                        {
                            wanderTimeLeft -= Time.deltaTime;
                        }
                    }
                    else
                    {
                        // With chance about attackOrWander / 50 the AI starts a one-second wander,
                        // split evenly between forward and backward; otherwise it picks an attack
                        // for the current band.
                        if (!Dice(aiBehaviour.attackOrWander / 50))
                        {
                            wanderTimeLeft = 1f;

                            if (!Dice(.5f))
                                DebugLog(state = AIState.WANDER_BACKWARD);
                            else
                                DebugLog(state = AIState.WANDER_FORWARD);
                        }
                        else
                            DecideAttack(attackDistance);
                    }
                }
                break;
        }

        // StopParry is sent on each frame the state is neither DEFEND_PARRY nor HEAL, so leaving
        // either state drops the guard.
        if (state != AIState.DEFEND_PARRY && state != AIState.HEAL)
            FightController.get.StopParry(true);

        // ThornaxAttack is sent on each frame outside CHARGE_THORNAX, in the same way as releasing
        // the thornax key calls it in UpdateInput after a ChargeThornax on key press.
        if (state != AIState.CHARGE_THORNAX)
            FightController.get.ThornaxAttack(true);

        // Continuous states (moves, attacks, charging) repeat their command every frame; one-shot
        // states act only on the frame state differs from lastState.
        if (lastState != state || Array.IndexOf(oneShotStates, state) == -1)
        {
            switch (state)
            {
                case AIState.DEFEND_AGGRESSIVE:
                    FightController.get.LightAttack(true);
                    break;
                // Parry and dodge are only started when the fighter is not already parrying or
                // dodging.
                case AIState.DEFEND_PARRY:
                    if (!me.isParrying)
                        FightController.get.StartParry(true);
                    else
                    {
                        break;
                    }
                    break;
                case AIState.DEFEND_DODGE:
                    if (!me.isDodging)
                        FightController.get.Dodge(true);
                    else
                    {
                        break;
                    }
                    break;
                case AIState.FIRE_THORNAX:
                    FightController.get.ThornaxAttack(true);
                    break;
                case AIState.CHARGE_THORNAX:
                    FightController.get.ChargeThornax(true);
                    break;
                case AIState.WANDER_FORWARD:
                    FightController.get.MoveForward(true);
                    break;
                case AIState.WANDER_BACKWARD:
                    FightController.get.MoveBackward(true);
                    break;
                case AIState.LIGHT_ATTACK:
                    FightController.get.LightAttack(true);
                    break;
                case AIState.HEAVY_ATTACK:
                    FightController.get.HeavyAttack(true);
                    break;
                case AIState.MOVE_TO_LIGHT:
                    FightController.get.MoveForward(true);
                    break;
                case AIState.MOVE_TO_MELEE:
                    FightController.get.MoveForward(true);
                    break;
                case AIState.MOVE_TO_RANGED:
                    FightController.get.MoveBackward(true);
                    break;
                // Healing is done by holding parry, which is why HEAL is also exempt from
                // StopParry above.
                case AIState.HEAL:
                    if (!me.isParrying)
                        FightController.get.StartParry(true);
                    else
                    {
                        break;
                    }
                    break;
            }
        }

        lastState = state;
    }

    /// <summary>
    /// Skipped while already parrying, dodging or retreating; otherwise retreats for half a second
    /// with chance about stayOrChicken / 10, else parries or dodges.
    /// </summary>
    void DecideDefense()
    {
        if (!me.isParrying && !me.isDodging && state != AIState.WANDER_BACKWARD)
        {
            if (!Dice(aiBehaviour.stayOrChicken / 10))
            {
                wanderTimeLeft = .5f;
                DebugLog((state = AIState.WANDER_BACKWARD) + " (defense)");
            }
            else
            {
                DecideParryOrDodge();
            }
        }
    }

    /// <summary>
    /// Thornax shots are never answered with a retreat, only with a parry or dodge, and only when
    /// neither is already in progress.
    /// </summary>
    void DecideThornaxDefense(AttackDistance distance)
    {
        if (!me.isParrying && !me.isDodging)
        {
            DecideParryOrDodge();
        }
    }

    /// <summary>
    /// Dodge with chance about parryOrDodge, parry otherwise; e.g. parryOrDodge 0.3 gives roughly
    /// 30% dodges.
    /// </summary>
    void DecideParryOrDodge()
    {
        if (!Dice(aiBehaviour.parryOrDodge))
            DebugLog((state = AIState.DEFEND_DODGE) + " (defense)");
        else
            DebugLog((state = AIState.DEFEND_PARRY) + " (defense)");
    }

    /// <summary>
    /// Chooses an offensive state for the distance band; the MOVE_TO and CHARGE states persist
    /// across frames because the checks below avoid re-rolling while already in them.
    /// </summary>
    void DecideAttack(AttackDistance distance)
    {
        // Healing is wanted when health is below the threshold fraction of 60 and the sub-health
        // ratio is under 0.99; e.g. health 30 gives 0.5, which is below a threshold of 0.6.
        var heal = me.health / 60f < aiBehaviour.healThreshold && me.subHealth / InfoController.get.healthPerTab < 0.99f;

        switch (distance)
        {
            // In light range a new swing is chosen only when no attack is running: heavy with
            // chance about lightOrHeavy, light otherwise.
            case AttackDistance.LIGHT:
                if (!me.isAttacking)
                {
                    if (!Dice(aiBehaviour.lightOrHeavy))
                        DebugLog(state = AIState.HEAVY_ATTACK);
                    else
                        DebugLog(state = AIState.LIGHT_ATTACK);
                }
                break;
            case AttackDistance.HEAVY:
                if (state != AIState.MOVE_TO_LIGHT)
                {
                    if (!Dice(aiBehaviour.lightOrHeavy))
                        DebugLog(state = AIState.HEAVY_ATTACK);
                    else
                        DebugLog(state = AIState.MOVE_TO_LIGHT);
                }
                break;
            // Between melee and thornax range, heal if needed, else move out to ranged with chance
            // about meleeOrRanged or in to melee otherwise.
            case AttackDistance.DEADZONE:
                if (heal)
                {
                    DebugLog(state = AIState.HEAL);
                }
                else
                {
                    if (state != AIState.MOVE_TO_MELEE && state != AIState.MOVE_TO_RANGED)
                    {
                        if (!Dice(aiBehaviour.meleeOrRanged))
                            DebugLog(state = AIState.MOVE_TO_RANGED);
                        else
                            DebugLog(state = AIState.MOVE_TO_MELEE);
                    }
                }
                break;
            // At thornax range, close to melee with chance about 1 - meleeOrRanged or whenever
            // ammo is below 1; otherwise charge, and after a shot return to IDLE once firing has
            // finished so a new charge can start.
            case AttackDistance.THORNAX:
                if (heal)
                {
                    DebugLog(state = AIState.HEAL);
                }
                else if (state != AIState.MOVE_TO_MELEE)
                {
                    if (Dice(aiBehaviour.meleeOrRanged) || me.thornaxAmmo < 1)
                    {
                        DebugLog(state = AIState.MOVE_TO_MELEE);
                    }
                    else
                    {
                        if (state == AIState.FIRE_THORNAX)
                        {
                            if (!me.isFiringThornax)
                                DebugLog(state = AIState.IDLE);
                        }
                        else
                            DebugLog(state = AIState.CHARGE_THORNAX);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Returns true with probability 1 - chance_for_false, since Random.value lies in [0, 1]; so
    /// !Dice(p) is true with probability about p.
    /// </summary>
    bool Dice(float chance_for_false)
    {
        return (UnityEngine.Random.value > chance_for_false);
    }

    /// <summary>
    /// Bands are checked in order with strict comparisons: below maxAttackDistance is LIGHT, below
    /// minDistanceToLaunchThornax is DEADZONE, anything further is THORNAX.
    /// </summary>
    AttackDistance GetAttackDistance(float distance)
    {
        FightController f = FightController.get;
        if (distance < f.maxAttackDistance)
            return AttackDistance.LIGHT;
        if (distance < f.minDistanceToLaunchThornax)
            return AttackDistance.DEADZONE;

        return AttackDistance.THORNAX;
    }

    /// <summary>
    /// In melee reach the opponent's attack state decides the result; further away only thornax
    /// shots count.
    /// </summary>
    AttackType GetEnemyAttack(float distance, Vector3 forward)
    {
        if (distance <= FightController.get.maxAttackDistance)
        {
            if (enemy.state == Glatorian.State.LIGHT_ATTACK)
                return AttackType.LIGHT;
            if (enemy.state == Glatorian.State.HEAVY_ATTACK)
                return AttackType.HEAVY;
        }
        else
        {
            // Past maxAttackDistance + 5 flying shots are searched for in the world; between the
            // two distances the opponent's THORNAX_ATTACK state is used instead.
            var checkdist = 5 + FightController.get.maxAttackDistance; // +5 because it is the distance that the thornax is approximately 
            if (distance > checkdist)
            {
                // The sphere's centre is checkdist toward the opponent and its radius is
                // checkdist, so it spans from this fighter out to twice checkdist; e.g.
                // maxAttackDistance 3 gives a sphere covering 0 to 16 units ahead.
                var colliders = Physics.OverlapSphere(me.position + checkdist * forward.normalized, checkdist);
                foreach (var c in colliders)
                {
                    var ft = c.GetComponent(typeof (FightThornax)) as FightThornax;
                    // A shot counts only if it was fired by someone else and its rigidbody is
                    // kinematic.
                    if (ft != null && ft.shooter != me && ft.rigidbody.isKinematic)
                        return AttackType.THORNAX;
                }
            }
            else if (enemy.state == Glatorian.State.THORNAX_ATTACK)
                return AttackType.THORNAX;
        }
        return AttackType.NONE;
    }

    /// <summary>
    /// Logs a warning when the heavy-attack reaction meets a distance band it has no case for.
    /// </summary>
    void PrintError()
    {
        Debug.LogWarning("************ ERROR: AI DEAD END (tell Dana) ************");
    }

    /// <summary>
    /// Manual control: holding and releasing the thornax key charges and fires, and up and down
    /// dodge in and out.
    /// </summary>
    void UpdateInput()
    {
        if (Input.GetKeyDown(thornax))
            FightController.get.ChargeThornax(true);
        if (Input.GetKeyUp(thornax))
            FightController.get.ThornaxAttack(true);

        if (Input.GetKeyDown(heavy))
            FightController.get.HeavyAttack(true);
        if (Input.GetKeyDown(light))
            FightController.get.LightAttack(true);

        if (Input.GetKeyDown(up))
            FightController.get.DodgeIn(true);
        if (Input.GetKeyDown(down))
            FightController.get.DodgeOut(true);

        // Parry is requested on every frame the key is held and stopped on release.
        if (Input.GetKey(parry))
            FightController.get.StartParry(true);
        if (Input.GetKeyUp(parry))
            FightController.get.StopParry(true);

        // Right takes priority when both direction keys are held.
        if (Input.GetKey(right))
            FightController.get.MoveRight(true);
        else if (Input.GetKey(left))
            FightController.get.MoveLeft(true);

        // Movement stops only when the released key leaves neither direction key held.
        if (Input.GetKeyUp(right) || Input.GetKeyUp(left))
            if (!Input.GetKey(right) && !Input.GetKey(left))
                FightController.get.StopMove(true);
    }

    void DebugLog(object o)
    {
    }
}
