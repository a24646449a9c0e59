/*
 * Declares the managed view of a native COM interface, identified by its GUID and derived from
 * IUnknown, through which the add-in reaches location referencing operations: attribute sets,
 * measure and Z settings, geometry tests and operators, locks and edit processing, calibration,
 * and route and event edits. Many calls name their target by a project id plus a map, layer or
 * viewer id, and geometries cross the boundary as nint handles. Because the interface is
 * IUnknown-based and not dispatch-based, each method binds to a vtable slot by its position in the
 * declaration, so members must not be reordered, inserted or removed.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.LocationReferencing;

namespace ServiceContracts
{
    /// <summary>
    /// The GUID must equal the native interface's IID, or casting a COM object to this interface
    /// fails. EditorBrowsable(Never) only hides the type from IntelliSense and has no effect on
    /// interop.
    /// </summary>
    [ComImport, Guid("6339C1D9-E1A4-413D-AE8A-143F4826D1EE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    interface ILocationReferencingService
    {
        string GetAttributesFromService(int projectId, int mapId, int layerId);
        string GetAttributeSetFromCIM(int projectId, int mapId);
        string GetAttributeSet(int projectId, int layerId);
        /// <summary>
        /// Defaults are kept separately for point and non-point layers of the same map, selected by
        /// isPoint. SetAttributeSetDefault below takes the same key plus the set name.
        /// </summary>
        string GetAttributeSetDefault(int projectId, int mapId, bool isPoint);
        void SetAttributeSetDefault(int projectId, int mapId, bool isPoint, string attributeSet);
        /// <summary>
        /// The three arrays carry no MarshalAs, so in a COM interface they cross as SAFEARRAYs that
        /// hold their own length. No size parameter ties them together.
        /// </summary>
        void SetAttributeSet(int projectId, int layerId, string attributeSetName, bool isUserDefault, bool isGlobalDefault, int[] layerIds, string[] layerNames, IFieldValues[] fieldValues);
        /// <summary>
        /// The result is a raw native pointer. Its layout is not described by this declaration.
        /// </summary>
        nint QueryAttributeSet(int projectId, int networkLayerId, string[] routeIds, int[] eventLayerIds, int[] eventServicelayerIds, IFieldValues[] fieldValues);
        void SaveAttributeSetToCIM(int projectId, int mapId, string xml);
        double GetZResolution(int projectId, int networkLayerId);

        void UpdateLayer(int projectId, int layerId, esriLayerUpdateHint hint);
        double GetMResolution(int projectId, int networkLayerId);
        /// <summary>
        /// MarshalAs(I1) makes each out bool a single byte. Without it the COM default, a two-byte
        /// VARIANT_BOOL, would be assumed, and the widths on the two sides would differ. The same
        /// annotation recurs wherever a bool needs to be one byte.
        /// </summary>
        void WillRetirementCauseNonMonotonicity(nint routePolyline, double fromMeasure, double toMeasure, [MarshalAs(UnmanagedType.I1)] out bool willCauseNonMonotonicity, [MarshalAs(UnmanagedType.I1)] out bool needsRecalibrate);
        void IsNonMonotonicGeometryOrder(int projectId, int networkLayerId, nint[] centerlineGeometries, [MarshalAs(UnmanagedType.I1)] out bool isNonMonotonicGeometryOrder, [MarshalAs(UnmanagedType.I1)] out bool doesDirectionOfDigitizationMismatch);
        /// <summary>
        /// SizeParamIndex is zero-based: geometries is 0, sortedOrders is 1 and size is 2. So
        /// sortedOrders is marshaled as a C-style array of exactly size ints, while geometries,
        /// without the annotation, crosses as a SAFEARRAY.
        /// </summary>
        void GetGeometriesSortedByConnectivity(nint[] geometries, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)]int[] sortedOrders, int size, bool ignoreSelfIntersectionCheck);
        double GetSearchTolerance(int viewerID, double x, double y);
        /// <summary>
        /// Returns the snapped location twice: as client coordinates and as world X, Y and Z.
        /// </summary>
        void GetSnappedPoint(int viewerID, double x, double y, out double pClientX, out double pClientY, out double pWorldX, out double pWorldY, out double pWorldZ);
        /// <summary>
        /// The overlapping routes come back as a native pointer plus a separate count. The pointer
        /// can only be walked using outputSize. The same pointer-and-count pair is used by the
        /// lock, lock-query and sequence-info methods.
        /// </summary>
        void GetRouteConcurrencies(int projectId, int networkLayerId, string routeId, double fromMeasure, double toMeasure, DateTime fromDate, DateTime toDate, out nint outputOverlappingRoutes, out int outputSize);
        /// <summary>
        /// An object[,] return crosses as a two-dimensional SAFEARRAY of VARIANTs. The meaning of
        /// its rows and columns is not declared here.
        /// </summary>
        object[,] GetCenterlinesByRouteId(int projectId, int networkLayerId, int networkId, string routeId, bool applyTemporalViewDate, double viewDate);
        bool IsRouteBecomesUncalibrated(int projectId, int networkLayerId, long objectId);
        void ValidateRouteOnExistingLine(nint[] centerlineGeometries, nint[] existingRouteGeomteries, bool isPostMile, bool isExtending);
        void ValidateExtendForComplexShapes(nint routePolyline, nint centerlinePolyline, bool extendingAtBeginning);
        void ValidateCenterlinesForUtilityNetwork(long[] centerlineIds, long[] flippedCenterlineOids, int projectId, int networkLayerId);
        /// <summary>
        /// The status enum is fully qualified to the ArcGIS.Desktop.LocationReferencing type, and
        /// its numeric values must match what the native side returns. Locks that could not be
        /// taken are reported through the pointer-and-count pair.
        /// </summary>
        ArcGIS.Desktop.LocationReferencing.esriLockAcquireStatus AcquireLockOperation(int projectId, int networkLayerId, string routeOrLineId, out nint outputUnavailableLockInfos, out int outputSize);
        /// <summary>
        /// Here isLines is an int array, whereas AcquireLocksOperation takes bool values as single
        /// bytes. Each signature must be matched exactly as declared.
        /// </summary>
        ArcGIS.Desktop.LocationReferencing.esriLockReleaseStatus ReleaseLocksOperation(int projectId, int lrsLayerId, string[] lineOrRouteIds, int[] serviceLayerIds, int[] isLines);
        ArcGIS.Desktop.LocationReferencing.esriLockReleaseStatus ReleaseLocksCascadingOperation(int projectId, int[] networkLayerIds, string[] lineOrRouteIds, int[] isLines, out bool hasReleasedLocks);
        bool ProcessEdits(int projectId, int mapId, int[] networkLayerIds, bool bypassConflictPrevention);
        void ProcessEditsCancel();
        /// <summary>
        /// All three arrays use SizeParamIndex 5, which is inputSize. So serviceLayerIds,
        /// routeOrLineIds and isLines are each marshaled with exactly inputSize elements. The ids
        /// travel as BSTRs and the flags as one-byte bools, and every array must hold at least
        /// inputSize entries.
        /// </summary>
        ArcGIS.Desktop.LocationReferencing.esriLockAcquireStatus AcquireLocksOperation(int projectId, int lrsLayerId, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)]int[] serviceLayerIds, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.BStr, SizeParamIndex = 5)] string[] routeOrLineIds, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeParamIndex = 5)]bool[] isLines, int inputSize, out nint outputUnavailableLockInfos, out int outputSize);
        /// <summary>
        /// Filter arrays here lack MarshalAs and cross as SAFEARRAYs. returnReleasableStatus asks
        /// for extra per-lock information in the returned records.
        /// </summary>
        void QueryLocksOperation(int projectId, int lrsLayerId, int[] networkIds, string[] routeOrLineIds, string[] lockUsers, string[] lockVersions, string[] events, bool returnReleasableStatus, out nint outputLockInfos, out int outputSize);
        void EnableLrs(int projectId, int mapId);
        /// <summary>
        /// The geometry operators from here to Union take and return native geometry handles. Each
        /// has an isZAware flag that decides whether Z values take part in the operation.
        /// </summary>
        nint Difference(nint geometry1, nint geometry2, bool isZAware);
        nint Intersection(nint polyline1, nint polyline2, ArcGIS.Core.Geometry.GeometryDimensionType geometryDimension, bool isZAware);
        double DistanceBetween(nint geometry1, nint geometry2, bool isZAware);
        bool Disjoint(nint geometry1, nint geometry2, bool isZAware);
        /// <summary>
        /// This three-parameter Equals is a separate interface member. It neither overrides nor
        /// replaces object.Equals.
        /// </summary>
        bool Equals(nint geometry1, nint geometry2, bool isZAware);
        bool EqualsAndSameVertexCount(nint geometry1, nint geometry2, bool isZAware);
        nint Union(nint geometry1, nint geometry2, bool isZAware);
        nint GetFeatureClass(int projectId, int layerId);
        /// <summary>
        /// The old and new geometries are passed as handles, together with the calibration point
        /// update method. GetCartoRealignConfiguration and SetCartoRealignConfiguration below read
        /// and write the same enum per LRS layer.
        /// </summary>
        void CartoRealign(int projectId, int centerlineLayerId, long centerlineOid, nint oldGeomPtr, nint newGeomPtr, CartoRealignmentCalibrationPointUpdateMethod cpUpdateMethod);
        void PerformAsyncForCartoRealignment(int projectId, int centerlineLayerId, int centerlineOid, nint geometry);
        bool IsCartoRealignmentPaused();
        bool IsAsyncApplyEditsNeeded(int projectId, int centerlineLayerId, int centerlineOid);
        CartoRealignmentCalibrationPointUpdateMethod GetCartoRealignConfiguration(int projectId, int lrsLayerId);
        void SetCartoRealignConfiguration(int projectId, int lrsLayerId, CartoRealignmentCalibrationPointUpdateMethod cpUpdateMethod);
        CalibrationConfigurationMethod GetCalibrationConfiguration(int projectId, int lrsLayerId);
        void SetCalibrationConfiguration(int projectId, int lrsLayerId, CalibrationConfigurationMethod includeEventBehavior);
        /// <summary>
        /// GetLrsLayerInfos covers a whole map, and GetLrsLayerInfo adds a layer id. Both return
        /// two-dimensional VARIANT SAFEARRAYs.
        /// </summary>
        object[,] GetLrsLayerInfos(int projectId, int mapId);
        object[,] GetLrsLayerInfo(int projectId, int mapId, int layerId);
        bool DoesRouteIdFieldUseLookupTable(int projectID, int networkLayerId, string fieldName);
        /// <summary>
        /// Keys and values come back as two separate out string arrays. They are filtered by the
        /// given prefix for one field of the network layer.
        /// </summary>
        void QueryLookupTable(int projectID, int networkLayerId, string fieldName, string prefix, out string[] lookupTableKeys, out string[] lookupTableValues);
        /// <summary>
        /// SizeParamIndex 3 is inputSize, so centerlineOIDs is sent with exactly inputSize
        /// elements. The results return through the pointer-and-count pair.
        /// </summary>
        void GetCenterlineSequenceInfos(int projectId, int centerlineLayerId, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] long[] centerlineOIDs, int inputSize, out nint outputCSInfos, out int outputSize);
        int AddOverlayGeom(int viewerID, nint geomPtr, string symbolString, bool hasArrow, bool snappable);
        int AddOverlayGeom3D(int viewerID, int projectId, int layerId, nint geomPtr, bool hasArrow, bool highlight, bool snappable, int centerlineOrder);
        double PixelToWorldTolerance(int projectId, int mapId, int viewerId, double pixelDistance);
        /// <summary>
        /// Besides the three out world coordinates, a native handle is returned.
        /// </summary>
        nint ScreenToWorld(int projectId, int mapId, int viewerId, double x, double y, out double outX, out double outY, out double outZ);
        nint GetPointAtM(nint polyline, double measure, bool first);
        /// <summary>
        /// GetPointAtM returns a single handle. This method instead returns a SAFEARRAY whose
        /// subtype is BSTR, so the object[] elements arrive as strings.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        object[] GetPointsAtM(nint polyline, double measure);
        void GetMinMaxMeasures(nint polyline, out double minMeasure, out double maxMeasure);
        /// <summary>
        /// GetMAtPoint yields one measure through an out double. GetMsAtPoint, taking the same
        /// parameters, returns a VARIANT as object.
        /// </summary>
        void GetMAtPoint(nint polyline, nint point, bool snapToRoute, double searchTolerance, out double M);
        nint DensifyCurveSegments(nint geometry, double maxSegmentLength, double maxDeviation);
        nint SetAndInterpolateMsBetween(nint polyline1, double fromM, double toM, bool isZAware);
        nint QueryNearestPoint(nint geometry, nint point, bool isZAware);
        nint QueryPointAndDistance(nint geometry, ArcGIS.Core.Geometry.SegmentExtensionType segmentExtension, nint point, bool asRatio, out double distanceAlongCurve, out double distanceFromCurve, bool isZAware);
        nint GetSubcurveBetweenMs(nint polyline, double fromMeasure, double toMeasure);
        bool IsLicensed();
        string GetInstallDir();
        bool IsFeatureClass(string xmlTableName);
        string CreateConnectionFile(string xmlTableName, string connectionFilePath);
        nint CreateFeatureLayerFromExternalTable(ref ItemInfoValue itemInfoValue, string xmlTableName, string lrsName, string networkName, string eventName, string outputLayerNameh);
        bool IsLrsEnabled(int projectId, int mapId);
        bool IsDatasetValid(ref ItemInfoValue itemInfoValue);
        int[,] GetEventBehaviorsByItemInfo(ref ItemInfoValue itemInfoValue);
        int[,] GetEventBehaviorsByLayer(int projectId, int layerId);
        object[,] GetFeatureClassLrsLayerInfo(ref ItemInfoValue itemInfoValue);
        bool DoesLRSRequireUpgrade(ref ItemInfoValue itemInfoValue, string lrsName);
        string GetLrsInfo(ref ItemInfoValue itemInfoValue, string lrsName);
        double GetSuggestedTotalMeasureLength(int projectId, int networkLayerId, nint[] centerlineGeometries);
        double GetMTolerance(int projectId, int networkLayerId);
        object GetMsAtPoint(nint polyline, nint point, bool snapToRoute, double searchTolerance);
        /// <summary>
        /// The return is marshaled as a one-byte bool, as in DoesSimplifyAffectRouteLength,
        /// AddEvent and AddMultipleEvents.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool AreCenterlinesComplex(int projectId, int networkLayerId, nint[] centerlines);
        [return: MarshalAs(UnmanagedType.I1)]
        bool DoesSimplifyAffectRouteLength(int projectId, int networkLayerId, nint[] centerlineGeometries);
        bool DoesCenterlineIntersectRoute(nint centerlinePolyline, nint routePolyline);
        /// <summary>
        /// Unlike the out flags of WillRetirementCauseNonMonotonicity, these three out bools have
        /// no MarshalAs. They therefore use the default COM bool width.
        /// </summary>
        bool DoesCenterlineTouchOrIntersectRoute(nint centerlinePolyline, nint routePolyline, out bool touchesOrIntersectsRoute, out bool touchesRouteStart, out bool touchesRouteEnd);
        bool IsJunctionPoint(nint point, nint polyline);
        nint SimplifyGeometryX(nint polyline);
        nint[] GetDisjointPolylineParts(nint polyline);
        /// <summary>
        /// The three flags tell the gap test whether Z is ignored and whether the change is a
        /// retirement or a reassignment.
        /// </summary>
        bool IsIntroducingNewGap(nint[] existingPolylines, nint[] newPolylines, bool dontConsiderZs, bool retiring, bool reassigning);
        void GetUpstreamGapAndAdjustedCenterlineLength(int projectID, int layerID, nint routeEndPoint, nint centerlineStartPoint, out double centerlineLengthDelta, out double gapLength);

        /// <summary>
        /// Dates are DateTime here but double in ExtendRoute, RetireRoute, ReverseRoute and
        /// ReassignRoute. Callers must use whichever form each signature declares.
        /// </summary>
        bool AddCalibrationPoint(int projectId, int networkLayerId, string routeId, int networkId, nint point, double measure, DateTime fromDate, DateTime toDate, bool bRecalibrateDownstream, double existingMeasureAtJunctionPoint, bool retireExistingCp);
        /// <summary>
        /// Takes exactly the same parameters as AddCalibrationPoint, so one argument set can be
        /// passed to both.
        /// </summary>
        bool IsNewCalibrationPointMonotonic(int projectId, int networkLayerId, string routeId, int networkId, nint point, double measure, DateTime fromDate, DateTime toDate, bool bRecalibrateDownstream, double existingMeasureAtJunctionPoint, bool retireExistingCp);
        /// <summary>
        /// Matches EditCalibrationPoint's parameters, with networkLayerId added after
        /// calibrationPointLayerId.
        /// </summary>
        bool IsEditedCalibrationPointMonotonic(int projectId, int calibrationPointLayerId, int networkLayerId, long objectId, double newMeasure, DateTime newFromDate, DateTime newToDate, bool recalibrateDownstream);
        bool ExtendRoute(int projectId, int networkLayerId, long[] centerlineIds, long[] flippedCenterlineIds, string extendingRouteId, double beginMeasure, double endMeasure, bool recalibrateDownstream, double operationDate, IFieldValues attributeValues, bool isExtendAtBegin);
        [return: MarshalAs(UnmanagedType.I1)]
        bool AddEvent(int projectId, int eventLayerId, IFieldValues attributeValues, nint eventShape, bool allowMerge, bool retireMeasureOverlap, bool retireByEventId);
        /// <summary>
        /// Takes parallel arrays of layer ids and attribute values but only one shape, which is
        /// shared by every event added.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool AddMultipleEvents(int projectId, int[] eventLayerId, IFieldValues[] attributeValues, nint eventShape, bool allowMerge, bool retireMeasureOverlap, bool retireByEventId);
        void EditCalibrationPoint(int projectId, int calibrationPointLayerId, long objectId, double newMeasure, DateTime newFromDate, DateTime newToDate, bool recalibrateDownstream);
        void DeleteCalibrationPoint(int projectId, int calibrationPointLayerId, long objectId);
        bool IsEquationPoint(int projectId, int networkLayerId, nint[] centerlineGeometries, string routeId, DateTime effectiveDate, double realignMeasure, double sourceMeasure, bool isFromPoint);
        bool RealignRoute(int projectId, int networkLayerId, long[]centerlineOids,long[]flippedCenterlineOids, string routeId, DateTime effectiveDate, double sourceFromM, double sourceToM, double realignFromM, double realignToM, bool recalibrateDownstream);
        /// <summary>
        /// The routesToRetire arrays describe the retired routes as parallel SAFEARRAYs. Their
        /// measures are passed as strings, except the line orders, which are ints.
        /// </summary>
        bool RealignStationSeriesRoutes(int projectId,
            int networkLayerId,
            long[] centerlineIds,
            long[]flippedCenterlineIds,
            IFieldValues attributeValues,
            IFieldValues attributeValues2,
            string[] routesToRetireRouteIds,
            string[] routesToRetireFromMeasures,
            string[] routesToRetireToMeasures,
            int[] routesToRetireLineOrders,
            string[] routesToRetireMinMeasures,
            string[] routesToRetireMaxMeasures,
            string routeId,
            DateTime effectiveDate,
            double sourceFromM,
            double sourceToM,
            double realignFromM,
            double realignToM,
            bool equationAtFromPoint,
            bool equationAtToPoint,
            bool bridgingGap,
            bool recalibrateDownstream,
            string newRouteId,
            string newRouteId2,
            string lineName,
            string routeName,
            string routeName2,
            long lineOrder,
            string targetRouteIdForPostMile,
            bool abandon,
            IFieldValues[] abandonedRouteAttributes );
        bool RenameRoute(int projectId, int networkLayerId, string existingRouteOrLineName, string newRouteOrLineName, bool isLineName);
        bool RetireAndReplaceEvents(int projectId, int[] eventLayerIdsToRetire, int[] eventLayerIdsToReplace, IFieldValues[] attributeValuesForReplace, IFieldValues[] attributeValuesForRetire, double fromMeasure, double toMeasure, DateTime fromDate, DateTime toDate, string fromRouteId, string toRouteId, string lineId);
        /// <summary>
        /// retireRouteType selects among the four RetireRouteType modes, which cross as their
        /// integer values.
        /// </summary>
        bool RetireRoute(int projectId, int networkLayerId, string routeId, double effectiveDate, double beginMeasure, double endMeasure, RetireRouteType retireRouteType, bool recalibrateDownstream);
        bool RetireStationSeriesRoutes(int projectId, int networkLayerId, string lineName, int fromRouteLineOrder, int toRouteLineOrder, string routeId, string toRouteId, double effectiveDate, double beginMeasure, double endMeasure, bool recalibrateDownstream);
        bool ReverseRoute(int projectId, int networkLayerId, double effectiveDate, string routeId);
        bool ReverseStationSeriesRoutes(int projectId, int networkLayerId, double effectiveDate, string routeId, string toRouteId);
        /// <summary>
        /// SplitEvent, MergeEvents and both centerline split methods return the affected object ids
        /// as long arrays.
        /// </summary>
        long[] SplitEvent(int projectId, int eventLayerId, long eventOid, string routeId, double measure, DateTime fromDate, DateTime toDate, IFieldValues attributeValues, IFieldValues attributeValues2);
        long[] MergeEvents(int projectId, int eventLayerId, long[] eventOids, long eventOidToPreserve, DateTime fromDate, DateTime toDate, IFieldValues attributeValues);
        long[] SplitCenterline(int projectId, int centerlineLayerId, long centerlineOid, nint point);
        long[] SplitCenterlinesIntoSinglepartFeatures(int projectId, int centerlineLayerId, long[] centerlineOids);
        bool CreateRoute(int projectId, int networkLayerId, long[] centerlineIds, long[] flippedCenterlineIds, IFieldValues attributeValues, double beginMeasure, double endMeasure, bool isPartOfExtend);
        bool ReassignRoute(int projectId, int networkLayerId, double effectiveDate, string sourceRouteId, double sourceFromM, double sourceToM, bool reassignWholeRoute, string reassignRouteId, string reassignRouteName, double reassignFromM, double reassignToM, bool recalibrateSourceRouteDownstream, bool recalibrateReassignRouteDownstream, IFieldValues attributeValues, bool transferIntermediateCps);
        /// <summary>
        /// This call takes 27 parameters, with the same string-array layout for retired routes as
        /// RealignStationSeriesRoutes. Argument order must match the native signature exactly.
        /// </summary>
        bool ReassignStationSeriesRoutes(int projectId, int networkLayerId, double effectiveDate, string[] routesToRetireRouteIds, string[] routesToRetireFromMeasures, string[] routesToRetireToMeasures, int[] routesToRetireLineOrders, string[] routesToRetireMinMeasures, string[] routesToRetireMaxMeasures, string sourceLineName, long sourceLineOrder, string targetLineName, long targetLineOrder, string sourceRouteId, string sourceToRouteId, double sourceFromM, double sourceToM, bool reassignWholeRoute, string reassignRouteId, string reassignRouteName, double reassignFromM, double reassignToM, bool recalibrateSourceRouteDownstream, bool recalibrateReassignRouteDownstream, IFieldValues[] newRouteAttributes, bool transferIntermediateCps, bool transferToAnotherLine);
    }

}
