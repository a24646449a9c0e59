using System;
using System.Globalization;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	/// <summary>
	/// Typed reads of a native property set's values.
	/// </summary>
	public static class NativePropertySetExtensions
	{
		/// <summary>
		/// The value of <paramref name="key"/> as <typeparamref name="T"/>; <paramref name="defaultValue"/>
		/// when the set is null, lacks the key or holds no value under it.
		/// </summary>
		public static T GetValue<T>(INativePropertySet propertySet, string key, T defaultValue = default(T))
		{
			if (propertySet == null || !propertySet.ContainsKey(key))
				return defaultValue;
			object value = propertySet.GetValue(key);
			if (value == null || value is DBNull)
				return defaultValue;
			if (value is T typed)
				return typed;
			return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}
	}
}
