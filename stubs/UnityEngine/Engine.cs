// Stand-in for the Unity engine: the host API and the frame loop that drives the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Drives the stand-in: scenes, frames, object lifetimes and message calls.</summary>
	public static partial class Engine
	{
		/// <summary>Length of one frame in seconds (50 frames a second).</summary>
		public const float deltaTime = 0.02f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool inFrame, inFixed;
		static double fixedAccum;
		static List<Object> toDestroy = new List<Object>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingLevel;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static Dictionary<string, Type> types = new Dictionary<string, Type>();

		/// <summary>Registers the builder that creates a scene's objects for Application.LoadLevel.</summary>
		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>Seeds UnityEngine.Random.</summary>
		public static void Seed(int seed) { Random.seed = seed; }

		/// <summary>A prefab GameObject built in code: not in the scene, not updated, no Awake; Instantiate copies it into the scene.</summary>
		public static GameObject NewAsset(string name) { return new GameObject(name, true); }

		/// <summary>Runs the given number of frames.</summary>
		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++)
				Step();
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			inFrame = true;
			try
			{
				Time.frameDelta = deltaTime * Time.timeScale;
				Input.BeginFrame();
				RunStarts();
				fixedAccum += Time.frameDelta;
				while (fixedAccum >= Time.fixedDeltaTime - 1e-6)
				{
					fixedAccum -= Time.fixedDeltaTime;
					inFixed = true;
					ForEach("FixedUpdate");
					Physics.Simulate(Time.fixedDeltaTime);
					inFixed = false;
				}
				FlushDestroy();
				RunStarts();
				ForEach("Update");
				Resume();
				ForEach("LateUpdate");
				FlushDestroy();
				GUI.BeginFrame();
				GUI.EndFrame();
				Camera.RenderAll();
				FlushDestroy();
				if (pendingLevel != null)
					DoLoad(pendingLevel);
			}
			finally
			{
				inFrame = inFixed = false;
				Time.elapsed += Time.frameDelta;
				Time.realElapsed += deltaTime;
				Time.frameCount++;
			}
		}

		/// <summary>Live, enabled behaviours on active scene objects, in creation order.</summary>
		internal static IEnumerable<MonoBehaviour> Behaviours
		{
			get
			{
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (Alive(b) && b.enabled)
						yield return b;
			}
		}

		internal static bool Alive(MonoBehaviour b)
		{
			return !ReferenceEquals(b, null) && !b.destroyed && b.go != null && !b.go.asset && b.go.activeInHierarchy;
		}

		static void RunStarts()
		{
			for (bool again = true; again; )
			{
				again = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (!b.started && b.awoken && b.enabled && Alive(b))
					{
						b.started = again = true;
						Call(b, "Start");
					}
			}
		}

		static void ForEach(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.enabled && Alive(b))
					Call(b, message);
		}

		static void Resume()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done)
					continue;
				if (!Alive(c.owner))
					c.Stop();
				else if (c.Ready())
					c.Step();
			}
		}

		/// <summary>The first scene GameObject with the name (active ones first).</summary>
		public static GameObject Find(string name)
		{
			return objects.Find(g => g.activeInHierarchy && g.name == name) ?? objects.Find(g => !g.destroyed && g.name == name);
		}

		/// <summary>Calls a method by name (private ones too); an IEnumerator result starts as a coroutine. False if absent.</summary>
		internal static bool Call(MonoBehaviour b, string method, params object[] args)
		{
			bool found;
			object result = Invoke(b, method, out found, args);
			if (result is IEnumerator routine && Alive(b))
				b.StartCoroutine(routine);
			return found;
		}

		internal static object Invoke(MonoBehaviour b, string method, out bool found, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), method, args.Length);
			found = m != null;
			if (m == null)
				return null;
			try
			{
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			return null;
		}

		static MethodInfo FindMethod(Type type, string name, int argc)
		{
			string key = type.FullName + ":" + name + ":" + argc;
			MethodInfo best;
			if (methods.TryGetValue(key, out best))
				return best;
			for (Type t = type; best == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argc)
					{
						best = m;
						break;
					}
			methods[key] = best;
			return best;
		}

		/// <summary>Prints an exception a behaviour threw, as Unity's console does.</summary>
		internal static void Report(Exception e)
		{
			Console.Error.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		/// <summary>A type by name (or full name) from any loaded assembly.</summary>
		internal static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found))
				return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { all = Array.FindAll(e.Types, t => t != null); }
				foreach (Type t in all)
					if ((t.Name == name || t.FullName == name) && (found == null || typeof(Object).IsAssignableFrom(t)))
						found = t;
			}
			types[name] = found;
			return found;
		}

		/// <summary>Runs Awake (first time) then OnEnable on a behaviour whose object is active.</summary>
		internal static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.destroyed)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
				if (!Alive(b))
					return;
			}
			if (b.enabled)
				Call(b, "OnEnable");
		}

		internal static void Disable(Behaviour c)
		{
			if (c is MonoBehaviour b && b.awoken)
				Call(b, "OnDisable");
		}

		internal static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
				return;
			if (inFrame)
				toDestroy.Add(obj);
			else
				DestroyNow(obj);
		}

		static void FlushDestroy()
		{
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			behaviours.RemoveAll(b => b.destroyed);
		}

		/// <summary>Destroys at once: OnDisable and OnDestroy run, the object reads as null after.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				Retire(go);
				Transform p = go.transform.parent;
				if (p != null)
					p.children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (obj is Component c)
			{
				Retire(c);
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void Retire(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				Retire(c);
			foreach (Transform child in go.transform.children.ToArray())
				Retire(child.gameObject);
		}

		static void Retire(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.destroyed || !b.awoken || b.go.asset)
				return;
			if (b.enabled && b.go.activeInHierarchy)
				Call(b, "OnDisable");
			Call(b, "OnDestroy");
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
				MarkDestroyed(child.gameObject);
			foreach (Component c in go.components)
				c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		/// <summary>Loads a registered scene now, or at the end of the frame when called inside one.</summary>
		internal static void LoadLevel(string name)
		{
			if (inFrame)
				pendingLevel = name;
			else
				DoLoad(name);
		}

		static void DoLoad(string name)
		{
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keep)
					DestroyNow(go);
			toDestroy.Clear();
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => !Alive(c.owner));
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			Application.levelName = name;
			build();
		}

	}
}
