/*
 * Describes an auxiliary data source that directions can use, such as a feature class or table,
 * through a key, display name, auxiliary-type flag and supported geometry type.
 * QueryDefaultSchemaItems supplies the four built-in sources: signpost features, signpost streets
 * table, road splits table and abbreviations table. The constructor links the two signpost sources
 * to each other through PropertyPairedType and PairedKeyName, features as First and streets table
 * as Second. The key tests behind the Is… flags ignore case.
 */
#nullable disable

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public sealed class DirectionsAuxiliaryDataSourcePropertyDefinition : DirectionsPropertyDefinitionDistinctPairableBase
	{
        #region Constructors
        /// <summary>
        /// Gives an empty, non-built-in entry with a null geometry type, no auxiliary flags and no
        /// pairing.
        /// </summary>
        public DirectionsAuxiliaryDataSourcePropertyDefinition()
        {
            this.KeyName = string.Empty;
            this.IsBuiltIn = false;

            this.DisplayName = string.Empty;
            this.SupportedGeometryType = mitaDorType.mitaDorNull;
            this.SchemaSourceAuxiliaryTypesEnumFlag = NDSchemaSourceAuxiliaryTypesEnumFlag.None;
        }
        /// <summary>
        /// Entries default to built-in unless the caller passes isBuiltIn false; the flag and
        /// geometry default to none and null.
        /// </summary>
        public DirectionsAuxiliaryDataSourcePropertyDefinition(string keyName, string displayName, NDSchemaSourceAuxiliaryTypesEnumFlag schemaSourceAuxiliaryTypesEnumFlag = NDSchemaSourceAuxiliaryTypesEnumFlag.None, mitaDorType geometryType = mitaDorType.mitaDorNull, bool isBuiltIn = true)
        {
			#region Constructor Args

			#region Common Base
			this.KeyName = keyName;
            this.IsBuiltIn = isBuiltIn;
			#endregion

			#region Owned
			this.DisplayName = displayName;
            this.SupportedGeometryType = geometryType;
            this.SchemaSourceAuxiliaryTypesEnumFlag = schemaSourceAuxiliaryTypesEnumFlag;
			#endregion

			#region Special Relationship - Signposts
			// Only the two signpost keys get pairing, for example "SignpostsFeaturesName" becomes
			// First with partner "SignpostsStreetsTableName", and "signpostsstreetstablename"
			// becomes Second with the features key; other keys keep the base type's pairing
			// values.
			if (IsSignpostsKey(this.KeyName))
			{
				var isSignpostsFeatures = IsSignpostsFeaturesKey(this.KeyName);
				// The Second branch is reached only for the streets table key because the outer
				// test has already limited the key to the two signpost names.
				this.PropertyPairedType = isSignpostsFeatures ? PropertyPairedType.First : PropertyPairedType.Second;
				this.PairedKeyName = isSignpostsFeatures ? KeyNameSignpostsStreetsTable : KeyNameSignpostsFeatures;
			}
			#endregion
			#endregion
		}
        #endregion

        #region Properties
        public string DisplayName { get; set; }

        public NDSchemaSourceAuxiliaryTypesEnumFlag SchemaSourceAuxiliaryTypesEnumFlag { get; set; }

        public mitaDorType SupportedGeometryType { get; set; }

        internal bool IsSignpostsFeatures => IsSignpostsFeaturesKey(this.KeyName);
        internal bool IsSignpostsStreetsTable => IsSignpostsStreetsTableKey(this.KeyName);
        /// <summary>
        /// True for either half of the signpost pair.
        /// </summary>
        internal bool IsSignposts => this.IsSignpostsFeatures || this.IsSignpostsStreetsTable;
        internal bool IsRoadSplitsTable => IsRoadSplitsTableKey(this.KeyName);
        internal bool IsAbbreviationsTable => IsAbbreviationsTableKey(this.KeyName);

        /// <summary>
        /// Only the road splits table reports that it uses the system property set.
        /// </summary>
        internal bool UsesSystemPropSet => this.IsRoadSplitsTable;
        #endregion

        #region Internal Methods
        /// <summary>
        /// QueryDefaultSchemaItems and the pairing logic both use these names as keys, and all the
        /// tests below match them without regard to case.
        /// </summary>
        internal static string KeyNameSignpostsFeatures = "SignpostsFeaturesName";
        internal static string KeyNameSignpostsStreetsTable = "SignpostsStreetsTableName";
        internal static string KeyNameRoadSplitsTable = "RoadSplitsTableName";
        internal static string KeyNameAbbreviationsTable = "AbbreviationsTableName";

        private static bool IsSignpostsFeaturesKey(string key) => string.Equals(key, KeyNameSignpostsFeatures, StringComparison.OrdinalIgnoreCase);
        private static bool IsSignpostsStreetsTableKey(string key) => string.Equals(key, KeyNameSignpostsStreetsTable, StringComparison.OrdinalIgnoreCase);
        private static bool IsSignpostsKey(string key) => IsSignpostsFeaturesKey(key) || IsSignpostsStreetsTableKey(key);
        private static bool IsRoadSplitsTableKey(string key) => string.Equals(key, KeyNameRoadSplitsTable, StringComparison.OrdinalIgnoreCase);
        private static bool IsAbbreviationsTableKey(string key) => string.Equals(key, KeyNameAbbreviationsTable, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Builds a new four-entry array on each call, all built-in. Only signpost features
        /// declares a polyline geometry; the three tables keep the null geometry default.
        /// </summary>
        internal static DirectionsAuxiliaryDataSourcePropertyDefinition[] QueryDefaultSchemaItems()
        {
			var definitionArray = new DirectionsAuxiliaryDataSourcePropertyDefinition[] 
			{ 
				new (KeyNameSignpostsFeatures, DirectionsSettingsPropertyPageViewRes.General_AuxiliaryDataSourcePropertyAssignment_DisplayName_SignpostFeatures, NDSchemaSourceAuxiliaryTypesEnumFlag.DirectionsSignpostLineFeatures, mitaDorType.mitaDorPolyline),
				new (KeyNameSignpostsStreetsTable, DirectionsSettingsPropertyPageViewRes.General_AuxiliaryDataSourcePropertyAssignment_DisplayName_SignpostStreetsTable, NDSchemaSourceAuxiliaryTypesEnumFlag.DirectionsStreetsSignpostTable),
				new (KeyNameRoadSplitsTable, DirectionsSettingsPropertyPageViewRes.General_AuxiliaryDataSourcePropertyAssignment_DisplayName_RoadSplitsTable, NDSchemaSourceAuxiliaryTypesEnumFlag.DirectionsStreetsRoadSplitsTable),
				new (KeyNameAbbreviationsTable, DirectionsSettingsPropertyPageViewRes.General_AuxiliaryDataSourcePropertyAssignment_DisplayName_AbbreviationsTable, NDSchemaSourceAuxiliaryTypesEnumFlag.DirectionsStreetsAbbreviationsTable)
			};

			return definitionArray;
		}
		#endregion
	}
}
