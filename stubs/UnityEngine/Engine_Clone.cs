// Stand-in for the Unity engine: Instantiate's copy of a GameObject tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		/// <summary>Copies original's GameObject tree into the scene (fields copied, references inside the tree remapped), then wakes it.</summary>
		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> tree = new List<GameObject>();
			GameObject root = CopyTree(source, null, map, tree);
			foreach (KeyValuePair<object, object> p in map)
				if (p.Key is Component from && !(from is Transform))
					CopyFields(from, p.Value, map, 0);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position;
			root.transform.localRotation = rotation;
			foreach (GameObject g in tree)
			{
				g.asset = false;
				objects.Add(g);
				foreach (Component c in g.components)
					if (c is MonoBehaviour b)
						behaviours.Add(b);
			}
			foreach (GameObject g in tree)
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						Wake(c);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> tree)
		{
			GameObject g = new GameObject(src.name, true);
			tree.Add(g);
			g.layer = src.layer;
			g.tag = src.tag;
			g.activeFlag = src.activeFlag;
			Transform t = g.transform, s = src.transform;
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			if (parent != null)
				t.SetParent(parent, false);
			map[src] = g;
			map[s] = t;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					g.Attach(n);
					map[c] = n;
				}
			foreach (Transform child in s.children)
				CopyTree(child.gameObject, t, map, tree);
			return g;
		}

		/// <summary>Copies the fields Unity would serialize (engine types: all but [NonSerialized]).</summary>
		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(IDictionary).IsAssignableFrom(f.FieldType))
						continue;
					bool engine = t.Assembly == typeof(Engine).Assembly;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
						continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
				}
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)
				return v;
			object mapped;
			if (v is Object o)
				return map.TryGetValue(o, out mapped) ? mapped : o;
			if (depth > 7)
				return v;
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			Type type = v.GetType();
			if (v is IList list && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object e in list)
					copy.Add(CopyValue(e, map, depth + 1));
				return copy;
			}
			// A class that is not [Serializable], or that has no parameterless constructor, is
			// handed to the clone as the same object the original holds. Unity does not serialize
			// a class without [Serializable], so its clone keeps the field's initial value instead
			// of sharing the original's object.
			if (type.IsValueType || !type.IsSerializable || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return v;
			object n = Activator.CreateInstance(type, true);
			CopyFields(v, n, map, depth + 1);
			return n;
		}
	}
}
