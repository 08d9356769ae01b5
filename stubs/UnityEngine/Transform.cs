// Stand-in for the game engine: Transform, the position/rotation/scale of a GameObject and its place
// in the parent/child tree. World values go through the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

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

		public Vector3 lossyScale
		{
			get { return ReferenceEquals(m_parent, null) ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 position)
		{
			for (Transform t = this; !ReferenceEquals(t, null); t = t.m_parent)
				position = t.m_localRotation * Vector3.Scale(t.m_localScale, position) + t.m_localPosition;
			return position;
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			if (!ReferenceEquals(m_parent, null)) position = m_parent.InverseTransformPoint(position);
			Vector3 v = Quaternion.Inverse(m_localRotation) * (position - m_localPosition);
			return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? TransformDirection(translation) : translation);
		}

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) m_localRotation = m_localRotation * q;
			else rotation = q * rotation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }

		// ---- hierarchy ----

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_parent)) return;
			for (Transform t = parent; !ReferenceEquals(t, null); t = t.m_parent)
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Can't make '" + name + "' a child of itself or of its own child.");
					return;
				}
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (!ReferenceEquals(m_parent, null)) m_parent.m_children.Remove(this);
			m_parent = parent;
			if (!ReferenceEquals(parent, null)) parent.m_children.Add(this);
			// A child the scripts make under a placeholder (a button's "root") is a placeholder too.
			if (!ReferenceEquals(parent, null) && parent.m_gameObject.m_placeholder && !m_gameObject.m_placeholder)
			{
				m_gameObject.m_placeholder = true;
				m_gameObject.m_placeholderDepth = parent.m_gameObject.m_placeholderDepth + 1;
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = ReferenceEquals(parent, null) ? Vector3.one : parent.lossyScale;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			EngineHost.RefreshActivation(m_gameObject);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!ReferenceEquals(t.m_parent, null)) t = t.m_parent;
				return t;
			}
		}

		public int childCount { get { return m_children.Count; } }

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException in this stub,
		/// whereas Unity throws a UnityException saying the transform child is out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return m_children[index]; }

		/// <summary>A child by name, or a descendant by a relative path "A/B".</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_children)
					if (c.m_gameObject.name == part) { next = c; break; }
				if (ReferenceEquals(next, null)) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		internal Transform FindActiveChild(string name)
		{
			foreach (Transform c in m_children)
				if (c.m_gameObject.name == name && c.m_gameObject.m_activeSelf) return c;
			return null;
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; !ReferenceEquals(t, null); t = t.m_parent)
				if (ReferenceEquals(t, parent)) return true;
			return false;
		}

		public void DetachChildren()
		{
			foreach (Transform c in m_children.ToArray()) c.parent = null;
		}

		public int GetSiblingIndex()
		{
			// A transform with no parent gives 0 in this stub, unlike Unity, which gives its index
			// among the scene's root objects.
			return ReferenceEquals(m_parent, null) ? 0 : m_parent.m_children.IndexOf(this);
		}

		public void SetAsLastSibling()
		{
			// A root transform stays where it is in this stub, whereas Unity moves it to the end
			// of the scene's root objects.
			if (ReferenceEquals(m_parent, null)) return;
			m_parent.m_children.Remove(this);
			m_parent.m_children.Add(this);
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}

		internal IEnumerable<Transform> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform c in m_children.ToArray())
				foreach (Transform d in c.SelfAndDescendants())
					yield return d;
		}
	}
}
