// Host side, not Unity's: what the immediate-mode GUI drew this frame, one line per call
// ("Label: Current speed: 36 Km/h", "RepeatButton: <texture name>").
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class StandIn
	{
		public static readonly List<string> Drawn = new List<string>();

		static partial void ResetPeriphery()
		{
			Drawn.Clear();
			RenderTexture.active = null;
			Gizmos.color = Color.white;
		}

		static partial void FrameStartPeriphery()
		{
			Drawn.Clear();
		}
	}
}
