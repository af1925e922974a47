/*
 * Each frame while a match is playing and not paused, reads the keys for the player's current
 * glatorian and routes its actions through SpikeController. Action1 passes the thornax or hands
 * control to the team1 player nearest the ball, Action4 shoots or tackles, and the direction keys
 * become a camera-relative ground direction. Switching control turns AI on for the old glatorian
 * and off for the new one.
 */
using UnityEngine;

/**
 * Controls the switching and movement of a spikeball glatorian
 * in keyboard/mouse controlled games of spikeball.
 * 
 * @see SpikeGlatorian
 */
public class SpikeInput : MonoBehaviour {
	private SpikeGlatorian _glatorian;
	
	/**
	 * The current spikeball glatorian.
	 */
	public SpikeGlatorian glatorian {
		get {
			return _glatorian;
		}
		set {
			_glatorian = value;
		}
	}
	
	private void Update() {
		if (glatorian && SpikeController.get && SpikeController.get.playing && !SpikeController.get.paused) {
			// Check keys
			if (Options.GetKeyDown("Action1")) {
				// Change the spikeball glatorian under control.
				if (glatorian.hasThornax) {
					// Let's pass the thornax.
					SpikeController.get.PassThornax(glatorian);
				} else {
					// Search the nearest spikeball glatorian without the thornax.
					Vector3 ballPosition = (!SpikeController.get.ball) ? SpikeController.get.ballHolder.position : SpikeController.get.ball.transform.position;
					
					// Starting from the current glatorian keeps control unchanged when every team1
					// player is stunned.
					SpikeGlatorian nearestSpikeGlatorian = glatorian;
					float minDistance = float.PositiveInfinity;
					
					foreach (SpikeGlatorian g in SpikeController.get.team1.players) {
						if (g.state != SpikeGlatorian.State.STUNNED) {
							float	distance;
							
							distance = (ballPosition - g.position).magnitude;
							if (distance < minDistance) {						
								nearestSpikeGlatorian = g;
								minDistance = distance;
							}
						}
					}
					
					glatorian.aiModule.enabled = true;
					glatorian = nearestSpikeGlatorian;
					// Disabling runs last, so if the nearest player is the current one it stays
					// human-controlled.
					glatorian.aiModule.enabled = false;
				}
			}
			
			if (Options.GetKeyDown("Action2")) {
			}

			if (Options.GetKeyDown("Action3")) {
			}
			
			if (Options.GetKeyDown("Action4")) {
				// Throw Thornax or tackle.
				if (glatorian.hasThornax && !glatorian.isTackling) {
					// Shots are ignored until Time.time passes canShotHack.
					if (Time.time > glatorian.canShotHack) {
						SpikeController.get.LaunchThornaxAtGoal(glatorian);
					}
				} else {
					SpikeController.get.Tackle(glatorian);
				}
			}

			// Move the spikeball glatorian
			Vector3 up = Vector3.zero;
			if (Options.GetKey("Up")) {
				// Offsets are in screen pixels; Up plus Right gives (10, 10).
				up += Vector3.up * 10;
			}
			if (Options.GetKey("Down")) {
				up += Vector3.down * 10;
			}
			if (Options.GetKey("Left")) {
				up += Vector3.left * 10;
			}
			if (Options.GetKey("Right")) {
				up += Vector3.right * 10;
			}
			if (up != Vector3.zero) {
				Vector3 p;
				RaycastHit h;
				
				// Nudges the glatorian's screen point and raycasts it back onto the ground, so
				// movement follows the close camera's view; a miss means no move.
				p = CameraController.get.closeCamera.WorldToScreenPoint(glatorian.position);
				p += up;
				if (Physics.Raycast(CameraController.get.closeCamera.ScreenPointToRay(p), out h, float.PositiveInfinity, 1 << Globals.GroundLayer)) {
					up = h.point - glatorian.position;
					up.y = 0f;
					up.Normalize();
					SpikeController.get.Move(glatorian, up);
				}
			} else if (Options.GetKeyUp("Up") || Options.GetKeyUp("Down") || Options.GetKeyUp("Left") || Options.GetKeyUp("Right")) {
				SpikeController.get.StopMove(glatorian);
			}
		}
	}

}
