/*
 * Shows its children only once the chosen league is completed or alwaysOn is set, rechecking at
 * Start and on each GlatorianSelected signal. When hidden, child renderers are off, child
 * colliders become triggers, and this object alone moves to the ignore-raycast layer.
 */
using UnityEngine;

public class HideUnlessLeague : MonoBehaviour {
	public GlatorianLeague.ID league;
	
	public bool alwaysOn = false;
	
	void Start() {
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
		bool enable = alwaysOn || InfoController.get.IsVariableSet(string.Format("League{0} completed", league));
		
		foreach(Renderer renderer in GetComponentsInChildren(typeof(Renderer))) {
			renderer.enabled = enable;
		}
		foreach(Collider col in GetComponentsInChildren(typeof(Collider))) {
			col.isTrigger = !enable;
		}
		
		gameObject.layer = enable ? 0 : Globals.IgnoreRaycastLayer;
	}
}
