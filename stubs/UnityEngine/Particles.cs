// Stand-in for the Unity engine: a particle emitter that counts its particles (nothing is drawn).
namespace UnityEngine
{
	/// <summary>Emits particles; every burst is added to Engine.bursts.</summary>
	public class ParticleEmitter : Component
	{
		public float minEmission = 10f, maxEmission = 20f;

		/// <summary>Emits a burst of minEmission..maxEmission particles.</summary>
		public void Emit() { Engine.bursts.Add(name + ": " + Mathf.RoundToInt(Random.Range(minEmission, maxEmission))); }
	}
}
