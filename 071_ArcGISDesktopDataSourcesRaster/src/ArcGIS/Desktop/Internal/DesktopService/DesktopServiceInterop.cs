/*
 * Declares the managed side of a COM boundary with a raster service. It has one interface that
 * managed code calls for training-sample editing, a set of callback interfaces the service calls
 * back through, value structs that cross the boundary, and integer enums both sides share. None of
 * these types has a body: the runtime builds the call proxies from the attributes, so the
 * attributes, method order and field order are the whole contract. Strings marked BStr cross as
 * BSTRs, integer arrays come back as SAFEARRAYs of 32-bit ints, and geometry or points pass as
 * nint handles.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	/// <summary>
	/// ComImport with InterfaceIsIUnknown means each method is a vtable slot taken in declaration
	/// order right after the IUnknown methods, so inserting, removing or reordering a member shifts
	/// every later slot and makes calls land on the wrong native method.
	/// </summary>
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("A5A121CC-3119-4235-8648-9B3C4CAC9939")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ITrainingSampleManager
	{
		/// <summary>
		/// The I1 attribute makes the boolean result travel as a single byte. The bool parameters
		/// carry no attribute and keep the default COM boolean marshaling, so the result and the
		/// parameters use different sizes.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I1)]
		bool Startup(int viewerId, LayerURI srcLayerInfo, bool pxlSpace);
		void Shutdown();
		void Activate();
		void Deactivate();
		void SetSchema(string schema);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSchema();
		[return: MarshalAs(UnmanagedType.I1)]
		bool IsRegionSitesMode();
		[return: MarshalAs(UnmanagedType.I4)]
		int AddSample(PixelClassDef classDef, nint hSiteGeometry);
		[return: MarshalAs(UnmanagedType.I4)]
		int AddLabeledImageAsSample(PixelClassDef classDef);
		[return: MarshalAs(UnmanagedType.I4)]
		int DuplicateSample(int id, double startTime, double endTime);
		[return: MarshalAs(UnmanagedType.I1)]
		bool DeleteSamples(int[] ids);
		/// <summary>
		/// [In][Out] with ref copies the caller's struct to the native side and copies the filled
		/// fields back, so the caller must pass an existing TrainingSampleInfo variable.
		/// </summary>
		void GetSampleInfo(int id, [In][Out] ref TrainingSampleInfo tsInfo);
		[return: MarshalAs(UnmanagedType.I4)]
		int MergeSamples(int[] ids);
		/// <summary>
		/// The result comes back as a SAFEARRAY of 32-bit integers, so the managed array length
		/// comes from the array itself and no separate count is returned.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] SplitSample(int id);
		[return: MarshalAs(UnmanagedType.I1)]
		bool SetSegmentedRaster(ESRI.ArcGIS.ItemIndex.ItemInfoValue segItemInfo);
		[return: MarshalAs(UnmanagedType.I1)]
		bool SetSegmentedRasterLayer(LayerURI segRasterLayer);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetCatalogItemInfosFromMosaicRastersRFxLayer(LayerURI layer);
		/// <summary>
		/// The int array is the return value. The connection XML comes back separately through the
		/// out BSTR, so a caller needs both to use the result.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] SetOperationalItemOfImageCollection(LayerURI layer, int iid, bool pxlSpace, [MarshalAs(UnmanagedType.BStr)] out string opItemDataConnXml);
		/// <summary>
		/// Returns a native handle as nint. overSimplified is written back as a single byte through
		/// the I1 out parameter.
		/// </summary>
		nint SelectSegmentAt(nint hPoint, bool useDisplayRes, [MarshalAs(UnmanagedType.I1)] out bool overSimplified);
		void ToggleSampleSelectionState(int[] ids);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] SelectSamplesAt(nint hPoint);
		[return: MarshalAs(UnmanagedType.BStr)]
		string SelectAndEditSample(esriTrainingSampleEditMode editMode, string input);
		void ZoomToSamples(int[] ids);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] Load(ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfo);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] LoadFromLayer(LayerURI samplesLayerURI);
		/// <summary>
		/// isSaveAs is a plain bool parameter with default marshaling, while the result is a
		/// one-byte bool.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I1)]
		bool Save(ESRI.ArcGIS.ItemIndex.ItemInfoValue wksInfo, string itemName, bool isSaveAs);
		void ProcessEvent(string eventType);
	}

	/// <summary>
	/// Has no StructLayout attribute, so the C# default sequential layout applies: field order here
	/// is the field order the native side reads, and reordering or inserting fields breaks the
	/// exchange.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal struct ImportGCPParams
	{
		/// <summary>
		/// An interface field with no MarshalAs, so it crosses as an interface pointer rather than
		/// as copied data.
		/// </summary>
		public IOrthoWorkspaceInfoInterop WksInfo;
		[MarshalAs(UnmanagedType.BStr)]
		public string XFieldName;
		[MarshalAs(UnmanagedType.BStr)]
		public string YFieldName;
		[MarshalAs(UnmanagedType.BStr)]
		public string ZFieldName;
		[MarshalAs(UnmanagedType.BStr)]
		public string TagFieldName;
		[MarshalAs(UnmanagedType.BStr)]
		public string TypeFieldName;
		[MarshalAs(UnmanagedType.BStr)]
		public string XYAccuracyFieldName;
		[MarshalAs(UnmanagedType.BStr)]
		public string ZAccuracyFieldName;
		[MarshalAs(UnmanagedType.BStr)]
		public string ImageXFieldName;
		[MarshalAs(UnmanagedType.BStr)]
		public string ImageYFieldName;
		[MarshalAs(UnmanagedType.BStr)]
		public string ImageIDFieldName;
		[MarshalAs(UnmanagedType.BStr)]
		public string FromSpatialReference;
		[MarshalAs(UnmanagedType.BStr)]
		public string ToSpatialReference;
		[MarshalAs(UnmanagedType.BStr)]
		public string Transformation;
		[MarshalAs(UnmanagedType.BStr)]
		public string VerticalTransformation;
		[MarshalAs(UnmanagedType.BStr)]
		public string GCPTablePath;
		[MarshalAs(UnmanagedType.BStr)]
		public string GCPImageChipPath;
		[MarshalAs(UnmanagedType.BStr)]
		public string GCPImageSuffix;
		/// <summary>
		/// The only non-string field after the workspace interface. It has no MarshalAs and uses
		/// the default boolean marshaling for struct fields.
		/// </summary>
		public bool ImportWithinCurrentExtent;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal struct MergeClassInfo
	{
		public int ID;
		public double PixelValue;
		/// <summary>
		/// Embeds a whole PixelClassDef by value, so MergeClassInfo's native layout includes
		/// PixelClassDef's fields inline and changes whenever PixelClassDef changes.
		/// </summary>
		public PixelClassDef NewClassInfo;
	}

	/// <summary>
	/// Unlike the other structs here, this one is marked ComVisible(true), which exposes it to COM
	/// type export.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[ComVisible(true)]
	internal struct MosaicAnalysisResult
	{
		public esriMosaicAnalysisResultID ID;
		public esriMosaicAnalysisResultType Type;
		public esriMosaicAnalysisResultStatus Status;
		[MarshalAs(UnmanagedType.BStr)]
		public string Description;
		[MarshalAs(UnmanagedType.I4)]
		public int ItemsCount;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal struct OpenOrthoWksParams
	{
		public int ProjectID;
		[MarshalAs(UnmanagedType.BStr)]
		public string WorkspacePath;
		[MarshalAs(UnmanagedType.BStr)]
		public string WorkflowMapPath;
		public bool IsOpenForSession;
	}

	/// <summary>
	/// Both AddSample and AddLabeledImageAsSample receive this struct by value, so changes made on
	/// the native side never reach the caller's copy.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal struct PixelClassDef
	{
		[MarshalAs(UnmanagedType.BStr)]
		public string Code;
		[MarshalAs(UnmanagedType.BStr)]
		public string Name;
		public int Value;
		public int Color;
		/// <summary>
		/// StartTime and EndTime are doubles, the same type used by DuplicateSample's time range
		/// and TrainingSampleInfo.
		/// </summary>
		public double StartTime;
		public double EndTime;
	}

	/// <summary>
	/// Public, unlike its neighbours, because it appears in the ref parameter of the raster service
	/// callback. The I1 fields are single-byte booleans, so changing them to default marshaling
	/// would alter the struct's size.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public struct RasterDataOptimizationParams
	{
		[MarshalAs(UnmanagedType.BStr)]
		public string DatasetName;
		[MarshalAs(UnmanagedType.I1)]
		public bool SaveCalculateStatisticsOption;
		[MarshalAs(UnmanagedType.I1)]
		public bool SaveBuildPyramidsOption;
		public int ResamplingType;
		public int CompressionType;
		public int CompressionQuality;
		public int SkipFactorX;
		public int SkipFactorY;
		[MarshalAs(UnmanagedType.BStr)]
		public string IgnoreValues;
		[MarshalAs(UnmanagedType.I1)]
		public bool BuildPyramids;
		[MarshalAs(UnmanagedType.I1)]
		public bool CalculateStatistics;
		public int DialogYes0No1Cancel2;
	}

	/// <summary>
	/// S_OK is zero and every other member is negative. Under the COM HRESULT convention a negative
	/// value signals failure, so a check like value &lt; 0 treats all of these E_ codes as errors
	/// and only S_OK as success.
	/// </summary>
	public enum RasterServiceErrorCodes : int
	{
		S_OK = 0,
		E_RASTER_TOO_MANY_UNIQUE_VALUES = -2147188705,
		E_DOWNLOAD_LIMIT_EXCEEDED = -2147220992,
		E_DOWNLOAD_NOT_ENABLED = -2147220991,
		E_DOWNLOAD_SOURCE_NOT_SUPPORTED = -2147220990,
		E_DOWNLOAD_QUERY_FAILED = -2147220989,
		E_DOWNLOAD_NO_SELECTION = -2147220988,
		E_DOWNLOAD_FAILED = -2147220987,
		E_DOWNLOAD_CONVERT_FAILED = -2147220986,
		E_CHANGE_DETECTION_LANDTRENDR_MIN_OBS = -2147220985,
		E_CHANGE_DETECTION_CCDC_NO_TIME_DIMENSION = -2147220984,
		E_CHANGE_DETECTION_CCDC_NUM_SLICES = -2147220983,
		/// <summary>
		/// The values are not consecutive after E_CHANGE_DETECTION_CCDC_NUM_SLICES (-2147220983
		/// then -2147220976), so code must match members by name and must not compute them by
		/// offset.
		/// </summary>
		E_CHANGE_DETECTION_CCDC_TIME_RANGE_NOT_ENOUGH = -2147220976,
		E_CHANGE_DETECTION_BUILD_TRANSPOSE = -2147220975,
		E_DOWNLOAD_MAX_SIZE = -2147220974,
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal struct RegionGrowSeedInfo
	{
		public int ID;
		public bool Enabled;
		public double Value;
		public double Radius;
		public double Threshold;
		/// <summary>
		/// Marked as a SAFEARRAY field, so the id list crosses as a self-describing array rather
		/// than as a bare pointer plus length.
		/// </summary>
		[MarshalAs(UnmanagedType.SafeArray)]
		public int[] BulkUpdateIDs;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal struct RemapInfo
	{
		public int ID;
		public bool Enabled;
		public double MinValue;
		public double MaxValue;
		public double OutValue;
		/// <summary>
		/// Same SAFEARRAY marshaling as RegionGrowSeedInfo.BulkUpdateIDs. The remaining fields use
		/// default marshaling for their types.
		/// </summary>
		[MarshalAs(UnmanagedType.SafeArray)]
		public int[] BulkUpdateIDs;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal struct SegmentationParams
	{
		public double SpectralDetail;
		public int SpatialDetail;
		public int MinPixelsPerSegment;
		public bool SegmentBoundariesOnly;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal struct TrainingSampleInfo
	{
		public int ID;
		[MarshalAs(UnmanagedType.BStr)]
		public string ClassCode;
		[MarshalAs(UnmanagedType.BStr)]
		public string ClassName;
		public int ClassValue;
		public int ClassColor;
		public int SamplesCount;
		/// <summary>
		/// PixelsCount is a 64-bit long while SamplesCount is 32-bit, so the native struct must use
		/// matching widths, or every later field reads at the wrong offset.
		/// </summary>
		public long PixelsCount;
		public double StartTime;
		public double EndTime;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal struct UpdateOrthoWksPropsParams
	{
		[MarshalAs(UnmanagedType.BStr)]
		public string Name;
		[MarshalAs(UnmanagedType.BStr)]
		public string Description;
		[MarshalAs(UnmanagedType.BStr)]
		public string RMScenarioType;
		[MarshalAs(UnmanagedType.BStr)]
		public string PortalItemDefaultsJSON;
		[MarshalAs(UnmanagedType.BStr)]
		public string HostPortalURL;
		[MarshalAs(UnmanagedType.BStr)]
		public string ParallelProcessingFactor;
		/// <summary>
		/// UnmanagedType.Struct is set explicitly on this nested value, so its marshaling follows
		/// that attribute rather than the default for the field's type.
		/// </summary>
		[MarshalAs(UnmanagedType.Struct)]
		public ESRI.ArcGIS.ItemIndex.ItemInfoValue ImageCollectionIIV;
	}

	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("EC54D18E-DFFB-4904-9CCE-753506A298C9")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface _IBatchEditorCallback
	{
		/// <summary>
		/// Callback interfaces like this are implemented by managed code and called by the native
		/// service, so method order is again the vtable contract.
		/// </summary>
		void OnSearchResultItem(string itemPath, int rowOID, string fxURI, string fxCLSID, string fxTypeName);
	}

	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("C7F7146A-8320-4891-9CC0-210875817939")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface _IDroneImageryCrawlerCallback
	{
		void OnCrawledBatch(string joStr);
	}

	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("BFF08B74-D0E0-49B9-8B2A-CD5FA8EF24EF")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface _IGeoreferencingServiceCallback
	{
		void OnQueryControlPointLinks(string sessionId, int id, [MarshalAs(UnmanagedType.I1)] bool isEnabled, [MarshalAs(UnmanagedType.I1)] bool isSelected, double fromX, double fromY, double toX, double toY, double residualX, double residualY, double residual, double xResidual_i, double yResidual_i, double residual_i, double xResidual_fi, double yResidual_fi, double residual_fi);
		/// <summary>
		/// Every array after ids defaults to null, so a managed caller can leave off trailing
		/// arrays. An implementation must check each optional array for null before indexing it.
		/// </summary>
		void OnControlPointLinksChanged(string sessionId, global::esriControlPointsChangeType type, int[] ids, bool[] isEnabledFlags = null, bool[] isSelectedFlags = null, double[] fromXs = null, double[] fromYs = null, double[] toXs = null, double[] toYs = null, double[] residualXs = null, double[] residualYs = null, double[] residuals = null, double[] residualXs_i = null, double[] residualYs_i = null, double[] residuals_i = null, double[] residualXs_fi = null, double[] residualYs_fi = null, double[] residuals_fi = null);
		void OnControlPointSelectionChanged(string sessionId, int[] ids);
		/// <summary>
		/// Reports the current transformation type along with total and enabled control-point
		/// counts and three RMS figures, all in one call.
		/// </summary>
		void OnTransformationParamsChanged(string sessionId, global::esriRasterGeomXformType type, int totalCPs, int enabledCPs, double fwdRMS, double invRMS, double fwdInvRMS);
	}

	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("4FDE0323-0E60-42EA-B28C-930CB5B56555")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface _IMensurationServiceCallback
	{
		void OnFetchMeasurements(IMeasurementResultInterop[] measurements);
		void OnFetchDistanceMeasurements(IMeasurementResultInterop[] pDistanceMeasurements);
		void OnDEMUpdated(string demPath);
		void OnErrorLogged(string errorMsg);
	}

	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("BB831C9F-44C3-4B77-9D31-930FD92F1C9A")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface _IOrthoMappingServiceCallback
	{
		void OnWorkspaceInfoChanged(string wksId, bool success);
		void OnWorkspaceContentsChanged(string wksId, string path);
		/// <summary>
		/// xyz, xyzAccuracies and residuals are untyped double arrays, so their lengths and element
		/// order are set only by the native caller.
		/// </summary>
		void OnQueryGCPs(string wksId, int oid, int pid, [MarshalAs(UnmanagedType.I1)] bool isCheckPoint, double[] xyz, double[] xyzAccuracies, double[] residuals, int nLinks, string label);
		/// <summary>
		/// isCheckPoint is an int here, while OnQueryGCPs takes a one-byte bool for the same field,
		/// so implementers convert between the two.
		/// </summary>
		void OnGCPCollectionChanged(string wksId, int oid, int pid, int isCheckPoint, double[] xyz, double[] xyzAccuracies, double[] residuals, int nLinks, string label, esriCollectionChangedAction action);
		void OnQueryOverlappingImagesAndTiePointsForGCP(string wksId, int gcpOID, int gcpPID, int imgOID, string imgName, int tpOID, int status, double[] residuals, double score);
		void OnQueryFiducialTemplates(string wksId, int[] oid, string[] camera, string[] loc, string[] path);
		void OnUpdateFiducialTemplate(string wksId, int oid, string name, string path);
		/// <summary>
		/// Parallel arrays, one entry per point index across oids, image, film, map coordinates,
		/// scores, residuals, status and locations, so all arrays must be read with the same index.
		/// </summary>
		void OnQueryFiducialPoints(string wksId, int[] oids, double[] imagex, double[] imagey, double[] filmx, double[] filmy, double[] scores, double[] residuals, double[] mapx, double[] mapy, int[] status, int[] locations, int fcs);
		void OnQueryPointsetProperties(string wksId, int pid, string res, string solutinPoint);
		/// <summary>
		/// tp, sp and mtps are raw handles passed through as nint, and this declaration gives no
		/// ownership over them.
		/// </summary>
		void OnQueryTiePointsInfo(string wksId, int tpOID, int pid, int imageID, nint tp, nint sp, nint mtps, int type, double score, double residual, int status, string name);
		void OnUpdateRmse(string wksId, string gcpRmse, string ckpRmse);
		void OnLogMessage(string wksId, string msg);
		/// <summary>
		/// pointsCount comes alongside the parallel arrays. An implementation should bound its loop
		/// by the arrays it actually receives.
		/// </summary>
		void OnQueryTiePoints(string wksId, int[] pid, int[] oid, int[] imageID, int[] type, double[] score, double[] residual, double[] residualx, double[] residualy, int[] status, string[] name, int[] fids, int pointsCount);
	}

	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("C5BD9C59-8A68-476F-B538-5C278E7A6B5E")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface _IPixelEditorServiceCallback
	{
		void OnRATClassesChanged(string sessionId, bool added, string classInfoJoStr);
		void OnNumberOfRegionsChanged(string sessionId, int[] added, int[] removed, int total);
		void OnRegionSelectionChanged(string sessionId, int[] selected, int[] unselected, string selRgnXml);
	}

	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("B434B96F-31E1-489B-9FF1-21FFDF0B576A")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface _IRFxHistoryCallback
	{
		void OnHistoryLoaded(IRFxHistoryItemInterop[] historyItems);
		void OnHistoryItemAdded(IRFxHistoryItemInterop pNewHistoryItem);
		void OnHistoryItemRemoved(string removedItemID);
		/// <summary>
		/// Changed properties arrive as a native property set keyed by the updated item's id
		/// string, rather than as a whole history item.
		/// </summary>
		void OnHistoryItemUpdated(string updatedItemID, INativePropertySet pUpdatedProperties);
	}

	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("C7F7146A-8320-4891-9CC0-210875817939")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface _IRasterDatasetInfoCallback
	{
		void OnRequestedInfo(string joStr);
	}

	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("A43534CF-A66D-4341-B1D8-CE406F7ECFFB")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface _IRasterServiceCallback
	{
		void OnOperationStatusChanged(string operation, string status);
		/// <summary>
		/// hr is an integer status code of the kind listed in RasterServiceErrorCodes, for example
		/// E_DOWNLOAD_LIMIT_EXCEEDED.
		/// </summary>
		void OnDownloadListComputed(INativePropertySet pItemInfos, int hr, bool isClippingResult);
		void OnReportDownloadStatus(string taskLookupKey, string uri, int completionValue, int hr);
		void OnNotifyHistoryItemStatus(string itemID, string name, esriHistoryItemType type, esriHistoryItemStatus status, bool refresh);
		/// <summary>
		/// The struct is passed by ref, so fields the implementation sets, such as BuildPyramids or
		/// CalculateStatistics, are copied back to the native caller when the call returns.
		/// </summary>
		void OnShowRasterDataOptimizationOptions(ref RasterDataOptimizationParams @params);
	}

	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("69FA8FBB-B210-4659-B32A-4874823AA388")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface _IRasterStatusCallback
	{
		void Start(long min, long max);
		void Step(long pos);
		/// <summary>
		/// Returns an int rather than a bool, so the native caller reads a 32-bit result.
		/// </summary>
		int IsCanceled();
		void ReportStatus(long status, string message);
		void Message(string message);
	}

	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("DBAC6959-0953-4E41-AB22-701A345CAAE7")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface _IStereoMappingServiceCallback
	{
		void OnBetterModelFound(string uri, int index);
		/// <summary>
		/// Parallel arrays indexed by pair, so entry i of every array describes the same stereo
		/// pair.
		/// </summary>
		void OnQueryStereoPairs(string uri, int[] pairIDs, int[] image1IDs, int[] image2IDs, string[] image1Names, string[] image2Names, double[] overlaps, double[] angles, double[] qualities, double[] obliqueAngles);
	}

	internal enum esriACSCommand : int
	{
		GetProps = 0,
		OnPropsChanged = 1,
		SaveToFile = 2,
		GetCloudStoresJSON = 3,
	}

	internal enum esriAreaUnits : int
	{
		esriUnknownAreaUnits = 0,
		esriSquareInches = 1,
		esriSquareFeet = 2,
		esriSquareYards = 3,
		esriAcres = 4,
		esriSquareMiles = 5,
		esriSquareMillimeters = 6,
		esriSquareCentimeters = 7,
		esriSquareDecimeters = 8,
		esriSquareMeters = 9,
		esriAres = 10,
		esriHectares = 11,
		esriSquareKilometers = 12,
		/// <summary>
		/// esriAreaUnitsLast is 13, one past the highest real unit (esriSquareKilometers = 12), so
		/// it can bound a loop over units 1 through 12 without naming a unit itself.
		/// </summary>
		esriAreaUnitsLast = 13,
	}

	internal enum esriCollectionChangedAction : int
	{
		ItemAdded = 0,
		ItemUpdated = 1,
		ItemReplaced = 2,
		ItemMoved = 3,
		ItemRemoved = 4,
		Reset = 5,
	}

	internal enum esriControlPointType : int
	{
		/// <summary>
		/// Numbering starts at 1, so default(esriControlPointType), which is 0, matches no member.
		/// </summary>
		TiePoint = 1,
		GCP = 2,
		CheckPoint = 3,
		ManualTiePoint = 4,
	}

	internal enum esriCrawlerDataSourceType : int
	{
		/// <summary>
		/// Each nonzero member is a distinct power of two, so values can be OR-ed together and
		/// tested by bit, for example File | Folder = 1 | 2 = 3. There is no Flags attribute, so
		/// ToString on such a combination prints the number rather than names.
		/// </summary>
		esriCrawlerDataSourceTypeUnknown = 0,
		esriCrawlerDataSourceTypeFile = 1,
		esriCrawlerDataSourceTypeFolder = 2,
		esriCrawlerDataSourceTypeString = 4,
		esriCrawlerDataSourceTypeOverviewItem = 8,
		esriCrawlerDataSourceTypeRow = 16,
		esriCrawlerDataSourceTypeCatalogItem = 32,
		esriCrawlerDataSourceTypeDatasetName = 64,
		esriCrawlerDataSourceTypeRasterDataset = 128,
		esriCrawlerDataSourceTypeImageService = 256,
		esriCrawlerDataSourceTypeTerrain = 512,
		esriCrawlerDataSourceTypeLasDataset = 1024,
		esriCrawlerDataSourceTypeSearchItem = 2048,
		esriCrawlerDataSourceTypeMapService = 8192,
		esriCrawlerDataSourceTypeCustom = 32768,
	}

	internal enum esriDirectionUnits : int
	{
		/// <summary>
		/// The members are not a sequential range (2, 3, then 9101, 9105, 9106), so they cannot be
		/// used as array indexes or iterated by incrementing.
		/// </summary>
		esriDURadians = 9101,
		esriDUDecimalDegrees = 2,
		esriDUDegreesMinutesSeconds = 3,
		esriDUGradians = 9105,
		esriDUGons = 9106,
	}

	internal enum esriDisplayCoordUnitType : int
	{
		/// <summary>
		/// Unknown is -1, so 0 is a real unit here and default(esriDisplayCoordUnitType) is
		/// esriDCUTypeDecimalDegrees, not unknown.
		/// </summary>
		esriDisplayCUTypeUnknown = -1,
		esriDCUTypeDecimalDegrees = 0,
		esriDCUTypeDegreesDecimalMinutes = 1,
		esriDCUTypeDegreesMinutesSeconds = 2,
		esriDCUTypeMGRS = 3,
		esriDCUTypeUSNationalGrid = 4,
		esriDCUTypeUTM = 5,
	}

	internal enum esriFiducialFilter : int
	{
		None = 0,
		Unresolved = 1,
		ResolvedMinimal = 2,
		ResolvedFull = 3,
		Custom = 4,
	}

	/// <summary>
	/// Members number 0 to 7 with no gaps.
	/// </summary>
	internal enum esriGCPProperty : int
	{
		Type = 0,
		X = 1,
		Y = 2,
		Z = 3,
		XYAccuracy = 4,
		ZAccuracy = 5,
		Status = 6,
		Label = 7,
	}

	internal enum esriImageClassificationMethod : int
	{
		Supervised = 0,
		Unsupervised = 1,
	}

	internal enum esriImageMappingWksType : int
	{
		Ortho = 0,
		Reality = 1,
	}

	internal enum esriInterpolateIrregularDataMethod : int
	{
		esriNearestNeighbor = 0,
		esriBilinear = 1,
		esriTinningLinear = 2,
		esriTinningNaturalNeighbor = 3,
		esriInverseDistanceWeighted = 4,
	}

	internal enum esriMensurationOperation : int
	{
		/// <summary>
		/// There are no members for 11 and 12, so the highest value (13) is not the count of
		/// operations and must not be used to size arrays indexed by operation.
		/// </summary>
		esriMensurationPoint = 0,
		esriMensurationDistanceAndAngle = 1,
		esriMensurationAreaAndPerimeter = 2,
		esriMensurationHeightFromBaseAndTop = 3,
		esriMensurationHeightFromBaseAndTopShadow = 4,
		esriMensurationHeightFromTopAndTopShadow = 5,
		esriMensurationCentroid = 6,
		esriMensurationPoint3D = 7,
		esriMensurationDistanceAndAngle3D = 8,
		esriMensurationAreaAndPerimeter3D = 9,
		esriMensurationVolume = 10,
		esriMensurationCentroid3D = 13,
	}
}
