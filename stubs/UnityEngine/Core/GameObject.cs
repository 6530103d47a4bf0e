// Stand-in for Unity's GameObject: components, active state with OnEnable/OnDisable down the hierarchy,
// tags and layers, Find, GetComponent(s) and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		internal readonly int order;
		Transform transformField;
		string tagField = "Untagged";

		/// <summary>
		/// Any int is accepted here, whereas Unity's layer setter logs an error for values outside
		/// 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, typeof(Transform), false) { StandIn.Activate(new List<GameObject> { this }); }

		public GameObject(string name, params Type[] components) : this(name, components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform), false)
		{
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponentQuiet(t);
			StandIn.Activate(new List<GameObject> { this });
		}

		internal GameObject(string name, Type transformType, bool clone)
		{
			this.name = name;
			order = StandIn.Register(this);
			transformField = (Transform)Activator.CreateInstance(transformType, true);
			transformField.gameObject = this;
			components.Add(transformField);
		}

		public Transform transform { get { return transformField; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws for a tag that is not defined
		/// in the Tag Manager.
		/// </summary>
		public string tag { get { return tagField; } set { tagField = value; } }

		public bool activeSelf { get { return activeSelfField; } }

		public bool activeInHierarchy
		{
			get
			{
				// A destroyed GameObject reads as inactive here, whereas in Unity reading this
				// property of a destroyed object throws MissingReferenceException.
				if (destroyed) return false;
				for (Transform t = transformField; t != null; t = t.parentField)
					if (!t.gameObject.activeSelfField) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			activeSelfField = value;
			StandIn.RefreshTree(this);
		}

		// ---- components ----

		public Component AddComponent(Type type)
		{
			Component c = AddComponentQuiet(type);
			StandIn.Activate(new List<GameObject> { this });
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		Component AddComponentQuiet(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type needed in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (needed != null && GetComponent(needed) == null) AddComponentQuiet(needed);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			c.OnAdded();
			return c;
		}

		internal void RemoveComponent(Component c) { components.Remove(c); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() { return components.Where(c => c is T).Cast<T>().ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

		IEnumerable<GameObject> Descendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform child in transformField.children.ToArray())
				foreach (GameObject go in child.gameObject.Descendants(includeInactive))
					yield return go;
		}

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			return Descendants(includeInactive).Select(go => go.GetComponent(type)).FirstOrDefault(c => c != null);
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return Descendants(includeInactive).SelectMany(go => go.GetComponents(type)).ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public void GetComponentsInChildren<T>(List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>()); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }

		/// <summary>
		/// Parents are searched whether active or not, whereas Unity's GetComponentInParent without
		/// includeInactive returns only components on active GameObjects.
		/// </summary>
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transformField; t != null; t = t.parentField)
			{
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		// ---- messages ----

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
					received |= StandIn.Call(mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- finding ----

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in StandIn.SceneObjects())
			{
				if (go.transform.parentField != null && name.StartsWith("/")) continue;
				if (go.name != path[0] || !go.activeInHierarchy) continue;
				if (path.Length == 1) return go;
				Transform t = go.transform.Find(string.Join("/", path.Skip(1)));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that no object uses gives an empty array here, and FindGameObjectWithTag gives
		/// null. Unity throws in both for a tag not defined in the Tag Manager.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return StandIn.SceneObjects().Where(go => go.tagField == tag && go.activeInHierarchy).ToArray();
		}
	}
}
