// Stand-in for Unity's Material (no shading): keeps the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		/// <summary>
		/// Unity has no parameterless Material constructor; here one starts named Sprites-Default
		/// with a white color.
		/// </summary>
		public Material()
		{
			name = "Sprites-Default";
		}

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			color = source.color;
			mainTexture = source.mainTexture;
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public void SetTexture(string propertyName, Texture value)
		{
			textures[propertyName] = value;
		}
	}
}
