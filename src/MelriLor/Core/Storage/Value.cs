using System;
using System.Globalization;

namespace MelriLor.Core.Storage
{
	// One stored value: an int, float, bool or string, read back as any of them.
	public struct Value
	{
		internal readonly object data;

		internal Value(object data)
		{
			this.data = data;
		}

		public static implicit operator Value(int value) { return new Value(value); }
		public static implicit operator Value(float value) { return new Value(value); }
		public static implicit operator Value(bool value) { return new Value(value); }
		public static implicit operator Value(string value) { return new Value(value); }

		public static explicit operator int(Value value) { return Convert.ToInt32(value.data, CultureInfo.InvariantCulture); }
		public static explicit operator float(Value value) { return Convert.ToSingle(value.data, CultureInfo.InvariantCulture); }
		public static explicit operator bool(Value value) { return Convert.ToBoolean(value.data, CultureInfo.InvariantCulture); }
		public static explicit operator string(Value value) { return Convert.ToString(value.data, CultureInfo.InvariantCulture); }
	}
}
