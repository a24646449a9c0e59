/*
 * Reads and writes a property's value by name as an untyped object.
 */
using System.Collections.Immutable;

namespace ArcGIS.Desktop.Editing
{
	internal interface IVirtualItemProperty
	{
		object GetValue(string propertyName);
		void SetValue(string propertyName, object value);
	}
}
