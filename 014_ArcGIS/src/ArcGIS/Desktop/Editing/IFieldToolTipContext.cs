/*
 * Read-only view of one field's details: its title, type description, precision, default value,
 * domain, join, index, null, read-only and required flags, and its related data items, all exposed
 * as get-only properties.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping.Table;

namespace ArcGIS.Desktop.Editing
{
	internal interface IFieldToolTipContext
	{
		string Title { get; }
		string TypeDescription { get; }
		string HighPrecisionLabel { get; }
		bool ShowHighPrecision { get; }
		bool IsHighPrecision { get; }
		string DefaultValue { get; }
		string DomainName { get; }
		string JoinName { get; }
		string JoinTable { get; }
		string JoinPrimaryKey { get; }
		bool IsIndexed { get; }
		bool IsNullable { get; }
		bool IsReadOnly { get; }
		bool IsRequired { get; }
		IEnumerable<RelatedDataItem> RelatedItems { get; }
	}
}
