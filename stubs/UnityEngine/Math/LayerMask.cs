// Stand-in for Unity's LayerMask: a bit mask of layers. The layer names come from a small table
// (Unity's built-in layers); any other name gets the next free layer from 8 on first use.
namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;

		static readonly string[] s_Names = CreateNames();

		static string[] CreateNames()
		{
			string[] names = new string[32];
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			return names;
		}

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		public static implicit operator LayerMask(int mask)
		{
			LayerMask m;
			m.m_Mask = mask;
			return m;
		}

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer > 31) return "";
			return s_Names[layer] ?? "";
		}

		// -1 when the name is empty or all 32 layers are taken.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			lock (s_Names)
			{
				for (int i = 0; i < 32; i++)
				{
					if (s_Names[i] == layerName) return i;
				}
				for (int i = 8; i < 32; i++)
				{
					if (s_Names[i] == null)
					{
						s_Names[i] = layerName;
						return i;
					}
				}
			}
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1) mask |= 1 << layer;
			}
			return mask;
		}
	}
}
