// Stand-in for Unity's Rigidbody (no simulation): state only. The host moves bodies and sends the
// OnCollision*/OnTrigger* messages itself.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		bool frozen;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public Vector3 centerOfMass { get; set; }
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }

		// Frozen rotation: angularVelocity is held at zero and torque is ignored.
		public bool freezeRotation
		{
			get { return frozen; }
			set
			{
				frozen = value;
				if (value)
					angularVelocity = Vector3.zero;
			}
		}

		// One fixed step of a continuous torque, with unit inertia per unit mass:
		// angularVelocity += torque / mass * fixedDeltaTime.
		public void AddTorque(Vector3 torque)
		{
			if (frozen || isKinematic || mass <= 0f)
				return;
			angularVelocity = angularVelocity + torque * (Time.fixedDeltaTime / mass);
		}
	}
}
