/*
 * Table schema lookups: the object ID field name, a field's index by name, and all fields.
 */
using System.Collections.Generic;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces
{
	internal interface ITableDefinition
	{
		string GetObjectIDField();

		int FindField(string fieldName);

		IReadOnlyList<Field> GetFields();
	}
}
