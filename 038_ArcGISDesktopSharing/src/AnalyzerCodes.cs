namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// The analyzer's message codes that the solutions act on (a result's code ID is compared with them). The engine
    /// reports the codes; no file of the program gives their numbers, so they are numbered here from 1 in this order
    /// and an engine stand-in reports these numbers.
    /// </summary>
    internal enum AnalyzerMessageCodes
    {
        Unknown = 0,
        CheckCache_MultipathFeatureClass,
        CheckDataFile,
        CheckDataFile_TemporyDataInWS,
        CheckDatabaseValidity,
        CheckDatabaseValidity_Table,
        CheckDefinitionQuery,
        CheckDefinitionQuery_TableInMap,
        CheckGeodatabase_Info,
        CheckLabelingRenderer_LabelsNotDisplayed,
        CheckLayerFileLocation,
        CheckLayerProperties_AdvisableZ,
        CheckLayerProperties_MissingZ,
        CheckLayerProperties_NeedReprojection,
        CheckLayerRenderer,
        CheckLayerRenderer_UnSupported,
        CheckLayerTimeProperties,
        CheckLayerTimeRefCoverage,
        CheckLayerTimeReferences,
        CheckLayerVersion_IncompatibleClientVersion,
        CheckLegend_Desc,
        CheckMapFrame,
        CheckMapProperties_SceneViewingModeUseLocal,
        CheckMapService_DynamicExtent_Expanded,
        CheckMapService_NoCachedScale,
        CheckMapService_NotTiledServiceSpecifiedCacheScales,
        CheckMapService_StaleCachedScales,
        CheckMap_PolyghonUseMaptopscene,
        CheckMap_ReferenceScale,
        CheckMap_TerrainTilingScheme,
        CheckMap_VerticalExaggeration,
        CheckMap_ViewingMode,
        CheckRelatesAndRelationshipClasses,
        CheckSQLQuery,
        CheckWebLayerProperties_IncompleteTimeReference_Layer,
        CheckWebLayerProperties_IncompleteTimeReference_Table,
        CheckWebLayerProperties_NoIMSScales,
        CheckWebLayerProperties_ValidDatasourceServiceConfiguration,
        CheckWebLayerProperties_ValidServiceConfiguration,
        CheckWebMap_AnonymousPrivilege,
        CheckWebMap_GeneralPrivilege,
        CheckWebMap_ReferenceSetting,
        CheckWebRenderer,
        MapProject_KeepOriginal_Note,
        Map_ProjectionNotMatch_Warning,
        PublishCheckScene_NoImportBasemapLayer,
        ValidateDatabaseConnection_3DPackage,
        // The warning that the shared data has fields of types that older clients can't read.
        NewFieldTypes
    }

    /// <summary>The kinds of the entries of an analyzer result's object info (its types, beside its typeIDs).</summary>
    internal enum AnalyzeObjectType
    {
        AnalyzeObjectType_Unknown = 0,
        AnalyzeObjectType_FileName,
        AnalyzeObjectType_Url,
        AnalyzeObjectType_ServerURL,
        AnalyzeObjectType_DatabaseConType,
        AnalyzeObjectType_DisplayedConnStr,
        AnalyzeObjectType_ConnStr
    }

    /// <summary>The kinds of map members that an analyzer result's object info names.</summary>
    internal enum AnalyzeItemObjectType
    {
        aoUnknown = 0,
        aoMap,
        aoLayer,
        aoStandaloneTable,
        aoStandaloneVideo
    }

    /// <summary>The kinds of data that an analyzer result's object info names.</summary>
    internal enum enumAnalyzerObjectType
    {
        analyzerObjectTypeUnknown = 0,
        analyzerObjectTypeFeatureClass,
        analyzerObjectTypeTable
    }

    /// <summary>
    /// The bases of the sharing errors' codes: an analyzer code plus the Python errors' base is its help topic. No file
    /// gives the base's number, so the help topic is the analyzer code itself.
    /// </summary>
    internal enum eSharingErrorCodeBase
    {
        pythonErrorCodeBase = 0
    }

    /// <summary>The analyzer's error codes for map properties that the map solution clears.</summary>
    internal enum eErrorCodes
    {
        mapIPSAwareIsSetButDatasetNotOnline = 1,
        mapIPSPositioningPropertyIsSetButDatasetNotOnline
    }
}
