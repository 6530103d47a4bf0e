// Stand-in for Unity's Component, Behaviour and MonoBehaviour: forwards to the GameObject, enabled with
// OnEnable/OnDisable, coroutines run by the stand-in's frame loop (StandIn.cs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject gameObjectField;

		public GameObject gameObject { get { return gameObjectField; } internal set { gameObjectField = value; } }
		public Transform transform { get { return gameObjectField.transform; } }
		public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }
		public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }

		// Called right after the component is added to its GameObject (built-in components use it).
		protected internal virtual void OnAdded() { }

		public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }
		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return gameObjectField.GetComponents(type); }
		public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }
		public void GetComponents<T>(List<T> results) { gameObjectField.GetComponents(results); }
		public Component GetComponentInChildren(Type type) { return gameObjectField.GetComponentInChildren(type); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { return gameObjectField.GetComponentInChildren(type, includeInactive); }
		public T GetComponentInChildren<T>() { return gameObjectField.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectField.GetComponentInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return gameObjectField.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return gameObjectField.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return gameObjectField.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectField.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(List<T> results) { gameObjectField.GetComponentsInChildren(results); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { gameObjectField.GetComponentsInChildren(includeInactive, results); }
		public Component GetComponentInParent(Type type) { return gameObjectField.GetComponentInParent(type); }
		public T GetComponentInParent<T>() { return gameObjectField.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { gameObjectField.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectField.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObjectField.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectField.SendMessage(methodName, value, options); }
	}

	public partial class Behaviour : Component
	{
		internal bool enabledField = true;

		public virtual bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (this is MonoBehaviour mb) StandIn.Refresh(mb);
			}
		}
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return StandIn.StartCoroutine(this, routine, null); }

		public void StopCoroutine(IEnumerator routine) { StandIn.StopCoroutines(this, co => co.routine == routine); }
		public void StopCoroutine(Coroutine routine) { StandIn.StopCoroutines(this, co => co == routine); }
		public void StopAllCoroutines() { StandIn.StopCoroutines(this, co => true); }


		public static void print(object message) { Debug.Log(message); }
	}
}
