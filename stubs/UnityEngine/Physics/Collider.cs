// Stand-in for Unity's 3D colliders (no simulation): their shapes and flags only.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
		public Vector3 center { get; set; }
	}
}
