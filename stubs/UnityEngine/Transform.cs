// Stand-in for the Unity engine (UnityEngine.Transform): hierarchy and local/world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 ownPosition = Vector3.zeroVector;
		Quaternion ownRotation = Quaternion.identityRotation;
		Vector3 ownScale = Vector3.oneVector;

		public Vector3 localPosition
		{
			get { return ownPosition; }
			set { ownPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return ownRotation; }
			set { ownRotation = value.Normalized(); }
		}

		public Vector3 localScale
		{
			get { return ownScale; }
			set { ownScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return ownRotation.ToEuler(); }
			set { ownRotation = Quaternion.Euler(value).Normalized(); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? ownPosition : parentTransform.TransformPoint(ownPosition); }
			set { ownPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? ownRotation : (parentTransform.rotation * ownRotation).Normalized(); }
			set { ownRotation = parentTransform == null ? value.Normalized() : (parentTransform.rotation.Inverse() * value.Normalized()).Normalized(); }
		}

		// World scale, ignoring rotation.
		internal Vector3 lossyScale
		{
			get { return parentTransform == null ? ownScale : Vector3.Scale(parentTransform.lossyScale, ownScale); }
		}

		// Setting the parent keeps the world position, rotation and scale, as in Unity.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (value == parentTransform)
					return;
				for (Transform p = value; p != null; p = p.parentTransform)
					if (p == this)
						return;
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				SetParent(value);
				position = worldPosition;
				rotation = worldRotation;
				ownScale = value == null ? worldScale : Vector3.Divide(worldScale, value.lossyScale);
			}
		}

		/// <summary>
		/// Unlike Unity's public SetParent, which by default keeps the world placement, this
		/// private method only relinks the parent and child lists and keeps the local position,
		/// rotation and scale.
		/// </summary>
		void SetParent(Transform p)
		{
			if ((object)parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = p;
			if ((object)p != null)
				p.children.Add(this);
		}

		// Used by Instantiate: same local placement, under the given parent.
		internal void CopyLocal(Transform source, Transform newParent)
		{
			ownPosition = source.ownPosition;
			ownRotation = source.ownRotation;
			ownScale = source.ownScale;
			SetParent(newParent);
		}

		internal void Detach()
		{
			SetParent(null);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}

		// Child by name or "A/B" path; null when there is no such child.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.Child(part);
				if (t == null)
					return null;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		internal Transform Child(string name)
		{
			foreach (Transform c in children)
				if (!c.destroyed && c.gameObject.name == name)
					return c;
			return null;
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = ownRotation * Quaternion.Euler(eulerAngles);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			localRotation = ownRotation * Quaternion.AngleAxis(angle, axis);
		}

		/// <summary>
		/// TransformPoint is internal here, so only the parent chain and the rest of this assembly
		/// can call it, while in Unity it is public.
		/// </summary>
		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = ownPosition + ownRotation * Vector3.Scale(ownScale, p);
			return parentTransform == null ? v : parentTransform.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			return Vector3.Divide(ownRotation.Inverse() * (v - ownPosition), ownScale);
		}
	}
}
