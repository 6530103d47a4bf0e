// Stand-in for Unity's Rect: x, y, width, height with min/max edges and Contains.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Rect : IEquatable<Rect>
	{
		float m_X;
		float m_Y;
		float m_Width;
		float m_Height;

		public Rect(float x, float y, float width, float height)
		{
			m_X = x;
			m_Y = y;
			m_Width = width;
			m_Height = height;
		}

		public float x { get { return m_X; } set { m_X = value; } }
		public float y { get { return m_Y; } set { m_Y = value; } }
		public float width { get { return m_Width; } set { m_Width = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }

		// Setting an edge keeps the opposite edge where it is.
		public float xMin
		{
			// With a negative width this gives the smaller edge, unlike Unity, which returns x
			// itself: Rect(10, 0, -4, 1) gives xMin 6 here but 10 in Unity, so Contains accepts
			// points there that Unity rejects.
			get { return Mathf.Min(m_X, m_X + m_Width); }
			set { float old = xMax; m_X = value; m_Width = old - m_X; }
		}

		public float yMin
		{
			get { return Mathf.Min(m_Y, m_Y + m_Height); }
			set { float old = yMax; m_Y = value; m_Height = old - m_Y; }
		}

		public float xMax
		{
			get { return Mathf.Max(m_X, m_X + m_Width); }
			set { m_Width = value - m_X; }
		}

		public float yMax
		{
			get { return Mathf.Max(m_Y, m_Y + m_Height); }
			set { m_Height = value - m_Y; }
		}

		// Min edges inclusive, max edges exclusive, as in Unity.
		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public static bool operator ==(Rect a, Rect b)
		{
			return a.m_X == b.m_X && a.m_Y == b.m_Y && a.m_Width == b.m_Width && a.m_Height == b.m_Height;
		}

		public static bool operator !=(Rect a, Rect b) { return !(a == b); }

		public bool Equals(Rect o) { return m_X.Equals(o.m_X) && m_Y.Equals(o.m_Y) && m_Width.Equals(o.m_Width) && m_Height.Equals(o.m_Height); }
		public override bool Equals(object other) { return other is Rect && Equals((Rect)other); }
		public override int GetHashCode() { return m_X.GetHashCode() ^ (m_Width.GetHashCode() << 2) ^ (m_Y.GetHashCode() >> 2) ^ (m_Height.GetHashCode() >> 1); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_X, m_Y, m_Width, m_Height);
		}
	}
}
