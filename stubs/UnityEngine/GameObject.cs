// Stand-in for Unity's GameObject: components, active flags, tag, SendMessage, Find (a missing component is added on GetComponent).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active_self = true;

		public GameObject(string name)
		{
			this.name = name;
			Attach(new RectTransform());
			Engine.objects.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag { get; set; } = "Untagged";

		public bool activeSelf
		{
			get { return active_self; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parent;
				return !destroyed && active_self && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (active_self == value)
			{
				return;
			}
			active_self = value;
			Engine.Refresh(this);
		}

		internal Component Attach(Component component)
		{
			component.game_object = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				Engine.behaviours.Add(behaviour);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return (T)(object)AddComponent(typeof(T));
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component component = Attach((Component)Activator.CreateInstance(componentType, true));
			Engine.Refresh(this);
			return component;
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
			{
				MethodInfo method = Engine.FindMethod(behaviour.GetType(), methodName, value != null);
				if (method != null)
				{
					received = true;
					Engine.Call(behaviour, method, method.GetParameters().Length == 0 ? null : new object[] { value });
				}
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				Transform node = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && node != null && node.name == parts[i])
				{
					node = node.parent;
					--i;
				}
				if (i < 0 && (node == null || !name.StartsWith("/")))
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.FindAll(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}
	}
}
