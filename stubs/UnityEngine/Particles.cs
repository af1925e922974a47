// Stand-in for the Unity engine: a particle emitter that counts its particles (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Emits particles that live minEnergy..maxEnergy seconds; every burst is added to Engine.bursts.</summary>
	public class ParticleEmitter : Component
	{
		public float minEmission = 10f, maxEmission = 20f;
		public float minEnergy = 3f, maxEnergy = 5f;
		[System.NonSerialized] List<float> deaths = new List<float>();

		/// <summary>Particles alive now.</summary>
		public int particleCount
		{
			get
			{
				deaths.RemoveAll(t => t <= Time.time);
				return deaths.Count;
			}
		}

		/// <summary>Emits a burst of minEmission..maxEmission particles.</summary>
		public void Emit() { Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission))); }

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				deaths.Add(Time.time + Random.Range(minEnergy, maxEnergy));
			Engine.bursts.Add(name + ": " + count);
		}
	}
}
