// Stand-in for Unity 4's Transform (UnityEngine): the hierarchy (parent keeps the world pose),
// local and world position/rotation/scale, child lookup (GetChild, Find/FindChild, enumeration)
// and the point/direction conversions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = new Quaternion(0, 0, 0, 1);
		internal Vector3 m_localScale = new Vector3(1, 1, 1);
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();

		protected Transform()
		{
		}

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (ReferenceEquals(value, m_parent))
				{
					return;
				}
				for (Transform t = value; !ReferenceEquals(t, null); t = t.m_parent)
				{
					if (ReferenceEquals(t, this))
					{
						Debug.LogError("Can't make a Transform a child of itself or of its children.");
						return;
					}
				}
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if (!ReferenceEquals(m_parent, null))
				{
					m_parent.m_children.RemoveAll(x => ReferenceEquals(x, this));
				}
				m_parent = value;
				if (!ReferenceEquals(value, null))
				{
					value.m_children.Add(this);
				}
				position = pos;
				rotation = rot;
				Vector3 ps = ReferenceEquals(value, null) ? new Vector3(1, 1, 1) : value.lossyScale;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				Engine.RefreshLive(gameObject);
			}
		}

		static float Div(float a, float b)
		{
			return b == 0 ? 0 : a / b;
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return ReferenceEquals(m_parent, null) ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = ReferenceEquals(m_parent, null) ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(m_parent, null) ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = ReferenceEquals(m_parent, null) ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		// World scale as the product of the local scales (rotation skew ignored).
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = m_localScale;
				for (Transform t = m_parent; !ReferenceEquals(t, null); t = t.m_parent)
				{
					s = new Vector3(s.x * t.m_localScale.x, s.y * t.m_localScale.y, s.z * t.m_localScale.z);
				}
				return s;
			}
		}

		public Vector3 forward
		{
			get { return rotation * new Vector3(0, 0, 1); }
			set { rotation = Quaternion.LookRotation(value); }
		}

		// Setting right turns the shortest way from the world x axis onto the value.
		public Vector3 right
		{
			get { return rotation * new Vector3(1, 0, 0); }
			set
			{
				Vector3 a = new Vector3(1, 0, 0), b = value.normalized;
				Vector3 axis = Vector3.Cross(a, b);
				float angle = (float)(Math.Acos(Math.Max(-1f, Math.Min(1f, Vector3.Dot(a, b)))) * 180.0 / Math.PI);
				rotation = Quaternion.AngleAxis(angle, axis.sqrMagnitude < 1e-12f ? new Vector3(0, 1, 0) : axis);
			}
		}

		/// <summary>
		/// up can only be read here, whereas Unity also lets it be set.
		/// </summary>
		public Vector3 up
		{
			get { return rotation * new Vector3(0, 1, 0); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!ReferenceEquals(t.m_parent, null))
				{
					t = t.m_parent;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public int GetChildCount()
		{
			return m_children.Count;
		}

		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		// A descendant by "a/b" path relative to this transform; inactive children count.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.m_children.Find(c => c.name == part);
				if (ReferenceEquals(t, null))
				{
					return null;
				}
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(position, m_localScale);
			return ReferenceEquals(m_parent, null) ? p : m_parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = ReferenceEquals(m_parent, null) ? position : m_parent.InverseTransformPoint(position);
			p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
			return new Vector3(Div(p.x, m_localScale.x), Div(p.y, m_localScale.y), Div(p.z, m_localScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self)
			{
				m_localRotation = m_localRotation * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.x != 0 || d.y != 0 || d.z != 0)
			{
				rotation = Quaternion.LookRotation(d, new Vector3(0, 1, 0));
			}
		}
	}
}
