using ArcGIS.Core.CIM;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// Represents a 3D filter definition, consisting of a name, description, and a collection of filter block definitions.
	///  </summary>
	public sealed class FilterDefinition
	{
		/// <summary>
		/// Initializes a new instance of the FilterDefinition class, assigning a unique identifier and an empty list of
		/// filter block definitions.
		/// </summary>
		public FilterDefinition()
		{
			// Outside this assembly the ID can only be read, since its setter is internal.
			ID = Guid.NewGuid().ToString();
			FilterBlockDefinitions = new List<FilterBlockDefinition>();
		}

		/// <summary>
		/// Initializes a new instance of the FilterDefinition class with the specified name, description, and filter
		/// block definitions.
		/// </summary>
		/// <param name="name">The name of the filter definition. This value identifies the filter within the application.</param>
		/// <param name="description">A brief description of the filter definition. This value provides additional context about the filter's
		/// purpose.</param>
		/// <param name="filterBlockDefinitions">The collection of filter block definitions that specify how the filter behaves. If null, an empty list is used.</param>
		public FilterDefinition(string name, string description, List<FilterBlockDefinition> filterBlockDefinitions)
		{
			Name = name;
			Description = description;
			// A fresh ID is generated even when the name and description match another definition,
			// so two definitions built from the same inputs never share an ID.
			ID = Guid.NewGuid().ToString();
			// A null list becomes empty, but the public setter can still assign null later, which
			// is why IsValid checks for null as well as for an empty list.
			FilterBlockDefinitions = filterBlockDefinitions ?? new List<FilterBlockDefinition>();
		}

		/// <summary>
		/// Gets or sets the collection of filter block definitions that define how the 3D filter effects are applied within
		/// the application.
		/// </summary>
		public List<FilterBlockDefinition> FilterBlockDefinitions { get; set; }

		/// <summary>
		/// Gets the unique identifier associated with this object.
		/// </summary>
		public string ID { get; internal set; }

		/// <summary>
		/// Gets or sets the name associated with this instance.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the description of the instance.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Determines whether the current filter definition meets the required criteria for validity.
		/// </summary>
		/// <remarks>A filter definition is considered valid if it has no filter block definitions or if
		/// all filter block definitions have unique render modes. This method does not modify the filter
		/// definition.</remarks>
		/// <returns>true if the filter definition is valid; otherwise, false.</returns>
		public bool IsValid()
		{
			//Either no filter blocks defined, or they all have a distinct mode
			if (FilterBlockDefinitions == null || FilterBlockDefinitions.Count == 0)
				return true;
			// Enum values compare by value, so duplicates collapse; for example, blocks with modes
			// A, B, A give 2 distinct modes against 3 blocks, which makes the definition invalid.
			return FilterBlockDefinitions.Select(x => x.FilterBlockMode).Distinct().Count() == FilterBlockDefinitions.Count;
		}
	}
}
