/*
 * Describes one field of a network source class as an immutable item for the source settings page,
 * with index, name, type, subtype marker and display alias. The alias falls back to the field
 * name. A factory builds a placeholder item for the unset choice. Static members give the sort
 * metadata, where only Name is sortable, and the four keyword field names.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using esriFieldType = ArcGIS.Core.CIM.esriFieldType;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	using DECs = DEFeatureSourceElementConstraintLibrary;

	public sealed class SourceFieldViewModel : PropertyChangedBase
	{
		public SourceFieldViewModel(int index,
									string name, 
									esriFieldType fieldType, 
									bool isSubtype = false,
									string alias = null)
		{
			this.Index = index;
			this.Name = name;
			this.FieldType = fieldType;
			this.IsSubtype = isSubtype;
			// A null alias shows the field name instead.
			this.Alias = alias ?? name;
		}


		/// <summary>
		/// Builds the placeholder for no chosen field: index -1, empty name, the default field
		/// type, and the resource alias in angle brackets. A blank resource alias becomes an empty
		/// alias.
		/// </summary>
		internal static SourceFieldViewModel IndicatorOfUnsetStateSourceFieldFactory()
		{
			var alias = SourceSettingsPropertyPageViewRes.IndicatorOfUnsetStateSourceBaseFieldAlias;
			var wrapped = string.IsNullOrWhiteSpace(alias) ? string.Empty : string.Format(@"<{0}>", alias);
			return new SourceFieldViewModel(-1, 
											string.Empty, 
											default(esriFieldType), 
											false, 
											alias: wrapped);
		}

		#region Properties

		public int Index { get; }

		public string Name { get; }

		public string Alias { get; }

		public esriFieldType FieldType { get; }

		public bool IsSubtype { get; }

		#endregion //Properties


		#region Class members

		internal static string[] OrderedGroupPropertyNames { get; } = null;
		internal static string[] OrderedSortPropertyNames { get; } = { nameof(Name) };

		internal static string[] OrderedFilterPropertyNames { get; } = null;

		internal static HashSet<string> CustomSortPropertyNamesSet { get; } = null;

		internal static string CustomSortFallbackPropertyName { get; } = null;

		/// <summary>
		/// nameof yields the identifiers of the four DECs members, not their values.
		/// </summary>
		internal static string[] KeywordFieldNames { get; } =
			{
				nameof(DECs.EdgeFCID),
				nameof(DECs.EdgeFID),
				nameof(DECs.EdgeFrmPos),
				nameof(DECs.EdgeToPos)
			};

		#endregion //Class members
	}
}
