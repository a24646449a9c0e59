using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Defines the logic for the view-model that coordinates the display and behaviour
  /// of the components defining the Edit Route tool's settingspane.
  /// </summary>
  internal partial class ReassignRouteViewModel : BaseRouteEditViewModel, IDisposable, IDataErrorInfo
  {

    /// <summary>
    /// Validate Reassign calibration points. Return empty string if all fine or there is no need to 
    /// transfer calibration points. Else, return an error message.
    ///   1. Query feature class to find the affected network segments:
    ///     Normally affected network segment is just one segment, but if the route is a station 
    ///     series, and reassigning a single line, it will be multiple segments.
    ///   2. Search the Calibration Point table, network ID will filter by id, and route id is in
    ///     display id of the selected networ. Use the same key to find row. Actually there can be
    ///     more than one calibration points on the same segment. That case will be handled in the for loop.
    ///   3. Based on the index, we know whether it's reversal. combined with which ID is in the calibration
    ///     point, FromPoint/Tupoint, we can generate the source measure for the calibration point.
    ///   4. In the for loop, we check whether the source point is within the selected segment. There will
    ///     be a list of calibration points that will be transferred.
    ///   5. Based on the reassign measure and the FromRouteID, we can find the index of the new route in the segments.
    ///   6. For the new route, calculate each calibration point's adjusted measure and check whether it's monotonic.
    /// </summary>
    /// <returns></returns>
    private async Task<String> ValidateCpTransfer()
    {
      return await QueuedTask.Run<String>(async () =>
      {
        try
        {
          if (TransferCalibrationPoints == false)
          {
            return string.Empty;
          }

          var reassigningSeveralRoutes = IsStationSeriesNetwork(SelectedNetworkLayer) &&
                                         !SelectedNetworkLayer.Network.IsPostmile() && RouteId != ToRouteId;

          // 1.
          QueryFilter qF = new QueryFilter();

          TemporalViewDateImplementation temporal = new TemporalViewDateImplementation(
            SelectedNetworkLayer.Network.FromDateFieldName,
            SelectedNetworkLayer.Network.ToDateFieldName,
            RouteInfo.OperationTime,
            WorkspaceUtilities.GetDBMSType(_networkFeatureClass));

          List<Feature> srcNetworkFeatures = new List<Feature>();
          if (reassigningSeveralRoutes)
          {
            qF.WhereClause = $"{SelectedNetworkLayer.Network.LineNameFieldName}={LineName.EscapeSingleQuotes().Enquote()} AND NOT {SelectedNetworkLayer.Network.LineOrderFieldName} IS NULL";

            temporal.AddTemporalFilter(qF, false);
            qF.PostfixClause = $"ORDER BY {SelectedNetworkLayer.Network.LineOrderFieldName}";

            Feature f = null;
            using (RowCursor rowCursor = _networkFeatureClass.Search(qF, false))
            {
              while (rowCursor.MoveNext() && (f = rowCursor.Current as Feature) != null)
              {

                srcNetworkFeatures.Add(f);
              }
            }

            f = srcNetworkFeatures.First(f => f[SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName].ToNullableString() == ToRouteId);
            var toLineOrder = f[SelectedNetworkLayer.Network.LineOrderFieldName].ToNullableLong().Value;

            srcNetworkFeatures = srcNetworkFeatures.Where(f => f[SelectedNetworkLayer.Network.LineOrderFieldName].ToNullableLong().Value >= LineOrder &&
                                                               f[SelectedNetworkLayer.Network.LineOrderFieldName].ToNullableLong().Value <= toLineOrder).ToList();
          }
          else
          {
            qF.WhereClause = $"{SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName}={RouteId.EscapeSingleQuotes().Enquote()}";
            temporal.AddTemporalFilter(qF, false);
            using (RowCursor rowCursor = _networkFeatureClass.Search(qF, false))
            {
              if (rowCursor.MoveNext())
              {
                Feature f;
                if ((f = rowCursor.Current as Feature) != null)
                {
                  srcNetworkFeatures.Add(f);
                }
              }
            }
          }

          if (srcNetworkFeatures.Count() == 0)
          {
            return ReassignRouteViewRes.NoSourceRouteSelected;
          }

          // 2.
          FeatureClass calibrationPointFeatureClass = null;
          TemporalViewDateImplementation temporalCp = new TemporalViewDateImplementation(
            SelectedNetworkLayer.Lrs.FieldNames.CalibrationPoint.FromDate,
            SelectedNetworkLayer.Lrs.FieldNames.CalibrationPoint.ToDate,
            RouteInfo.OperationTime,
            WorkspaceUtilities.GetDBMSType(_networkFeatureClass));

          qF = null;
          using Geodatabase geodatabase = _networkFeatureClass.GetDatastore() as Geodatabase;



          ILrsDataset dataset = LrsDatasetFactory.Instance.GetDataset(geodatabase);
          if (dataset == null)
          {
            return ReassignRouteViewRes.UnableToReassign;
          }
          calibrationPointFeatureClass = dataset.OpenFeatureClass(SelectedNetworkLayer.GetCalibrationPointNameForClientConnection(), _networkFeatureClass);
          using FeatureClass ownedCalibrationPointFeatureClass = calibrationPointFeatureClass;
          if (calibrationPointFeatureClass == null)
          {
            return ReassignRouteViewRes.UnableToReassign;
          }

          List<Feature> srcCalibrationPoints = new List<Feature>();
          // Calibration points are fetched in batches of at most 1000 route IDs per IN list, so
          // the query text stays bounded. Count is the ceiling of Count / 1000, so 2500 routes
          // give 3 batches covering 0-999, 1000-1999 and 2000-2499.
          int count = srcNetworkFeatures.Count / 1000;
          if (srcNetworkFeatures.Count % 1000 != 0)
          {
            count++;
          }

          for (int i = 0; i < count; i++)
          {
            qF = new QueryFilter();
            for (int j = i * 1000; j < srcNetworkFeatures.Count && j < ((i + 1) * 1000); j++)
            {
              string routeId = srcNetworkFeatures[j][SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName].ToNullableString();

              // On the last ID of a batch, the accumulated comma-terminated IDs are wrapped into
              // the IN clause. For every other ID, the quoted value is appended with a trailing
              // comma.
              if (j == srcNetworkFeatures.Count - 1 || j == ((i + 1) * 1000) - 1)
              {
                qF.WhereClause = $"{SelectedNetworkLayer.Lrs.FieldNames.CalibrationPoint.RouteId} IN ({qF.WhereClause}{routeId.EscapeSingleQuotes().Enquote()})";
              }
              else
              {
                qF.WhereClause = qF.WhereClause + $"{routeId.EscapeSingleQuotes().Enquote()},";
              }
            }

            // The network ID filter is appended after the IN list, so every batch is limited to
            // the selected network's calibration points.
            var and = $" AND {SelectedNetworkLayer.Lrs.FieldNames.CalibrationPoint.NetworkId}={SelectedNetworkLayer.Network.NetworkId}";
            qF.WhereClause = $"{qF.WhereClause}{and}";
            temporalCp.AddTemporalFilter(qF, false);
            using (RowCursor rowCursor = calibrationPointFeatureClass.Search(qF, false))
            {
              Feature f;
              while (rowCursor.MoveNext() && (f = rowCursor.Current as Feature) != null)
              {
                srcCalibrationPoints.Add(f);
              }
            }
          }

          // get reassign polyline
          Polyline reassignSegment = (await GetReassignSegment()).Item1;
          // 4.
          List<Feature> cpsToTransfer = new List<Feature>();
          foreach (Feature fe in srcCalibrationPoints)
          {
            Geometry cpGeom = fe.GetShape();
            if (cpGeom.IsNullOrEmpty() || fe[SelectedNetworkLayer.Lrs.FieldNames.CalibrationPoint.Measure].ToNullableDouble() == null)
            {
              continue;
            }
            // A point is transferred only if it touches the reassign segment and is disjoint from
            // both of its end points. Points lying exactly on either end stay where they are.
            if (!GeometryUtils.Disjoint(cpGeom, reassignSegment, cpGeom.HasZ && reassignSegment.HasZ))
            {
              if (GeometryUtils.Disjoint(cpGeom, reassignSegment.FromPoint(), cpGeom.HasZ && reassignSegment.FromPoint().HasZ))
              {
                if (GeometryUtils.Disjoint(cpGeom, reassignSegment.ToPoint(), cpGeom.HasZ && reassignSegment.ToPoint().HasZ))
                {
                  cpsToTransfer.Add(fe);
                }
              }
            }
          }

          // 6.
          double tolerance = await MapUtilities.GetMTolerance(SelectedNetworkLayer, _spatialReference);
          int displayPrecision = SelectedNetworkLayer.Network.MeasuresDisplayPrecision;
          //The value will be -1 if ReassignFromMeasure > ReassignToMeasure, 1 otherwise
          double dir = ReassignFromMeasure > ReassignToMeasure ? -1 : 1;

          foreach (Feature fo in cpsToTransfer)
          {
            string cpRouteId = fo[SelectedNetworkLayer.Lrs.FieldNames.CalibrationPoint.RouteId].ToNullableString();
            int fromFeatureIndex = srcNetworkFeatures.FindIndex(f =>
              f[SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName].ToNullableString()
              == cpRouteId);
            bool fromRouteReversed = MapUtilities.IsRouteReversed(srcNetworkFeatures, fromFeatureIndex);
            double? fromPointM = fo[SelectedNetworkLayer.Lrs.FieldNames.CalibrationPoint.Measure].ToNullableDouble();
            double cpMeasure;
            // For a calibration point on the selected route itself, the new measure is the
            // reassign start offset by its distance from FromMeasure.
            if (cpRouteId == RouteId)
            {
              double between = Math.Abs(FromMeasure.Value - fromPointM.Value);
              cpMeasure = ReassignFromMeasure.Value + (dir * between);
            }
            else
            {
              // 2. Calculate relative distance, need to consider reversal.
              bool firstRouteReversed = MapUtilities.IsRouteReversed(srcNetworkFeatures, 0);
              Polyline fpl = srcNetworkFeatures[0].GetShape() as Polyline;
              double relativeDiff;
              // On a reversed first route, the remaining length runs from FromMeasure back to the
              // route's FromPoint. Otherwise it runs forward to ToPoint.
              if (reassigningSeveralRoutes && firstRouteReversed)
              {
                relativeDiff = GenericExtensionMethods.Round(
                  FromMeasure.Value - fpl.FromPoint().M,
                  displayPrecision, MidpointRounding.ToEven);
              }
              else
              {
                relativeDiff = GenericExtensionMethods.Round(
                  fpl.ToPoint().M - FromMeasure.Value,
                  displayPrecision, MidpointRounding.ToEven);
              }
              // Each intermediate route from index 1 up to, but not including, the point's route
              // adds its full rounded measure length.
              for (int i = 1; i < fromFeatureIndex; i++)
              {
                fpl = srcNetworkFeatures[i].GetShape() as Polyline;
                relativeDiff += (GenericExtensionMethods.Round(
                                   fpl.ToPoint().M - fpl.FromPoint().M,
                                   displayPrecision, MidpointRounding.ToEven));
              }
              fpl = srcNetworkFeatures[fromFeatureIndex].GetShape() as Polyline;
              // The offset within the point's own route is taken from ToPoint when that route is
              // reversed, and from FromPoint otherwise.
              if (reassigningSeveralRoutes && fromRouteReversed)
              {
                cpMeasure =
                  ReassignFromMeasure.Value + (dir * (relativeDiff + (fpl.ToPoint().M - fromPointM.Value)));
              }
              else
              {
                cpMeasure =
                  ReassignFromMeasure.Value + (dir * (relativeDiff + (fromPointM.Value - fpl.FromPoint().M)));
              }
            }

            // For a descending reassign, cpMeasure must lie within [ReassignToMeasure - tolerance,
            // ReassignFromMeasure + tolerance]. The first point outside that range fails the whole
            // validation.
            if (ReassignFromMeasure > ReassignToMeasure)
            {
              if (!(cpMeasure < (ReassignToMeasure - tolerance)) &&
                  !(cpMeasure > (ReassignFromMeasure + tolerance)))
              {
                //Contiue to next feature
                continue;
              }
              else
              {
                return ReassignRouteViewRes.NonMonotonicDueToCpTransfer;
              }
            }

            // The ascending case uses the same test with the bounds swapped. Any one point outside
            // the range makes the transfer non-monotonic.
            if (!(cpMeasure < (ReassignFromMeasure - tolerance)) &&
                !(cpMeasure > (ReassignToMeasure + tolerance)))
            {
              //Contiue to next feature
              continue;
            }
            else
            {
              return ReassignRouteViewRes.NonMonotonicDueToCpTransfer;
            }
          }
          return string.Empty;
        }
        catch (Exception ex)
        {
          // Errors are logged and returned as the validation message instead of being thrown to
          // the caller.
          Logger.ErrorException("ValidateCpTransfer() failed.", ex);
          return "Validation failed: " + ex.Message;
        }
      });
    }

    #region Command_Properties
    /// <summary>
    /// Command bound to the ToMeasure text box
    /// </summary>
    public ICommand OnClick_CalcReassignFromMeasure
    {
      get
      {
        return new RelayCommand(() => CalculateReassignFromMeasure(false), () => true);
      }
    }

    /// <summary>
    /// Command bound to the FromMeasure text box
    /// </summary>
    public ICommand OnClick_CalcReassignToMeasure
    {
      get
      {
        return new RelayCommand(() => CalculateReassignToMeasure(), () => true);
      }
    }
    #endregion Command_Properties

    /// <summary>
    /// Calculate the recommended ReassignFrom Measure value
    /// </summary>
    /// <param name="forceReassignFromMeasureUpdate"> determines whether or not to prefer updating ReassignToMeasure</param>
    private async Task CalculateReassignFromMeasure(bool forceReassignFromMeasureUpdate = false)
    {
      // Without a valid tool state and an LRS on the selected layer there is nothing to measure
      // against, so the method exits silently.
      if (!ValidateMeasureCalculationTool() || SelectedNetworkLayer == null
        || SelectedNetworkLayer.Lrs == null)
      {
        return;
      }

      await QueuedTask.Run(async () =>
      {
        try
        {
          // Get the Geometry from the drawn polyline and the route segment fetched from the network
          var geometryAndLength = await GetReassignSegment();
          Polyline reassignSegment = geometryAndLength.Item1;
          double reassignSegmentLength = geometryAndLength.Item2;
          QueryFilter qF = new QueryFilter();
          qF.WhereClause = SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + RouteIdViewModel.RouteId.EscapeSingleQuotes().Enquote();

          TemporalViewDateImplementation temporal = new TemporalViewDateImplementation(
            SelectedNetworkLayer.Network.FromDateFieldName,
            SelectedNetworkLayer.Network.ToDateFieldName,
            RouteInfo.OperationTime,
            WorkspaceUtilities.GetDBMSType(_networkFeatureClass));
          temporal.AddTemporalFilter(qF, false);

          //  Double from measure value to return
          double fromMeasure = 0d;
          double upstreamGapLength = 0d;
          //  Fetch routes based on the selected routes
          using (var rowCursor = _networkFeatureClass.Search(qF, true))
          {
            if (rowCursor.MoveNext())
            {
              // get the starting node
              var targetRouteFeature = rowCursor.Current as Feature;

              var targetRouteShape = targetRouteFeature.GetShape() as Polyline;

              // See whether the segments intersect
              double intersectingMeasure = await GetMeasureAtIntersection(targetRouteShape, reassignSegment.FromPoint());
              // NaN means the segment's start point does not lie on the target route. In that case
              // the measure comes from the closest point plus any upstream gap.
              if (!Double.IsNaN(intersectingMeasure))
              {
                fromMeasure = intersectingMeasure;
              }
              else
              {
                var closestPointAndUpstreamGapLength = GetClosestPoint(SelectedNetworkLayer.Network, reassignSegment, targetRouteShape);
                MapPoint closestPoint = closestPointAndUpstreamGapLength.Item1;
                upstreamGapLength = !Double.IsNaN(closestPointAndUpstreamGapLength.Item2) ? closestPointAndUpstreamGapLength.Item2 : 0d;

                if (!closestPoint.IsNullOrEmpty())
                {
                  //Special case. In this case we are possibly changing the start or end point of a route from the middle of the route.
                  //In this case we must always show the start or end measure
                  if (IsStationSeriesNetwork(SelectedNetworkLayer)
                      && !SelectedNetworkLayer.Network.IsPostmile()
                      && LineName != targetRouteFeature[SelectedNetworkLayer.Network.LineNameFieldName].ToNullableString())
                  {
                    double tolerance = await MapUtilities.GetMTolerance(SelectedNetworkLayer, _spatialReference);
                    if (!(targetRouteShape.FromPoint().M.IsWithinTolerance(closestPoint.M, tolerance))
                        && !(targetRouteShape.ToPoint().M.IsWithinTolerance(closestPoint.M, tolerance)))
                    {
                      closestPoint = targetRouteShape.FromPoint();
                      upstreamGapLength = 0d;
                    }
                  }
                  fromMeasure = closestPoint.M + upstreamGapLength;
                }
                else // The given route and polyline will never intersect
                {
                  // When no closest point is found, fromMeasure stays 0 plus the upstream gap.
                  fromMeasure = fromMeasure + upstreamGapLength;
                }
              }
            }
          }

          // ReassignFromMeasure, should be fromMeasure to fromMeasure + reassignSegmentLength
          int displayPrecision = SelectedNetworkLayer.Network.MeasuresDisplayPrecision;

          //If the shape returned by the server is calculated with _ignoreGap = false, remove the upstreamGapLength from the 
          //final shape so that measures are calculated correctly
          if ((int)SelectedNetworkLayer.Network.GapCalibration == 0
              && upstreamGapLength > 0d)
          {
            reassignSegmentLength = reassignSegmentLength - upstreamGapLength;
          }
          //In case ReassignToMeasure is not defined yet, go with the ReassignFromMeasure. If it's already defined
          //it's ReassignToMeasure we know for a fact so we can work off it
          //Also if forceReassignFromMeasureUpdate is passed as true, preferentially update ReassignFromMeasure
          if (ReassignToMeasure == 0d || double.IsNaN(ReassignToMeasure.Value) || forceReassignFromMeasureUpdate)
          {
            ReassignFromMeasure = GenericExtensionMethods.Round(fromMeasure, displayPrecision, MidpointRounding.ToEven);
            // The full-precision values are stored alongside the rounded display values, so later
            // arithmetic avoids accumulating rounding.
            ReassignFromMeasureFullPrecision = fromMeasure;
            ReassignFromMeasureStr = ReassignFromMeasure.Value.ToString(MeasureFormat);

            ReassignToMeasure = GenericExtensionMethods.Round(fromMeasure + reassignSegmentLength, displayPrecision, MidpointRounding.ToEven);
            ReassignToMeasureFullPrecision = fromMeasure + reassignSegmentLength;
            ReassignToMeasureStr = ReassignToMeasure.Value.ToString(MeasureFormat);
          }
          else
          {
            ReassignFromMeasure = GenericExtensionMethods.Round(ReassignToMeasureFullPrecision - reassignSegmentLength, displayPrecision, MidpointRounding.ToEven);
            ReassignFromMeasureFullPrecision = ReassignToMeasureFullPrecision - reassignSegmentLength;
            ReassignFromMeasureStr = ReassignFromMeasure.Value.ToString(MeasureFormat);
          }
        }
        catch (Exception e)
        {
          // Gracefully return if there's a failure since it's a helper calculation
          Parent.ShowValidationMessage(ValidationMessageType.Warning, EditRouteViewRes.UnableToSuggestMeasures + e.Message);
          return;
        }
      });
    }

    /// <summary>
    /// Determines whether the map polyline and the selected input will create new gaps in the targeted routes
    /// </summary>
    /// <param name="dontConsiderZs">bool: Whether to check for disjoint in 2D</param>
    /// <returns>true, if the current map polyline will create a new gap in the selected routes</returns>
    private async Task<bool> IsReassignCreatingNewGap(Boolean dontConsiderZs)
    {
      bool newGaps = false;
      return await QueuedTask.Run(async () =>
      {
        // First fetch the FromRouteId and ToRouteId that were used to draw this polyline
        QueryFilter qF = new QueryFilter();
        qF.WhereClause = SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + RouteId.EscapeSingleQuotes().Enquote();
        TemporalViewDateImplementation temporal = new TemporalViewDateImplementation(
          SelectedNetworkLayer.Network.FromDateFieldName,
          SelectedNetworkLayer.Network.ToDateFieldName,
          OperationTime,
          WorkspaceUtilities.GetDBMSType(_networkFeatureClass));
        temporal.AddTemporalFilter(qF, false);

        Feature fromRouteFeature = null;
        using (var rowCursor = _networkFeatureClass.Search(qF, false))
        {
          // If no row matches, the feature stays null.
          if (rowCursor.MoveNext())
            fromRouteFeature = rowCursor.Current as Feature;
        }

        // This is a naive approach to fetching to route feature. However we are going to fetch the Polylines again
        // to preserve logic to be used under special circumstances. Affect performance idly
        Feature toRouteFeature = null;
        // Only station series networks that are not postmile have a distinct ToRouteName route.
        // Otherwise from and to are the same feature.
        if (IsStationSeriesNetwork(SelectedNetworkLayer) && !SelectedNetworkLayer.Network.IsPostmile())
        {
          qF.WhereClause = SelectedNetworkLayer.Network.RouteNameFieldName + "=" + ToRouteName.EscapeSingleQuotes().Enquote();
          temporal.AddTemporalFilter(qF, false);
          using (var rowCursor = _networkFeatureClass.Search(qF, false))
          {
            if (rowCursor.MoveNext())
              toRouteFeature = rowCursor.Current as Feature;
          }
        }
        else
        {
          toRouteFeature = fromRouteFeature;
        }

        // Get the Route ID of the selected route
        if (RouteIdViewModel.IsAutoGenerateRouteId)
        {
          qF.WhereClause = SelectedNetworkLayer.Network.RouteNameFieldName + "=" + RouteIdViewModel.RouteName.EscapeSingleQuotes().Enquote();
        }
        else
        {
          qF.WhereClause = SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + RouteIdViewModel.RouteId.EscapeSingleQuotes().Enquote();
        }
        temporal.AddTemporalFilter(qF, false);

        // The target route
        Feature selctedRouteFeature = null;
        using (var rowCursor = _networkFeatureClass.Search(qF, false))
        {
          if (rowCursor.MoveNext())
            selctedRouteFeature = rowCursor.Current as Feature;
        }

        if (fromRouteFeature == null || toRouteFeature == null)
        {
          return newGaps;
        }

        // If the selected route is null, then reassign is happening on separate routes
        Polyline fromRouteShape = fromRouteFeature.GetShape() as Polyline;
        Polyline toRouteShape = toRouteFeature.GetShape() as Polyline;
        // No existing target route means the polyline is being assigned to a new route, so gap
        // detection follows a separate path.
        if (selctedRouteFeature == null)
        {
          // We need to check if any of the segments created a new gap, for this we need the tolerance
          double tolerance = await MapUtilities.GetMTolerance(SelectedNetworkLayer, _spatialReference);

          // If a single route is reassigned strictly between its ends, a new gap is created
          if (toRouteShape == fromRouteShape)
          {
            // A reassign strictly inside one route, beyond tolerance of both ends, always leaves a
            // gap on the source.
            if (FromMeasure > fromRouteShape.FromPoint().M + tolerance
                && ToMeasure < toRouteShape.ToPoint().M - tolerance)
            {
              return true;
            }
          }

          // If the two routes are joined partially or not at all, we need to verify whether or not the map polyline will create any new gaps
          Polyline reassignPolyline = (await GetReassignSegment()).Item1;
          var polylines = new List<Polyline>();
          polylines.Add(reassignPolyline);
          return await ServiceMethods.IsIntroducingNewGap(null, polylines, dontConsiderZs, false, false);
        }

        // If not, and we are reassigning the complete path of a routes, then we also need to make sure that the selected
        // feature is not new like in case of a Route Extend, for this we go back to the FromRoute/ToRoute and figure out
        // where they intersect with the selected route.
        Polyline reassignRouteShape = selctedRouteFeature.GetShape() as Polyline;
        // These points locate the source start and end on the from and to routes at full-precision
        // measures, to test whether they touch the target route.
        MapPoint srcFromPoint = await ServiceMethods.GetPointAtMAsync(fromRouteShape, FromMeasureFullPrecision, true);
        MapPoint srcToPoint = await ServiceMethods.GetPointAtMAsync(toRouteShape, ToMeasureFullPrecision, false);

        // If the reassign currently is far beyond the tolerance, then it has definitely created a new gap, if the
        // start and end points of the FromRoute or ToRoute are not present in the selected route, then we might
        // have a route extend, now what remains is to verify if the selected route is a complete reassign or just
        // partially reassigned to remove a gap.
        Polyline reassignSegment = (await GetReassignSegment()).Item1;
        // A segment disjoint from the target, or touching it at neither source end, is treated as
        // a new gap without asking the service.
        if (reassignSegment.IsDisjoint(reassignRouteShape)
            || (srcFromPoint.IsDisjoint(reassignRouteShape) && srcToPoint.IsDisjoint(reassignRouteShape)))
        {
          newGaps = true;
        }
        else
        {
          var polylines = new List<Polyline>();
          polylines.Add(reassignSegment);
          newGaps = await ServiceMethods.IsIntroducingNewGap(null, polylines, dontConsiderZs, false, false);
        }
        return newGaps;
      });
    }
  }
}
