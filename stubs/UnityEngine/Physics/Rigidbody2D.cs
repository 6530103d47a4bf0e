// Stand-in for Unity's Rigidbody2D (no simulation): state only. The host moves bodies and sends the
// OnCollision*2D/OnTrigger*2D messages itself.
namespace UnityEngine
{
	public enum RigidbodyType2D
	{
		Dynamic,
		Kinematic,
		Static
	}

	public class Rigidbody2D : Component
	{
		RigidbodyType2D type;
		bool frozen;

		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }   // degrees per second, as Unity
		public Vector2 centerOfMass { get; set; }
		public float mass { get; set; } = 1f;

		// A static body does not move: its velocities are cleared.
		public RigidbodyType2D bodyType
		{
			get { return type; }
			set
			{
				type = value;
				if (value == RigidbodyType2D.Static)
				{
					velocity = Vector2.zero;
					angularVelocity = 0f;
				}
			}
		}

		// Kept consistent with bodyType: true is Kinematic, false is Dynamic.
		public bool isKinematic
		{
			get { return type == RigidbodyType2D.Kinematic; }
			set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}

		// Frozen rotation: angularVelocity is held at zero and torque is ignored.
		public bool freezeRotation
		{
			get { return frozen; }
			set
			{
				frozen = value;
				if (value)
					angularVelocity = 0f;
			}
		}

		// Old name of freezeRotation.
		public bool fixedAngle
		{
			get { return freezeRotation; }
			set { freezeRotation = value; }
		}

		// One fixed step of a continuous torque on a dynamic body, with unit inertia per unit mass:
		// angularVelocity += torque / mass * fixedDeltaTime (in degrees).
		public void AddTorque(float torque)
		{
			if (frozen || type != RigidbodyType2D.Dynamic || mass <= 0f)
				return;
			angularVelocity += torque / mass * Time.fixedDeltaTime * Mathf.Rad2Deg;
		}
	}
}
