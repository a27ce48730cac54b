// Stand-in for Unity's RequireComponent attribute.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		// Nothing reads it: GetComponent adds any component that is missing.
		public RequireComponent(Type requiredComponent)
		{
		}
	}
}
