using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Reports
{
	/// <summary>
	/// Class containing information about a field.
	/// </summary>
	internal struct TemplateTokenFieldInfo
	{
		/// <summary>
		/// The element name containing the token string.
		/// </summary>
		public string ElementName { get; set; }

		/// <summary>
		/// The full token string denoting the field.
		/// </summary>
		public string TokenString { get; set; }

		/// <summary>
		/// The field's index in the table, or -9999 if "Title Only".
		/// </summary>
		public long FieldIndex { get; set; }

		/// <summary>
		/// The field's token category (e.g., "Attributes", "MapFrameSummaryAnyField", etc.).
		/// </summary>
		public string TokenCategory { get; set; }

		/// <summary>
		/// The field's category.
		/// </summary>
		public TemplateFieldCategory FieldCategory { get; set; }

		/// <summary>
		/// The localized version of the token string.
		/// </summary>
		public string LocalizedTokenString { get; set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		public TemplateTokenFieldInfo()
		{
			// This parameterless struct constructor runs only on an explicit new(). Array slots
			// and default values leave every member at its zero value.
			ElementName = null;
			TokenString = null;
			// -9999 marks a "Title Only" field. Code that uses default(TemplateTokenFieldInfo)
			// skips this constructor and gets 0, which reads as a real field index, so the
			// sentinel holds only for instances made with new.
			FieldIndex = -9999;
			TokenCategory = null;
			// A new field starts in the Any category until a narrower one is assigned.
			FieldCategory = TemplateFieldCategory.Any;
			LocalizedTokenString = null;
		}
	}

	/// <summary>
	/// Structure containing information about a template and its relationships.
	/// </summary>
	internal struct CustomTemplateInfo
	{
		/// <summary>
		/// The source name of the section.
		/// </summary>
		public string SourceSectionName { get; set; }

		/// <summary>
		/// The name of the parent section.
		/// </summary>
		public string ParentSectionName { get; set; }

		/// <summary>
		/// Draw order elements.
		/// </summary>
		public List<TemplateTokenFieldInfo> DrawOrderElements { get; set; }

		/// <summary>
		/// Group fields.
		/// </summary>
		public List<TemplateTokenFieldInfo> GroupFields { get; set; }

		/// <summary>
		/// Normal fields.
		/// </summary>
		public List<TemplateTokenFieldInfo> Fields { get; set; }

		/// <summary>
		/// Statistics fields.
		/// </summary>
		public List<TemplateTokenFieldInfo> StatFields { get; set; }

		/// <summary>
		/// Field names information.
		/// </summary>
		public List<TemplateTokenFieldInfo> FieldNames { get; set; }

		/// <summary>
		/// Explicit fields, i.e. fields hardcoded into the template.
		/// </summary>
		public List<TemplateTokenFieldInfo> ExplicitFields { get; set; }

		/// <summary>
		/// Draw order field names.
		/// </summary>
		public List<TemplateTokenFieldInfo> DrawOrderFieldNames { get; set; }

		/// <summary>
		/// A list of map element information objects.
		/// </summary>
		public List<MapElementInfo> MapElements { get; set; }

		/// <summary>
		/// The names of all chart elements.
		/// </summary>
		public List<string> ChartElements { get; set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		public CustomTemplateInfo()
		{
			SourceSectionName = null;
			ParentSectionName = null;

			// The lists are created here so callers can add items without null checks. Copying
			// this struct copies only the list references, so every copy shares and changes the
			// same lists.
			DrawOrderElements = new List<TemplateTokenFieldInfo>();
			GroupFields = new List<TemplateTokenFieldInfo>();
			Fields = new List<TemplateTokenFieldInfo>();
			StatFields = new List<TemplateTokenFieldInfo>();
			FieldNames = new List<TemplateTokenFieldInfo>();
			ExplicitFields = new List<TemplateTokenFieldInfo>();
			DrawOrderFieldNames = new List<TemplateTokenFieldInfo>();

			// Map and chart lists start empty rather than null. A template with no such elements
			// yields empty lists.
			MapElements = new List<MapElementInfo>();
			ChartElements = new List<string>();
		}
	}
}
