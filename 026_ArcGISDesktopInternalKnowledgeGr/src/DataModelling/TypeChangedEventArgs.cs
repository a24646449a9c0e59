using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
	/// <summary>
	/// The indexes changed by one edit: each with the property changed, its modification state
	/// before the edit and the old and new value, so that the edit can be undone.
	/// </summary>
	public class TypeIndexChangedEventArgs : EventArgs
	{
		public List<(TypeIndexInfo ChangedIndex, string ChangedProperty, bool IsModifiedOldValue, object OldValue, object NewValue)> ChangedIndexes { get; set; }
	}

	/// <summary>
	/// The properties changed by one edit: each with the setting changed, its modification state
	/// before the edit and the old and new value, so that the edit can be undone.
	/// </summary>
	public class TypePropertyChangedEventArgs : EventArgs
	{
		public List<(TypePropertyInfo ChangedProperty, string ChangedSetting, bool IsModifiedOldValue, object OldValue, object NewValue)> ChangedProperties { get; set; }
	}

	/// <summary>
	/// An entity or relationship type was renamed.
	/// </summary>
	public class TypeNameChangedEventArgs : EventArgs
	{
		public string FormerTypeName { get; set; }

		public string NewTypeName { get; set; }

		public object Type { get; set; }
	}

	/// <summary>
	/// An entity type was moved on the diagram: where from and where to.
	/// </summary>
	public class DiagramPositionChangedEventArgs : EventArgs
	{
		public EntityTypeInfo EntityType { get; set; }

		public double FormerX { get; set; }

		public double FormerY { get; set; }

		public double NewX { get; set; }

		public double NewY { get; set; }
	}
}
