/*
 * Declares the COM contracts for calling a native service from managed code. The file holds
 * read-only record interfaces (project images, image links, their locations and estimates, point
 * sets, control sync results), by-value parameter structs, an enum, and the IDrone2MapService
 * interface that takes and returns them. Every interface is ComImport and InterfaceIsIUnknown, so
 * a method's slot comes from its position: adding or moving a member anywhere but the end shifts
 * every later slot away from the native vtable. PreserveSig is not set, so a failure HRESULT
 * surfaces as a COMException. Strings cross as BSTRs, record lists as SAFEARRAYs, and geometries
 * as raw pointers.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ServiceContracts
{
    /// <summary>
    /// INewProjectImage Interface.
    /// </summary>
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("32F56120-A3B7-4898-9B7E-200FE6341766")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INewProjectImageInterop
    {
        /// <summary>
        /// A BSTR return is turned into a managed string, and the marshaler frees the native copy;
        /// the same holds for every BStr-returning getter below.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCameraIdentifier();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetImagePath();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetImageName();

        /// <summary>
        /// The position getters and the Omega/Phi/Kappa and Yaw/Pitch/Roll angle getters each
        /// return a plain double that needs no marshaling; this contract does not fix their units.
        /// </summary>
        double GetLat();

        double GetLon();

        double GetAlt();

        double GetOmega();

        double GetPhi();

        double GetKappa();

        double GetYaw();

        double GetPitch();

        double GetRoll();

        /// <summary>
        /// The date comes back as text rather than a DateTime, so parsing and its failure cases are
        /// left to the caller.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDateTaken();

        /// <summary>
        /// I1 reads the result as a single byte, so the native method must return a one-byte value
        /// rather than a two-byte VARIANT_BOOL; any nonzero byte reads as true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsEnabled();

        /// <summary>
        /// Accuracy is reported per axis as three separate doubles.
        /// </summary>
        double GetXAccuracy();

        double GetYAccuracy();

        double GetZAccuracy();
    }

    //These should match ArcGIS.Desktop.Internal.DesktopService.ImageServiceDataType
    internal enum ImageServiceDataType
    {
        /// <summary>
        /// Travels out of GetImageServiceDataType as a four-byte integer, so only the numbers
        /// matter: a native value outside 0 to 7 still casts to this enum without error, just with
        /// no named member.
        /// </summary>
        esriImageServiceDataTypeGeneric = 0,
        esriImageServiceDataTypeRGB = 1,
        esriImageServiceDataTypeElevation = 2,
        esriImageServiceDataTypeThematic = 3,
        esriImageServiceDataTypeProcessed = 4,
        esriImageServiceDataTypeVectorUV = 5,
        esriImageServiceDataTypeVectorMagDir = 6,
        esriImageServiceDataTypeScientific = 7
    };

    /// <summary>
    /// IImageLink Interface.
    /// </summary>
    [Guid("99C46573-9C6D-4986-B9E6-DB1FA753A798")]
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IImageLinkInterop
    {
        /// <summary>
        /// The three ids come back as separate BSTR strings, and nothing in this contract checks
        /// that they are consistent with each other.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetId();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetControlId();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetImageId();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetImagePath();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetImageName();

        double GetScale();

        /// <summary>
        /// GetX and GetY are separate from GetGeoX and GetGeoY; per the HasGeolocation note, only
        /// the Geo pair depends on that check.
        /// </summary>
        double GetX();

        double GetY();

        /// <summary>
        /// The link type is a bare int rather than an enum, so any range check falls to the caller.
        /// </summary>
        int GetLinkType();

        //Geolocation from input data is optional, so HasGeolocation() should be checked
        [return: MarshalAs(UnmanagedType.I1)] bool HasGeolocation();

        double GetGeoX();

        double GetGeoY();
    }

    /// <summary>
    /// IImageLinkLocation Interface.
    /// </summary>
    [Guid("10014A75-80F0-4C5A-BC3A-9186A4BC082E")]
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IImageLinkLocationInterop
    {
        /// <summary>
        /// A location is just an id plus X and Y; GetGeolocationForImageLinks returns an array of
        /// these, sized by the native side.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetId();

        double GetX();

        double GetY();
    }

    /// <summary>
    /// IImageLinkEstimate Interface.
    /// </summary>
    [Guid("F52DFEA8-679C-473F-BE0F-E8AEE05345FF")]
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IImageLinkEstimateInterop
    {
        /// <summary>
        /// An estimate pairs an image path with a score and an X/Y position;
        /// GetInfoForPixelCoordinates returns an array of them.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetImagePath();

        double GetScore();

        double GetX();

        double GetY();
    }

    /// <summary>
    /// IPointSet Interface.
    /// </summary>
    [Guid("7B80D04B-420A-4BD5-B8DC-812E1AE14F19")]
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPointSetInterop
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetId();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetName();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetControlTypeName();

        /// <summary>
        /// A point set exposes only a count of its image links, not the links themselves;
        /// SynchronizeControl receives point sets and image links as separate arrays.
        /// </summary>
        int GetImageLinkCount();
    }

    /// <summary>
    /// ISynchronizeControlResponse Interface.
    /// </summary>
    [Guid("A0E6A50C-B6F5-4798-8B47-57D1B88FFA38")]
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ISynchronizeControlResponseInterop
    {
        /// <summary>
        /// SynchronizeControl and AppendImageLinksToSharingControl return this, reporting through
        /// two one-byte bools whether Mtp changes and control-point changes were made.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool GetMtpChangesMade();

        [return: MarshalAs(UnmanagedType.I1)]
        bool GetControlPointChangesMade();
    }

    //These should match ArcGIS.Desktop.Internal.DesktopService.MapNoteCreationParameters
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal struct MapNoteCreationParameters
    {
        /// <summary>
        /// The struct is marshaled by value with C#'s default sequential layout, so field order
        /// here is the native field order. Each string field is allocated as a BSTR for the
        /// duration of the call.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProjectDataGdbPath;

        [MarshalAs(UnmanagedType.BStr)]
        public string MapNotesPolygonFCName;

        [MarshalAs(UnmanagedType.BStr)]
        public string MapNotesLineFCName;

        [MarshalAs(UnmanagedType.BStr)]
        public string MapNotesPointFCName;

        [MarshalAs(UnmanagedType.BStr)]
        public string MapNotesTextFCName;
        /// <summary>
        /// An interface pointer embedded in the struct, passed as a COM reference rather than
        /// copied field by field.
        /// </summary>
        public INativePropertySet FieldProperties;
    };

    //These should match ArcGIS.Desktop.Internal.DesktopService.MergeRasterTilesParameters
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal struct MergeRasterTilesParameters
    {
        /// <summary>
        /// Two 32-bit ints come first and are followed by five BSTR pointers; inserting or
        /// reordering fields shifts every offset the native side reads.
        /// </summary>
        public int CompressionQuality;
        public int TileSize;

        /// <summary>
        /// NoData is carried as text, not as a number, so its format is whatever the native side
        /// parses.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string NoData;

        [MarshalAs(UnmanagedType.BStr)]
        public string Compression;

        [MarshalAs(UnmanagedType.BStr)]
        public string ResamplingMethod;

        [MarshalAs(UnmanagedType.BStr)]
        public string NoDataMethod;

        [MarshalAs(UnmanagedType.BStr)]
        public string OutSrXML;
    }

    //These should match ArcGIS.Desktop.Internal.DesktopService.NewBatchProjectParameters
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal struct NewBatchProjectParameters
    {
        public int ProjectId;

        /// <summary>
        /// The one-byte bool after the int forces padding before the next BSTR pointer. Changing
        /// its MarshalAs changes the struct's size and every later offset.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool IsSceneEnabled;

        [MarshalAs(UnmanagedType.BStr)]
        public string ReferenceDEMFolder;

        [MarshalAs(UnmanagedType.BStr)]
        public string BatchProjectsJsonPath;

        [MarshalAs(UnmanagedType.BStr)]
        public string ProjectDataGdbPath;

        [MarshalAs(UnmanagedType.BStr)]
        public string ProjectSpatialReferenceXML;

        /// <summary>
        /// Like MapNoteCreationParameters, the property set travels as an embedded COM interface
        /// pointer.
        /// </summary>
        public INativePropertySet FieldProperties;

        /// <summary>
        /// The enum is embedded by value as its numeric value, so its members must keep the native
        /// numbering.
        /// </summary>
        public ProcessingEngineEnum Engine;
    };

   
    /// <summary>
    /// IDrone2MapService Interface.
    /// </summary>
    [System.Runtime.InteropServices.Guid("86B4D326-0DB2-4E19-A1ED-A8920C420BB5")]
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IDrone2MapService
    {
        /// <summary>
        /// The managed logger crosses as a COM callable wrapper, through which the native side can
        /// call Log.
        /// </summary>
        void SetLogger(IDrone2MapLoggingService loggingService);
        [return: MarshalAs(UnmanagedType.BStr)]
        string DecryptString(string encrypted);
        /// <summary>
        /// Results arrive only through the three out parameters: the two strings as BSTRs and
        /// remember as a one-byte bool. The method's own return is void.
        /// </summary>
        void GetSharingCredentials(string hostname, [MarshalAs(UnmanagedType.BStr)] out string u, [MarshalAs(UnmanagedType.BStr)] out string p, [MarshalAs(UnmanagedType.I1)] out bool remember);

        void CreateControlFeatureClass(CreateControlFeatureClassParameters createParams);
        /// <summary>
        /// zEnabled is marked I1 here, so the native side receives a single byte, unlike the
        /// unattributed bools further down.
        /// </summary>
        void CreateFeatureClass(string workspacePath, string fcName, mitaDorType geometryType, string spatialReferenceXML, [MarshalAs(UnmanagedType.I1)] bool zEnabled);
        /// <summary>
        /// The raster description comes back as a native property set; includeBandNames crosses as
        /// one byte.
        /// </summary>
        INativePropertySet QueryRasterInfo(string dataConnectionXML, [MarshalAs(UnmanagedType.I1)] bool includeBandNames);
        void CreateFlightFeatures(FlightFeatureParameters newProjectParams);
        void InitializeNewBatchProject(NewBatchProjectParameters newProjectParams);
        void CreateFGDB(string fgdbPath);
        [return: MarshalAs(UnmanagedType.BStr)]
        string SetRasterTypeParameters(string inRasterTypeName, INativePropertySet pParameters, string outRasterTypeName);
        INativePropertySet QueryRasterTypeParameters(string rasterTypeName, string dataConnectionXml);
        INativePropertySet QueryAllDataSourceInfo(string dataConnectionXml, INativePropertySet pOverriddenProperties);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetServiceConnectionFromURL(string serviceUrl);

        void GenerateAdjustmentReport(QualityReportParameters qualityReportParameters);

        /// <summary>
        /// I4 makes the result a four-byte integer that is read straight into ImageServiceDataType.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I4)]
        ImageServiceDataType GetImageServiceDataType(string imageServiceUrl);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetImageServiceExtent(string imageServiceUrl);
        /// <summary>
        /// The control points to add and to remove travel as two separate SAFEARRAYs of IUnknown,
        /// each element wrapped for IControlPointInterop on the managed side.
        /// </summary>
        void UpdateControlFeatureClass(string fgdbPath, string controlFcName, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IControlPointInterop[] addControlPoints, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IControlPointInterop[] removeControlPoints, ProcessingEngineEnum engine);
        void ShareServiceItem([MarshalAs(UnmanagedType.I1)] bool shareToOrg, [MarshalAs(UnmanagedType.I1)] bool shareToPublic, string sharedGroupIDs, string serviceItemID, string portalURL, string userName);
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsServiceNameAvailable(ServiceAvailableInfo serviceInfo);
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFederatedServersJson(string portalUrl);
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetServerConnectionString(string serverUrl, string username);
        /// <summary>
        /// The return has no MarshalAs, but a string returned from a COM interface method marshals
        /// as a BSTR by default.
        /// </summary>
        string CreateDrawingInfoJSON(int projectID, string mapUri, string featureLayerUri);
        void CreateMensurationPointFeatureClass(CreateFeatureClassParameters createParams);
        void CreateMensurationLineFeatureClass(CreateFeatureClassParameters createParams);
        void CreateMensurationAreaFeatureClass(CreateFeatureClassParameters createParams);
        void CreateMensurationVolumeFeatureClass(CreateFeatureClassParameters createParams);

        /// <summary>
        /// The distance unit is a bare int, while ConvertArea takes an esriAreaUnits enum; both
        /// cross as integers.
        /// </summary>
        double ConvertDistance(double value, int distanceUnit);
        double ConvertArea(double value, esriAreaUnits areaUnit);
        /// <summary>
        /// The geometry is a raw pointer, so the interop marshaler neither AddRefs nor Releases it.
        /// Its lifetime stays with the code that obtained it. The estimates come back as a
        /// SAFEARRAY of IUnknown.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IImageLinkEstimateInterop[] GetInfoForPixelCoordinates(string mdPath, string imageId, IntPtr geometry);
        void CreateElevationProfileFeatureClass(CreateFeatureClassWithNameParameters createParams);
        void CreateElevationProfileFeature(string gdbPath, string elevationProfileLFCName, IntPtr geometry, string profileName, string source, string color, string inDemPath);
        void UpdateElevationProfileFeature(string gdbPath, string fcName, long oid, string name, string color);
        /// <summary>
        /// layerPaths has no MarshalAs; a string array on a COM interface defaults to a SAFEARRAY
        /// of BSTR, as do fieldNames and NoData below.
        /// </summary>
        void RemoveMapLayers(int repositoryID, string mapPath, string[] layerPaths);
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLASDataSetSpatialReference(string lasPath);
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDefaultTransformation(string fromSpatialReferenceXML, string toSpatialReferenceXML, string envelopeXML, [MarshalAs(UnmanagedType.I1)] bool findHvTransform);
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTransformationDetailsByName(string transformationName, [MarshalAs(UnmanagedType.I1)] bool findHvTransform);

        [return: MarshalAs(UnmanagedType.I1)]
        bool IsTransformationNeeded(string fromSpatialReferenceXML, string toSpatialReferenceXML);
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetRasterDataSetSpatialReference(string rasterPath);

        /// <summary>
        /// The VARIANT_BOOL return is two bytes, with VARIANT_TRUE as -1. The version text, version
        /// level and error hint arrive only through the out parameters.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetDocumentVersion(string projectOrPackageUri, [MarshalAs(UnmanagedType.BStr)] out string docVersion, out int versionLevel, [MarshalAs(UnmanagedType.BStr)] out string errorHint);

        /// <summary>
        /// The control points, point sets and image links each cross as their own SAFEARRAY of
        /// IUnknown; the engine value is passed as its integer.
        /// </summary>
        ISynchronizeControlResponseInterop SynchronizeControl(string fgdbPath, string mdName, string controlFcName, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IControlPointInterop[] control, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IPointSetInterop[] pointSets, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IImageLinkInterop[] imageLinks, ProcessingEngineEnum engine);

        ISynchronizeControlResponseInterop AppendImageLinksToSharingControl(string fgdbPath, string controlFcName, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IImageLinkInterop[] imageLinks, ProcessingEngineEnum engine);
        /// <summary>
        /// The marshaler converts the returned SAFEARRAY of IUnknown into IImageLinkLocationInterop
        /// wrappers; an empty array is a valid result.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
        IImageLinkLocationInterop[] GetGeolocationForImageLinks(string mdPath, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IImageLinkInterop[] imageLinks);

        /// <summary>
        /// The two unattributed bools marshal as VARIANT_BOOL by default, unlike the I1 bools
        /// elsewhere; ignorePaths is marked explicitly as a SAFEARRAY of BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
        ID2MImageCollectionImageInterop[] QueryMosaicDatasetImages(string mdPath, bool queryItemURIPaths, bool queryDatasetPaths, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] ignorePaths);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool MosaicDatasetHasStereoModel(string mdPath);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool SpatialReferenceVCSIsSpheroidal(string srXml);

        //550 support
        IntPtr GetGeometriesFromDataConnection([In] string dataConnectionXml); //returns IGeometryCollection

        /// <summary>
        /// These four take and return raw pointers with no marshaling, so the runtime manages
        /// neither the argument's nor the result's lifetime.
        /// </summary>
        IntPtr StripZFromGeometries([In] IntPtr hGeometries); //takes an IGeometryCollection and returns an IGeometryCollection

        IntPtr EnableZOnGeometries([In] IntPtr hGeometries); //takes an IGeometryCollection and returns an IGeometryCollection

        IntPtr StripMFromGeometries([In] IntPtr hGeometries); //takes an IGeometryCollection and returns an IGeometryCollection

        IntPtr StripMAndZFromGeometries([In] IntPtr hGeometries); //takes an IGeometryCollection and returns an IGeometryCollection

        /// <summary>
        /// Camera lookups return native property sets; the caller reads whatever keys the native
        /// side fills.
        /// </summary>
        INativePropertySet FindClosestCameraModelInSystemCamDB(string datasetPath);
        INativePropertySet FindCameraModelInSystemCamDB(string make, string model);
        INativePropertySet GetInternalCameraParameters(string datasetPath, string cameraId);

        void DeleteFields(string gdbPath, string fcName, string[] fieldNames);
        double GetMosaicDatasetBoundaryArea(string mdPath);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool MosaicDatasetHasSeamlines(string mdPath);
        void SetMosaicDatasetTimestamp(string mdPath, string timestamp);
        /// <summary>
        /// oids is a long array of 64-bit values, which crosses as a SAFEARRAY by default.
        /// </summary>
        void SetMosaicDatasetZOrder(string mdPath, long[] oids, int zOrder);
        INativePropertySet GetMosaicDatasetZOrderNulls(string mdPath);
        INativePropertySet GetMosaicDatasetZOrderNotNulls(string mdPath);
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetVerticalCoordinateSystemName(string srXML);
        void CreateMapNotesFeatureClasses(MapNoteCreationParameters parms);
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetControlDifferences(string solutionPointsTablePath, string tiePointsTablePath, long type);
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTiePointResiduals(string solutionPointsTablePath);
        /// <summary>
        /// showLegend has no MarshalAs, so it crosses as a VARIANT_BOOL. The same holds for
        /// clearExisting, isNullable, isRequired, pCompositeNoData, addReportField and the filter
        /// flags of FindValidVCSForHCS.
        /// </summary>
        void CreateChart(int projectId, string mapPath, string layerPath, string chartType, string chartName, string chartTitle, bool showLegend, string legendTitle);
        void AddChartSeries(int projectId, string mapPath, string layerPath, string chartName, string cimChartSeriesXml, bool clearExisting);
        void SetChartAxis(int projectId, string mapPath, string layerPath, string chartName, string axisTitleX, string axisTitleY, string xFormat, string yFormat);
        void SaveChartGraphics(int projectId, string layerPath, string chartName, string imageFilePath, int width, int height);
        void GenerateOverlapRaster(string mdPath, string imageFilePath);
        void ResampleMosaicDataset(string mdPath, int imageWidth, string imageFilePath);
        long GetMosaicDatasetFeatureCount(string mdPath, string pWhereClause);
        /// <summary>
        /// The field is added with the given type and nullability; the long result is whatever the
        /// native side returns.
        /// </summary>
        long AddFieldToFeatureClass(string gdbPath, string fcName, string fieldName, string fieldAlias, esriFieldType fieldType, bool isNullable, bool isRequired);
        void GetRasterLODInfos(string rasterPath, D2MTileCacheFormat format, string outputTileCacheXMLPath);
        int GetGetNumberOfCudaDevices();
        int GetCudaPCIBusId(int nDevice);
        void ClearStatsHistFromSharedRasterPropertiesCache(string rasterPath);
        void RecalculateFeatureClassExtent(string fcPath);
        /// <summary>
        /// noData is passed as 64-bit longs in a SAFEARRAY, and pKeyProperties as an interface
        /// pointer.
        /// </summary>
        void SetRasterProperties(string rasterPath, string datatype, long[] noData, INativePropertySet pKeyProperties);

        void DefineMosaicDatasetNoData(string mdPath, string[] NoData, bool pCompositeNoData);
        void CreateCatalogDataset(string gdbPath, string catName, string srXml, bool addReportField);
        /// <summary>
        /// items has no MarshalAs, so the interface array crosses as a SAFEARRAY by default, while
        /// GetCatalogDatasetFeatures names VT_UNKNOWN explicitly for its return.
        /// </summary>
        void CreateCatalogDatasetFeatures(string gdbPath, string fcName, ICatalogDatasetItemInterop[] items);

        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] ICatalogDatasetItemInterop[] GetCatalogDatasetFeatures(string gdbPath, string fcName);
        /// <summary>
        /// Like oids in SetMosaicDatasetZOrder, these object ids cross as a SAFEARRAY of 64-bit
        /// longs.
        /// </summary>
        void DeleteFeatureClassFeatures(string gdbPath, string fcName, long[] oids);
        void UpdateCatalogDatasetFeatures(string gdbPath, string fcName, ICatalogDatasetItemInterop[] items);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLASExtent(string lasPath);
        void CreateFeatureDataset(string gdbPath, string featureDatasetName, string srXml);
        void DeleteFeatureClass(string fgdbPath, string fcName);
        void DeleteFeatureDatasetFeatureClass(string fgdbPath, string featureDataset, string fcName);
        void DeleteFeatureDataset(string fgdbPath, string fdName);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool IsRJPG(string jpgPath);

        /// <summary>
        /// The validated name comes back as a BSTR, which may differ from the name passed in.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string ValidateGeodatabaseTableName(string tableName, string workspacePath);
        INativePropertySet QueryRasterMetadata(string dataConnectionXML);


        /// <summary>
        /// The matching ids come back as a SAFEARRAY of 32-bit ints. Each optional filter is passed
        /// as a value together with its own bool flag.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] FindValidVCSForHCS(CoordinateSystemFilterContext coordinateSystemFilterContext, bool extentFilterSet, string envelopeXML, bool projectionPropertyFilterSet, ProjectionPropertyType projectionProperty, bool gcsWkidFilterSet, int gcsWkid);

        void ClearCaches();
    }
}
