// Stand-in for Unity's Component: a part of a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject game_object;

		public GameObject gameObject
		{
			get { return game_object; }
		}

		public Transform transform
		{
			get { return game_object.transform; }
		}

		public override string name
		{
			get { return game_object.name; }
		}

		public T GetComponent<T>()
		{
			return game_object.GetComponent<T>();
		}
	}
}
