// Stand-in for Unity's UnityEngine.Object: names, fake null for destroyed objects, Instantiate (a deep
// clone of a GameObject with its children and components, references inside the clone remapped),
// Destroy at frame end, DontDestroyOnLoad and FindObjectOfType(s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		static int nextId;
		readonly int instanceId = ++nextId;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other == null) return destroyed;
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// ---- Instantiate ----

		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// An original that is neither a GameObject nor a Component, such as a
				// ScriptableObject, gets every field copied here, private and non-serialized ones
				// included. Unity copies only serialized fields and leaves the rest as the
				// constructor and initializers set them.
				Object copy = (Object)CopyObject(original, new Dictionary<object, object>(), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var created = new List<GameObject>();
			GameObject clone = CloneTree(source, map, created);
			foreach (GameObject go in created)
				foreach (Component c in go.components)
					RemapFields(c, map);
			foreach (GameObject go in created)
				foreach (Component c in go.components.ToArray())
					c.OnAdded();
			clone.name = source.name + "(Clone)";
			Transform t = clone.transform;
			if (position.HasValue) t.position = position.Value;
			if (rotation.HasValue) t.rotation = rotation.Value;
			StandIn.Activate(created);
			return original is GameObject ? clone : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<GameObject> created)
		{
			var go = new GameObject(source.name, source.transform.GetType(), true);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfField = source.activeSelfField;
			map[source] = go;
			created.Add(go);
			Transform st = source.transform, t = go.transform;
			foreach (FieldInfo f in AllFields(st.GetType(), typeof(Transform)))
				f.SetValue(t, f.GetValue(st));
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			map[st] = t;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				foreach (FieldInfo f in AllFields(c.GetType(), typeof(Component)))
				{
					if (c is MonoBehaviour && !IsSerialized(f)) continue;
					f.SetValue(copy, CopyValue(f.GetValue(c), map));
				}
				if (c is Behaviour b) ((Behaviour)copy).enabledField = b.enabledField;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children)
			{
				GameObject cg = CloneTree(child.gameObject, map, created);
				cg.transform.parentField = t;
				t.children.Add(cg.transform);
			}
			return go;
		}

		internal static IEnumerable<FieldInfo> AllFields(Type type, Type stopAt)
		{
			for (Type t = type; t != null && t != stopAt && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly) return false;
			return f.IsPublic || f.GetCustomAttributes(false).Any(a => a.GetType().Name == "SerializeField");
		}

		// Serialized data is copied as Unity would: arrays, lists and [Serializable] classes get copies of
		// their own; references to Unity objects are kept (and remapped later).
		static object CopyValue(object value, Dictionary<object, object> map)
		{
			// A null field of a [Serializable] class stays null in the clone, whereas Unity's
			// serializer fills it with a new instance. Delegates are shared with the original
			// here, whereas Unity does not serialize them.
			if (value == null || value is Object || value is string || value.GetType().IsValueType || value is Delegate) return value;
			return CopyObject(value, map, false);
		}

		static object CopyObject(object value, Dictionary<object, object> map, bool all)
		{
			// The map keeps shared references and cycles, so an object reached twice gets one
			// copy. Unity's default serializer treats plain serializable classes as values and
			// gives each reference its own copy.
			if (map.TryGetValue(value, out object done)) return done;
			Type type = value.GetType();
			if (value is Array arr)
			{
				Array copy = (Array)arr.Clone();
				map[value] = copy;
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			// A value whose class is not [Serializable] is shared with the clone here. In Unity
			// such a field is not serialized, so the clone keeps its field initializer's value.
			if (!all && !type.IsSerializable) return value;
			// Unity's serializer also makes classes that have no parameterless constructor.
			object result = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			map[value] = result;
			foreach (FieldInfo f in AllFields(type, null))
				if (all || IsSerialized(f)) f.SetValue(result, CopyValue(f.GetValue(value), map));
			return result;
		}

		static void RemapFields(object target, Dictionary<object, object> map)
		{
			var seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
			Remap(target, map, seen);
		}

		static void Remap(object target, Dictionary<object, object> map, HashSet<object> seen)
		{
			if (!seen.Add(target)) return;
			if (target is Array arr)
			{
				if (arr.GetType().GetElementType().IsPrimitive) return;
				for (int i = 0; i < arr.Length; i++)
				{
					object v = arr.GetValue(i);
					if (v != null && map.TryGetValue(v, out object m) && v is Object) arr.SetValue(m, i);
					else if (v != null && !(v is Object) && !(v is string) && !v.GetType().IsValueType) Remap(v, map, seen);
				}
				return;
			}
			if (target is IList list && target.GetType().IsGenericType)
			{
				for (int i = 0; i < list.Count; i++)
				{
					object v = list[i];
					if (v != null && map.TryGetValue(v, out object m) && v is Object) list[i] = m;
					else if (v != null && !(v is Object) && !(v is string) && !v.GetType().IsValueType) Remap(v, map, seen);
				}
				return;
			}
			Type stop = target is Component ? typeof(Component) : null;
			foreach (FieldInfo f in AllFields(target.GetType(), stop))
			{
				if (f.FieldType.IsValueType || f.FieldType == typeof(string)) continue;
				object v = f.GetValue(target);
				if (v == null || v is Delegate) continue;
				if (v is Object)
				{
					if (map.TryGetValue(v, out object m)) f.SetValue(target, m);
				}
				else if (map.ContainsValue(v) || v is IList || v.GetType().IsSerializable) Remap(v, map, seen);
			}
		}

		// ---- Destroy ----

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			StandIn.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		// ---- Find ----

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in StandIn.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
