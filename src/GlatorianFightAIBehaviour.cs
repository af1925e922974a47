/*
 * Holds tuning weights for a glatorian's fight AI, each meant to lie between 0 and 1, and draws an
 * immediate-mode GUILayout panel for editing them. DrawGUI places a 350 by 300 area 75 pixels
 * below the top of the camera's screen rect and adds one labelled slider row per property. The
 * two-label overload uses Low and High as end labels. chanceOfFailure and reactionTime get no
 * slider.
 */
using UnityEngine;

[System.Serializable]
public class GlatorianFightAIBehaviour {
	public float
		attackOrWander,
		lightOrHeavy,
		healThreshold,
		chanceOfFailure,
		reactionTime,
		meleeOrRanged = 0.5f,
		defenseStyle = 0.5f,
		stayOrChicken = 0.5f,
		parryOrDodge = 0.5f;
	
	public void DrawGUI() {
		Rect screenRect = CameraController.get.screenRect;
		Rect rect = new Rect(screenRect.x, screenRect.y + 75.0f, 350.0f, 300.0f);
		
		GUILayout.BeginArea(rect);
		
		DrawProperty(ref attackOrWander, "Attack or wander", "Attack", "Wander");
		DrawProperty(ref lightOrHeavy, "Light or heavy attack", "Light", "Heavy");
		DrawProperty(ref meleeOrRanged, "Melee or ranged attack", "Melee", "Ranged");
		DrawProperty(ref defenseStyle, "Defense style", "Aggr.", "Def.");
		DrawProperty(ref stayOrChicken, "Stay or run away", "Stay", "Chicken");
		DrawProperty(ref parryOrDodge, "Parry or dodge", "Parry", "Dodge");
		DrawProperty(ref healThreshold, "Heal when health is");
		
		GUILayout.EndArea();
	}
	
	private void DrawProperty(ref float value, string label) {
		DrawProperty(ref value, label, "Low", "High");
	}
	
	private void DrawProperty(ref float value, string label, string minText, string maxText) {
		// The copied style right-aligns the min label so it sits against the slider.
		GUIStyle r = new GUIStyle(GUI.skin.label);
		r.alignment = TextAnchor.MiddleRight;
		
		GUILayout.BeginHorizontal();
		GUILayout.Label(label+":");
		GUILayout.FlexibleSpace();
		GUILayout.Label(minText, r, GUILayout.Width(50.0f));
		GUILayout.BeginVertical();
		// Pushes the slider down nine pixels to line it up with the labels, and the negative space
		// below cancels that offset.
		GUILayout.Space(9.0f);
		value = GUILayout.HorizontalSlider(value, 0.0f, 1.0f, GUILayout.Width(100.0f));
		// Snaps the value to sixths; e.g. 0.4 becomes 2.4 sixths, rounds to 2, and is stored as
		// about 0.333.
		value = Mathf.Round(value * 6.0f) / 6.0f;
		GUILayout.Space(-9.0f);
		GUILayout.EndVertical();
		GUILayout.Label(maxText, GUILayout.Width(50.0f));
		GUILayout.EndHorizontal();
	}
}
