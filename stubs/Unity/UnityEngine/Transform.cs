// Stand-in for the Unity engine's Transform: parent, children, Find by name or path, plain local values.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		// The world position is the sum of the local positions up the chain.
		public Vector3 position
		{
			get { return parentT is null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT is null ? value : value - parentT.position; }
		}

		public Transform parent { get { return parentT; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			Vector3 world = position;
			Attach(parent);
			if (worldPositionStays) position = world;
			if (!(parent is null) && parent.go.inScene && !go.inScene) Player.Activate(go);
			else go.Refresh();
		}

		internal void Attach(Transform parent)
		{
			if (ReferenceEquals(parent, parentT)) return;
			if (!(parentT is null)) parentT.children.Remove(this);
			parentT = parent;
			if (!(parent is null)) parent.children.Add(this);
		}

		public Transform GetChild(int index) { return children[index]; }

		// Inactive children too. Under a placeholder a missing child is made.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.go.name == part) { next = c; break; }
				if (next is null)
				{
					if (!t.go.placeholder) return null;
					next = Prefab.Child(t.go, part).transform;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
