// Stand-in for Unity's Gizmos (editor drawing): draws nothing.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}
}
