using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The edits and look-ups of the engine's location referencing service as the views run them:
  /// the project is the current one, managed geometries go to the engine as native geometries and
  /// come back as managed ones. The Async forms run on the worker thread.
  /// </summary>
  internal static partial class ServiceMethods
  {
    private static ServiceContracts.ILocationReferencingService Service => ServiceManager.Find<ServiceContracts.ILocationReferencingService>();

    private static int ProjectId => MapUtilities.CurrentProjectId;

    /// <summary>The point at the measure along the polyline (the first or the last where the measure occurs twice); null when none.</summary>
    internal static MapPoint GetPointAtM(Polyline polyline, double measure, bool first)
    {
      using (var polylineHandle = Interop.GeometryHandle.CreateWithSR(polyline))
      {
        IntPtr point = Service.GetPointAtM(polylineHandle.GetIntPtr(), measure, first);
        if (point == IntPtr.Zero)
          return null;
        using (var pointHandle = Interop.GeometryHandle.Create(point))
          return Geometry.GeometryFromAOHandle(pointHandle.GetIntPtr(), polyline.SpatialReference) as MapPoint;
      }
    }

    internal static Task<MapPoint> GetPointAtMAsync(Polyline polyline, double measure, bool first)
      => QueuedTask.Run(() => GetPointAtM(polyline, measure, first));

    internal static Task<bool> IsRouteBecomesUncalibratedAsync(int networkLayerId, long calibrationPointObjectId)
      => QueuedTask.Run(() => Service.IsRouteBecomesUncalibrated(ProjectId, networkLayerId, calibrationPointObjectId));

    internal static Task DeleteCalibrationPointAsync(int calibrationPointLayerId, long objectId)
      => QueuedTask.Run(() => Service.DeleteCalibrationPoint(ProjectId, calibrationPointLayerId, objectId));

    /// <summary>Whether the new point keeps the route's measures monotonic (the same arguments as AddCalibrationPoint).</summary>
    internal static Task<bool> IsNewCalibrationPointMonotonicAsync(int networkLayerId, string routeId, int networkId, MapPoint point, double measure, DateTime fromDate, DateTime toDate, bool recalibrateDownstream, double existingMeasureAtJunctionPoint, bool retireExistingCp)
      => QueuedTask.Run(() =>
      {
        using (var pointHandle = Interop.GeometryHandle.CreateWithSR(point))
          return Service.IsNewCalibrationPointMonotonic(ProjectId, networkLayerId, routeId, networkId, pointHandle.GetIntPtr(), measure, fromDate, toDate, recalibrateDownstream, existingMeasureAtJunctionPoint, retireExistingCp);
      });

    internal static Task<bool> AddCalibrationPointAsync(int networkLayerId, string routeId, int networkId, MapPoint point, double measure, DateTime fromDate, DateTime toDate, bool recalibrateDownstream, double existingMeasureAtJunctionPoint, bool retireExistingCp)
      => QueuedTask.Run(() =>
      {
        using (var pointHandle = Interop.GeometryHandle.CreateWithSR(point))
          return Service.AddCalibrationPoint(ProjectId, networkLayerId, routeId, networkId, pointHandle.GetIntPtr(), measure, fromDate, toDate, recalibrateDownstream, existingMeasureAtJunctionPoint, retireExistingCp);
      });

    internal static Task<bool> IsEditedCalibrationPointMonotonicAsync(int calibrationPointLayerId, int networkLayerId, long objectId, double newMeasure, DateTime newFromDate, DateTime newToDate, bool recalibrateDownstream)
      => QueuedTask.Run(() => Service.IsEditedCalibrationPointMonotonic(ProjectId, calibrationPointLayerId, networkLayerId, objectId, newMeasure, newFromDate, newToDate, recalibrateDownstream));

    internal static Task EditCalibrationPointAsync(int calibrationPointLayerId, long objectId, double newMeasure, DateTime newFromDate, DateTime newToDate, bool recalibrateDownstream)
      => QueuedTask.Run(() => Service.EditCalibrationPoint(ProjectId, calibrationPointLayerId, objectId, newMeasure, newFromDate, newToDate, recalibrateDownstream));

    /// <summary>Retires the route between the measures (the whole route when they are its ends) as of the date.</summary>
    internal static Task<bool> RetireRouteAsync(int networkLayerId, string routeId, DateTime effectiveDate, double fromMeasure, double toMeasure, bool retireWholeRoute, bool recalibrateDownstream)
      => QueuedTask.Run(() => Service.RetireRoute(ProjectId, networkLayerId, routeId, effectiveDate.ToOADate(), fromMeasure, toMeasure,
        retireWholeRoute ? ServiceContracts.RetireRouteType.retireWholeRoute : ServiceContracts.RetireRouteType.retirePartialRoute, recalibrateDownstream));

    internal static Task<bool> ReverseRouteAsync(int networkLayerId, DateTime effectiveDate, string routeId)
      => QueuedTask.Run(() => Service.ReverseRoute(ProjectId, networkLayerId, effectiveDate.ToOADate(), routeId));

    internal static Task<bool> ExtendRouteAsync(int networkLayerId, long[] centerlineIds, long[] flippedCenterlineIds, string routeId, double fromMeasure, double toMeasure, bool recalibrateDownstream, DateTime effectiveDate, bool isExtendAtBegin)
      => QueuedTask.Run(() => Service.ExtendRoute(ProjectId, networkLayerId, centerlineIds, flippedCenterlineIds, routeId, fromMeasure, toMeasure, recalibrateDownstream,
        effectiveDate.ToOADate(), new FieldValues(), isExtendAtBegin));

    internal static Task<bool> RenameRouteAsync(int networkLayerId, string existingName, string newName, bool isLineName)
      => QueuedTask.Run(() => Service.RenameRoute(ProjectId, networkLayerId, existingName, newName, isLineName));

    /// <summary>Splits the centerline at the point; the object ids of the centerlines the split makes.</summary>
    internal static Task<long[]> SplitCenterlineAsync(int centerlineLayerId, long centerlineOid, MapPoint point)
      => QueuedTask.Run(() =>
      {
        using (var pointHandle = Interop.GeometryHandle.CreateWithSR(point))
          return Service.SplitCenterline(ProjectId, centerlineLayerId, centerlineOid, pointHandle.GetIntPtr());
      });

    internal static Task<long[]> SplitCenterlinesIntoSinglepartFeaturesAsync(int centerlineLayerId, long[] centerlineOids)
      => QueuedTask.Run(() => Service.SplitCenterlinesIntoSinglepartFeatures(ProjectId, centerlineLayerId, centerlineOids));

    internal static Task<long[]> SplitEventAsync(int eventLayerId, long eventOid, string routeId, double measure, DateTime fromDate, DateTime toDate, FieldValues attributes, FieldValues attributes2)
      => QueuedTask.Run(() => Service.SplitEvent(ProjectId, eventLayerId, eventOid, routeId, measure, fromDate, toDate, attributes, attributes2));

    /// <summary>The attribute set of the routes from the event layers (a native table; zero when none).</summary>
    internal static Task<IntPtr> QueryAttributeSetAsync(int networkLayerId, string[] routeIds, int[] eventLayerIds)
      => QueuedTask.Run(() => Service.QueryAttributeSet(ProjectId, networkLayerId, routeIds, eventLayerIds, new int[0], new ServiceContracts.IFieldValues[0]));

    /// <summary>The name of the attribute set saved on the event layer (empty when none).</summary>
    internal static Task<string> GetAttributeSetAsync(int eventLayerId)
      => QueuedTask.Run(() => Service.GetAttributeSet(ProjectId, eventLayerId));

    /// <summary>The LRS layer info of one layer of the map (null where the engine has none).</summary>
    internal static Task<LrsLayerInfo> GetLayerInfoAsync(int mapId, int layerId)
      => QueuedTask.Run(() => LrsLayerInfo.FromRows(Service.GetLrsLayerInfo(ProjectId, mapId, layerId)).FirstOrDefault());

    /// <summary>The event behaviors of an event layer, as the engine's table gives them (activity and behavior a row).</summary>
    internal static Task<int[,]> GetEventBehaviorsByLayer(int projectId, int layerId)
      => QueuedTask.Run(() => Service.GetEventBehaviorsByLayer(projectId, layerId));

    /// <summary>The map's default attribute set of point or line events.</summary>
    internal static Task<string> GetAttributeSetDefaultAsync(bool isPoint)
      => QueuedTask.Run(() => Service.GetAttributeSetDefault(ProjectId, MapUtilities.ActiveMapId, isPoint));

    /// <summary>
    /// Retires the events of the first layers along the routes between the measures and adds the
    /// replacing events to the second layers (one set of attributes a layer), in effect from the date.
    /// </summary>
    internal static Task<bool> RetireAndReplaceEventsAsync(int[] eventLayerIdsToRetire, int[] eventLayerIdsToReplace, FieldValues[] attributesForReplace, FieldValues[] attributesForRetire, double fromMeasure, double toMeasure, DateTime fromDate, DateTime toDate, string fromRouteId, string toRouteId, string lineId)
      => QueuedTask.Run(() => Service.RetireAndReplaceEvents(ProjectId, eventLayerIdsToRetire, eventLayerIdsToReplace, attributesForReplace, attributesForRetire, fromMeasure, toMeasure, fromDate, toDate, fromRouteId, toRouteId, lineId));

    /// <summary>Adds one event to each layer, all on the one shape (the routes and measures are in the attributes).</summary>
    internal static Task<bool> AddEventsAsync(int[] eventLayerIds, FieldValues[] attributes, Polyline eventShape, bool allowMerge, bool retireMeasureOverlap, bool retireByEventId)
      => QueuedTask.Run(() =>
      {
        using (var shapeHandle = eventShape != null ? Interop.GeometryHandle.CreateWithSR(eventShape) : null)
        {
          IntPtr shape = shapeHandle?.GetIntPtr() ?? IntPtr.Zero;
          return eventLayerIds.Length == 1
            ? Service.AddEvent(ProjectId, eventLayerIds[0], attributes[0], shape, allowMerge, retireMeasureOverlap, retireByEventId)
            : Service.AddMultipleEvents(ProjectId, eventLayerIds, attributes.Cast<ServiceContracts.IFieldValues>().ToArray(), shape, allowMerge, retireMeasureOverlap, retireByEventId);
        }
      });

    /// <summary>Makes a route over the centerlines (in route order, the flipped ones against their direction) with the attributes, measured from begin to end (NaN: from the centerlines).</summary>
    internal static Task<bool> CreateRouteAsync(int networkLayerId, long[] centerlineIds, long[] flippedCenterlineIds, FieldValues attributes, double beginMeasure, double endMeasure)
      => QueuedTask.Run(() => Service.CreateRoute(ProjectId, networkLayerId, centerlineIds, flippedCenterlineIds, attributes, beginMeasure, endMeasure, false));

    /// <summary>Moves the route's part between the source measures onto the centerlines, measured from realignFromM to realignToM, as of the date.</summary>
    internal static Task<bool> RealignRouteAsync(int networkLayerId, long[] centerlineOids, long[] flippedCenterlineOids, string routeId, DateTime effectiveDate, double sourceFromM, double sourceToM, double realignFromM, double realignToM, bool recalibrateDownstream)
      => QueuedTask.Run(() => Service.RealignRoute(ProjectId, networkLayerId, centerlineOids, flippedCenterlineOids, routeId, effectiveDate, sourceFromM, sourceToM, realignFromM, realignToM, recalibrateDownstream));

    /// <summary>Merges the events into one that keeps the row of eventOidToPreserve, in force from fromDate to toDate (DateTime.MinValue: no end); the merged event's object ids.</summary>
    internal static Task<long[]> MergeEventsAsync(int eventLayerId, long[] eventOids, long eventOidToPreserve, DateTime fromDate, DateTime toDate, FieldValues attributes)
      => QueuedTask.Run(() => Service.MergeEvents(ProjectId, eventLayerId, eventOids, eventOidToPreserve, fromDate, toDate, attributes ?? new FieldValues()));

    /// <summary>Takes the conflict prevention lock of the route or line on the network layer.</summary>
    internal static Task<esriLockAcquireStatus> AcquireLockAsync(int networkLayerId, string routeOrLineId)
      => QueuedTask.Run(() => Service.AcquireLockOperation(ProjectId, networkLayerId, routeOrLineId, out _, out _));

    /// <summary>Gives back the locks of the routes or lines (isLines: 1 for a line id) on their service layers.</summary>
    internal static Task<esriLockReleaseStatus> ReleaseLocksAsync(int lrsLayerId, string[] lineOrRouteIds, int[] serviceLayerIds, int[] isLines)
      => QueuedTask.Run(() => Service.ReleaseLocksOperation(ProjectId, lrsLayerId, lineOrRouteIds, serviceLayerIds, isLines));

    /// <summary>Reassigns the section of the source route to the target route (a new one when no route of the id exists).</summary>
    internal static Task<bool> ReassignRouteAsync(int networkLayerId, DateTime effectiveDate, string sourceRouteId, double sourceFromM, double sourceToM, bool reassignWholeRoute, string reassignRouteId, string reassignRouteName, double reassignFromM, double reassignToM, bool recalibrateSourceRouteDownstream, bool recalibrateReassignRouteDownstream, ServiceContracts.IFieldValues attributes, bool transferIntermediateCps)
      => QueuedTask.Run(() => Service.ReassignRoute(ProjectId, networkLayerId, effectiveDate.ToOADate(), sourceRouteId, sourceFromM, sourceToM, reassignWholeRoute, reassignRouteId, reassignRouteName, reassignFromM, reassignToM, recalibrateSourceRouteDownstream, recalibrateReassignRouteDownstream, attributes ?? new FieldValues(), transferIntermediateCps));

    /// <summary>Reassigns the section of a station series line's routes, retiring the routes listed (their measures as text).</summary>
    internal static Task<bool> ReassignStationSeriesRoutesAsync(int networkLayerId, DateTime effectiveDate, string[] routesToRetireRouteIds, string[] routesToRetireFromMeasures, string[] routesToRetireToMeasures, int[] routesToRetireLineOrders, string[] routesToRetireMinMeasures, string[] routesToRetireMaxMeasures, string sourceLineName, long sourceLineOrder, string targetLineName, long targetLineOrder, string sourceRouteId, string sourceToRouteId, double sourceFromM, double sourceToM, bool reassignWholeRoute, string reassignRouteId, string reassignRouteName, double reassignFromM, double reassignToM, bool recalibrateSourceRouteDownstream, bool recalibrateReassignRouteDownstream, ServiceContracts.IFieldValues[] newRouteAttributes, bool transferIntermediateCps, bool transferToAnotherLine)
      => QueuedTask.Run(() => Service.ReassignStationSeriesRoutes(ProjectId, networkLayerId, effectiveDate.ToOADate(), routesToRetireRouteIds, routesToRetireFromMeasures, routesToRetireToMeasures, routesToRetireLineOrders, routesToRetireMinMeasures, routesToRetireMaxMeasures, sourceLineName, sourceLineOrder, targetLineName, targetLineOrder, sourceRouteId, sourceToRouteId, sourceFromM, sourceToM, reassignWholeRoute, reassignRouteId, reassignRouteName, reassignFromM, reassignToM, recalibrateSourceRouteDownstream, recalibrateReassignRouteDownstream, newRouteAttributes, transferIntermediateCps, transferToAnotherLine));

    /// <summary>
    /// Whether the new polylines (a reassigned or retired section) leave a gap that the existing
    /// ones (none: null) do not have; the engine compares them, in 3D unless dontConsiderZs.
    /// </summary>
    internal static Task<bool> IsIntroducingNewGap(List<Polyline> existingPolylines, List<Polyline> newPolylines, bool dontConsiderZs, bool retiring, bool reassigning)
      => QueuedTask.Run(() =>
      {
        var handles = new List<Interop.GeometryHandle>();
        try
        {
          IntPtr[] ToHandles(List<Polyline> polylines) => polylines?.Select(polyline =>
          {
            var handle = Interop.GeometryHandle.CreateWithSR(polyline);
            handles.Add(handle);
            return handle.GetIntPtr();
          }).ToArray() ?? new IntPtr[0];
          return Service.IsIntroducingNewGap(ToHandles(existingPolylines), ToHandles(newPolylines), dontConsiderZs, retiring, reassigning);
        }
        finally
        {
          handles.ForEach(handle => handle.Dispose());
        }
      });

    /// <summary>
    /// The locks held in the LRS of the layer (no filter on networks, routes, users, versions or
    /// events), with their releasable status; the engine hands them back as an array of its lock rows.
    /// </summary>
    internal static Task<DetailedLockInfo[]> QueryLocksAsync(int lrsLayerId)
      => QueuedTask.Run(() =>
      {
        Service.QueryLocksOperation(ProjectId, lrsLayerId, new int[0], new string[0], new string[0], new string[0], new string[0], true, out IntPtr lockInfos, out int size);
        var locks = new DetailedLockInfo[lockInfos == IntPtr.Zero ? 0 : size];
        int rowSize = System.Runtime.InteropServices.Marshal.SizeOf<DetailedLockInfo>();
        for (int i = 0; i < locks.Length; i++)
          locks[i] = System.Runtime.InteropServices.Marshal.PtrToStructure<DetailedLockInfo>(lockInfos + i * rowSize);
        return locks;
      });
  }

  /// <summary>Field values by field name, as the engine's edits take them.</summary>
  internal sealed class FieldValues : ServiceContracts.IFieldValues
  {
    private readonly List<KeyValuePair<string, object>> _values = new List<KeyValuePair<string, object>>();

    internal FieldValues Set(string field, object value)
    {
      int index = _values.FindIndex(pair => string.Equals(pair.Key, field, StringComparison.OrdinalIgnoreCase));
      if (index >= 0)
        _values[index] = new KeyValuePair<string, object>(field, value);
      else
        _values.Add(new KeyValuePair<string, object>(field, value));
      return this;
    }

    public int Count() => _values.Count;

    public string Field(int index) => _values[index].Key;

    public object Value(int index) => _values[index].Value;

    public object Get(string name) => _values.FirstOrDefault(pair => string.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
  }
}
