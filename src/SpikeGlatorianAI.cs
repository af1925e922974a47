/*
 * Per-frame decision logic for a computer-controlled player in the Spike game. In each Update,
 * while the match is playing and AI is enabled, UpdateAI first picks a state from the player's own
 * condition and from who holds the ball. It then carries out that state by sending move, stop,
 * tackle, shot or pass commands to the shared SpikeController. lastState persists between frames,
 * so a tackle burst starts only when TACKLE is newly entered, and the DoTackle coroutine then
 * repeats tackles over a fixed time. Movement helpers drop the target's height and stop within a
 * proximity radius.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SpikeGlatorian))]
public class SpikeGlatorianAI : MonoBehaviour {

    public enum AIState {
        IDLE,
        STUNNED,

        MOVE_TO_BALL_HOLDER,
        MOVE_TO_NEAR_PASS,
        MOVE_TO_FAR_PASS,
        MOVE_FORWARD,
        MOVE_TO_BALL,

        INTERRUPT_SHOT,
        INTERRUPT_PASS,

        TACKLE,
        SHOOT_AT_GOAL,
        PASS
    }

    private enum SpikePlayer {
        ENEMY,
        ALLY,
        ME,
        NO_ONE
    }

    /// <summary>
    /// Bounds on the number of tackles in one burst; Random.Range with ints excludes the upper
    /// bound, so a burst has 6 to 9 tackles.
    /// </summary>
    private const int MIN_TACKLES = 6;
    private const int MAX_TACKLES = 10;

    /// <summary>
    /// Length of one tackle burst in real seconds, divided evenly among its tackles.
    /// </summary>
    private const float TACKLE_TIME = 1.5f;

    public static bool canTackle = true;

    private SpikeGlatorian me;
    private AIState _state;
    private AIState lastState;

    private SpikeGlatorian ballHolder = null;

    /// <summary>
    /// The second team is treated as the AI side; only its members are ever sent to tackle or chase
    /// an enemy ball holder.
    /// </summary>
    private SpikeTeam aiTeam {
        get { return SpikeController.get.team2; }
    }

    void Start() {
        me = GetComponent(typeof(SpikeGlatorian)) as SpikeGlatorian;
    }

    void Update() {
        if (SpikeController.get && SpikeController.get.playing) {
            if (SpikeController.get.enableAI) {
                UpdateAI();
            } else {
                // With AI off, the player is still told to stop every frame.
                SpikeController.get.StopMove(me);
            }
        }
    }

    public AIState state {
        get { return _state; }
        private set { _state = value; }
    }

    private void UpdateAI() {
        bool TRUE = true;

        ballHolder = SpikeController.get.ballHolder;
        SpikeThornax ball = SpikeController.get.ball;

        // Priority order: being stunned, an ongoing tackle and being the pass target all override
        // the ball-based choice; a tackling player outside the AI team just idles.
        if (me.isStunned) {
            state = AIState.STUNNED;
        } else if (me.isTackling) {
            if (me.team == aiTeam) {
                state = AIState.TACKLE;
            } else {
                state = AIState.IDLE;
            }
        } else if (SpikeController.get.passTarget == me) {
            state = AIState.IDLE;
        } else {
            // Against an enemy holder, the AI team's player closest to the holder tackles if
            // allowed or closes in, and the others stand between the holder and their own goal;
            // with an ally holder, a player moves level with it.
            switch (DecideBallHolder(ballHolder)) {
                case SpikePlayer.ENEMY:
					SpikeGlatorian closestAlly = SpikeController.get.GetClosestAlly(ballHolder.position, me.team);
					bool meIsClosestAlly = (closestAlly == me && me.team == aiTeam);
                    if (meIsClosestAlly == TRUE) {
						bool canTackle = DecideCanTackle(me, ballHolder);
                        if (canTackle == false) {
                            state = AIState.MOVE_TO_BALL_HOLDER;
                        } else if (canTackle == TRUE) {
                            state = AIState.TACKLE;
                        }
                    } else if (meIsClosestAlly == false) {
                        state = AIState.INTERRUPT_SHOT;
                    }
                    break;
                case SpikePlayer.ALLY:
                    state = AIState.MOVE_TO_NEAR_PASS;
                    break;
                case SpikePlayer.ME:
                    bool canScore = DecideCanScore(me);
                    if (canScore == false) {
                        bool enemyNearby = DecideEnemyNearby(me);
                        if (enemyNearby == false) {
                            state = AIState.MOVE_FORWARD;
                        } else if (enemyNearby == TRUE) {
                            bool canPass = DecideCanPass(me);
							if (canPass == false) {
	                            state = AIState.MOVE_FORWARD;
							} else if (canPass == TRUE) {
                                state = AIState.PASS;
                            }
                        }
                    } else if (canScore == TRUE) {
                        state = AIState.SHOOT_AT_GOAL;
                    }
                    break;
                case SpikePlayer.NO_ONE:
                    // With no ball, state keeps its previous value and that action runs again
                    // below.
                    if (ball == null) {
                        Debug.Log("ball is null", me);
                        break;
                    }
                    SpikeGlatorian closestToBall = SpikeController.get.GetClosestAlly(ball.transform.position, me.team);
                    bool meClosestToBall = closestToBall == me;
                    if (meClosestToBall == false) {
                        state = AIState.MOVE_TO_NEAR_PASS;
                    } else if (meClosestToBall == TRUE) {
                        state = AIState.MOVE_TO_BALL;
                    }
                    break;
            }
        }

        switch (state) {
            case AIState.IDLE:
                SpikeController.get.StopMove(me);
                break;
            case AIState.STUNNED:
                break;
            case AIState.MOVE_TO_BALL_HOLDER:
                MoveTo(ballHolder.position, 1.5f);
                break;
            case AIState.MOVE_TO_NEAR_PASS:
                MoveOnLineWith(ballHolder != null ? ballHolder.position : ball.transform.position);
                break;
            case AIState.MOVE_TO_FAR_PASS:
                MoveToFarPass();
                break;
            case AIState.MOVE_FORWARD:
                MoveForward();
                break;
            case AIState.MOVE_TO_BALL:
                MoveTo(ball.transform.position);
                break;
            case AIState.INTERRUPT_SHOT:
                MoveToLine(ballHolder.position, me.team.goal.position);
                break;
            case AIState.INTERRUPT_PASS:
                MoveToLine(ballHolder.position, SpikeController.get.GetClosestAlly(ballHolder).position);
                break;
            case AIState.TACKLE:
                // Fires only on entering TACKLE; while the player keeps tackling, TACKLE is chosen
                // again each frame but no new burst starts.
                if (lastState != state) {
                    StartCoroutine(DoTackle(Random.Range(MIN_TACKLES, MAX_TACKLES)));
                    SpikeController.get.Tackle(me);
                }
                break;
            case AIState.SHOOT_AT_GOAL:
                SpikeController.get.LaunchThornaxAtGoal(me);
                break;
            case AIState.PASS:
                SpikeController.get.PassThornax(me);
                break;
        }

        lastState = state;
    }

    private void MoveTo(Vector3 destination) {
        MoveTo(destination, 0);
    }

    /// <summary>
    /// A zero proximity always moves; otherwise the player stops once within that distance, e.g.
    /// with proximity 1.5 an offset of (1,0,1) has squared length 2 &lt; 2.25, so it stops.
    /// </summary>
    private void MoveTo(Vector3 destination, float proximity) {
        Vector3 diff = new Vector3(destination.x, 0, destination.z) - me.position;

        if (proximity == 0 || diff.sqrMagnitude >= proximity * proximity) {
            SpikeController.get.Move(me, diff);
        } else {
            SpikeController.get.StopMove(me);
        }
    }

    private void MoveToLine(Vector3 lineStart, Vector3 lineEnd) {
        // Heads for the midpoint between the two points and stops within 0.5 of it, placing the
        // player between them.
        MoveTo((lineEnd + lineStart) / 2, 0.5f);
    }

    /// <summary>
    /// Moves only along the axis from the player's own goal to the enemy goal, to draw level with
    /// the target: with that axis along x, the player at (2,0,0) and the target at (10,0,5), the
    /// destination is (10,0,0).
    /// </summary>
    private void MoveOnLineWith(Vector3 target) {
        Vector3 diff = target - me.position;
        Vector3 yourGoal = me.enemyTeam.goal.position - me.team.goal.position;

        MoveTo(me.position + Vector3.Project(diff, yourGoal), 0.5f);
    }

    private void MoveForward() {
        MoveOnLineWith(me.enemyTeam.goal.position);
    }

    private void MoveToFarPass() {
        MoveForward();
    }

    IEnumerator DoTackle(int tackles) {
        // For example, 6 tackles gives one every 0.25 s; nextTime starts at 0, so the first tackle
        // fires on the first frame. Real time is measured, and while paused lastTime is reset, so
        // paused time does not count toward the burst.
        float delay = TACKLE_TIME / tackles;
        float[] nextTime = new float[] { 0 };
        float lastTime = Time.realtimeSinceStartup;

        for (float timeExecuted = 0; timeExecuted < TACKLE_TIME; ) {
            if (!SpikeController.get.paused) {
                float currentTime = Time.realtimeSinceStartup;
                timeExecuted += currentTime - lastTime;
                lastTime = currentTime;

                if (nextTime[0] < currentTime) {
                    SpikeController.get.Tackle(me);
                    nextTime[0] = currentTime + delay;
                }
            } else {
                lastTime = Time.realtimeSinceStartup;
            }

            yield return 0;
        }
    }

    private bool DecideEnemyNearby(SpikeGlatorian glatorian) {
        return false;
    }

    private bool DecideCanTackle(SpikeGlatorian me, SpikeGlatorian ballHolder) {
        // Refuses while the holder is itself tackling; otherwise SpikeController decides.
        return (!ballHolder.isTackling && SpikeController.get.CanTackle(me, ballHolder)) ? true : false;
    }

    private bool DecideCanScore(SpikeGlatorian player) {
        // True within 15 units of the enemy goal, compared in squared form against 225.
        return (player.enemyTeam.goal.position - player.position).sqrMagnitude < 15*15;
    }

    private bool DecideCanPass(SpikeGlatorian player) {
        return true;
    }

    /// <summary>
    /// Classifies the holder relative to this player; null means the ball is loose.
    /// </summary>
    private SpikePlayer DecideBallHolder(SpikeGlatorian ballHolder) {
        if (ballHolder == null) {
            return SpikePlayer.NO_ONE;
        } else if (ballHolder.team != me.team) {
            return SpikePlayer.ENEMY;
        } else if (ballHolder.team == me.team) {
			if (ballHolder != me) {
                return SpikePlayer.ALLY;
            } else {
                return SpikePlayer.ME;
            }
        }
        return SpikePlayer.NO_ONE;
    }

    private SpikePlayer DecideClosestAlly(Vector3 position) {
        return DecideClosestAlly(position, null);
    }

    /// <summary>
    /// Returns ME when SpikeController's closest ally to the point, optionally excluding one
    /// player, is this player, otherwise ALLY.
    /// </summary>
    private SpikePlayer DecideClosestAlly(Vector3 position, SpikeGlatorian excludeGlatorian) {
        if (SpikeController.get.GetClosestAlly(position, excludeGlatorian) == me) {
            return SpikePlayer.ME;
        }
        return SpikePlayer.ALLY;
    }
}
