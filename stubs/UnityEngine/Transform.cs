// Stand-in for the Unity engine's Transform (no engine runs here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		[SerializeField]
		private Vector3 _localPosition = new Vector3(0f, 0f, 0f);
		[SerializeField]
		private Quaternion _localRotation = Quaternion.identity;
		[SerializeField]
		private Vector3 _localScale = new Vector3(1f, 1f, 1f);
		// The local Euler angles as last set, read back unchanged while the rotation stays as set.
		[SerializeField]
		private bool _hasEuler;
		[SerializeField]
		private Vector3 _localEuler;

		// Setting keeps the world position, rotation and (as far as it can) scale.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (value == _parent)
					return;
				for (Transform t = value; t != null; t = t._parent)
				{
					if (t == this)
					{
						Debug.LogError("Transform.parent: a parent cannot be its own child");
						return;
					}
				}
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				Vector3 euler = eulerAngles;
				bool hadEuler = _hasEuler && ParentTurnless;
				GameObject go = _gameObject;
				// Unlike Unity, this setter also keeps the stub's own records. The game object
				// leaves or joins EngineCore.Roots, joining only when it has no _prefab flag; it
				// takes its new parent's _prefab flag; and EngineCore.Refresh runs last.
				if (_parent != null)
					_parent._children.Remove(this);
				else
					EngineCore.Roots.Remove(go);
				_parent = value;
				if (value != null)
				{
					value._children.Add(this);
					go._prefab = value._gameObject._prefab;
				}
				else if (!go._prefab)
					EngineCore.Roots.Add(go);
				position = pos;
				rotation = rot;
				if (hadEuler && ParentTurnless)
					SetEuler(euler);
				Vector3 ps = value == null ? new Vector3(1f, 1f, 1f) : value.lossyScale;
				_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				EngineCore.Refresh(go);
			}
		}

		private static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t._parent != null)
					t = t._parent;
				return t;
			}
		}

		public int childCount { get { return _children.Count; } }

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, whereas Unity
		/// throws its own out-of-bounds exception for the child.
		/// </summary>
		public Transform GetChild(int index)
		{
			return _children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return _children.ToArray().GetEnumerator();
		}

		// A direct child by name, or a path "A/B" of children; inactive ones too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t._children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; _hasEuler = false; }
		}

		public Vector3 localEulerAngles
		{
			get { return _hasEuler ? _localEuler : _localRotation.eulerAngles; }
			set { SetEuler(value); }
		}

		private void SetEuler(Vector3 euler)
		{
			_localRotation = Quaternion.Euler(euler.x, euler.y, euler.z);
			_localEuler = new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z));
			_hasEuler = true;
		}

		private static float Wrap(float degrees)
		{
			degrees %= 360f;
			return degrees < 0f ? degrees + 360f : degrees;
		}

		// True when the parents add no turn, so world and local angles agree.
		private bool ParentTurnless
		{
			get
			{
				for (Transform t = _parent; t != null; t = t._parent)
				{
					Quaternion q = t._localRotation;
					if (q.x != 0f || q.y != 0f || q.z != 0f)
						return false;
				}
				return true;
			}
		}

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return _hasEuler && ParentTurnless ? _localEuler : rotation.eulerAngles; }
			set
			{
				if (ParentTurnless)
					SetEuler(value);
				else
					rotation = Quaternion.Euler(value.x, value.y, value.z);
			}
		}

		/// <summary>
		/// Multiplies the local scales axis by axis and ignores every rotation, whereas Unity
		/// derives lossyScale from the world matrix. The two differ under a rotated parent with
		/// uneven scale.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = _localScale;
				for (Transform t = _parent; t != null; t = t._parent)
					s = new Vector3(s.x * t._localScale.x, s.y * t._localScale.y, s.z * t._localScale.z);
				return s;
			}
		}

		public Vector3 forward
		{
			get { return rotation * new Vector3(0f, 0f, 1f); }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right { get { return rotation * new Vector3(1f, 0f, 0f); } }
		public Vector3 up { get { return rotation * new Vector3(0f, 1f, 0f); } }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = _localRotation * new Vector3(position.x * _localScale.x, position.y * _localScale.y, position.z * _localScale.z) + _localPosition;
			return _parent == null ? p : _parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = _parent == null ? position : _parent.InverseTransformPoint(position);
			p = Quaternion.Inverse(_localRotation) * (p - _localPosition);
			return new Vector3(Div(p.x, _localScale.x), Div(p.y, _localScale.y), Div(p.z, _localScale.z));
		}

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.World ? translation : rotation * translation);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		// A turn about the same single axis as the angles kept adds to them.
		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion turn = Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
			bool keep = _hasEuler && relativeTo == Space.Self && SameSingleAxis(_localEuler, eulerAngles);
			Vector3 kept = _localEuler;
			if (relativeTo == Space.Self)
				localRotation = _localRotation * turn;
			else
				rotation = turn * rotation;
			if (keep)
				SetEuler(kept + eulerAngles);
		}

		private static bool SameSingleAxis(Vector3 a, Vector3 b)
		{
			if (a.x == 0f && a.y == 0f && b.x == 0f && b.y == 0f) return true;
			if (a.x == 0f && a.z == 0f && b.x == 0f && b.z == 0f) return true;
			return a.y == 0f && a.z == 0f && b.y == 0f && b.z == 0f;
		}
	}
}
