// Stand-in for Vectrosity's VectorLine (renderer stand-in): the line's state only; drawing draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	public enum EndCap
	{
		Front,
		Back,
		Both,
		Mirror
	}

	public enum LineType
	{
		Continuous
	}

	public enum Joins
	{
		Fill,
		Weld
	}

	public class VectorLine
	{
		public string name;
		public List<Vector3> points3;
		public Texture texture;
		public float lineWidth;
		public LineType lineType;
		public Joins joins;
		public Color color = Color.white;
		public string endCap;

		public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType, Joins joins)
		{
			this.name = name;
			points3 = points;
			this.texture = texture;
			lineWidth = width;
			this.lineType = lineType;
			this.joins = joins;
		}

		public void Draw3D()
		{
		}

		// Registers an end cap by name; nothing is drawn, so nothing is kept.
		public static void SetEndCap(string name, EndCap capType, params Texture2D[] textures)
		{
		}
	}
}
