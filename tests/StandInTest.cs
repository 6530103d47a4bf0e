using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from a fresh stand-in world, as a new start of the player.
public abstract class StandInTest
{
	protected StandInTest()
	{
		PlayerPrefs.FilePath = null;
		StandIn.Reset();
	}

	// Keeps PlayerPrefs in a file so that a second start (Restart) sees what the first saved.
	protected static void KeepPrefsInFile()
	{
		PlayerPrefs.FilePath = Path.GetTempFileName();
		StandIn.Reset();
	}

	protected static void Restart()
	{
		StandIn.Reset();
	}
}
