using UnityEngine;
using System.Collections;

public class AwardEffect : MonoBehaviour {
	public ParticleEmitter effect;
	public string signal = "ShowAwardEffect";
	
	// Listens for the signal while enabled.
	void OnEnable () {
		GameController.get.signalEvent += Signal;
	}
	
	void OnDisable() {
		if (GameController.exist) {
			GameController.get.signalEvent -= Signal;
		}
	}
	
	void Signal(string signal) {
		if(signal == this.signal) {
			StartCoroutine("Play");
		}
	}
	
	/// <summary>
	/// Emits one burst of the award particles.
	/// </summary>
	IEnumerator Play() {
		effect.Emit();
		yield break;
	}
}
