// Stand-ins for the Unity attributes the game names. Editor-only ones just carry their arguments;
// RequireComponent keeps its types (m_Type0..2) for AddComponent to honour.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class HideInInspector : Attribute
	{
	}

	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		/// <summary>
		/// Only the one-type constructor exists here, so m_Type1 and m_Type2 stay null; Unity also
		/// accepts two or three types.
		/// </summary>
		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
			componentMenu = menuName;
		}

		public string componentMenu { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName)
		{
			menuItem = itemName;
		}

		public string menuItem { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
