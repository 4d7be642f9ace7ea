// Stand-in for Unity's Transform and RectTransform: a plain hierarchy with rotation and scale applied through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		private Vector3? _eulerHint;
		private Quaternion _localRotation = Quaternion.identity;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set
			{
				_localRotation = value;
				_eulerHint = null;
			}
		}

		public Vector3 localEulerAngles
		{
			get { return _eulerHint ?? _localRotation.eulerAngles; }
			set
			{
				_localRotation = Quaternion.Euler(value);
				_eulerHint = value;
			}
		}

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value); }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 scale = lossyScale;
			return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
		}

		private static float Divide(float value, float scale)
		{
			return scale == 0 ? 0 : value / scale;
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			_parent?.children.Remove(this);
			_parent = newParent;
			newParent?.children.Add(this);
			// Only position and rotation are kept; Unity's SetParent also adjusts localScale to
			// keep the world scale.
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws ArgumentOutOfRangeException from the list; Unity throws
			// a UnityException instead.
			return children[index];
		}

		public Transform Find(string path)
		{
			Transform current = this;
			foreach (var part in path.Split('/'))
			{
				current = current.children.Find(c => c.name == part);
				if (current == null)
				{
					return null;
				}
			}
			return current;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }

		public void GetLocalCorners(Vector3[] corners)
		{
			// Assumes a centred pivot and sizeDelta as the full size; Unity takes the corners from
			// rect, which depends on pivot and anchors.
			float x = sizeDelta.x / 2f;
			float y = sizeDelta.y / 2f;
			corners[0] = new Vector3(-x, -y, 0);
			corners[1] = new Vector3(-x, y, 0);
			corners[2] = new Vector3(x, y, 0);
			corners[3] = new Vector3(x, -y, 0);
		}
	}
}
