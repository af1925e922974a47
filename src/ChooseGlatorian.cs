/*
	Choose a specific glatorian as ready set character
*/

using UnityEngine;

public class ChooseGlatorian : MonoBehaviour {
	public GlatorianID glatorianID = GlatorianID.Gresh;
	
	void OnMouseDown() {
		// Clicks are ignored while the GUI waits for the user, or when the collider is a trigger,
		// which HideUnlessLeague sets when it hides a choice.
		if (!GUIController.get.waitingForUser && !collider.isTrigger)
		{
			PlayerProfileController.get.currentProfile.SetAvatar(glatorianID);
			GameController.get.SendSignal("GlatorianSelected");
			AudioController.get.PlaySound("Small Clang when clicking on shields 1");
		}
	}
}
