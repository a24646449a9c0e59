/*
 * Holds the identifiers and names the Maritime code shares as compile-time constants: the module
 * ID, flags marking S-101 and S-57 data, two extension codes, two license condition IDs, and the
 * names of geodatabase tables and fields used for associations, S-100 code mapping, product
 * definitions, feature relationships and collections. Because these are const, each value is
 * compiled into every caller, so changing one means rebuilding the code that uses it. Several
 * names share one value: MasterSlaveTable and MasterSlavesTable both hold PLTS_MASTER_SLAVES, and
 * the FREL source and destination UID field names appear twice.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Maritime.S101;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Maritime
{
    static class Constants
    {
        public const string MaritimeModuleName = "esri_maritime_maritimeModule";
        public const string MaritimeS101DataPresent = "esri_maritime_s101_data";
        public const string MaritimeS57DataPresent = "esri_maritime_s57_data";

        /// <summary>
        /// Numeric codes used as they stand; nothing in this class gives their meaning.
        /// </summary>
        public const int MaritimeExtensionCode = 50;
        public const int BathymetryExtensionCode = 69;

        // Licensing             
        public const string MaritimeLicenseStateID = "esri_maritime_charting_licenseCondition";
        public const string BathymetryLicenseStateID = "esri_maritime_bathymetry_licenseCondition";


       /// <summary>
       /// Names of the S-100 association, code mapping and product definition tables.
       /// </summary>
       public const string InformationAssociationsTable = "InformationAssociations";
        public const string FeatureAssociationsTable = "FeatureAssociations";
        public const string S100CodeMappingTable = "S100CodeMapping";
        public const string ProductDefinitionsTable = "ProductDefinitions";
        public const string MasterSlaveTable = "PLTS_MASTER_SLAVES";

        /// <summary>
        /// Field names for the association tables, where each row links a source (table or feature
        /// class plus GUID) to a destination, with association and role codes and a display scale
        /// range.
        /// </summary>
        public const string PRSPField = "PRSP";
        public const string SourceTableField = "SRC_TABLE";
        public const string SourceFeatureClassField = "SRC_FC";
        public const string SourceGuidField = "SRC_GUID";
        public const string DestinationInfoTableField = "DST_INFO";
        public const string DestinationFCField = "DST_FC";
        public const string DestinationGuidField = "DST_GUID";
        public const string InformationAssociationCodeField = "InformationAssociationCode";
        public const string FeatureAssociationCodeField = "FeatureAssociationCode";
        public const string RoleCodeField = "RoleCode";
        public const string MinimumDisplayScaleField = "minimumDisplayScale";
        public const string MaximumDisplayScaleField = "maximumDisplayScale";

        /// <summary>
        /// The FREL table links a source row to a destination row through their UID fields.
        /// </summary>
        public const string FRELTable = "PLTS_FREL";
        public const string FREL_SRC_UID_FIELD = "SRC_UID";
        public const string FREL_DEST_UID_FIELD = "DEST_UID";

        /// <summary>
        /// Further PLTS table and field names; the FREL fields pair each source UID, feature class,
        /// subtype and LNAM with the matching destination field.
        /// </summary>
        public const string CollectionsTable = "PLTS_COLLECTIONS";
        public const string MasterSlavesTable = "PLTS_MASTER_SLAVES";
        public const string FRELRINDField = "RIND";
        public const string FRELSrcUIDField = "SRC_UID";
        public const string FRELSrcFCField = "SRC_FC";
        public const string FRELSrcSubtypeField = "SRC_SUB";
        public const string FRELSrcLNAMField = "SRC_LNAM";
        public const string FRELDestUIDField = "DEST_UID";
        public const string FRELDestFCField = "DEST_FC";
        public const string FRELDestSubTypeField = "DEST_SUB";
        public const string FRELDestLNAMField = "DEST_LNAM";
        public const string CompScaleField = "PLTS_COMP_SCALE";
        public const string IsConflateField = "IS_CONFLATE";
        public const string NISProductField = "NIS_PRODUCTS";
    }
}
