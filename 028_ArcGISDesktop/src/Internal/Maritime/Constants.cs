/*
 * Holds the string and integer literals that the maritime code shares: add-in, tool, pane and
 * condition IDs, geodatabase table, relationship and field names, and product type codes. Every
 * member is a const, so the compiler copies each value into the code that uses it, and a changed
 * value only takes effect in callers that are rebuilt. The class is internal and static, so it
 * cannot be instantiated and is visible only inside its own assembly or to assemblies granted
 * internals access. Several members hold the same literal, so one value can be reached under more
 * than one name.
 */
namespace ArcGIS.Desktop.Internal.Maritime
{
  internal static class Constants
  {
    /// <summary>
    /// Maritime Add-In Module Name
    /// </summary> 
    public const string MaritimeModuleName = "esri_maritime_maritimeModule";

    /// <summary>
    /// The Maritime S100 GeoDatabase Data Directory
    /// </summary>
    public const string MaritimeS100DataPresent = "esri_maritime_s100_data";

    /// <summary>
    /// The Maritime S57 GeoDatabase Data Directory
    /// </summary>
    public const string MaritimeS57DataPresent = "esri_maritime_s57_data";

    /// <summary>
    /// The Dual Fuel GeoDatabase Data Directory
    /// </summary>
    public const string MaritimeDualFuelDataPresent = "esri_maritime_dual_fuel_data";

    /// <summary>
    /// The Maritime GeoDatabase Data Directory
    /// </summary>
    public const string MaritimeVPFDataPresent = "esri_maritime_vpf_data";

    /// <summary>
    /// The Maritime GeoDatabase Data Directory
    /// </summary>
    public const string MaritimeCartographyDataPresent = "esri_maritime_cartography_data";

    /// <summary>
    /// The Maritime ChartServices Service Directory Has End Point
    /// </summary>
    public const string MaritimeChartServiceEndPointPresent = "esri_maritime_mcs_data";

    /// <summary>
    /// Select Features With Notes Tool ID
    /// </summary>
    public const string SelectFeaturesWithNotesTool = "esri_maritime_selectFeaturesWithNotesTool";

    /// <summary>
    /// Identify Tool ID
    /// </summary> 
    public const string MappingExploreTool = "esri_mapping_exploreTool";

    /// <summary>
    /// The Maritime MCS Layer Selected condition ID
    /// </summary> 
    public const string MaritimeMCSLayerSelected = "esri_mapping_mcsLayerSelectedCondition";

    /// <summary>
    /// Maritime Extension Code
    /// </summary>
    public const int MaritimeExtensionCode = 50;

    /// <summary>
    /// Bathymetry Extension Code
    /// </summary>
    public const int BathymetryExtensionCode = 69;

    /// <summary>
    /// Maritime Arcgis Extension condition ID
    /// </summary> 
    public const string MaritimeLicenseStateID = "esri_maritime_charting_licenseCondition";

    /// <summary>
    /// Bathymetry Arcgis Extension condition ID
    /// </summary> 
    public const string BathymetryLicenseStateID = "esri_maritime_bathymetry_licenseCondition";

    public const string InformationAssociationsTable = "InformationAssociations";

    public const string FeatureAssociationsTable = "FeatureAssociations";

    public const string S100CodeMappingTable = "S100CodeMapping";

    public const string ProductDefinitionsTable = "ProductDefinitions";

    public const string EditingPropertiesTable = "EditingProperties";

    /// <summary>
    /// Holds the same literal "DEFAULT" as DefaultSeriesName further down, but the two are separate
    /// constants, and changing one leaves the other as it is.
    /// </summary>
    public const string EditingPropertiesDefaultUsername = "DEFAULT";

    public const string ProductCoverageFeatureClass = "ProductCoverage";

    public const string ProductExportsTable = "ProductExports";
    /// <summary>
    /// Built as the "S57" prefix plus ProductDefinitionsTable ("S57" + "ProductDefinitions"). The
    /// coverage and exports names on the next lines follow the same pattern.
    /// </summary>
    public const string DualFuelS57ProductDefinitionsTable = "S57ProductDefinitions";

    public const string DualFuelS57ProductCoverageFeatureClass = "S57ProductCoverage";

    public const string DualFuelS57ProductExportsTable = "S57ProductExports";

    /// <summary>
    /// Equals ProductDefinitionsTable + "_" + ProductCoverageFeatureClass, that is
    /// "ProductDefinitions" + "_" + "ProductCoverage". It is written out rather than built from
    /// them, so renaming either table constant does not change it.
    /// </summary>
    public const string S57ProdDefnToProdCovReln = "ProductDefinitions_ProductCoverage";
    public const string S57ProdDefnToProdExpReln = "ProductDefinitions_ProductExports";

