// Stand-in for Unity's Collision and Collision2D: what a contact message hands over. The host makes
// them (from the other collider) and sends them with SendMessage.
namespace UnityEngine
{
	public class Collision
	{
		public Collision(Collider collider)
		{
			this.collider = collider;
		}

		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public class Collision2D
	{
		// collider: the other object's collider; otherCollider: the receiver's own.
		public Collision2D(Collider2D collider, Collider2D otherCollider = null)
		{
			this.collider = collider;
			this.otherCollider = otherCollider;
		}

		public Collider2D collider { get; private set; }
		public Collider2D otherCollider { get; private set; }
	}
}
