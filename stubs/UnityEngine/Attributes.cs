// Stand-ins for Unity's SerializeField and RequireComponent attributes and the HideFlags enum.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}

		public Type m_Type0;
	}

	[Flags]
	public enum HideFlags
	{
		HideAndDontSave = 61
	}
}
