/*
	Player avatar banner
*/

using UnityEngine;

public class ShowBanner : MonoBehaviour {
	public GlatorianID glatorianID = GlatorianID.Gresh;
	
	// Use this for initialization
	void Start () {
		SetVisibility();
	}
	
	void OnEnable() {
		GameController.get.signalEvent += Signal;
	}
	
	void OnDisable() {
		if (GameController.exist) {
			GameController.get.signalEvent -= Signal;
		}
	}
	
	void Signal(string signal) {
		if (signal == "GlatorianSelected") {
			SetVisibility();
		}
	}
	
	void SetVisibility() {
		// The banner shows for the avatar's own glatorian or for any opponent the avatar has
		// beaten, matching the "{0} defeated {1}" variable that WinFight sets.
		bool enable = PlayerProfileController.get.currentProfile.avatar.id == glatorianID || InfoController.get.IsVariableSet(string.Format("{0} defeated {1}", PlayerProfileController.get.currentProfile.avatar.id, glatorianID));
		
		foreach(Renderer renderer in GetComponentsInChildren(typeof(Renderer))) {
			renderer.enabled = enable;
		}

		// The "played" variable makes the drop animation and sound happen once per avatar and
		// opponent pair; later checks only toggle the renderers.
		if(enable && !InfoController.get.IsVariableSet(string.Format("{0} defeated {1} played", PlayerProfileController.get.currentProfile.avatar.id, glatorianID))) {
			InfoController.get.SetVariable(string.Format("{0} defeated {1} played", PlayerProfileController.get.currentProfile.avatar.id, glatorianID));
			AudioController.get.PlaySound("Book flip");
			animation.Play("drop");
		}
	}
	
	/// <summary>
	/// These context menu entries play or stop the null and drop clips from the inspector.
	/// </summary>
	[ContextMenu("Play null")]
	void PlayNull()
	{
		animation.Play("null");
	}

	[ContextMenu("Stop null")]
	void StopNull()
	{
		animation.Stop("null");
	}	

	[ContextMenu("Play drop")]
	void PlayDrop()
	{
		animation.Play("drop");
	}

	[ContextMenu("Stop drop")]
	void StopDrop()
	{
		animation.Stop("drop");
	}	
}
