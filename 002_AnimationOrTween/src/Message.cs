/*
 * Stores a target behaviour and a method name as a serializable callback, and offers reflection
 * helpers for picking such methods. cacheMethod binds the name to a parameterless void delegate on
 * the target once, and call invokes that delegate, so call needs the cache step first; Execute can
 * do both for each message in list order. GetMethods lists candidate methods from one component or
 * from every behaviour on a game object, filtered by containsIgnored, and getNames and
 * getSelectedIndx turn such a list into display strings and a selection index.
 */
using System.Collections.Generic;
using System.Reflection;
using System;
using UnityEngine;

[System.Serializable]
public class Message {
	public delegate void callbackDelegate();
	public callbackDelegate methodToCall;
	
	[SerializeField] MonoBehaviour target;
	[SerializeField] string function;
	[SerializeField] string funcOnly;

	public Message(MonoBehaviour target, string method) {
		this.target = target;
		function = method;
		funcOnly = method;
	}
	public void call() {
		methodToCall();
	}

	public void cacheMethod() {
		if(methodToCall == null) {
			// Binding is by name on the target's runtime type, and the method must return void and
			// take no arguments to match the delegate type.
			methodToCall = (callbackDelegate)Delegate.CreateDelegate(typeof(callbackDelegate), target, funcOnly);
		}
	}

	//MethodField is used to contain the component of the method
	//this is determinant only when the game object has multiple components
	// with the same method name like Update etc.
	public class MethodField {
		public Component comp;
		public string name;

		public MethodField(Component comp, string name) {
			this.comp = comp;
			this.name = name;
		}

		public static string[] getNames(List<MethodField> mfList) {
			string[] names = new string[mfList.Count];
			for(int i = 0; i < mfList.Count; i++) {
				// Example: a method Fire on a component of type Gun gives "Gun/Fire".
				names[i] = mfList[i].comp.GetType() + "/" + mfList[i].name;
			}
			return names;
		}
	}

	//Ignore some of the monobeh methods so we dont see it despite being null
	public static readonly string[] ignoreMethods = { "Start", "Update", "LateUpdate",
		"Awake", "Invoke", "InvokeRepeating", "CancelInvoke", "StartCoroutine", "StopCoroutine",
		"StopAllCoroutines", "SendMessage", "BroadcastMessage", "get_", "set_" };


	public static List<MethodField> GetMethods(GameObject target) {
		MonoBehaviour[] mObjRef = target.GetComponents<MonoBehaviour>();
		List<MethodField> namesList = new List<MethodField>();

		for(int i = 0; i < mObjRef.Length; i++) {
			// Skips null entries, such as slots whose script is missing.
			if(mObjRef[i] == null) continue;
			MethodInfo[] methodArr =
				mObjRef[i].GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic
				                                                                | BindingFlags.Instance);
			for(int j = 0; j < methodArr.Length; j++) {
				if(containsIgnored(methodArr[j])) continue;
				MethodField mf = new MethodField(mObjRef[i], methodArr[j].Name);

				namesList.Add(mf);
			}
		}

		return namesList;
	}

	public static List<MethodInfo> GetMethods(Component target) {
		List<MethodInfo> namesList = new List<MethodInfo>();
		// A null component yields null rather than an empty list.
		if(target == null) {
			return null;
		}

		MethodInfo[] methodArr = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic
		                                                     | BindingFlags.Instance);
		for(int j = 0; j < methodArr.Length; j++) {
			if(containsIgnored(methodArr[j])) continue;

			namesList.Add(methodArr[j]);
		}
		
		return namesList;
	}

	public static int getSelectedIndx(string[] methodNames, string currFuncName) {
		for(int i = 0; i < methodNames.Length; i++) {
			if(methodNames[i] == currFuncName) {
				return i;
			}
		}
		// An unmatched name falls back to the first entry, so a stale name selects index 0.
		return 0;
	}

	private static bool containsIgnored(MethodInfo mInf) {
		// Only parameterless void methods pass; ignore entries match as substrings, so get_ and
		// set_ drop property accessors, and a name like OnUpdateScore is dropped too because it
		// contains Update.
		if(mInf.ReturnType != typeof(void)) 
			return true;
		
		if(mInf.GetParameters().Length != 0) {
			return true;
		}

		for(int i = 0; i < ignoreMethods.Length; i++) {
			if(mInf.Name.Contains(ignoreMethods[i])) {
				return true;
			}
		}
		return false;
	}

	public static void Execute(List<Message> messages, bool cache = false) {
		for(int i = 0; i < messages.Count; i++) {
			if(cache) messages[i].cacheMethod(); 
			messages[i].call();
		}
	}

	public static void Cache(List<Message> messages) {
		for(int i = 0; i < messages.Count; i++) {
			messages[i].cacheMethod();
		}
	}
}
