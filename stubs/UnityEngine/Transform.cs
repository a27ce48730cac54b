// Stand-in for Unity's Transform: parent and ordered children; Find creates the missing children along its path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized] internal Transform parent_transform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return parent_transform; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public void SetParent(Transform p)
		{
			Detach();
			parent_transform = p;
			p?.children.Add(this);
			Engine.Refresh(gameObject);
		}

		internal void Detach()
		{
			parent_transform?.children.Remove(this);
			parent_transform = null;
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetSiblingIndex(int index)
		{
			List<Transform> siblings = parent_transform.children;
			siblings.Remove(this);
			siblings.Insert(Math.Min(index, siblings.Count), this);
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform node = this; node != null; node = node.parent_transform)
			{
				if (ReferenceEquals(node, parent))
				{
					return true;
				}
			}
			return false;
		}

		public Transform Find(string n)
		{
			Transform node = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = node.children.Find(child => child.name == part);
				if (next == null)
				{
					next = new GameObject(part).transform;
					next.SetParent(node);
				}
				node = next;
			}
			return node;
		}
	}
}
