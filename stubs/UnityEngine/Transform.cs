// Stand-in for the game engine's Transform: a parent, local position, scale and rotation (euler
// angles; the game turns things about z only), and its children.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentValue; }
			set { SetParentInternal(value); }
		}

		public void SetParent(Transform p) { SetParentInternal(p); }

		/// <summary>
		/// Only the world position survives reparenting here, since local rotation and local scale
		/// are left as they were; Unity's parent setter and SetParent(p) keep world rotation and
		/// world scale as well.
		/// </summary>
		internal void SetParentInternal(Transform p)
		{
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 world = parentValue != null || p != null ? position : localPosition;
			if (parentValue != null) parentValue.children.Remove(this);
			else Engine.roots.Remove(gameObject);
			parentValue = p;
			if (p != null) p.children.Add(this);
			else if (!gameObject.isPrefab && !destroyed) Engine.roots.Add(gameObject);
			if (p != null && p.gameObject.isPrefab != gameObject.isPrefab) MarkPrefab(p.gameObject.isPrefab);
			position = world;
			if (!destroyed) Engine.ActiveChanged(gameObject, wasActive);
		}

		void MarkPrefab(bool prefab)
		{
			foreach (GameObject g in Subtree()) g.isPrefab = prefab;
		}

		public Transform root { get { Transform t = this; while (t.parentValue != null) t = t.parentValue; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		internal IEnumerable<GameObject> Subtree()
		{
			yield return gameObject;
			foreach (Transform c in children.ToList())
				foreach (GameObject g in c.Subtree()) yield return g;
		}

		/// <summary>A direct child by name, or a path of names joined by '/'.</summary>
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform Find(string name) { return FindChild(name); }

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = parentValue == null ? Vector3.one : parentValue.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}

		/// <summary>
		/// World rotation is just the sum of z angles up the parent chain, so TransformPoint and
		/// rotation turn points about z only; Unity composes full three-axis rotations.
		/// </summary>
		float worldAngle { get { return localRotation.z + (parentValue == null ? 0f : parentValue.worldAngle); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 scaled = new Vector3(p.x * lossyScale.x, p.y * lossyScale.y, p.z * lossyScale.z);
			return position + Quaternion.Euler(0, 0, worldAngle) * scaled;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 d = Quaternion.Euler(0, 0, -worldAngle) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
		}

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(localRotation.x, localRotation.y, worldAngle); }
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z - (parentValue == null ? 0f : parentValue.worldAngle)); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }

		public void Rotate(float x, float y, float z)
		{
			localRotation = Quaternion.Euler(localRotation.x + x, localRotation.y + y, localRotation.z + z);
		}
	}
}
