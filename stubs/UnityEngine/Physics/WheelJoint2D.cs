// Stand-in for Unity's WheelJoint2D (no simulation): the link to the connected body only.
namespace UnityEngine
{
	public class WheelJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }
	}
}
