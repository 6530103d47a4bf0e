// Stand-in for Unity's textures: sizes and, for Texture2D, real pixel storage (nothing is drawn).
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		// Coordinates outside the texture are clamped to its edge.
		public Color GetPixel(int x, int y)
		{
			if (pixels.Length == 0)
			{
				return Color.clear;
			}
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return pixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
			{
				pixels[y * width + x] = color;
			}
		}

		// Nothing is ever rendered, so the region read comes back blank (clear).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					SetPixel(destX + x, destY + y, Color.clear);
				}
			}
		}

		public void Apply()
		{
		}
	}

	public enum RenderTextureFormat
	{
		Default = 7,
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		public RenderTextureFormat format;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}
	}
}
