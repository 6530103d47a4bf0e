// Stand-in for Unity's UI Button and GraphicRaycaster (UnityEngine.UI): no event routing here;
// the host clicks a button with onClick.Invoke().
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action>();

			public void AddListener(Action call) { listeners.Add(call); }
			public void RemoveListener(Action call) { listeners.Remove(call); }
			public void RemoveAllListeners() { listeners.Clear(); }

			public void Invoke()
			{
				foreach (Action a in listeners.ToArray())
				{
					a();
				}
			}
		}

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class GraphicRaycaster : Behaviour
	{
	}
}
