/*
 * Holds one field's name, alias and data type.
 */
using ArcGIS.Core.Data;
using System;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
	public class FieldNameInfo
	{
		public string Name { get; set; }

		public string Alias { get; set; }

		public FieldType DataType { get; set; }

		/// <summary>
		/// A null or empty name, or one equal to the None resource text by an ordinal,
		/// case-sensitive match, counts as no field.
		/// </summary>
		public bool IsNone()
		{
			return string.IsNullOrEmpty(Name) || Name.Equals(CreateCategoryWizardRes.None);
		}
	}
}
