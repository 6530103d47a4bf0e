// Stand-in for Unity's Transform: a real hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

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

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPositionField + localRotationField * Vector3.Scale(localScaleField, point);
			return parentField == null ? p : parentField.TransformPoint(p);
		}

		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentField == null ? point : parentField.InverseTransformPoint(point);
			p = Quaternion.Inverse(localRotationField) * (p - localPositionField);
			return new Vector3(Divide(p.x, localScaleField.x), Divide(p.y, localScaleField.y), Divide(p.z, localScaleField.z));
		}

		static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }
		public Vector3 TransformVector(Vector3 vector) { return TransformPoint(vector) - TransformPoint(Vector3.zero); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotationField = localRotationField * q;
			else rotation = q * rotation;
		}
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) localRotationField = localRotationField * q;
			else rotation = q * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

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

		public int GetSiblingIndex() { return parentField == null ? 0 : parentField.children.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			if (parentField == null) return;
			List<Transform> list = parentField.children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { if (parentField != null) SetSiblingIndex(parentField.children.Count); }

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

		public Transform FindChild(string name) { return Find(name); }

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.parentField)
				if (t == parent) return true;
			return false;
		}

		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray()) child.SetParent(null, true);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
