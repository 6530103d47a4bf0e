using System;
using System.Globalization;
using UnityEngine;

// Starts the 3D car demo on the Unity stand-in: dotnet run --project example -- <axis> <frames>
public static class Program
{
	public static void Main(string[] args)
	{
		float axis = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 1f;
		int frames = args.Length > 1 ? int.Parse(args[1]) : 120;
		StandIn.Reset();
		CarDemoScene.Register("CarDemo", new[] { 0.4f, 0.4f });
		StandIn.LoadScene("CarDemo");
		StandIn.SetAxis("Horizontal", axis);
		// With the default 120, 119 frames run here and the 120th below; a count of 0 or less
		// still runs that one.
		StandIn.RunFrames(Math.Max(frames - 1, 0));
		Move move = UnityEngine.Object.FindObjectOfType<Move>();
		var before = new Vector3[move.Wheels.Length];
		for (int i = 0; i < before.Length; i++) before[i] = move.Wheels[i].GetComponent<Rigidbody>().angularVelocity;
		StandIn.Frame();
		foreach (string line in StandIn.Drawn) Console.WriteLine(line);
		for (int i = 0; i < before.Length; i++)
		{
			Rigidbody wheel = move.Wheels[i].GetComponent<Rigidbody>();
			Vector3 torque = (wheel.angularVelocity - before[i]) * wheel.mass / Time.fixedDeltaTime;
			Console.WriteLine("Wheel " + i + " torque: " + torque.z.ToString("0.###", CultureInfo.InvariantCulture));
		}
		float pitch = move.GetComponent<AudioSource>().pitch;
		Console.WriteLine("Engine pitch: " + pitch.ToString("0.###", CultureInfo.InvariantCulture));
	}
}
