using UnityEngine;
using System.Collections;

public class AwardEffect : MonoBehaviour {
	public ParticleEmitter effect;
	public string signal = "ShowAwardEffect";
	
	// Use this for initialization
	void Start () {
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
	/// Currently yields nothing, so the signal has no visible effect.
	/// </summary>
	IEnumerator Play() {
		yield break;
	}
}
