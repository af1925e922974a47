/*
 * A projectile that flies straight ahead and removes itself ten seconds after spawning. When it
 * touches a Glatorian's Puppet that is not dodging, it deals the damage set through SetDamage,
 * credits the hit to the opposing player and tumbles away under physics. If the Glatorian is
 * dodging, a dodge is counted instead.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
public class FightThornax : MonoBehaviour {
	
	private float damage;
	public float speed = 10;
	[HideInInspector]
	public Glatorian shooter;
	private Transform cachedTransform;
	
	private float timeOfBirth = 0;
	
	void Awake() {
		// Trigger plus kinematic lets Update move it directly while overlaps are still reported.
		collider.isTrigger = true;
		rigidbody.isKinematic = true;
		cachedTransform = transform;
		timeOfBirth = Time.time;
	}
	
	void Update() {
		// After a hit the body is non-kinematic, so manual flight stops and physics moves it.
		if (rigidbody.isKinematic) {
			cachedTransform.Translate(Vector3.forward * speed * Time.deltaTime);
		}
		if (Time.time - timeOfBirth > 10) {
			Destroy(gameObject);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		var otherPuppet = other.GetComponent(typeof(Puppet)) as Puppet;
		if (otherPuppet) {
			var otherGlatorian = otherPuppet.agent as Glatorian;
			if (otherGlatorian) {
				if (otherGlatorian.state != Glatorian.State.DODGE_LEFT_BEGIN &&
					otherGlatorian.state != Glatorian.State.DODGE_RIGHT_BEGIN &&
					otherGlatorian.state != Glatorian.State.DODGE_LEFT_END &&
					otherGlatorian.state != Glatorian.State.DODGE_RIGHT_END) {		
					// As a solid collider it no longer raises trigger events, so each thornax
					// damages at most once.
					collider.isTrigger = false;
					rigidbody.isKinematic = false;
					rigidbody.useGravity = true;
					rigidbody.AddForce(Random.onUnitSphere * 400f, ForceMode.Force);
					rigidbody.angularVelocity = Random.onUnitSphere * Random.Range(1f, 10f);
					otherGlatorian.health -= damage;
					// The hit is credited to whichever of player1 or player2 was not struck.
					FightController.get.Hit(otherGlatorian == FightController.get.player1 ? FightController.get.player2 : FightController.get.player1,
											FightController.AttackType.THORNAX);
				} else {
					otherGlatorian.fightStats.dodges++;
				}
			}
		}
	}
	
	void OnCollisionEnter(Collision collision) {
	}
	
	/// <summary>
	/// Damage stays 0 until this is called.
	/// </summary>
	public void SetDamage(float damage) {
		this.damage = damage;
	}
}
