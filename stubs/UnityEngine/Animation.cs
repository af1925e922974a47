// Stand-in for the Unity engine: Animation with named states that advance with game time (nothing is posed).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	/// <summary>An animation clip; the stand-in has no keyframes, so every clip lasts placeholderLength seconds.</summary>
	public sealed class AnimationClip : Object
	{
		public const float placeholderLength = 1f;
		public float length { get { return placeholderLength; } }
	}

	/// <summary>The playing state of one clip on an Animation.</summary>
	public sealed class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		/// <summary>Seconds played (keeps growing on looping clips).</summary>
		public float time;
		public float weight;
		public WrapMode wrapMode;
		internal float targetWeight, fadeSpeed;
		internal bool stopWhenFaded;

		public float length { get { return clip.length; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }

		internal void Stop()
		{
			enabled = false;
			time = weight = fadeSpeed = 0f;
			stopWhenFaded = false;
		}

		internal void FadeTo(float target, float fadeLength, bool stop)
		{
			targetWeight = target;
			stopWhenFaded = stop && target <= 0f;
			fadeSpeed = fadeLength > 0f ? Mathf.Abs(target - weight) / fadeLength : float.MaxValue;
		}

		/// <summary>Moves time and fades on; a Once (or Default) clip stops and rewinds at its end.</summary>
		internal void Advance(float dt)
		{
			if (!enabled)
				return;
			time += dt;
			if (fadeSpeed > 0f)
			{
				weight = Mathf.MoveTowards(weight, targetWeight, fadeSpeed * dt);
				if (weight == targetWeight)
				{
					fadeSpeed = 0f;
					if (stopWhenFaded)
						Stop();
				}
			}
			if ((wrapMode == WrapMode.Once || wrapMode == WrapMode.Default) && time >= length)
				Stop();
		}
	}

	/// <summary>Plays clips by name; a name the model lacks gets a blank placeholder clip.</summary>
	public class Animation : Behaviour
	{
		[System.NonSerialized] List<AnimationState> states = new List<AnimationState>();
		float lastTime = -1f;

		/// <summary>Advances every state by the game time passed since the last look (only while enabled and active).</summary>
		void Sync()
		{
			float now = Time.time, dt = lastTime < 0f ? 0f : now - lastTime;
			lastTime = now;
			if (dt <= 0f || !isActiveAndEnabled)
				return;
			foreach (AnimationState s in states)
				s.Advance(dt);
		}

		AnimationState State(string name)
		{
			Sync();
			AnimationState s = states.Find(x => x.name == name);
			if (s == null)
			{
				s = new AnimationState();
				s.name = name;
				s.clip = new AnimationClip();
				s.clip.name = name;
				states.Add(s);
			}
			return s;
		}

		public AnimationState this[string name] { get { return State(name); } }

		public bool IsPlaying(string name) { Sync(); AnimationState s = states.Find(x => x.name == name); return s != null && s.enabled; }

		void StopOthers(AnimationState s, float fadeLength)
		{
			foreach (AnimationState o in states)
				if (o != s && o.enabled)
				{
					if (fadeLength > 0f)
						o.FadeTo(0f, fadeLength, true);
					else
						o.Stop();
				}
		}

		/// <summary>Plays the named clip at once, stopping others; an already playing clip keeps its time.</summary>
		public bool Play(string animation)
		{
			AnimationState s = State(animation);
			StopOthers(s, 0f);
			s.enabled = true;
			s.weight = s.targetWeight = 1f;
			s.fadeSpeed = 0f;
			s.stopWhenFaded = false;
			return true;
		}

		/// <summary>Fades the named clip in and the others out over fadeLength seconds.</summary>
		public void CrossFade(string animation, float fadeLength = 0.3f)
		{
			AnimationState s = State(animation);
			StopOthers(s, fadeLength);
			s.enabled = true;
			s.FadeTo(1f, fadeLength, false);
			if (fadeLength <= 0f)
				s.weight = 1f;
		}

		public void Stop(string name) { Sync(); AnimationState s = states.Find(x => x.name == name); if (s != null) s.Stop(); }
	}
}
