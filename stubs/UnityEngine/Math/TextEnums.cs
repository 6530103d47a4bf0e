// Stand-in for Unity's TextAnchor enum (Unity's values).
namespace UnityEngine
{
	public enum TextAnchor
	{
		LowerCenter = 7
	}
}
