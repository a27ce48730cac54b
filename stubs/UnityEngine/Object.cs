// Stand-in for Unity's Object (and its HideFlags): names, null-when-destroyed, Instantiate (deep copy), Destroy, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;

		public virtual string name { get; set; }
		public HideFlags hideFlags { get; set; }

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		// The scripts instantiate GameObjects only.
		public static Object Instantiate(Object original)
		{
			return CloneGameObject((GameObject)original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		static GameObject CloneGameObject(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			var sources = new List<Component>();
			GameObject copy = CloneTree(original, map, sources);
			foreach (Component source in sources)
			{
				CopyFields(source, (Component)map[source], map);
			}
			copy.name = original.name + "(Clone)";
			Engine.Refresh(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map, List<Component> sources)
		{
			var copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.active_self = original.activeSelf;
			map[original] = copy;
			map[original.transform] = copy.transform;
			sources.Add(original.transform);
			for (int i = 1; i < original.components.Count; ++i)
			{
				Component source = original.components[i];
				map[source] = copy.Attach((Component)Activator.CreateInstance(source.GetType(), true));
				sources.Add(source);
			}
			foreach (Transform child in original.transform.children)
			{
				Transform child_copy = CloneTree(child.gameObject, map, sources).transform;
				child_copy.parent_transform = copy.transform;
				copy.transform.children.Add(child_copy);
			}
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type type = source.GetType(); type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType))
					{
						continue;
					}
					field.SetValue(target, CopyValue(field.GetValue(source), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Array array)
			{
				var array_copy = (Array)array.Clone();
				for (int i = 0; i < array_copy.Length; ++i)
				{
					array_copy.SetValue(Remap(array_copy.GetValue(i), map), i);
				}
				return array_copy;
			}
			if (value is IEnumerable && value.GetType().Namespace == "System.Collections.Generic")
			{
				if (value is IList list)
				{
					var list_copy = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list)
					{
						list_copy.Add(Remap(item, map));
					}
					return list_copy;
				}
				return Activator.CreateInstance(value.GetType(), value);
			}
			return Remap(value, map);
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			return value is Object o && map.TryGetValue(o, out Object copy) ? copy : value;
		}

		// The scripts destroy GameObjects and a texture.
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go)
			{
				go.transform.Detach();
				MarkDestroyed(go);
				Engine.StopInactiveCoroutines();
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component component in go.components)
			{
				component.destroyed = true;
			}
			foreach (Transform child in go.transform.children)
			{
				MarkDestroyed(child.gameObject);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// One scene only: nothing is ever unloaded.
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component component in go.components)
				{
					if (type.IsInstanceOfType(component))
					{
						return component;
					}
				}
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}
	}

	[Flags]
	public enum HideFlags
	{
		HideAndDontSave = 61
	}
}
