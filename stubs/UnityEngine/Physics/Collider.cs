// Stand-in for Unity's 3D colliders (no simulation): their shapes only.
namespace UnityEngine
{
	public class Collider : Component
	{
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
		public Vector3 center { get; set; }
	}
}
