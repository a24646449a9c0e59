/*
 * Declares COM interop interfaces through which managed code calls native raster services: image
 * classification and change analysis, restore-point information, georeferencing edit sessions, and
 * mensuration. Each interface is imported by its GUID as an IUnknown-based vtable interface, so
 * calls bind by declaration order rather than by name. None of the members use PreserveSig, so a
 * failing HRESULT surfaces as a managed exception and each declared return maps to the native
 * retval parameter. Strings cross as BSTRs, arrays as SAFEARRAYs, and points, geometries and pixel
 * buffers as raw IntPtr values. Georeferencing state is keyed by the session id that
 * OpenEditSession returns, and mensuration results are interface objects that later calls take
 * back.
 */
namespace ArcGIS.Desktop.Internal.DesktopService {
	using System;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using ArcGIS.Core.CIM;
	using ESRI.ArcGIS.ItemIndex;
	using ArcGIS.Core.Data;

	#pragma warning disable 1591

    #region ImageClassificationService
	/// <summary>
	/// The Guid must equal the native interface IID, and the member order must match its vtable
	/// exactly. Inserting, removing or reordering any method shifts every later slot, so calls land
	/// on the wrong native function. EditorBrowsable Never only hides the type from IntelliSense;
	/// it does not restrict access.
	/// </summary>
	[ComImport()]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("b04487db-777d-43a7-9906-9f4c941c3299")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IImageClassificationService {
			/// <summary>
			/// I1 marshals the result as a one-byte bool. Without it, COM interop would expect a
			/// two-byte VARIANT_BOOL, so the attribute has to match the native signature.
			/// </summary>
			[return: MarshalAs(UnmanagedType.I1)]
			bool IsLicensed();

			/// <summary>
			/// Interface marshaling wraps the native object in a runtime callable wrapper, so the
			/// caller holds a live COM object that Marshal.ReleaseComObject can release.
			/// </summary>
			[return: MarshalAs(UnmanagedType.Interface)]
			ITrainingSampleManager CreateTrainingSampleManager();

			[return: MarshalAs(UnmanagedType.Interface)]
			INativePropertySet QueryClassValueMap(LayerURI rasterLayer, bool preferClassValueField);

			/// <summary>
			/// The returned BSTR becomes the method result through the retval mapping.
			/// colorizedAfrFile is a second BSTR written by native code and needs no value before
			/// the call.
			/// </summary>
			[return: MarshalAs(UnmanagedType.BStr)]
			string CreateSegmentationPreviewLayer(LayerURI inputRasterLayer, SegmentationParams segParams, [MarshalAs(UnmanagedType.BStr)] out string colorizedAfrFile);

			[return: MarshalAs(UnmanagedType.I1)]
			bool UpdateSegmentationPreviewLayer(LayerURI segPreviewLayer, SegmentationParams segParams);

			[return: MarshalAs(UnmanagedType.BStr)]
			string CreateVirtualSegmentedImage(LayerURI inputRasterLayer, SegmentationParams segParams, [MarshalAs(UnmanagedType.BStr)] out string colorizedAfrFile);

			[return: MarshalAs(UnmanagedType.BStr)]
			string CreateVirtualSegmentedImageTemplate(LayerURI inputRasterLayer, SegmentationParams segParams, [MarshalAs(UnmanagedType.BStr)] out string colorizedRFTXml);

			/// <summary>
			/// These string parameters have no MarshalAs, but the COM-interface default for string
			/// is also BSTR, so they marshal like the annotated ones. The bool addToMap defaults to
			/// VARIANT_BOOL.
			/// </summary>
			[return: MarshalAs(UnmanagedType.BStr)]
			string CreateClassifiedPreviewLayer(LayerURI inputRasterLayer, LayerURI inputSegmentedLayer, ESRI.ArcGIS.ItemIndex.ItemInfoValue segItemInfo, string ecdFile, string label, string tag, bool addToMap);

			void UpdateClassifiedPreviewLayer(LayerURI previewLayer, LayerURI inputSegmentedLayer, ESRI.ArcGIS.ItemIndex.ItemInfoValue segItemInfo, string ecdFile);

			/// <summary>
			/// There is no MarshalAs on the return, but a string return in a COM interface still
			/// defaults to BSTR.
			/// </summary>
			string GetECDFileFromClassifiedPreviewLayer(LayerURI previewLayer);

			[return: MarshalAs(UnmanagedType.BStr)]
			string CreateMergeClassesPreviewLayer(LayerURI inputRasterLayer, esriImageClassificationMethod classifyMethod);

			[return: MarshalAs(UnmanagedType.BStr)]
			string CreateReclassPreviewLayer(LayerURI inputRasterLayer);

			/// <summary>
			/// The I4 result is a 32-bit int. hGeometry is passed as a bare pointer value, so
			/// whatever it points to has to stay valid for the whole call.
			/// </summary>
			[return: MarshalAs(UnmanagedType.I4)]
			int UpdateRemapPreviewLayer(LayerURI previewLayer, RemapInfo rmInfo, IntPtr hGeometry);

			[return: MarshalAs(UnmanagedType.I4)]
			int UpdateRegionGrowPreviewLayer(LayerURI previewLayer, RegionGrowSeedInfo rgInfo, IntPtr hGeometry);

			/// <summary>
			/// Four results come back from one call: the VT_R8 SAFEARRAY return, plus row totals,
			/// column totals and a VT_BSTR SAFEARRAY of field names through out parameters. Native
			/// code sizes each array.
			/// </summary>
			[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)]
			double[] QueryConfusionMatrixDetails(ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfo, LayerURI opLayer, string refDatasetConnectionXml, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] out double[] rowTotals, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] out double[] colTotals, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] fieldNames);

			[return: MarshalAs(UnmanagedType.I4)]
			int UpdateMergeClassesPreviewLayer(LayerURI previewLayer, MergeClassInfo mcInfo);

			/// <summary>
			/// An object return marshals as a VARIANT, so the managed value's runtime type follows
			/// the VARIANT type set natively and should be checked before casting.
			/// </summary>
			object GetPixelValueAtLocation(LayerURI sourceLayerURI, IntPtr hLocation);

			/// <summary>
			/// [In][Out] ref sends layerURI to native code and copies the possibly changed value
			/// back into the caller's variable. The result is a one-byte I1 bool.
			/// </summary>
			[return: MarshalAs(UnmanagedType.I1)]
			bool FindReferencingLayer(int repositoryID, string mapPath, ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfo, [In][Out] ref LayerURI layerURI);

			[return: MarshalAs(UnmanagedType.I1)]
			bool CopyDataset(ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfo, ESRI.ArcGIS.ItemIndex.ItemInfoValue wksInfo, string copyName);

			void ResetPreviewLayer(LayerURI previewLayer, LayerURI operationalLayer, string layerType);

			[return: MarshalAs(UnmanagedType.BStr)]
			string SaveAsAFRFile(LayerURI fxRasterLayer);

			[return: MarshalAs(UnmanagedType.BStr)]
			string SaveAsRFTXml(LayerURI fxRasterLayer, bool asFile);

			[return: MarshalAs(UnmanagedType.Interface)]
			INativePropertySet QueryClassValueMapFromItemInfo(ESRI.ArcGIS.ItemIndex.ItemInfoValue rasterOrSamplesIV);

			[return: MarshalAs(UnmanagedType.BStr)]
			string ConsolidateAttributeTable(LayerURI previewLayer);

			/// <summary>
			/// The IntPtr return is an unmarshaled native handle. overSimplified is a one-byte out
			/// bool written alongside it.
			/// </summary>
			IntPtr SelectSegmentFromLayerAt(int viewerId, LayerURI segRasterLayer, IntPtr hPoint, bool useDisplayRes, [MarshalAs(UnmanagedType.I1)] out bool overSimplified);

			[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)]
			string[] QueryNumericFieldNamesFromTrainingSamples(int repositoryID, string trainingSamplesPath);

			[return: MarshalAs(UnmanagedType.Interface)]
			INativePropertySet QueryClassInfo(int repositoryID, ESRI.ArcGIS.ItemIndex.ItemInfoValue srcRasterIIV, string classNameField);

			[return : MarshalAs(UnmanagedType.BStr)]
			string CreateComputeChangePreviewLayer(int repositoryID, string mapPath, ESRI.ArcGIS.ItemIndex.ItemInfoValue fromRasterIIV, ESRI.ArcGIS.ItemIndex.ItemInfoValue toRasterIIV, string computeChangeParamsJSON, string previewLayerName);

			[return: MarshalAs(UnmanagedType.I1)]
			bool UpdateComputeChangePreviewLayer(LayerURI computeChgPreviewLyr, string computeChangeParamsJSON);

			[return: MarshalAs(UnmanagedType.BStr)]
			string CreateVirtualComputeChangeImage(int repositoryID, ESRI.ArcGIS.ItemIndex.ItemInfoValue fromRasterIIV, ESRI.ArcGIS.ItemIndex.ItemInfoValue toRasterIIV, string computeChangeParamsJSON);

			[return : MarshalAs(UnmanagedType.BStr)]
			string CreateCompositeBandsPreviewLayer(int repositoryID, string mapPath, ESRI.ArcGIS.ItemIndex.ItemInfoValue fromRasterIIV, ESRI.ArcGIS.ItemIndex.ItemInfoValue toRasterIIV, string compositeBandsParamsJSON, string previewLayerName);

			[return: MarshalAs(UnmanagedType.I1)]
			bool UpdateCompositeBandsPreviewLayer(LayerURI computeChgPreviewLyr, string compositeBandsParamsJSON);

			[return: MarshalAs(UnmanagedType.BStr)]
			string CreateVirtualCompositeBandsImage(int repositoryID, ESRI.ArcGIS.ItemIndex.ItemInfoValue fromRasterIIV, ESRI.ArcGIS.ItemIndex.ItemInfoValue toRasterIIV, string compositeBandsParamsJSON);

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetMultidimensionalInputRasters(int repositoryID, ESRI.ArcGIS.ItemIndex.ItemInfoValue fromRasterIIV, string fromSliceJSON, string toSliceJSON);

			[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)]
			string[] QueryRasterBandNames(int repositoryID, ESRI.ArcGIS.ItemIndex.ItemInfoValue rasterIIV);

			[return: MarshalAs(UnmanagedType.BStr)]
			string CreateMaskPreviewLayer(int repositoryID, string mapPath, string virtualComputeChangeImg, int skipX, int skipY);

			[return: MarshalAs(UnmanagedType.I1)]
			bool UpdateMaskPreviewLayer(LayerURI maskLayer, double min, double max);

			[return : MarshalAs(UnmanagedType.BStr)]
			string CreateClassifiedDifferencePreviewLayer(int repositoryID, string mapPath, string virtualComputeChangeImg, string classifiedDifferenceParamsJSON);

			[return : MarshalAs(UnmanagedType.I1)]
			bool UpdateClassifiedDifferencePreviewLayer(LayerURI classifiedDifferencePreviewLayer, string classifiedDifferenceParamsJSON);

			[return : MarshalAs(UnmanagedType.BStr)]
			string CreateVirtualClassifiedDifferenceImage(string virtualComputeChangeImg, string classifiedDifferenceParamsJSON);

			[return : MarshalAs(UnmanagedType.BStr)]
			string GetNaturalClassBreaks(LayerURI maskPreviewLayer, int numberOfClasses);

			[return : MarshalAs(UnmanagedType.BStr)]
			string CreatePostProcessingPreviewLayer(int repositoryID, string mapPath, string virtualComputeChangeImg, string postProcParamsJSON);

			[return : MarshalAs(UnmanagedType.I1)]
			bool UpdatePostProcessingPreviewLayer(LayerURI postProcPreviewLayer, string postProcParamsJSON, bool syncColorizer);

			[return : MarshalAs(UnmanagedType.BStr)]
			string CreateVirtualPostProcessingImage(string inputRasterPath, string postProcessingParamsJSON);

			[return : MarshalAs(UnmanagedType.BStr)] 
			string QueryChangeAnalysisTypeFromRaster(int repositoryID, ESRI.ArcGIS.ItemIndex.ItemInfoValue inputRasterIIV);

			[return : MarshalAs(UnmanagedType.BStr)]
			string CreateVirtualDetectTimeSeriesChangeImage(int repositoryID, ESRI.ArcGIS.ItemIndex.ItemInfoValue inputRasterIIV, string detectChangeParamsJSON);

			/// <summary>
			/// With no MarshalAs attributes, the COM-interface defaults apply: strings marshal as
			/// BSTR, bools as VARIANT_BOOL, and the int subsetBandsBy as a 32-bit value.
			/// </summary>
			string CreateVirtualInputImageForDIA(int repositoryID, string mapPath, ESRI.ArcGIS.ItemIndex.ItemInfoValue inputRasterIIV, int subsetBandsBy, string selectedBands, string geomOrGeoDsForClip, bool useFtrsForClip, string lyrName);

			/// <summary>
			/// createLyr1UpdateLyr2afrFile3 is a plain int, so nothing on the managed side
			/// restricts which values it may carry.
			/// </summary>
			string GenerateOrUpdatePixelSelectorForDIA(int repositoryID, string mapPath, string rasterOrLyrPath, int createLyr1UpdateLyr2afrFile3, double threshold, bool selectGT, string anomalyClsName, bool clrUpdate, string colorXml, string bgColorXml, string lyrName);

			string GenerateOrUpdatePostProcessorForDIA(int repositoryID, string mapPath, string rasterOrLyrPath, int createLyr1UpdateLyr2afrFile3, int minRegionSize, int smoothingNgbrhdSize, bool clip, string lyrName);

			/// <summary>
			/// The double[] parameter has no MarshalAs, so in a COM interface it defaults to a
			/// SAFEARRAY of VT_R8, the same shape the annotated double array returns use.
			/// </summary>
			string GenerateOrUpdatePixelSelectorForTD(int repositoryID, string mapPath, string rasterOrLyrPath, int createLyr1UpdateLyr2afrFile3, double[] thresholdValues, bool selectGT, string lyrName);

			/// <summary>
			/// targets becomes a SAFEARRAY of BSTR and colors a SAFEARRAY of 32-bit ints. Nothing
			/// in the signature ties their lengths together.
			/// </summary>
			string GenerateOrUpdateThematicRasterForTD(int repositoryID, string mapPath, string rasterOrLyrPath, int createLyr1UpdateLyr2afrFile3, string[] targets, int[] colors, string lyrName);

			/// <summary>
			/// names and wavelengths are out object, so each arrives as whatever VARIANT the native
			/// side writes and needs a type check before use. The int is the method result.
			/// </summary>
			int GetRasterBandsInfo(int repositoryID, ESRI.ArcGIS.ItemIndex.ItemInfoValue inputRasterIIV, out object names, out object wavelengths);

			/// <summary>
			/// Without MarshalAs, this bool result marshals as VARIANT_BOOL, unlike the I1 results
			/// above. The four out double arrays are SAFEARRAYs that native code fills.
			/// </summary>
			bool GetStatistics(string rasterPath, int[] bandIDs, out double[] mins, out double[] maxs, out double[] means, out double[] stdDevs);

			/// <summary>
			/// The int[] return carries the main result. min, max, mean and stdDev are scalar outs,
			/// and lookups is a further out array.
			/// </summary>
			int[] GetHistogram(int repositoryID, string mapPath, string rasterPath, int band, out double min, out double max, out double mean, out double stdDev, out int[] lookups);

			bool AreDeepLearningPackagesInstalled();

			bool LoadObjectDetectionModel();

			/// <summary>
			/// No buffer length is passed, only bitsPerPixel, width and height, so those three
			/// describe the buffer's extent. For example, 100 by 50 pixels at 32 bits per pixel is
			/// 100*50*4 = 20000 bytes.
			/// </summary>
			void GetBoundingBox(IntPtr hLocation, IntPtr pBuffer, int bitsPerPixel, int width, int height, out IntPtr phOutPoint, out int outWidth, out int outHeight);

			[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)]
			string[] GetContour(IntPtr hLocation, IntPtr pBuffer, int bitsPerPixel, int width, int height);

			/// <summary>
			/// None of the multiclick methods from here to FinishObjectMulticlick take a session or
			/// handle argument, so any state between them lives in the service object itself.
			/// </summary>
			bool StartMulticlick(IntPtr pBuffer, int bitsPerPixel, int width, int height);

			bool StopMulticlick();

			bool AddClick(IntPtr hLocation, bool positive);

			void GetMulticlickBoundingBox(out IntPtr phOutPoint, out int outWidth, out int outHeight);

			/// <summary>
			/// A string[] return without MarshalAs defaults to a SAFEARRAY in COM interop, matching
			/// the explicit VT_BSTR declaration on GetContour.
			/// </summary>
			string[] GetMulticlickContour();

			void UndoMulticlick();

			void FinishObjectMulticlick();

			[return: MarshalAs(UnmanagedType.BStr)]
			string CreateMosaicRastersRFxLayer(int repositoryID, string mapPath, string imgDir, bool recursive, string lyrName, string afrDir);

			/// <summary>
			/// The eight arrays after dataConnection are marshaled independently, and the signature
			/// does not check that their lengths are equal.
			/// </summary>
			void SaveReview(string dataConnection, int[] oids, string[] classes, int[] classValues, int[] red, int[] green, int[] blue, string[] statuses, string[] issues);
	}
	#endregion

    #region OrthoMappingService
	#region  -- OrthoWks Info Classes
	/// <summary>
	/// This interface is also IUnknown-based, so its five getters must stay in native vtable order.
	/// GetItemPath and GetItemInfo take the same esriOrthoWksItemType selector; one returns a BSTR
	/// and the other an interface wrapper.
	/// </summary>
	[ComImport()]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("F3D37CCE-5408-4BCE-A6FA-6032CB112CCE")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IOrthoAdjRestorePointInfoInterop {
			[return: MarshalAs(UnmanagedType.BStr)]
			string GetID();

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetName();

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetDescription();

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetItemPath(esriOrthoWksItemType type);

			[return: MarshalAs(UnmanagedType.Interface)]
			IOrthoWksItemInfoInterop GetItemInfo(esriOrthoWksItemType type);

	}
	#endregion
	#endregion

    #region GeoreferencingService
	/// <summary>
	/// OpenEditSession returns a BSTR id. Every later method except UpdateSymbolSettings and
	/// GetSymbolRef takes that id as its first argument, so state is looked up per session rather
	/// than held in the managed wrapper.
	/// </summary>
	[ComImport()]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("DB91754A-BDB1-47B6-BDCC-F03D69980D93")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IGeoreferencingService {
			[return: MarshalAs(UnmanagedType.I1)]
			bool IsLicensed();

			[return: MarshalAs(UnmanagedType.I1)]
			bool CanGeoreference(LayerURI layerURI);

			/// <summary>
			/// The BSTR result is the only handle to the new session, and CloseEditSession takes
			/// nothing else, so the caller must keep it to close the session.
			/// </summary>
			[return: MarshalAs(UnmanagedType.BStr)]
			string OpenEditSession(int viewerId, LayerURI layerURI, bool autoUpdate);

			void CloseEditSession(string sessionId);
			void FitToView(string sessionId);
			void RotateLR(string sessionId, bool right);
			void FlipVH(string sessionId, bool horizontal);
			/// <summary>
			/// Move takes a delta and an anchor as plain doubles. Resize and Rotate below take
			/// their pivot as a native point handle instead.
			/// </summary>
			void Move(string sessionId, double deltaX, double deltaY, double anchorX, double anchorY);
			void Resize(string sessionId, double scaleX, double scaleY, IntPtr hPivotPnt);
			void Rotate(string sessionId, IntPtr hPivotPnt, double angle);
			/// <summary>
			/// global:: resolves the enum from the global namespace, so a same-named type in an
			/// enclosing namespace cannot shadow it.
			/// </summary>
			void SetTransformationType(string sessionId, global::esriRasterGeomXformType type);
			void AutoFitToReference(string sessionId);

			[return: MarshalAs(UnmanagedType.I4)]
			int AddControlPoints(string sessionId, IntPtr hFrmPnt, IntPtr hToPnt);

			[return: MarshalAs(UnmanagedType.I1)]
			bool UpdateControlPoints(string sessionId, int id, IntPtr hFrmPnt, IntPtr hToPnt);

			/// <summary>
			/// value is object, so it marshals as a VARIANT. The managed type passed decides the
			/// VARIANT type the native side receives.
			/// </summary>
			void UpdateLinkProperty(string sessionId, int id, global::esriGeorefLinkProperty property, object value);
			void QueryControlPointLinks(string sessionId);

			/// <summary>
			/// This method has three outputs: the unmarshaled IntPtr return, plus id and linkXml
			/// through out parameters as a 32-bit int and a BSTR.
			/// </summary>
			IntPtr GetControlPointsLinkAt(string sessionId, IntPtr hPoint, [MarshalAs(UnmanagedType.I4)] out int id, [MarshalAs(UnmanagedType.BStr)] out string linkXml);

			void EnableInteractiveEditMode(string sessionId, bool yes);
			void ForceUpdate(string sessionId);
			void AutoUpdate(string sessionId, bool yes);
			/// <summary>
			/// An int[] without MarshalAs marshals as a SAFEARRAY of 32-bit ints. The same holds
			/// for the id arrays of the next two methods.
			/// </summary>
			void ZoomToControlPoints(string sessionId, int[] ids);
			void DeleteControlPoints(string sessionId, int[] ids);
			void DeleteAllControlPoints(string sessionId);
			void ToggleControlPointSelectionState(string sessionId, int[] ids);
			void Save(string sessionId);
			/// <summary>
			/// optProps is an interface pointer, and passing null sends a null COM pointer.
			/// </summary>
			void SaveAs(string sessionId, string path, string name, string format, INativePropertySet optProps);
			void Reset(string sessionId);
			void ShowOverlayText(string sessionId, string text);

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetDataExtentXml(string sessionId, bool asPolygon);

			IntPtr GetSketchGeometry(string sessionId);

			/// <summary>
			/// The four coordinate arrays cross as separate SAFEARRAYs, and nothing in the
			/// signature enforces equal lengths.
			/// </summary>
			void BatchAddControlPoints(string sessionId, double[] fromX, double[] fromY, double[] toX, double[] toY, bool resetAndAdd);

			[return: MarshalAs(UnmanagedType.Interface)]
			INativePropertySet GetRasterProperties(string sessionId);

			void UpdateSymbolSettings(INativePropertySet settings);

			[return: MarshalAs(UnmanagedType.I4)]
			int AddControlPointsWithAutoComplete(string sessionId, IntPtr hFrmPnt);

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetSymbolRef(global::esriGeorefSymbolType symbolType);

			[return: MarshalAs(UnmanagedType.I4)]
			int AddControlPointsWithCoords(string sessionId, IntPtr hFrmPnt, double cx, double cy);

			void ExportControlPoints(string sessionId, string path, bool selectedOnly);

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetDetailedInfo(string sessionId);
	}

	#endregion

	#region MensurationService
	/// <summary>
	/// Attribute order here differs from the other interfaces but has no effect. Member order does
	/// matter, because it fixes the vtable layout.
	/// </summary>
	[ComImport()]
	[Guid("C52AF8E9-E9D8-4621-B4AE-825A5B1DFB69")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IMeasurementResultInterop {
			[return: MarshalAs(UnmanagedType.I4)]
			int GetOID();

			/// <summary>
			/// I4 marshals the mitaDorType enum as a 32-bit integer, so its numeric values must
			/// match the native ones.
			/// </summary>
			[return: MarshalAs(UnmanagedType.I4)]
			mitaDorType GetGeometryType();

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetMapURI();

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetImageID();

			/// <summary>
			/// SetName and SetDescription take strings without MarshalAs, which marshal as BSTR by
			/// default in a COM interface.
			/// </summary>
			void SetName(string name);

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetName();

			void SetDescription(string desc);

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetDescription();

			/// <summary>
			/// I8 is a 64-bit integer, so the full long range crosses without truncation.
			/// </summary>
			[return: MarshalAs(UnmanagedType.I8)]
			long GetTicks();

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetSourceURL();

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetMeasurementDisplayText();

			[return: MarshalAs(UnmanagedType.I4)]
			esriMensurationOperation GetMeasurementMethod();

			[return: MarshalAs(UnmanagedType.Interface)]
			INativePropertySet GetMeasurementProperties();
	}

	/// <summary>
	/// DoMeasurement and DoDistanceMeasurement return wrappers of the same type that
	/// ZoomToSelectedResult, DeleteSelectedResults, ShowSelectedResultsOnMap and
	/// GetGeometryForResult take back. Calling Marshal.ReleaseComObject on one before passing it in
	/// again makes that later call throw.
	/// </summary>
	[ComImport()]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("A837BB04-446E-426F-87A0-78632593E4BF")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IMensurationService {
			/// <summary>
			/// Initialize is the only method here that takes a project id. It receives the map
			/// path, viewer id and options in the same call.
			/// </summary>
			void Initialize(int projectID, string mapPath, int viewerID, INativePropertySet optionsSet);
			void UpdateDefaultGDBPath(string defaultGDBPath);

			[return: MarshalAs(UnmanagedType.I1)]
			bool CanMeasure(bool is3D);

			[return: MarshalAs(UnmanagedType.I1)]
			bool CanMeasureHeight(esriMensurationOperation heightMeasureOp);

			[return: MarshalAs(UnmanagedType.I1)]
			bool CanMeasureVolume();

			void SetSourceRaster(LayerURI sourceLayer, string lyrName);
			void SwitchActiveMapView(string mapURI, int viewerID, INativePropertySet elevOptions);

			[return: MarshalAs(UnmanagedType.Interface)]
			IMeasurementResultInterop DoMeasurement(esriMensurationOperation measureOp, double cameraHeading, IntPtr hSketchGeom);

			/// <summary>
			/// VT_UNKNOWN marks each SAFEARRAY element as an IUnknown pointer, which the marshaler
			/// wraps as IMeasurementResultInterop. Unlike DoMeasurement, one call can return
			/// several results.
			/// </summary>
			[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UNKNOWN)]
			IMeasurementResultInterop[] DoDistanceMeasurement(esriMensurationOperation measureOp, double cameraHeading, IntPtr hSketchGeom);

			void GetAllMeasurementResultsForMap(string mapURI);

			void ZoomToSelectedResult(IMeasurementResultInterop selectedResult);

			/// <summary>
			/// Each of the three arrays is marshaled separately as a SAFEARRAY of interface
			/// pointers. The point, line and polygon split exists only in which array a result is
			/// placed.
			/// </summary>
			void DeleteSelectedResults(
				IMeasurementResultInterop[] pointResults,
				IMeasurementResultInterop[] lineResults,
				IMeasurementResultInterop[] polygonResults);

			void ShowSelectedResultsOnMap(IMeasurementResultInterop[] selectedResult, double cameraHeading);
			void ClearOverlays();

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetDefaultSymbols();

			void UpdateSettings(INativePropertySet props);
			void UpdateMeasurementProperties(INativePropertySet updateProperties);
			void ConstrainMeasureTool(IntPtr hStartPoint, string toolID);
			void SetElevationSource(INativePropertySet elevProps);
			void ClearFeatureClasses();
			void ClearMensuration();
			/// <summary>
			/// The result is a raw native geometry handle rather than a marshaled object, the same
			/// kind of value DoMeasurement takes as hSketchGeom.
			/// </summary>
			IntPtr GetGeometryForResult(IMeasurementResultInterop result);
	}
    #endregion

}
