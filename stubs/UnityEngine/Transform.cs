// Stand-in for Unity's Transform and RectTransform: a hierarchy of positions, rotations and scales.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Vector3 local_position;
		Quaternion local_rotation = Quaternion.identity;
		Vector3 local_scale = Vector3.one;
		[System.NonSerialized] Transform parent_transform;
		internal List<Transform> children = new List<Transform>();
		[System.NonSerialized] public bool hasChanged = true;

		public Transform parent
		{
			get { return parent_transform; }
			set { SetParent(value); }
		}

		/// <summary>
		/// Only the world position and rotation are kept across the change of parent, while local
		/// scale is left as it was; Unity's SetParent also adjusts local scale to keep the world
		/// scale.
		/// </summary>
		public void SetParent(Transform p)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			AttachTo(p);
			position = pos;
			rotation = rot;
			if (!Engine.building)
				Engine.Refresh(gameObject);
		}

		internal void AttachTo(Transform p)
		{
			if (parent_transform != null)
				parent_transform.children.Remove(this);
			parent_transform = p;
			if (p != null)
				p.children.Add(this);
			hasChanged = true;
		}

		public Transform root
		{
			get { return parent_transform == null ? this : parent_transform.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Vector3 localPosition
		{
			get { return local_position; }
			set { local_position = value; hasChanged = true; }
		}

		public Quaternion localRotation
		{
			get { return local_rotation; }
			set { local_rotation = value; hasChanged = true; }
		}

		public Vector3 localScale
		{
			get { return local_scale; }
			set { local_scale = value; hasChanged = true; }
		}

		public Vector3 lossyScale
		{
			get { return parent_transform == null ? local_scale : Vector3.Scale(parent_transform.lossyScale, local_scale); }
		}

		public Vector3 position
		{
			get { return parent_transform == null ? local_position : parent_transform.TransformPoint(local_position); }
			set { localPosition = parent_transform == null ? value : parent_transform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parent_transform == null ? local_rotation : parent_transform.rotation * local_rotation; }
			set { localRotation = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * value; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position, Vector3.up);
		}

		public void LookAt(Vector3 target)
		{
			LookAt(target, Vector3.up);
		}

		public void LookAt(Vector3 target, Vector3 world_up)
		{
			Vector3 dir = target - position;
			if (dir != Vector3.zero)
				rotation = Quaternion.LookRotation(dir, world_up);
		}

		public void Rotate(Vector3 euler)
		{
			localRotation = local_rotation * Quaternion.Euler(euler);
		}

		public void Rotate(float x, float y, float z)
		{
			Rotate(new Vector3(x, y, z));
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void Translate(float x, float y, float z)
		{
			position = position + rotation * new Vector3(x, y, z);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		// Tied to localPosition: the canvas is one pixel a unit.
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		// The rect's centre in screen pixels: its anchoredPosition added to those of the rects above it.
		internal Vector2 ScreenCentre()
		{
			var p = parent as RectTransform;
			return anchoredPosition + (p == null ? Vector2.zero : p.ScreenCentre());
		}
	}
}
