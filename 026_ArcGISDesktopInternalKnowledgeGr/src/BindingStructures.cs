using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Marshalled across COM as one block, so the field order and the MarshalAs types here form the
    /// native layout; reordering, inserting or retyping a field shifts every later field on the
    /// native side. The nested service parameters come first and are embedded by value, so the
    /// investigation strings follow the whole CreateKGServiceParams layout.
    /// </summary>
    [ComVisible(true)]
    internal struct CreateServiceInvestigationParams
    {
        /// <summary>
        /// Parameters needed to create the knowledge graph service
        /// </summary>
        public CreateKGServiceParams serviceParams;

        /// <summary>
        /// Name of the investigation to create in the service
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string InvestigationName;

        /// <summary>
        /// Description of the investigation to create in the service
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string InvestigationDescription;

        /// <summary>
        /// Semi-colon delimited tags to create the investigation with.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string InvestigationTags;
    }

    /// <summary>
    /// Every string is marshalled as a BSTR and every flag as a VARIANT_BOOL (two bytes, -1 for
    /// true), not as a four-byte Win32 BOOL, so the native struct must declare matching types in
    /// this exact order. The two record counts are eight-byte integers; the receiving side must
    /// read them as 64-bit values or every field after them is misaligned. Most string fields come
    /// in pairs, a property type name followed by its alias, and the pairs are grouped by feature:
    /// documents, then provenance, then editor tracking. Each group is introduced by a Supports
    /// flag that precedes its names, so a new property pair belongs inside its group and before the
    /// next flag to keep the layout grouped the same way on both sides. Several alias comments
    /// below repeat the wording of the document content alias; go by the field name for what each
    /// one holds.
    /// </summary>
    [ComVisible(true)]
    internal struct CreateKGServiceParams
    {
        /// <summary>
        /// URL of the GIS server to create the service.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string url;

        /// <summary>
        /// The credentials from the user to log into the GIS server.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string username;

        /// <summary>
        /// The name of the service that will be published.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ServiceName;

        /// <summary>
        /// The summary text property of the service that will be published.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ServiceSummary;

        /// <summary>
        /// The tags of the service that will be published.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ServiceTags;

        /// <summary>
        /// The ItemID of the existing Knowledge Graph layer item if one exists.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DataSourceItemID;

        /// <summary>
        /// The Portal folder to add the item after it is created.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string PortalFolderName;

        /// <summary>
        /// Service capabilities to enable
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Capabilities;

        /// <summary>
        /// Boolean to determine if sharing update geometry calls is needed.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool AllowGeometryUpdate;

        /// <summary>
        /// The time zone id of the service.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string TimeZoneID;

        /// <summary>
        /// True if the time zone respects daylight saving, false otherwise.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool RespectDaylightSaving;

        /// <summary>
        /// Boolean that determines if service should be shared to organization.
        /// Used by AGO only.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool ShareToOrg;

        /// <summary>
        /// The semi-colon separated list of GroupIDs to share the service with.
        /// Used by AGO only.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string SharedGroupIds;

        /// <summary>
        /// The max row count for the feature service query operation (Matches Feature Service implementation: default value 1000)
        /// Used by AGO only.
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long SearchMaxRecordCount;

        /// <summary>
        /// The max row count for the feature service query operation (Matches Feature Service implementation: default value 2000)
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long MaxRecordCount;

        /// <summary>
        /// Boolean that determines if service has AllowGeometryUpdates as arcgis managed data
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool ArcGISManagedData;

        /// <summary>
        /// Unique Identifier Field for service
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string UniqueIdentifierFieldName;


        /// <summary>
        /// True, if service support Documents.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool SupportsDocuments;

        /// <summary>
        /// Name of the Document Type Property Graph Type
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentEntityName;

        /// <summary>
        /// Name of the Has Document Relationship used to located document entities linked to target
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string HasDocumentRelationshipName;

        /// <summary>
        /// Name of the Property Type Used to Represent Document Content
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentTextProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent Document Content
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentTextAliasProperty;

        /// <summary>
        /// Name of the Property Type Used to Represent Document URl
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentUrlProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent Document URL
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentUrlAliasProperty;

        /// <summary>
        /// Name of the Property Type Used to Represent Document Keywords
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentKeywordsProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent Document Keywords
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentKeywordsAliasProperty;

        /// <summary>
        /// Name of the Property Type Used to Represent Document Name
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentNameProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent Document Name
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentNameAliasProperty;

        /// <summary>
        /// Name of the Property Type Used to Represent Document Content Type
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentContentTypeProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent Document Content Type
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentContentTypeAliasProperty;

        /// <summary>
        /// Name of the Property Type Used to Represent Document Title
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentTitleProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent Document Title
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentTitleAliasProperty;

        /// <summary>
        /// Name of the Property Type Used to Represent Document Metadata
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentMetadataProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent Document Metadata
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentMetadataAliasProperty;

        /// <summary>
        /// Name of the Property Type Used to Represent Document File Extension
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentFileExtensionProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent Document File Extension
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentFileExtensionAliasProperty;

        /// <summary>
        /// Name of the Property Type Used to Represent Document Geometry
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentGeometryProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent Document GEometry
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DocumentGeometryAliasProperty;

        /// <summary>
        /// True, if service using Document Indexing for search.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool SupportsSearch;

        /// <summary>
        /// True, if service intends to expose provenance.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool SupportsProvenance;

        /// <summary>
        /// The name of the entity type that represents a fact in the knowledge base.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenanceEntityName;

        /// <summary>
        /// Name of property type used to hold the instance ID.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenanceInstanceIDProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent Document Content
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenanceInstanceIDAliasProperty;

        /// <summary>
        /// The name of the property used to capture the type of source this fact emerged from.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenanceSourceTypeProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent Provance Source Type
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenanceSourceTypeAliasProperty;

        /// <summary>
        /// The name of the property used to capture human readable of source this fact emerged from.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenanceSourceNameProperty;

        /// <summary>
        /// The alias of the property used to capture human readable of source this fact emerged from.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenanceSourceNameAliasProperty;

        /// <summary>
        /// The name of the property used to capture the specific ID of the source this fact emerged from.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenanceSourceProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent Document Content
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenanceSourceAliasProperty;

        /// <summary>
        /// The name of the property used to store user-specific free text about this fact.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenanceCommentProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent Document Content
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenanceCommentAliasProperty;

        /// <summary>
        /// The name of the property used to capture the type name for this fact.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenanceTypeNameProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent Document Content
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenanceTypeNameAliasProperty;

        /// <summary>
        /// The name of the property used to capture the property name for this fact.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenancePropertyNameProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent Document Content
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenancePropertyNameAliasProperty;

        /// <summary>
        /// The name of the value that indicates a source is a document.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenanceSourceType_DocumentValue;

        /// <summary>
        /// The name of the value that indicates a source is a U.R.L.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenanceSourceType_UrlValue;

        /// <summary>
        /// The name of the value that indicates a source is a human readable string.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProvenanceSourceType_StringValue;

        /// <summary>
        /// True, if service intends to have Editor Tracking.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool SupportsEditorTracking;

        /// <summary>
        /// The name of the field used to track created user, config by "Create User" property of item in model.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string EditorTrackingCreatedUserFieldProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent EdiorTracking Created User
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string EditorTrackingCreatedUserFieldAliasProperty;

        /// <summary>
        /// The name of the field used to track created date, config by "Create Date" property of item in model.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string EditorTrackingCreatedDateFieldProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent EdiorTracking Created User
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string EditorTrackingCreatedDateFieldAliasProperty;

        /// <summary>
        /// The name of the field used to track last edited user, config by "Edit User" property of item in model.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string EditorTrackingLastEditedUserFieldProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent EdiorTracking Created User
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string EditorTrackingLastEditedUserFieldAliasProperty;

        /// <summary>
        /// The name of the field used to track last edited date, config by "Edit Date" property of item in model.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string EditorTrackingLastEditedDateFieldProperty;

        /// <summary>
        /// The Alias of the Property Type Used to Represent EdiorTracking Created User
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string EditorTrackingLastEditedDateFieldAliasProperty;
    }
}
