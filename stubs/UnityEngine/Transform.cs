// Engine stand-in: the transform hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Transform parentT;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentT; set => SetParent(value); }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position; Quaternion rot = rotation;
			SetParentRaw(p);
			if (worldPositionStays) { position = pos; rotation = rot; }
		}
		internal void SetParentRaw(Transform p)
		{
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
		}
		internal IEnumerable<Transform> Children() => children.ToArray();
		internal IEnumerable<GameObject> Hierarchy()
		{
			yield return gameObject;
			foreach (Transform c in children.ToArray())
				foreach (GameObject g in c.Hierarchy()) yield return g;
		}
		public Transform root => parentT == null ? this : parentT.root;
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public Transform Find(string n)
		{
			// Matches only direct children by exact name. Unity's Find also takes a path such as
			// "a/b" and follows it down the hierarchy.
			foreach (Transform c in children) if (c.gameObject.name == n) return c;
			return null;
		}
		public Transform FindChild(string n) => Find(n);
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.SetParent(null); }

		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(localScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = localScale;
			return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

		public void Translate(Vector3 d) => Translate(d, Space.Self);
		public void Translate(Vector3 d, Space space) => position += space == Space.Self ? TransformDirection(d) : d;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
		public void Rotate(Vector3 euler, Space space)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
		public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform t) => LookAt(t.position);
		public void LookAt(Vector3 p) { if (p != position) rotation = Quaternion.LookRotation(p - position); }
	}
}
