using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Configuration.Models;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
	internal static class ExtensionsForScriptToolParameter
	{
		/// <summary>
		/// Replaces the target's field collection with the source table's fields, kept only when
		/// their type matches one of the target's filters; no filters keeps every field.
		/// </summary>
		internal static async Task UpdateFieldCollectionAsync(this ScriptToolParameter targetParameter, ScriptToolParameter sourceParameter)
		{
			var targetFieldsFiltered = new List<Field>();

			var fields = await QueuedTask.Run(() => GDBHelper.GetTableFieldsFromPath(sourceParameter.Value));
			if (fields == null)
			{
				// Leaves the existing field collection untouched when the source path yields no
				// fields.
				return;
			}

			var fieldTypes = GetFilterListForFieldType(targetParameter.Filters);
			foreach (var field in fields)
			{
				if (fieldTypes.Any())
				{
					// Filter names are compared with the FieldType enum name, so "Text" must
					// already be mapped to "String".
					if (fieldTypes.Contains(field.FieldType.ToString()))
					{
						targetFieldsFiltered.Add(field);
					}
				}
				else
				{
					targetFieldsFiltered.Add(field);
				}
			}

			targetParameter.FieldCollection = targetFieldsFiltered;
		}

		/// <summary>
		/// Used for script tool parameter filters
		/// The only filters available to 'Field' datatype in ScriptToolParameter are the alias version of a FieldType 
		/// </summary>
		private static List<string> GetFilterListForFieldType(string[] toolParameterFilters)
		{
			var filtersForFieldType = new List<string>();
			if (toolParameterFilters == null || !toolParameterFilters.Any())
			{
				return filtersForFieldType;
			}

			var distinctFilters = toolParameterFilters.Distinct();
			foreach (var filter in distinctFilters)
			{
				string filterForFieldType = filter;
				// Any filter other than these aliases is used as given, matching the FieldType
				// enum name.
				switch (filter)
				{
					case "Text":
						filterForFieldType = "String";
						break;
					case "Short":
						filterForFieldType = "SmallInteger";
						break;
					case "Long":
						filterForFieldType = "Integer";
						break;
					case "Float":
						filterForFieldType = "Single";
						break;
				}

				if (!filtersForFieldType.Contains(filterForFieldType))
				{
					filtersForFieldType.Add(filterForFieldType);
				}
			} // for each filter

			return filtersForFieldType;
		}
	}
}
