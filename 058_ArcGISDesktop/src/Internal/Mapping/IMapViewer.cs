/*
 * Declares a COM interface through which managed code drives a native map or scene viewer. It
 * covers opening a map with camera, time, range and floor state, moving the camera, identifying,
 * flashing, selecting and measuring features, exploratory 3D analysis, linked sub-views,
 * simulations and export. No managed code implements it: the runtime binds each call to a slot of
 * a native object's vtable. By COM default, strings cross as BSTR, arrays as SAFEARRAY, bool as
 * VARIANT_BOOL and enums as their underlying int. Many Add calls return an int id that later
 * Update, Get, Select or Remove calls take back, so a caller keeps that id to address the same
 * item again.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.KML;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// ComImport with InterfaceIsIUnknown binds members to vtable slots in declaration order.
  /// Inserting, removing or reordering any member shifts every later slot and misaligns calls
  /// against the native object. Casting a COM object to this type queries it for the Guid below,
  /// which must match the native interface id. EditorBrowsable Never only hides the type from
  /// IntelliSense.
  /// </summary>
  [ComImport]
  [Guid("09D2C49E-D0F0-45DB-B7D9-3FD21E52A066")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMapViewer
  {
    /// <summary>
    /// The I4 attribute sends the viewing mode enum as a 32-bit integer, while time, ranges, floor
    /// and analysis state cross as XML strings. No member of this interface uses PreserveSig, so a
    /// failing HRESULT from the native side reaches the caller as an exception, not as a return
    /// code.
    /// </summary>
    void OpenMap(
      int repositoryId, 
      string mapPath, 
      [In] [MarshalAs(UnmanagedType.I4)] MapViewingMode viewMode, 
      CameraInfo camera,
      string cameraMapPath,
      string timeValueXML,
      esriTimeRelation eTimeRelation,
      string rangesXML,
      string floorXML,
      string analysisXML,
      double FOV, 
      bool isometricMode);

    /// <summary>
    /// Takes the same map identity, mode, time, ranges and floor arguments as OpenMap, but no
    /// camera, field of view or analysis XML.
    /// </summary>
    void SetInitialState(
      int repositoryId, 
      string mapPath, 
      [In] [MarshalAs(UnmanagedType.I4)] MapViewingMode viewMode, 
      string timeValueXML,
      esriTimeRelation eTimeRelation,
      string rangesXML,
      string floorXML);

    /// <summary>
    /// VariantBool sends the flag as a 16-bit VARIANT_BOOL, where true is -1 and false is 0.
    /// Unannotated bool parameters elsewhere in this interface marshal the same way by the COM
    /// default.
    /// </summary>
    CameraInfo GetCamera([In, MarshalAs(UnmanagedType.VariantBool)] bool accountForSurface);
    CameraInfo GetLookAtCamera([In, MarshalAs(UnmanagedType.VariantBool)] bool accountForSurface, [In, MarshalAs(UnmanagedType.VariantBool)] bool hitTest);

    /// <summary>
    /// The C# compiler applies default values on an interface method at each call site, so
    /// GoTo(camera) sends an explicit false for ignoreLocking. The native side always receives a
    /// value.
    /// </summary>
    void GoTo(CameraInfo camera, [In, MarshalAs(UnmanagedType.VariantBool)] bool ignoreLocking = false);

    /// <summary>
    /// Both optional flags default to false at the call site, so GoToEx(camera) sends two explicit
    /// false values.
    /// </summary>
    void GoToEx(CameraInfo camera,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool ignoreLocking = false,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool accountForSurface = false);

    /// <summary>
    /// Cameras travel here as a string array, unlike the CameraInfo taken by GoTo. The two arrays
    /// are separate SAFEARRAYs, so this signature does not enforce matching lengths.
    /// </summary>
    void GoToMultiple(string[] cameraArray, double[] durationArray);
    double GetCameraGroundElevation();
    void SetViewingMode([In, MarshalAs(UnmanagedType.I4)] MapViewingMode mode);

    /// <summary>
    /// The native 32-bit result is cast straight into the enum. A value with no matching member
    /// still converts, giving an undefined enum value rather than an error.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I4)]
    MapViewingMode GetViewingMode();
    void SetScreenPlanePan([In, MarshalAs(UnmanagedType.VariantBool)] bool panOnScreenPlane);

    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool GetScreenPlanePan();
    void SetConstantScrollSpeed(double scrollSpeed);
    void SetMapScale(double mapScale);
    double GetMapScale();
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool GetFollowTerrain();
    void SetFollowTerrain([In, MarshalAs(UnmanagedType.VariantBool)] bool val);
    /// <summary>
    /// When hint is omitted, the call site supplies LayerUpdateHintOther.
    /// </summary>
    void LayerUpdated([In]int layerId, eLayerUpdateHint hint = eLayerUpdateHint.LayerUpdateHintOther);
    void UpdateMapSelection(long[] selectionBuffer);

    void SyncSelection();
    void InsertLayer([In]int layerId);
    void SetLayerTransparency([In]int layerId, [In]double alpha);
    /// <summary>
    /// Seven bool flags sit around the layer array by position. Swapping two of them at a call site
    /// still compiles, so named arguments keep calls readable.
    /// </summary>
    void Identify([In]double x, [In]double y, [In, MarshalAs(UnmanagedType.VariantBool)]bool topmostOnly, [In, MarshalAs(UnmanagedType.VariantBool)]bool flashResults, [In, MarshalAs(UnmanagedType.VariantBool)]bool selectableLayers, [In, MarshalAs(UnmanagedType.VariantBool)]bool showCrosshair, int[] overrideLayers, [In, MarshalAs(UnmanagedType.VariantBool)]bool honorTolerance);

    void FlashFeature(int layerId, long featureId, [In, MarshalAs(UnmanagedType.VariantBool)]bool showCrosshair, [In, MarshalAs(UnmanagedType.VariantBool)]bool showIdentifyFeedback);
    void FlashFeatures([In] long[] featureSet, [In, MarshalAs(UnmanagedType.VariantBool)] bool showCrosshair, [In, MarshalAs(UnmanagedType.VariantBool)] bool showIdentifyFeedback);

    /// <summary>
    /// zoom, autoAdjustAngle and accountSurface carry no MarshalAs attribute but still cross as
    /// VARIANT_BOOL by the COM default.
    /// </summary>
    void GoToFeature(int layerId,
      long[] featureIds,
      bool zoom,
      bool autoAdjustAngle,
      bool accountSurface,
      double durationSeconds,
      double factor);

    void GoToFeatures([In] long[] featureSet, 
      bool zoom,
      bool autoAdjustAngle,
      bool accountSurface,
      double durationSeconds,
      double factor);

    /// <summary>
    /// Takes the same seven parameters as GoToFeature, in the same order, and adds scaleOrDistance
    /// at the end.
    /// </summary>
    void GoToFeatureAtScaleOrDistance(
      int layerId,
      long[] featureIds,
      bool zoom,
      bool autoAdjustAngle,
      bool accountSurface,
      double durationSeconds,
      double factor,
      double scaleOrDistance);


    void RemoveLayer([In]int layerId);
    void NotifyMapChanged(MapUpdateHint hint);
    void InvalidateFeature([In]int layerId, [In]long oid);
    void InvalidateFeatures([In] long[] featureSet);
    void InvalidateEditSketch([In]int sketchId, [In]int layerId, [In]long featureId);
    /// <summary>
    /// The extent crosses as a raw pointer, which the marshaler passes through unchanged. Keeping
    /// whatever it points to valid during the call is the caller's job.
    /// </summary>
    void InvalidateLayerExtent([In]int layerId, IntPtr extentHandle);
    void ExportMap(string outputFileName, [In, MarshalAs(UnmanagedType.I4)] ExportFileType exportType, double sizeX, double sizeY, double dpiX, double dpiY, double scale);
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool GetLabelVisibility();
    void SetLabelVisibility([In, MarshalAs(UnmanagedType.VariantBool)] bool val);
    void InvalidateLabelVisibility();
    /// <summary>
    /// Unlike GetLabelVisibility, this return has no MarshalAs attribute. It still marshals as
    /// VARIANT_BOOL, because that is the COM default for bool.
    /// </summary>
    bool GetLockLabels();
    void SetLockLabels([In, MarshalAs(UnmanagedType.VariantBool)] bool val);
    void SuspendCameraChangedEvent();

    #region Measurement
    void UpdateMeasureUnit(int unitPECode, string unitStr);
    void EnterMeasureMode([In, MarshalAs(UnmanagedType.I4)] MeasureType typeOperation, [In, MarshalAs(UnmanagedType.I4)] MeasurementType typeHow, int linearUnitCode, int areaUnitCode, string unitStr);
    void ExitMeasureMode();
    /// <summary>
    /// All three values come back through out doubles in one call. The marshaler copies them into
    /// the caller's variables after the native method returns.
    /// </summary>
    void GetMeasurementLength(out double length, out double length3D, out double verticalDiff3D);
    void GetMeasurementSegmentLength(out double length, out double length3D, out double verticalDiff3D);
    int GetMeasurementCode();
    double GetMeasurementArea();
    /// <summary>
    /// isEmpty and hasZ come back as out VARIANT_BOOLs next to the three coordinates, so one call
    /// reports a position and whether it exists and has z.
    /// </summary>
    void GetMeasurementPosition([Out, MarshalAs(UnmanagedType.VariantBool)] out bool isEmpty, [Out, MarshalAs(UnmanagedType.VariantBool)] out bool hasZ, out double x, out double y, out double z);
    void GetMeasurementFeatureId(out int layerId, out long featureId);
    void ClearMeasurementOverlay();
    #endregion Measurement

    //Zoom to/Pan to
    WKSPointZ GetSelectionCenterPoint();
    void GoToSelection(bool zoom, bool accountSurface, double factor);
    void GoToLayerSelection(int[] layerIds, bool zoom, bool autoAdjustAngle, bool accountSurface, double durationSeconds, double factor);
    void GoToLayer(int[] layerIds, bool zoom, bool autoAdjustAngle, bool accountSurface, double durationSeconds, double factor, bool honorFilters);

    void SetViewerTime(double startTime, double endTime, bool hasStartTime, bool hasEndTime, bool updateManagedTime, esriTimeRelation eTimeRelation, string timeReferenceXml);
    void UpdateGraphicsTime(bool invalidate);

    void SetViewerRanges(string rangesXML);

    void SetViewerFloor(string floorXML);

    void BlockSetTimeRangeToGraphics(bool block);

    /// <summary>
    /// The native SAFEARRAY result is converted into a new managed int array.
    /// </summary>
    int[] QueryVisibleLayers();
    /// <summary>
    /// The I4 attribute sends the sync mode enum as a 32-bit integer next to the plain int token.
    /// </summary>
    void SetSyncMode(int syncToken, [In, MarshalAs(UnmanagedType.I4)] AutoCameraType mapSyncMode);
    void SetSyncDriver();

    void QueryFeatures(double x, double y, bool topMost, bool selectFromAllLayers);
    void QueryFeaturesEx(double x, double y, bool topMost, bool selectFromAllLayers, int[] layers);

    /// <summary>
    /// Geometry crosses as an XML string here, while ZoomOrPanToGeometry takes a raw pointer
    /// handle.
    /// </summary>
    void QueryFeaturesFromGeometry(string geometryXml, [In, MarshalAs(UnmanagedType.VariantBool)]bool clientSpace,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool visualIntersect, [In, MarshalAs(UnmanagedType.VariantBool)]bool whollyWithin, 
      [In, MarshalAs(UnmanagedType.VariantBool)] bool selectFromAllLayers, int[] overrideLayers);

    void CancelSelection();
    void ClearLocationUnits();
    /// <summary>
    /// The WKSEnvelope struct is passed by value. vbFromTopLeft has no attribute and still marshals
    /// as VARIANT_BOOL.
    /// </summary>
    void RoamRegion(WKSEnvelope region, [In, MarshalAs(UnmanagedType.I4)] RoamRegionType type, int iterations, bool vbFromTopLeft, double dGotoDuration, double dStayDuration);

    void RoamRegionTogglePauseResume();
    void RoamRegionStop();
    /// <summary>
    /// The interface array marshals as a SAFEARRAY of COM interface pointers, one per feature.
    /// </summary>
    void ZoomToKMLFeatures(int layerID, IKMLFeature[] kmlFeatures);
    void PanToKMLFeatures(int layerID, IKMLFeature[] kmlFeatures);
    void GoToKMLFeature(int layerID, IKMLFeature feature);

    #region Graphics Overlays / Snapping
    /// <summary>
    /// overlayIds is in/out. The caller's array is sent, and the array the native side writes back
    /// replaces the caller's reference, possibly with a different length. RemoveGraphicsOverlay
    /// takes ids of the same int[] form.
    /// </summary>
    void SetGraphicsOverlay(string graphicsXML, [In, MarshalAs(UnmanagedType.VariantBool)]bool relativeToGround, [In, MarshalAs(UnmanagedType.VariantBool)]bool rasterize, [In, MarshalAs(UnmanagedType.VariantBool)]bool snappable, [In, Out, MarshalAs(UnmanagedType.SafeArray)] ref int[] overlayIds);
    void RemoveGraphicsOverlay(int[] overlayIds);
    #endregion Graphics Overlays / Snapping

    /// <summary>
    /// The thumbnail comes back as an unmanaged pointer, with its byte length in a 64-bit out
    /// value. The marshaler copies and frees nothing, so the caller reads the bytes through the
    /// pointer using that length.
    /// </summary>
    IntPtr CaptureThumbnail(int dx, int dy, out UInt64 thumbnailBufferSize);

    /// <summary>
    /// As with InvalidateLayerExtent, the filter crosses as an untouched raw pointer.
    /// </summary>
    void UpdateQueryFilter(string mapMemberURI, IntPtr queryFilterHandle);

    #region Identify Feedback Methods

    /// <summary>
    /// The returned int is the feedback handle that the Remove and Update feedback methods below
    /// take back.
    /// </summary>
    int AddIdentifyFeedback(WKSPointZ mapPoint);
    void RemoveIdentifyFeedback(int feedbackHandle);
    void RemoveIdentifyFeedbacks(int[] feedbackHandles);
    void UpdateIdentifyFeedback(int feedbackHandle, WKSPointZ mapPoint);
    void ShowIdentifyFeedback(WKSPointZ mapPoint,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool snapZToGround,
      double duration,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool showCrosshair,
      double crosshairDuration);

    /// <summary>
    /// The WKSPointZ array marshals as a SAFEARRAY of structs, together with the same flag and
    /// duration arguments as the single-point overload.
    /// </summary>
    void ShowIdentifyFeedbacks(WKSPointZ[] mapPoints,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool snapZToGround,
      double duration,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool showCrosshair,
      double crosshairDuration);

    void ShowCrosshairFeedback(WKSPointZ mapPoint, [In, MarshalAs(UnmanagedType.VariantBool)] bool snapZToGround, double duration);
    /// <summary>
    /// showCrosshair has no attribute and marshals as VARIANT_BOOL.
    /// </summary>
    void ShowIdentifyFeedback3D(WKSPointZ mapPoint, bool showCrosshair);
    void HideIdentifyFeedback3D();

    #endregion


    #region Exploratory Analysis

    void ExploratoryAnalysisLimitReached();
    void ExitExploratoryAnalysisMode();
    /// <summary>
    /// type has no I4 attribute, but an enum marshals as its underlying int anyway, so it crosses
    /// the same way as annotated enums.
    /// </summary>
    void EnterExploratoryAnalysisMode(ExploratoryAnalysisType type, 
      [In, MarshalAs(UnmanagedType.VariantBool)] bool minimalClicks, 
      [In, MarshalAs(UnmanagedType.VariantBool)] bool observerFromCamera,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool horizontalRect,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool creatingProfile);

    /// <summary>
    /// The id list comes back as a SAFEARRAY converted to a managed int array.
    /// RemoveExploratoryAnalysis and SelectExploratoryAnalysis take the same kind of int id.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray)]
    int[] GetExploratoryAnalysisList(ExploratoryAnalysisType type);

    void RemoveExploratoryAnalysis(int id);
    void SelectExploratoryAnalysis(int id ,int targetId);
    void SelectAllExploratoryAnalysis(ExploratoryAnalysisType type);
    /// <summary>
    /// id, targetID and isSelected are by-ref, so C# requires them to be initialized before the
    /// call. After the call returns, they hold what the native side wrote.
    /// </summary>
    void HitTestExploratoryAnalysis(WKSPoint ptClient, ref int id, ref int targetID, [In, Out, MarshalAs(UnmanagedType.VariantBool)] ref bool isSelected);

    // Used to set max & min distance, offsets and frustum size
    void SetExploratoryAnalysisDefaults(CameraInfo camera, WKSPoint ptFOV, double dMinDistance, double dMaxDistance, double dObserverOffset, double dTargetOffset);

    // Viewshed & LOS
    void SetExploratoryAnalysisColors(ExploratoryAnalysisType type, string visColorXml, string nonVisColorXml, string outOfRangeColorXml, string multipleCoverageColorXml, string wireframeColorXml);
    void SetExploratoryAnalysisLOSLineWidth(double width, [In, MarshalAs(UnmanagedType.VariantBool)]bool forceMaxDistance);
    /// <summary>
    /// The returned id is what UpdateExploratoryAnalysisViewshed and GetExploratoryAnalysisViewshed
    /// take. The FromLine and FromLayer variants return no id.
    /// </summary>
    int AddViewshed(CameraInfo camera, WKSPoint ptFOV, double dMinDistance, double dMaxDistance);
    /// <summary>
    /// lineFeatureIds is explicitly a SAFEARRAY of 64-bit feature ids, and itemLimit is a plain int
    /// cap passed through.
    /// </summary>
    void AddViewshedFromLine(int lineLayerId, [In, MarshalAs(UnmanagedType.SafeArray)] long[] lineFeatureIds, int pointLayerId, long pointFeatureId,
      WKSPointZ facingTarget, RelativeDirection direction, int numViewsheds, double viewshedSpacing, double viewshedZOffset, 
      WKSPoint ptFOV, double minDistance, double maxDistance, int itemLimit);

    void AddViewshedFromLayer(int layerId, CameraInfo camera, WKSPoint ptFOV, double dMinDistance, double dMaxDistance, double dMinMPU, double dMaxMPU, 
      string headingText, string pitchText, string horizontalText, string verticalText, string minText, string maxText, int itemLimit);
    void UpdateExploratoryAnalysisViewshed(int id, CameraInfo camera, WKSPoint ptFOV, double dMinDistance, double dMaxDistance);
    /// <summary>
    /// Every value after id is by-ref, not out, so each argument must be initialized before the
    /// call.
    /// </summary>
    void GetExploratoryAnalysisViewshed(int id, ref CameraInfo camera, ref WKSPoint ptFOV, ref double dMinDistance, ref double dMaxDistance);

    /// <summary>
    /// End positions travel as a flat double array, unlike the single WKSPointZ start position.
    /// </summary>
    int AddLineOfSight(WKSPointZ startPosition, [In, MarshalAs(UnmanagedType.SafeArray)]double[] endPositions, double dMinDistance, double dMaxDistance);
    void AddLineOfSightFromLine(int layerId, [In, MarshalAs(UnmanagedType.SafeArray)]long[] featureIds,
      WKSPointZ observer, int numTargets, double targetSpacing, double targetZOffset,
      double dMinDistance, double dMaxDistance, int itemLimit);
    void AddLineOfSightFromLayer(int layerId, double dMinDistance, double dMaxDistance, double dMinMPU, double dMaxMPU, string minText, string maxText, 
      string observerIDFieldName, int itemLimit);
    void UpdateExploratoryAnalysisLineOfSight(int id, WKSPointZ startPosition, [In, MarshalAs(UnmanagedType.SafeArray)]double[] endPositions, double dMinDistance, double dMaxDistance);
    /// <summary>
    /// endPositions is in/out, so the array the native side returns replaces the caller's reference
    /// and may differ in length.
    /// </summary>
    void GetExploratoryAnalysisLineOfSight(int id, ref WKSPointZ startPosition, [In, Out, MarshalAs(UnmanagedType.SafeArray)]ref double[] endPositions, ref double dMinDistance, ref double dMaxDistance);

    void SetExploratoryAnalysisLOSMarkerOptions([In, MarshalAs(UnmanagedType.VariantBool)] bool enable, esriUnits unit);
    // Threat Domes
    int AddThreatDome(WKSPointZ position, double dMinDistance, double dMaxDistance);
    /// <summary>
    /// Same distance and MPU pattern as AddLineOfSightFromLayer, without an observer field name.
    /// </summary>
    void AddThreatDomeFromLayer(int layerId, double dMinDistance, double dMaxDistance, double dMinMPU, double dMaxMPU, 
      string minText, string maxText, int itemLimit);
    void UpdateExploratoryAnalysisThreatDome(int id, WKSPointZ position, double dMinDistance, double dMaxDistance);
    void GetExploratoryAnalysisThreatDome(int id, ref WKSPointZ position, ref double dMinDistance, ref double dMaxDistance);

    // Slicing
    int AddSliceFromFeature(WKSPoint ptClient, [In, MarshalAs(UnmanagedType.VariantBool)] bool horizontalRect);
    void AddSliceFromLayer(int layerId);
    /// <summary>
    /// The returned id is the lID that the matching Update and Get slice rectangle methods take.
    /// </summary>
    int AddExploratoryAnalysisSliceRect(WKSPointZ ptPosition, WKSPointZ ptAngles, double dWidth, double dHeight, ExploratoryAnalysisCullDirection cullDirection);
    void UpdateExploratoryAnalysisSliceRect(int lID, WKSPointZ ptPosition, WKSPointZ ptAngles, double dWidth, double dHeight, ExploratoryAnalysisCullDirection cullDirection);
    void GetExploratoryAnalysisSliceRect(int lID, ref WKSPointZ ptPosition, ref WKSPointZ ptAngles, ref double dWidth, ref double dHeight, ref ExploratoryAnalysisCullDirection cullDirection);
    int AddExploratoryAnalysisSliceSphere(WKSPointZ ptPosition, double dRadius, ExploratoryAnalysisCullDirection cullDirection);
    void UpdateExploratoryAnalysisSliceSphere(int lID, WKSPointZ ptPosition, double dRadius, ExploratoryAnalysisCullDirection cullDirection);
    void GetExploratoryAnalysisSliceSphere(int lID, ref WKSPointZ ptPosition, ref double dRadius, ref ExploratoryAnalysisCullDirection cullDirection);
    /// <summary>
    /// profile is given at creation and read back by GetExploratoryAnalysisSliceBox, but
    /// UpdateExploratoryAnalysisSliceBox takes no profile argument.
    /// </summary>
    int AddExploratoryAnalysisSliceBox(WKSPointZ ptPosition, WKSPointZ ptDimensions, double dRotation, ExploratoryAnalysisCullDirection cullDirection, [In, MarshalAs(UnmanagedType.VariantBool)] bool profile);
    void UpdateExploratoryAnalysisSliceBox(int lID, WKSPointZ ptPosition, WKSPointZ ptDimensions, double dRotation, ExploratoryAnalysisCullDirection cullDirection);
    /// <summary>
    /// profile is an in/out VARIANT_BOOL, so its value before the call is also sent to the native
    /// side.
    /// </summary>
    void GetExploratoryAnalysisSliceBox(int lID, ref WKSPointZ ptPosition, ref WKSPointZ ptDimensions, ref double dRotation, ref ExploratoryAnalysisCullDirection cullDirection, [In, Out, MarshalAs(UnmanagedType.VariantBool)] ref bool profile);
    int AddExploratoryAnalysisSliceCylinder(WKSPointZ ptPosition, WKSPointZ ptAngles, double dWidth, double dHeight, ExploratoryAnalysisCullDirection cullDirection);
    void UpdateExploratoryAnalysisSliceCylinder(int lID, WKSPointZ ptPosition, WKSPointZ ptAngles, double dWidth, double dHeight, ExploratoryAnalysisCullDirection cullDirection);
    void GetExploratoryAnalysisSliceCylinder(int lID, ref WKSPointZ ptPosition, ref WKSPointZ ptAngles, ref double dWidth, ref double dHeight, ref ExploratoryAnalysisCullDirection cullDirection);

    void SetExploratoryAnalysisSliceEditMode(ExploratoryAnalysisSliceEditMode editMode);
    void SetExploratoryAnalysisSliceView(double distance);
    /// <summary>
    /// distance goes in by value, while the rectangle values come back through initialized refs.
    /// </summary>
    void GetExploratoryAnalysisSliceView(double distance, ref WKSPointZ ptPosition, ref WKSPointZ ptAngles, ref double dWidth, ref double dHeight, ref ExploratoryAnalysisCullDirection cullDirection);
    void GetExploratoryAnalysisViewFromSliceRect(int lID, ref CameraInfo camera, ref double distance);
    void SetExploratoryAnalysisSliceDefaults(WKSPointZ ptAngles, double dWidth, double dHeight, double dDepth, ExploratoryAnalysisCullDirection cullDirection);
    void SetExploratoryAnalysisSliceColors(ExploratoryAnalysisType type, string wireframeColorXml, string constructionColorXml);
    // Surfaces and layers
    void SetExploratoryAnalysisSliceCutGeometryColor(string colorXml);
    void ExploratoryAnalysisSliceExcludeLayer(int layerID, [In, MarshalAs(UnmanagedType.VariantBool)] bool exclude);
    /// <summary>
    /// A surface is addressed by a string id paired with an int.
    /// ExploratoryAnalysisEnableCutAndFillSurface and SetSurfaceTemporaryVisibility take the same
    /// pair.
    /// </summary>
    void ExploratoryAnalysisSliceExcludeSurface(string surfaceID, int surfaceID2, [In, MarshalAs(UnmanagedType.VariantBool)] bool exclude);

    void AddCutFillFromLayer(int layerId);

    //Indoors Slices
    void UpdateIndoorsSlice(int repositoryID, string facilityLayerPath, string facilityId, double height);
    void ClearIndoorsSlice();
    /// <summary>
    /// The layer id is a 64-bit long here, while most members take int layer ids. An int argument
    /// widens to it implicitly.
    /// </summary>
    void ExcludeLayerFromIndoorsSlice(long layerId, bool exclude);

    //Cut and Fill
    void CreateCutFillRaster(string name);
    int AddExploratoryAnalysisCutAndFillRect(WKSPointZ ptPosition, WKSPointZ ptAngles, double width, double height);
    void UpdateExploratoryAnalysisCutAndFillRect(int lID, WKSPointZ ptPosition, WKSPointZ ptAngles, double width, double height);
    void GetExploratoryAnalysisCutAndFillRect(int lID, ref WKSPointZ ptPosition, ref WKSPointZ ptAngles, ref double width, ref double height);
    int AddExploratoryAnalysisCutAndFillPolygon([In, MarshalAs(UnmanagedType.SafeArray)]double[] ptPositions);
    void UpdateExploratoryAnalysisCutAndFillPolygon(int lID, [In, MarshalAs(UnmanagedType.SafeArray)] double[] ptPositions);
    /// <summary>
    /// ptPositions is an in/out SAFEARRAY whose returned array replaces the caller's reference.
    /// ptAngles comes back through an initialized ref.
    /// </summary>
    void GetExploratoryAnalysisCutAndFillPolygon(int lID, [In, Out, MarshalAs(UnmanagedType.SafeArray)] ref double[] ptPositions, ref WKSPointZ ptAngles);

    void SetExploratoryAnalysisCutAndFillColors(ExploratoryAnalysisType type, string wireframeColorXml, string wireframeFillXml);
    void SetExploratoryAnalysisCutAndFillVolumeColors(string cutXml, string fillXml);
    void ExploratoryAnalysisEnableCutAndFillLayer(int layerID, [In, MarshalAs(UnmanagedType.VariantBool)] bool enable);
    void ExploratoryAnalysisEnableCutAndFillSurface(string surfaceID, int surfaceID2, [In, MarshalAs(UnmanagedType.VariantBool)] bool enable);

    /// <summary>
    /// pathPts is input only. positionElevations is in/out, and the native array written back
    /// replaces the caller's reference.
    /// </summary>
    void QueryElevationAlongPath(string surfaceId, int resultCount, int batchCount, [In, MarshalAs(UnmanagedType.SafeArray)] double[] pathPts, [In, Out, MarshalAs(UnmanagedType.SafeArray)] ref double[] positionElevations);
    /// <summary>
    /// positions is sent to the native side, and the array returned in its place replaces the
    /// caller's reference.
    /// </summary>
    void QueryElevation(string surfaceId, [In, Out, MarshalAs(UnmanagedType.SafeArray)] ref double[] positions);

    /// <summary>
    /// The native BSTR result is converted to a managed string.
    /// </summary>
    string GetSteepestPath(string surfaceId, WKSPointZ startPoint, double gridOffset, double maxRise);
    void CancelSteepestPath();

    #endregion //Exploratory Analysis

    void GetFeaturePoint(int layerID, long featureID, ref WKSPointZ ptFeaturePoint);

    /// <summary>
    /// units is in/out, so the caller's enum may hold a different value after the call.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray)]
    double[] GetElevationProfilePathFromLine(int layerId,
      [In, MarshalAs(UnmanagedType.SafeArray)] long[] featureIds,
      ref esriUnits units);

    void FlashFeatureStringID(int layerId, string featureId, [In, MarshalAs(UnmanagedType.VariantBool)] bool showCrosshair, [In, MarshalAs(UnmanagedType.VariantBool)] bool showIdentifyFeedback);
    void FlashFeaturesByFIDAndStringID([In] long[] featureSet,
      [In] int[] stringIDLayers,
      [In] string[] stringIDFeatures,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool showCrosshair, [In, MarshalAs(UnmanagedType.VariantBool)] bool showIdentifyFeedback);

    void SetSurfaceTemporaryVisibility(string surface_id, int surface_id2, [In, MarshalAs(UnmanagedType.VariantBool)] bool visibility);
    void SetLayerTemporaryVisibility(int layer_id, [In, MarshalAs(UnmanagedType.VariantBool)] bool visibility);
    /// <summary>
    /// The three arrays are separate SAFEARRAYs. The bool array crosses with VARIANT_BOOL elements.
    /// </summary>
    void SetTemporaryVisibility(int projectID, string mapPath, [In] string[] layerPaths, [In] string[] surfaceIDs, [In, MarshalAs(UnmanagedType.SafeArray)] bool[] visibilityValues);

    void SetViewFlickerToolEnabled(bool enabled);
    void SetFlickerToolEnabled(string mapPath, bool enabled);

    void InvalidateMap();

    #region Linked Multiple Views

    /// <summary>
    /// The returned int is the subViewID that UpdateSubView, UpdateSubViewFilters and RemoveSubView
    /// take. viewMode has no I4 attribute but still marshals as its underlying int.
    /// </summary>
    int AddSubView(WKSEnvelope viewRect, [In, MarshalAs(UnmanagedType.VariantBool)] bool bInteractive, OverlayViewType viewType, double dLinkExtentExpansion, CameraInfo initialCameraParams, MapViewingMode viewMode, string mapURI, string timeValue, esriTimeRelation timeRelation, string range, string floor);
    void UpdateSubView(int subViewID, WKSEnvelope viewRect, [In, MarshalAs(UnmanagedType.VariantBool)] bool bInteractive, OverlayViewType viewType, double dLinkExtentExpansion, double fov, CameraInfo camera);
    void UpdateSubViewFilters(int subViewID, string timeValue, esriTimeRelation timeRelation, string range, string floor);
    void RemoveSubView(int subViewID);

    #endregion

    #region Simulations

    // Commands
    void RegenerateSimulation(int layerId);
    void PlaySimulation(int layerId);
    void PauseSimulation(int layerId);
    /// <summary>
    /// time is a 32-bit float, while StoreSimPlayPosition takes a double. A float holds about seven
    /// significant digits, so 1234.56789 arrives as roughly 1234.568.
    /// </summary>
    void GoToSimulationTime(int layerId, float time);
    /// <summary>
    /// Stored simulation state is keyed by a layer URI string, while the playback commands take an
    /// int layer id.
    /// </summary>
    void StoreSimRainOverride(string layerURI, [In, MarshalAs(UnmanagedType.VariantBool)] bool rainOverride);
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool GetSimRainOverride(string layerURI);
    void StoreSimPlayPosition(string layerURI, double currentTimeHours);
    double GetSimPlayPosition(string layerURI);
    void ClearSimulationCache(int layerId, bool removeFiles);

    /// <summary>
    /// Another member that takes a long layer id. cacheFrames is in/out, and the float array
    /// written back replaces the caller's reference.
    /// </summary>
    void GetSimulationCacheFrames(long layerId, [In, Out, MarshalAs(UnmanagedType.SafeArray)] ref float[] cacheFrames);
    void GetSimulationSinkLimits([In, Out, MarshalAs(UnmanagedType.SafeArray)] ref double[] sinkLimits);
    void GoToNextCacheSlice(int layerId);
    void GoToPreviousCacheSlice(int layerId);
    void GoToSimulationStart(int layerId);
    void GoToSimulationEnd(int layerId);

    // Export
    void ExportSimulation(int layerId, string fileName, string folderPath,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool useCacheInterval,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool useIterations,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool useTimeStep,
      double singleTime,
      int iterations,
      double timeStep,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool exportWaterDepth,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool exportWaterAbsoluteHeight,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool exportWaterVelocity,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool exportWaterSpeed,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool exportInitialState,
      double verticalMetersPerUnit,
      [In, MarshalAs(UnmanagedType.VariantBool)] bool exportCRF,
      double startTime);
    /// <summary>
    /// Takes no arguments, so it cannot name a layer or file.
    /// </summary>
    void CancelSimulationExport();

    //AOI Exports
    void ExportSceneAOI(ExportSceneAOIParams exportParams);

    #endregion

    /// <summary>
    /// Both flags have no attribute and cross as VARIANT_BOOL.
    /// </summary>
    void Redraw(bool clearCache, bool isMainView);
    bool UpdateMapTipText();
    void ShowMapTip();
    void HideMapTip();

    void UpdateAutoTextToolTip();
    void ShowAutoTextToolTip();
    void HideAutoTextToolTip(bool clearState);
    void NextAutoTextToolTip();

    /// <summary>
    /// The native BSTR result comes back as a managed string.
    /// </summary>
    string GetCoordinateString(double x, double y);
    /// <summary>
    /// Returns a raw pointer, not a managed object. The marshaler does no conversion and no release
    /// on it.
    /// </summary>
    IntPtr GetExtentOfLayers(int[] layerIds);
    IntPtr GetExtentOfSelectedFeaturesInLayers(int[] layerIds);
    IntPtr GetExtentOfFeatures(int layerId, long[] featureIds);
    /// <summary>
    /// layerAndFeatureIds is one flat 64-bit SAFEARRAY, and expandExtent is a plain bool sent as
    /// VARIANT_BOOL.
    /// </summary>
    IntPtr GetExtentOfSelectedFeaturesFromFlatArray(long[] layerAndFeatureIds, bool expandExtent);
    /// <summary>
    /// Geometry arrives as a raw pointer handle, the same IntPtr type returned by the GetExtent
    /// members above.
    /// </summary>
    void ZoomOrPanToGeometry(IntPtr handle, 
      bool zoom, 
      bool autoAdjustAngle,
      bool accountSurface, 
      double durationSeconds);

    void UpdateMapHighlightSelection(
      long[] highlightBuffer);

    void SetMeasurementFormat(string formatXml);
    void SetSceneDrawingMode([In, MarshalAs(UnmanagedType.I4)] SceneDrawingMode mode);
    /// <summary>
    /// The native 32-bit result is cast into the enum without range checking.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I4)]
    SceneDrawingMode GetSceneDrawingMode();
    void SetFieldOfView(double FOVDegrees);
    double GetFieldOfView();
    IntPtr GetVisibleBounds();
    double PointToWorld(double pointValue, double referenceScale);
    double WorldToPoint(double worldValue, double referenceScale);
    /// <summary>
    /// ptClient goes in by value, and the ray position and direction come back through initialized
    /// refs.
    /// </summary>
    void ClientToRay3D(WKSPoint ptClient, ref WKSPointZ ptRayPosition, ref WKSPointZ ptRayDirection);
    /// <summary>
    /// Both points are by-ref, so the native side can both read and rewrite them.
    /// </summary>
    void QueryVoxelLayerShellDepth(int layerID, ref WKSPointZ ptClickDisplaySpace, ref WKSPointZ ptCameraDisplaySpace);
    int QueryVoxelLayerDynamicSectionIndex(int layerID, ref WKSPointZ ptClickDisplaySpace);
    void SetDeviceLocationEnabled(bool enable);
    bool GetDeviceLocationEnabled();
    void SetCursorSync(bool enable);
    /// <summary>
    /// code has no I4 attribute but marshals as its underlying int, and succeeded crosses as
    /// VARIANT_BOOL.
    /// </summary>
    void InvokeMajorOperationCompleted(MajorOperationsCode code, bool succeeded);

    /// <summary>
    /// The extent crosses as an XML string, unlike the raw pointer extents used elsewhere in this
    /// interface.
    /// </summary>
    void OnExtentChangeRequested(string extentXml);
  }
}
