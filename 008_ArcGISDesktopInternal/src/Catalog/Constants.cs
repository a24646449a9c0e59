/*
 * Holds the catalog's shared string and number constants: DBMS platform names, file extensions,
 * item-type keywords, framework state IDs, relationship-class property keys, name-validation regex
 * patterns, and numeric limits for ranks and for float and double precision and scale. Each value
 * is a C# const, so the compiler copies it into every use site. Changing one therefore takes
 * effect in a calling assembly only when that assembly is rebuilt. Several state ID strings here
 * must equal the IDs declared elsewhere in the framework, character for character.
 */
namespace ArcGIS.Desktop.Internal.Catalog
{
  internal static class Constants
  {
    // Authentication mode
    public const string AuthenticationModeOsa = "OSA"; // Operating system authentication.
    public const string DefaultOwner = "dbo";
    public const string DBMS_BigQuery = "bigquery";
    public const string DBMS_Dameng = "dameng";
    public const string DBMS_DB2 = "db2";
    public const string DBMS_Hana = "hana";
    public const string DBMS_Informix = "informix";
    public const string DBMS_Oracle = "oracle";
    public const string DBMS_PostgreSQL = "postreSQL";
    public const string DBMS_Snowflake = "snowflake";
    public const string DBMS_SQLServer = "sqlserver";
    public const string DBMS_Teradata = "teradata";
    public const string DBMS_Unknown = "unknown";


    public const string OBJECTCLASSID = "OBJECTCLASSID";
    
    public const string INFO_KEY_FIELD = "INFO_KEY_FIELD";
    public const string INFO_ROLE = "INFO_ROLE";
    public const string INFO_RELATED_TO = "INFO_RELATED_TO";
    public const string INFO_CARDINALITY = "INFO_CARDINALITY";
    public const string INFO_TYPE = "INFO_TYPE";

    public const string KEY = "Key";

    // The length of chars count added for the file extension(between '.' and the character behind it).
    public const int lengthOfFileExtension = 4;

    /// <summary>
    /// Each of .sde, .gdb, .acs, .xml and .zip is four characters including the dot, which matches
    /// lengthOfFileExtension. The longer .geodatabase has twelve characters and .z has two, so
    /// neither fits that length.
    /// </summary>
    public const string fileExtension_SDE = ".sde";
    public const string fileExtension_FileGDB = ".gdb";
    public const string fileExtension_ACS = ".acs";
    public const string fileExtension_MGDB = ".geodatabase";
    public const string FileExtensionXml = ".xml";
    public const string FileExtensionZip = ".zip";
    public const string FileExtensionZ = ".z";

    public const string FeatureClassKeyword = "Feature Class";
    public const string FeatureDatasetKeyword = "Feature Dataset";
    public const string TableKeyword = "Table";
    public const string RelationshipClassKeyword = "Relationship Class";

    public const string ProjectItems_ClipboardFormatString = "CLIPBOARD_DATA_FORMAT_PROJECT_ITEM";


    // Constants for Shared Commands
    public const string CadFileSelectedStateID = "esri_project_cadFileSelected";
    /// <summary>
    /// From here down these are framework state IDs. Each string must match, character for
    /// character, the ID under which the state is declared and activated; otherwise conditions tied
    /// to the state never turn on.
    /// </summary>
    public const string CadDwgFileSelectedStateID = "esri_project_cadDwgFileSelected";
    public const string CadDgnFileSelectedStateID = "esri_project_cadDgnFileSelected";

    public const string CadFileFeatureClassSelectedStateID = "esri_project_cadFileFeatureClassSelected";
    public const string CadDwgFileFeatureClassSelectedStateID = "esri_project_cadDwgFileFeatureClassSelected";
    public const string CadDgnFileFeatureClassSelectedStateID = "esri_project_cadDgnFileFeatureClassSelected";

    public const string BimFileSelectedStateID = "esri_project_bimFileWorkspaceSelected";
    public const string BimFileDatasetSelectedStateID = "esri_project_bimFileDatasetSelected";
    public const string BimFileFeatureClassSelectedStateID = "esri_project_bimFileFeatureClassSelected";
    public const string BimRvtFileSelectedStateID = "esri_project_bimRvtFileSelected";
    public const string BimIfcFileSelectedStateID = "esri_project_bimIfcFileSelected";

    public const string LasFileSelectedStateID = "esri_project_lasFileSelected";
    public const string ZlasFileSelectedStateID = "esri_project_zlasFileSelected";
    public const string LasDatasetSelectedStateID = "esri_project_lasDatasetSelected";

    public const string LocationReferencingPropertyPageStateID = "esri_catalog_showLocationReferencingPropertyPage";

    public const string ReplicaCheckoutSelectedStateID = "esri_replica_SelectedIsCheckout";

    public const string ReplicationLogFilePathRegKey = "ReplicationLogFilePath";
    public const string ReplicationLogLevelRegKey = "ReplicationLogLevel";

    //XYRanks and Z Ranks

    public const int MinXYRanks = 1;
    /// <summary>
    /// Ranks run from 1 to 63 for both XY and Z; the XY minimum sits just above.
    /// </summary>
    public const int MinZRanks = 1;
    public const int MaxXYRanks = 63;
    public const int MaxZRanks = 63;

    public const double ZRanksRowHeight = 32.0;

    public const string ObjectIDType = "OBJECTID_TYPE";

    //Relationship Classes

