using ArcGIS.Core.CIM;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// Represents a definition of a filter block in a 3D filter, specifying its title, mode, and selected values.
	/// </summary>
	public sealed class FilterBlockDefinition
	{
		/// <summary>
		/// Initializes a new instance of the FilterBlockDefinition class with default values.
		/// </summary>
		public FilterBlockDefinition() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterBlockDefinition"/> class with the specified title, filter
		/// block mode, and selected values.
		/// </summary>
		/// <param name="title">The title of the filter block. This value is displayed as the header for the filter block.</param>
		/// <param name="filterBlockMode">The 3D rendering mode to apply to the filter block. Determines the visual representation of the filter.</param>
		/// <param name="selectedValues">A dictionary mapping attribute names to lists of selected values. Each key represents an attribute, and its
		/// value is a list of values selected for that attribute in the filter block. If null, an empty dictionary is
		/// used.</param>
		public FilterBlockDefinition(string title, Object3DRenderingMode filterBlockMode, Dictionary<string, List<string>> selectedValues)
		{
			// The title is stored as given, with no null or empty check.
			Title = title;
			// A null dictionary is replaced with an empty one; the parameterless constructor
			// leaves this property null instead. A non-null dictionary is stored by reference, so
			// later changes by the caller show up here.
			SelectedValues = selectedValues ?? new Dictionary<string, List<string>>();
			FilterBlockMode = filterBlockMode;
		}

		/// <summary>
		/// Gets or sets the 3D rendering mode to apply to the filter block.
		/// </summary>
		public Object3DRenderingMode FilterBlockMode { get; set; }

		/// <summary>
		/// Gets or sets the title associated with this filter block.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// Gets or sets the collection of selected values for each attribute.
		/// </summary>
		public Dictionary<string, List<string>> SelectedValues { get; set; }
	}
}
