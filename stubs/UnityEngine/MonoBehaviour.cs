// Stand-in for the Unity engine: MonoBehaviour, coroutines and yield instructions.
using System.Collections;

namespace UnityEngine
{
	/// <summary>Base of every game script: lifecycle messages and coroutines.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>Starts a coroutine; it runs at once up to its first yield.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (go == null || destroyed || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		/// <summary>Starts the named coroutine method.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			bool found;
			IEnumerator routine = Engine.Invoke(this, methodName, out found) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine(routine);
		}

		/// <summary>Stops every coroutine this behaviour started.</summary>
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.coroutines.ToArray())
				if (c.owner == (object)this)
					c.Stop();
		}
	}

	/// <summary>Base of what a coroutine can yield to wait.</summary>
	public class YieldInstruction { }

	/// <summary>Waits the given seconds of scaled game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running coroutine; yield it to wait until it finishes.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal Coroutine waitingOn, parent;
		internal int readyFrame;
		internal float resumeTime;

		internal Coroutine() { }

		internal void Stop()
		{
			done = true;
			Engine.coroutines.Remove(this);
		}

		/// <summary>Runs the routine to its next yield and decides when it goes on.</summary>
		internal void Step()
		{
			object y;
			try
			{
				if (!routine.MoveNext())
				{
					Finish();
					return;
				}
				y = routine.Current;
			}
			catch (System.Exception e)
			{
				Engine.Report(e);
				Stop();
				return;
			}
			waitingOn = null;
			readyFrame = Time.frameCount + 1;
			resumeTime = float.NegativeInfinity;
			if (y is WaitForSeconds w)
				resumeTime = Time.time + w.seconds;
			else if (y is IEnumerator nested)
				y = owner.StartCoroutine(nested);
			if (y is Coroutine c && !c.done)
			{
				waitingOn = c;
				c.parent = this;
			}
		}

		void Finish()
		{
			Stop();
			Coroutine p = parent;
			if (p != null && !p.done && p.waitingOn == this && Engine.Alive(p.owner))
				p.Step();
		}

		/// <summary>Whether it should go on in this frame's pass.</summary>
		internal bool Ready()
		{
			if (done || waitingOn != null)
				return false;
			return Time.frameCount >= readyFrame && Time.time >= resumeTime - 1e-4f;
		}
	}
}
