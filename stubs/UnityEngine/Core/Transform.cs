// Stand-in for Unity's Transform: a real hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPositionField = Vector3.zero;
		Quaternion localRotationField = Quaternion.identity;
		Vector3 localScaleField = Vector3.one;

		public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }
		public Quaternion localRotation { get { return localRotationField; } set { localRotationField = value; } }
		public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }

		public Vector3 position
		{
			get { return parentField == null ? localPositionField : parentField.TransformPoint(localPositionField); }
			set { localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
			set { localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotationField.eulerAngles; } set { localRotationField = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			get { return parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPositionField + localRotationField * Vector3.Scale(localScaleField, point);
			return parentField == null ? p : parentField.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentField == null ? point : parentField.InverseTransformPoint(point);
			p = Quaternion.Inverse(localRotationField) * (p - localPositionField);
			return new Vector3(Divide(p.x, localScaleField.x), Divide(p.y, localScaleField.y), Divide(p.z, localScaleField.z));
		}

		static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

		// Turns about the object's own axes, as Unity's default Space.Self.
		public void Rotate(float x, float y, float z) { localRotationField = localRotationField * Quaternion.Euler(x, y, z); }

		// ---- hierarchy ----

		public Transform parent { get { return parentField; } set { SetParent(value, true); } }

		public Transform root { get { Transform t = this; while (t.parentField != null) t = t.parentField; return t; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == parentField) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (parentField != null) parentField.children.Remove(this);
			parentField = parent;
			if (parent != null)
			{
				parent.children.Add(this);
				if (parent.gameObject.isAsset) gameObject.isAsset = true;
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
				localScale = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
			}
			StandIn.RefreshTree(gameObject);
		}

		/// <summary>
		/// A root transform always reports 0 here, unlike Unity, which gives its place among the
		/// scene's root objects.
		/// </summary>
		public int GetSiblingIndex() { return parentField == null ? 0 : parentField.children.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			// Reordering a root transform is ignored here, where Unity would move it among the
			// scene's root objects.
			if (parentField == null) return;
			List<Transform> list = parentField.children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
					if (child.name == part) { next = child; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