    /// <summary>
    /// These abbreviate their tables as "Defn", "Cov" and "Exports" instead of joining the full
    /// table names, so they cannot be derived from the dual fuel table constants above.
    /// </summary>
    public const string DualFuelS57ProdDefnToProdCovReln = "S57ProductDefn_S57ProductCov";
    public const string DualFuelS57ProdDefnToProdExpReln = "S57ProductDefn_S57ProductExports";

    /// <summary>
    /// Holds the same "PLTS_MASTER_SLAVES" literal as MasterSlavesTable further down.
    /// </summary>
    public const string MasterSlaveTable = "PLTS_MASTER_SLAVES";

    public const string PRSPField = "PRSP";

    /// <summary>
    /// Source fields here use the prefix "SRC_" and destination fields use "DST_". The PLTS_FREL
    /// fields further down use "SRC_" and "DEST_", so their destination names do not match these.
    /// </summary>
    public const string SourceTableField = "SRC_TABLE";

    public const string SourceS100CodeField = "SRC_S100Code";

    /// <summary>
    /// Holds the same "SRC_FC" literal as FRELSrcFCField.
    /// </summary>
    public const string SourceFeatureClassField = "SRC_FC";

    public const string SourceGuidField = "SRC_GUID";

    public const string DestinationInfoTableField = "DST_INFO";

    public const string DestinationFCField = "DST_FC";

    public const string DestinationS100CodeField = "DST_S100Code";

    public const string DestinationGuidField = "DST_GUID";

    public const string InformationAssociationCodeField = "InformationAssociationCode";

    public const string FeatureAssociationCodeField = "FeatureAssociationCode";

    public const string RoleCodeField = "RoleCode";

    /// <summary>
    /// These camel-case scale fields are distinct from CompScaleField, whose value is
    /// "PLTS_COMP_SCALE".
    /// </summary>
    public const string MinimumCompilationScaleField = "minimumCompilationScale";

    public const string CompilationScaleField = "compilationScale";

    public const string CartographicFeaturesData = "CartographicFeatures";

    public const string FRELTable = "PLTS_FREL";

    /// <summary>
    /// Holds the same literal as FRELSrcUIDField, and FREL_DEST_UID_FIELD matches FRELDestUIDField.
    /// </summary>
    public const string FREL_SRC_UID_FIELD = "SRC_UID";

    public const string FREL_DEST_UID_FIELD = "DEST_UID";

    public const string CollectionsTable = "PLTS_COLLECTIONS";

    /// <summary>
    /// Holds the same literal as MasterSlaveTable.
    /// </summary>
    public const string MasterSlavesTable = "PLTS_MASTER_SLAVES";

    /// <summary>
    /// Each PLTS_FREL source field has a destination counterpart with "SRC_" replaced by "DEST_",
    /// for example "SRC_SUB" and "DEST_SUB".
    /// </summary>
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

    public const string DBS_FC_VVT_Table = "DBS_FC_VVT";

    public const string NotesJoinTable = "notesjointable";

    /// <summary>
    /// The first two DBS_FC_VVT column names are all lowercase, while VVT_NotesTableField is mixed
    /// case. Ordinal string comparisons treat that case as significant.
    /// </summary>
    public const string VVT_FCNameField = "featureclass";

    public const string VVT_ThemeField = "grouptheme";

    public const string VVT_NotesTableField = "NotesTable";

    public const string GlobalIDField = "GlobalID";

    public const string NotesField = "NOTES";
    /// <summary>
    /// Lowercase "gfid" differs only in case from NotesJoinFeatureGFIDField ("GFID"), and an
    /// ordinal comparison treats the two as different strings.
    /// </summary>
    public const string FeatureNoteGFIDField = "gfid";
    public const string LibraryChartTypeField = "LIBRARY_CHART_TYPE";

        public const string NotesJoinFeatureGFIDField = "GFID";

        public const string NotesJoinNoteGFIDField = "RAT_GFID";

        public const string NotesJoinFeatureClassField = "FEATURE_CLASS";
        ///////////////////////////////////////////////////////////////////////
        //////////////////////BEGIN:Common Constants///////////////////////////
        ///////////////////////////////////////////////////////////////////////
        public const string ProdCoverageOriginFKIDField = "PRODUCT_GUID";
        public const string ProdCoverageCATCOVField = "CATCOV";

        public const string Nautical = "Nautical";

        public const string ElectronicNavigationalChart = "ElectronicNavigationalChart";

        public const string CommonFieldVerified = "VERIFIED";