    public const string OriginClassNameKey = "ORIGIN_CLASS_NAME";
    /// <summary>
    /// Name, type and shape-type keys come in origin and destination pairs, while RuleTypeKey
    /// stands alone.
    /// </summary>
    public const string DestinationClassNameKey = "DESTINATION_CLASS_NAME";

    public const string OriginClassTypeKey = "ORIGIN_CLASS_TYPE";
    public const string DestinationClassTypeKey = "DESTINATION_CLASS_TYPE";

    public const string RuleTypeKey = "RULETYPE";

    public const string OriginShapeTypeKey = "ORIGIN_CLASS_SHAPETYPE";
    public const string DestinationShapeTypeKey = "DESTINATION_CLASS_SHAPETYPE";
    // license keys
    // pro bundle and extensions state commands
    internal const string Licensing_HasStandardLicense = "esri_license_hasStandardLicenseState";
    /// <summary>
    /// These licensing IDs follow the same exact-match rule as the state IDs above. The location
    /// referencing one uses an esri_catalog prefix where the others use esri_license.
    /// </summary>
    internal const string Licensing_HasNetworkAnalystExtensionLicense = "esri_license_hasNetworkAnalystExtensionLicenseState";
    internal const string Licensing_Has3DAnalystExtensionLicense = "esri_license_has3DAnalystExtensionLicenseState";
    internal const string Licensing_HasSpatialAnalystExtensionLicense = "esri_license_hasSpatialAnalystExtensionLicenseState";
    internal const string Licensing_HasLocationReferencingLicense = "esri_catalog_locationReferencingLicensed";
    internal const string Licensing_HasReviewerExtensionLicense = "esri_license_hasReviewerExtensionBeyondBasicLicenseState";
    internal const string Licensing_HasAdvancedEditingExtensionLicense = "esri_license_hasAdvancedEditingExtensionLicenseState";

    // new feature class wizard pages
    internal const string WizardPage_AnnotationPropertiesPage = "esri_catalog_createFeatureClassWizardAnnotationPropertiesPage";
    internal const string WizardPage_AnnotationClassesPage = "esri_catalog_createFeatureClassWizardAnnotationClassesPage";

    /// <summary>
    /// This is a regex made of two character classes. The first character may be anything except a
    /// digit, a listed punctuation mark, a hyphen, whitespace, or a listed Unicode space or line
    /// separator. Up to 1000 more characters follow from the same set, with digits now allowed, so
    /// a full match has at most 1001 characters. For example, Parcels_2 matches in full, 2Parcels
    /// fails on its first character, and My-Table stops at the hyphen. DomainNetworkNameMask below
    /// repeats both classes with a 0 to 20 tail, allowing at most 21 characters.
    /// </summary>
    internal const string TableNameMask =
      "[^0-9@~\"`#$%\\^&\\*\\(\\)\\+=\\|\\\\,<>\\?/\\{\\}\\.!'\\]\\[:;\\s\\u1680\\u180e\\u2000-\\u200a\\u202f\\u205f\\u3000\\u2028\\u2029\\u0009-\\u000d\\u0085\\u00a0\\-]" +
      "[^@~\"`#$%\\^&\\*\\(\\)\\+=\\|\\\\,<>\\?/\\{\\}\\.!'\\]\\[:;\\s\\u1680\\u180e\\u2000-\\u200a\\u202f\\u205f\\u3000\\u2028\\u2029\\u0009-\\u000d\\u0085\\u00a0\\-]{0,1000}";

    // domain network name regex validation
    // - starting with a letter
    // - not allowing special characters or whitespace
    // - limited in length
    internal const string DomainNetworkNameMask =
      "[^0-9@~\"`#$%\\^&\\*\\(\\)\\+=\\|\\\\,<>\\?/\\{\\}\\.!'\\]\\[:;\\s\\u1680\\u180e\\u2000-\\u200a\\u202f\\u205f\\u3000\\u2028\\u2029\\u0009-\\u000d\\u0085\\u00a0\\-]" +
      "[^@~\"`#$%\\^&\\*\\(\\)\\+=\\|\\\\,<>\\?/\\{\\}\\.!'\\]\\[:;\\s\\u1680\\u180e\\u2000-\\u200a\\u202f\\u205f\\u3000\\u2028\\u2029\\u0009-\\u000d\\u0085\\u00a0\\-]{0,20}";

    // The key of db schema copy/paste
    internal const string FieldsViewCopyPasteKey = "ArcGIS DesignView";

    // Create Table/FeatureClass
    internal const int MinFloatPrecision = 1;
    /// <summary>
    /// Float precision spans 1 to 6 and double precision spans 7 to 38, so the two ranges meet
    /// without overlapping. Float scale starts at 1, while double scale starts at 0.
    /// </summary>
    internal const int MaxFloatPrecision = 6;
    internal const int MinFloatScale = 1;
    internal const int MaxFloatScale = 6;
    internal const int MinDoublePrecision = 7;
    internal const int MaxDoublePrecision = 38;
    internal const int MinDoubleScale = 0;
    internal const int MaxDoubleScale = 38;

    /// <summary>
    /// Each default lies inside its range above: float uses precision 6 and scale 1, and double
    /// uses precision 38 and scale 8.
    /// </summary>
    internal const int DefaultFloatPrecision = 6;
    internal const int DefaultFloatScale = 1;
    internal const int DefaultDoublePrecision = 38;
    internal const int DefaultDoubleScale = 8;
  }
}
