// Stand-in for the Unity engine: GameObject, a named holder of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A scene object: a Transform plus components, layer, tag and active state.</summary>
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool asset, keep;
		internal bool activeFlag = true;
		Transform trans;

		/// <summary>The layer (0..31) the object is in.</summary>
		public int layer;
		/// <summary>The tag of the object.</summary>
		public string tag = "Untagged";

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool asAsset)
		{
			this.name = name;
			asset = asAsset;
			trans = new Transform();
			trans.go = this;
			components.Add(trans);
			if (!asset)
				Engine.objects.Add(this);
		}

		public Transform transform { get { return trans; } }
		public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
		public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
		public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }

		/// <summary>Adds a component; in the scene Awake then OnEnable run at once if the object is active.</summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null)
					AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (!asset && activeInHierarchy)
				Engine.Wake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (!asset && c is MonoBehaviour b)
				Engine.behaviours.Add(b);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					list.Add(c);
			return list.ToArray();
		}

		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }

		/// <summary>Components of the type on this object and its descendants, depth first.</summary>
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			Collect(type, includeInactive, list);
			return list.ToArray();
		}

		void Collect(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			list.AddRange(GetComponents(type));
			foreach (Transform child in trans.children.ToArray())
				child.gameObject.Collect(type, includeInactive, list);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = trans; t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		/// <summary>Calls the named method (with the value, if any) on every MonoBehaviour of this active object, as SendMessage does.</summary>
		internal void Send(string methodName, object value)
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed)
					if (value == null)
						Engine.Call(b, methodName);
					else
						Engine.Call(b, methodName, value);
		}

		/// <summary>Active and all parents active.</summary>
		public bool activeInHierarchy
		{
			get { return !destroyed && activeFlag && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Old-style active flag: reads activeInHierarchy, sets this object's own flag.</summary>
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		/// <summary>Activates or deactivates the object; behaviours get OnEnable/OnDisable (Awake on first activation).</summary>
		public void SetActive(bool value)
		{
			if (value == activeFlag)
				return;
			bool was = activeInHierarchy;
			activeFlag = value;
			bool now = activeInHierarchy;
			if (was != now && !asset)
				ActiveChanged(now);
		}

		internal void ActiveChanged(bool now)
		{
			foreach (Component c in components.ToArray())
			{
				if (now)
					Engine.Wake(c);
				else if (c is Behaviour b && b.enabled)
					Engine.Disable(b);
			}
			foreach (Transform child in trans.children.ToArray())
				if (child.gameObject.activeFlag)
					child.gameObject.ActiveChanged(now);
		}
	}
}
