// Stand-in for Unity's KeyCode: keyboard keys and mouse buttons with Unity's numeric values.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32,
		R = 114,
		Z = 122,
		KeypadPlus = 270
	}
}
