/*
 * Presents one auxiliary data source from a schema source package as a list entry. The constructor
 * derives the name, display name, geometry type and auxiliary-type flags, and uses placeholder
 * values when the table name is blank. It also decides whether the table has spatial or reference
 * landmarks data; the candidate properties further require the underlying package to be inactive.
 * Static members provide a shared unmapped placeholder instance and the sort property names for
 * the list view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	#region Public Structs and Enums Section

	public sealed partial class AuxiliaryDataSourceViewModel
		: DataSourceViewModelBase
	{
		#region Constructors

		public AuxiliaryDataSourceViewModel(DataSchemaSourceInfoPackage dataSchemaSourceInfoPackage, bool isActive)
			: base(dataSchemaSourceInfoPackage, isActive)
		{
			this.Name = this.SchemaSourceItemStruct.TableName ?? String.Empty;
			string displayName = this.Name;
			bool dataSourceSetNonEmpty = true;
			// A blank name marks the entry as unset. Its display text becomes the bracketed unset
			// description (or empty if that resource is blank), its geometry becomes mitaDorNull
			// and its flags become None.
			if (String.IsNullOrWhiteSpace(this.Name))
			{
				string unset = SourceSettingsPropertyPageViewRes.UnadornedDescriptionOfUnsetMapping;
				displayName = String.IsNullOrWhiteSpace(unset) ? String.Empty : ("<" + unset + ">");
				dataSourceSetNonEmpty = false;
			}

			this.DisplayName = displayName;
			this.IsActualDataSource = dataSourceSetNonEmpty;

			this.GeometryType = dataSourceSetNonEmpty ? this.SchemaSourceItemStruct.GeometryTypeEnumValue : mitaDorType.mitaDorNull;
			this.SchemaSourceAuxiliaryTypesEnumFlag = dataSourceSetNonEmpty ?
				this.SchemaSourceItemStruct.SchemaSourceAuxiliaryTypesEnumFlag : NDSchemaSourceAuxiliaryTypesEnumFlag.None;

			// An entry that is not an actual data source counts as having both kinds of landmarks
			// data without any schema query.
			this.HasSpatialLandmarksDataSource =
				(!this.IsActualDataSource) || DataSchemaSourceInfoPackage.QueryHasSpatialLandmarksDataSource(this.SchemaSourceItemStruct);
			this.HasReferenceLandmarksDataSource =
				(!this.IsActualDataSource) || DataSchemaSourceInfoPackage.QueryHasReferenceLandmarksDataSource(this.SchemaSourceItemStruct);
		}

		#endregion

		#region Basic Properties

		public string Name
		{ get; }

		public string DisplayName
		{ get; }

		public bool IsActualDataSource
		{ get; }

		public mitaDorType GeometryType
		{ get; }

		public NDSchemaSourceAuxiliaryTypesEnumFlag SchemaSourceAuxiliaryTypesEnumFlag
		{ get; }

		private bool HasLandmarksDataSource
		{
			get { return this.HasSpatialLandmarksDataSource || this.HasReferenceLandmarksDataSource; }
		}
		private bool HasSpatialLandmarksDataSource
		{ get; }
		private bool HasReferenceLandmarksDataSource
		{ get; }

		public bool IsCandidateLandmarksDataSource
		{
			get { return this.IsCandidateSpatialLandmarksDataSource || this.IsCandidateReferenceLandmarksDataSource; }
		}

		public bool IsCandidateSpatialLandmarksDataSource
		{
			// Candidacy also needs the package behind this entry to be inactive, so the result
			// changes as the package's IsActive changes.
			get { return this.HasSpatialLandmarksDataSource && (!this.DataSchemaSourceInfoPackageModel.IsActive); }
		}

		public bool IsCandidateReferenceLandmarksDataSource
		{
			get { return this.HasReferenceLandmarksDataSource && (!this.DataSchemaSourceInfoPackageModel.IsActive); }
		}

		#endregion

		#region Internal and Private Members

		private static AuxiliaryDataSourceViewModel _unmappedAuxiliaryDataSource = null;

		/// <summary>
		/// Built on first access with a null package and isActive true, then reused by every later
		/// caller.
		/// </summary>
		internal static AuxiliaryDataSourceViewModel UnmappedAuxiliaryDataSource
		{
			get { return _unmappedAuxiliaryDataSource ?? (_unmappedAuxiliaryDataSource = new AuxiliaryDataSourceViewModel(null, true)); }
		}

		internal static string[] OrderedGroupPropertyNames
		{
			get { return null; }
		}

		static string[] _orderedSortPropertyNames;

		/// <summary>
		/// Orders entries by whether they are actual data sources, then by name; the array is built
		/// once and cached.
		/// </summary>
		internal static string[] OrderedSortPropertyNames
		{
			get
			{
				return _orderedSortPropertyNames
					?? (_orderedSortPropertyNames = new string[] { "IsActualDataSource", "Name" });
			}
		}

		internal static string[] OrderedFilterPropertyNames
		{
			get { return null; }
		}

		internal static HashSet<string> CustomSortPropertyNamesSet
		{
			get { return null; }
		}

		internal static string CustomSortFallbackPropertyName
		{
			get { return null; }
		}

		#endregion
	}

	#endregion
}
