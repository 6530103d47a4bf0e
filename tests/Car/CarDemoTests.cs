using UnityEngine;
using Xunit;

public class CarDemoTests : StandInTest
{
	static Move LoadDemo(params float[] wheelRadii)
	{
		CarDemoScene.Register("Demo", wheelRadii);
		StandIn.LoadScene("Demo");
		return Object.FindObjectOfType<Move>();
	}

	[Fact]
	public void AxisDrivesWheelTorqueScaledByRadius()
	{
		Move move = LoadDemo(0.5f, 0.25f);
		StandIn.SetAxis("Horizontal", 1f);
		StandIn.RunFrames(10);
		float big = move.Wheels[0].GetComponent<Rigidbody>().angularVelocity.z;
		float small = move.Wheels[1].GetComponent<Rigidbody>().angularVelocity.z;
		// back * (15 * 1 * 0.02 * 10 / 0.5) * 10 = -60 a step, over 10 fixed steps of 0.02 s.
		Assert.Equal(-12f, big, 3);
		Assert.Equal(2f, small / big, 3);
		Assert.True(Move.CarMoveRight);
		Assert.Contains("Label: Current speed: 0 Km/h", StandIn.Drawn);
	}
}