        public const string CommonFieldVerifier = "VERIFIER";

        public const string CommonFieldVerifiedDate = "VERIFIED_DATE";

        public const string CommonFieldUID = "UID";

        public const string CommonFieldLNAM = "LNAM";

        public const string CommonFieldNOID = "NOID";

        public const string CommonFieldSymbolC = "Symbol_C";

        ///////////////////////////////////////////////////////////////////////
        //////////////////////END:Common Constants/////////////////////////////
        ///////////////////////////////////////////////////////////////////////

        ///////////////////////////////////////////////////////////////////////
        //////////////////////BEGIN:ENC Constants///////////////////////////////
        ///////////////////////////////////////////////////////////////////////

        public const string ProductTypeENC = "ENC";

        public const string ProductTypeNIS = "NIS";

        public const string ProductTypeIENC = "IENC";

        /// <summary>
        /// Product type codes are plain strings with no compiler link to the PRSP numbers. "bIENC"
        /// also differs in case from the enum member name BIENC.
        /// </summary>
        public const string ProductTypebIENC = "bIENC";

        public const string ProductTypeChart = "CHART";

        public const string ProductTypeIChart = "ICHART";

        ///////////////////////////////////////////////////////////////////////
        //////////////////////END:ENC Constants/////////////////////////////////
        ///////////////////////////////////////////////////////////////////////

        ///////////////////////////////////////////////////////////////////////
        //////////////////////BEGIN:AML Constants///////////////////////////////
        ///////////////////////////////////////////////////////////////////////

        public const string ProductTypeAML3 = "AML 3.0";

        /// <summary>
        /// Each three-letter AML code equals its PRSP member name without the "AML_" prefix, for
        /// example AML_MFF and "MFF". ProductTypeAML3 ("AML 3.0", with a space) does not match
        /// AML3_0 this way.
        /// </summary>
        public const string ProductTypeAML_MFF = "MFF";

        public const string ProductTypeAML_RAL = "RAL";

        public const string ProductTypeAML_LBO = "LBO";

        public const string ProductTypeAML_CLB = "CLB";

        public const string ProductTypeAML_ESB = "ESB";

        public const string ProductTypeAML_SBO = "SBO";

        ///////////////////////////////////////////////////////////////////////
        //////////////////////END:AML Constants/////////////////////////////////
        ///////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Production Specifications.
        /// </summary>
        public const string ProductDefinitionsPublishedField = "Published";

        public const string DefaultSeriesName = "DEFAULT";
        /// <summary>
        /// Unlike DefaultSeriesName, this literal contains a space.
        /// </summary>
        public const string DefaultNewSeriesName = "New Series";

        /// <summary>
        /// Same literal as MappingExploreTool near the top. It uses the esri_mapping prefix rather
        /// than esri_maritime.
        /// </summary>
        public const string MapExploreToolID = "esri_mapping_exploreTool";

        /// <summary>
        /// The pane ID on the next line differs from this tool ID by dropping the final "s" of
        /// "editLightSectors" and adding "_embeddableControl".
        /// </summary>
        public const string EditLightSectorToolID = "esri_maritime_editLightSectorsTool";

        public const string EditLightSectorToolPaneID = "esri_maritime_editLightSector_embeddableControl";

        public const string DisplaceDepthAnnotationToolID = "";

        /// <summary>
        /// Follows the same "_embeddableControl" pane ID form as the light sector pane.
        /// </summary>
        public const string DisplaceDepthAnnotationToolPaneID = "esri_maritime_displaceDepthAnnotation_embeddableControl";

        /// <summary>
        /// The menu ID and the command IDs after it share the prefix "esri_maritime_treecontext".
        /// The select command ends in "selectonly", not "select".
        /// </summary>
        public const string TreeContextMenuID = "esri_maritime_treecontextmenu";

        public const string TreeContextMenuFlashID = "esri_maritime_treecontextflash";

        public const string TreeContextMenuPanID = "esri_maritime_treecontextpan";

        public const string TreeContextMenuZoomID = "esri_maritime_treecontextzoom";

        public const string TreeContextMenuSelectID = "esri_maritime_treecontextselectonly";

        public const string TreeContextMenuUnselectID = "esri_maritime_treecontextunselect";
        /// <summary>
        /// A WPF relative pack URI: the part before ";component" names the assembly and the rest is
        /// the path to the .cur resource inside it. Moving or renaming that file breaks the
        /// reference only at run time.
        /// </summary>
        public const string SelectByRectangle = "/ArcGIS.Desktop.Maritime;component/Cursors/LayoutRectangleSelectTool32.cur";
    }
}
