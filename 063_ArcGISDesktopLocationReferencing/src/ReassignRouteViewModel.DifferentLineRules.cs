/*
 * Checks whether moving a stretch of route to a different line keeps that line's route order and
 * connectivity rules, and returns a pass flag with a message. All reads run inside QueuedTask.Run
 * and are narrowed by the temporal view date at RouteInfo.OperationTime. The method reads the
 * source route, the route at the end of the range and the routes between them on the source line,
 * then either the whole target line or the one target route. It then tests the stretch's end
 * points against gaps between target parts, against neighbours in line order and against the
 * line's first and last routes. Last come geometric and measure gap checks. Several lookups that
 * find no row return a pass, and any exception is logged and returns the generic failure message.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using ArcGIS.Desktop.Core;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing.Templates;

namespace ArcGIS.Desktop.LocationReferencing
{
    internal partial class ReassignRouteViewModel : BaseRouteEditViewModel, IDisposable, IDataErrorInfo
    {
        /// <summary>
        /// Item1 is true with an empty message when the rules hold or when a needed row is missing;
        /// otherwise it is false with a resource message. TargetLineName, TargetLineId and
        /// TargetLineOrder are written as a side effect in the route-target branch, and all later
        /// checks read them.
        /// </summary>
        private async Task<Tuple<bool, string>> ValidateRulesForReassignmentToDifferentLine()
        {
            return await QueuedTask.Run(async () =>
            {
                try
                {
                    // The route id is escaped and quoted before it goes into the SQL where clause.
                    var queryFilter =
                       new QueryFilter
                       {
                           WhereClause = SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + RouteId.EscapeSingleQuotes().Enquote()
                       };

                    // The DBMS type is passed in with the network's from/to date field names and
                    // the operation time, so the temporal condition can be built for the
                    // underlying database.
                    var tvdImplementation = new TemporalViewDateImplementation(SelectedNetworkLayer.Network.FromDateFieldName,
                                                                                SelectedNetworkLayer.Network.ToDateFieldName,
                                                                                RouteInfo.OperationTime,
                                                                                _networkFeatureClass.GetDBMSType());
                    // This adds the temporal condition to the current where clause. Each later
                    // reassignment of WhereClause replaces the text, so the condition is added
                    // again after every change.
                    tvdImplementation.AddTemporalFilter(queryFilter, false);

                    Feature fromRouteFeature;
                    using (var fromRouteFeatureRows = _networkFeatureClass.Search(queryFilter, false))
                    {
                        // Only the first matching row is used. If the source route has no feature
                        // at the operation time, the check passes.
                        if (!fromRouteFeatureRows.MoveNext())
                        {
                            return Tuple.Create<bool, string>(true, string.Empty);
                        }

                        fromRouteFeature = fromRouteFeatureRows.Current as Feature;
                    }

                    Feature toRouteFeature;
                    // For postmile networks, or when the range starts and ends on the same route,
                    // the end route is the source route itself and no second query is made.
                    if (SelectedNetworkLayer.Network.IsPostmile() || RouteId == ToRouteId)
                    {
                        toRouteFeature = fromRouteFeature;
                    }
                    else
                    {
                        queryFilter.WhereClause = SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + ToRouteId.EscapeSingleQuotes().Enquote();
                        tvdImplementation.AddTemporalFilter(queryFilter, false);
                        using (var fromRouteFeatureRows = _networkFeatureClass.Search(queryFilter, false))
                        {
                            if (!fromRouteFeatureRows.MoveNext())
                            {
                                return Tuple.Create<bool, string>(true, string.Empty);
                            }

                            toRouteFeature = fromRouteFeatureRows.Current as Feature;
                        }
                    }

                    // The upper bound of the line-order range defaults to the source LineOrder and
                    // is replaced by the end route's line order when it has one. For example,
                    // LineOrder 3 and an end route with order 5 select the routes with orders 3 to
                    // 5. An end order below LineOrder selects nothing.
                    var dProcessedLineOrder = LineOrder;
                    if (toRouteFeature != null && !((Row)toRouteFeature)[SelectedNetworkLayer.Network.LineOrderFieldName].IsNullOrDbNull())
                    {
                        dProcessedLineOrder = ((Row)toRouteFeature)[SelectedNetworkLayer.Network.LineOrderFieldName].ToNullableLong().Value;
                    }

                    queryFilter.WhereClause = SelectedNetworkLayer.Network.LineIdFieldName + "=" + LineId.EscapeSingleQuotes().Enquote() + 
                                              " AND " + SelectedNetworkLayer.Network.LineOrderFieldName + " >= " + LineOrder + " AND " + SelectedNetworkLayer.Network.LineOrderFieldName + 
                                              " <= " + dProcessedLineOrder;

                    tvdImplementation.AddTemporalFilter(queryFilter, false);

                    // Sorting by line order puts processedRouteFeatures in line sequence.
                    queryFilter.PostfixClause = "ORDER BY " + SelectedNetworkLayer.Network.LineOrderFieldName;

                    var processedRouteFeatures = new List<Feature>();
                    using (var processedRouteFeatureRows = _networkFeatureClass.Search(queryFilter, false))
                    {
                        Feature dRouteRow = null;
                        // Reading stops at the first row that is not a Feature.
                        while (processedRouteFeatureRows.MoveNext() && (dRouteRow = processedRouteFeatureRows.Current as Feature) != null)
                        {
                            processedRouteFeatures.Add(dRouteRow);
                        }
                    }

                    Polyline targetRouteShape = null;

                    // A new filter drops the earlier ORDER BY postfix and where clause.
                    queryFilter = new QueryFilter();
                    // When transferring to another line, the target shape is the union of every
                    // route on that line. The line is matched by line id for postmile networks and
                    // by line name otherwise.
                    if (SelectedMethod == ReassignRouteViewRes.Method_TransferToAnotherLine)
                    {
                        if (SelectedNetworkLayer.Network.IsPostmile())
                        {
                            queryFilter.WhereClause = SelectedNetworkLayer.Network.LineIdFieldName + "=" + TargetLineId.EscapeSingleQuotes().Enquote();
                        }
                        else
                        {
                            queryFilter.WhereClause = SelectedNetworkLayer.Network.LineNameFieldName + "=" + TargetLineName.EscapeSingleQuotes().Enquote();
                        }

                        tvdImplementation.AddTemporalFilter(queryFilter, false);
                        using (var targetRouteUnionFeatureRows = _networkFeatureClass.Search(queryFilter, false))
                        {
                            while (targetRouteUnionFeatureRows.MoveNext())
                            {
                                var shape = (((Feature)targetRouteUnionFeatureRows.Current).GetShape()) as Polyline;
                                if (targetRouteShape == null)
                                {
                                    targetRouteShape = shape;
                                }
                                else
                                {
                                    // Z values are kept in the union only when both inputs have Z.
                                    var polylineResult = await GeometryUtils.Union(targetRouteShape, shape, targetRouteShape.HasZ && shape.HasZ);
                                    targetRouteShape = (Polyline)polylineResult;
                                }
                            }
                            if (targetRouteShape == null)
                            {
                                return Tuple.Create<bool, string>(true, string.Empty);
                            }
                        }
                        // In this branch TargetLineOrder is set to 0, and the line-order checks
                        // below compare against that value.
                        TargetLineOrder = 0;
                    }
                    else
                    {
                        // Otherwise the target is the single route chosen in RouteIdViewModel.
                        queryFilter.WhereClause = SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + RouteIdViewModel.RouteId.EscapeSingleQuotes().Enquote();
                        tvdImplementation.AddTemporalFilter(queryFilter, false);
                        Feature targetRouteFeature = null;
                        using (var targetRouteUnionRouteFeatureRows = _networkFeatureClass.Search(queryFilter, false))
                        {
                            if (!targetRouteUnionRouteFeatureRows.MoveNext())
                            {
                                return Tuple.Create<bool, string>(true, string.Empty);
                            }

                            targetRouteFeature = targetRouteUnionRouteFeatureRows.Current as Feature;
                        }

                        if ((fromRouteFeature == null) || (toRouteFeature == null) || (targetRouteFeature == null))
                        {
                            return Tuple.Create<bool, string>(true, string.Empty);
                        }

                        // The target route may not be one of the routes in the processed source
                        // range on the source line.
                        if (processedRouteFeatures.Exists(r => r[SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName].ToNullableString() == RouteIdViewModel.RouteId))
                        {
                            return Tuple.Create<bool, string>(false, ReassignRouteViewRes.TargetRouteIsOneOfSourceRoutes);
                        }

                        if (!SelectedNetworkLayer.Network.IsPostmile())
                        {
                            // Line name is read only for non-postmile networks. The id and order
                            // read next feed the same-line test and the line-order search below.
                            TargetLineName =
                                ((Row)targetRouteFeature)[SelectedNetworkLayer.Network.LineNameFieldName].ToNullableString();
                        }

                        TargetLineId = ((Row)targetRouteFeature)[SelectedNetworkLayer.Network.LineIdFieldName].ToNullableString();
                        TargetLineOrder = ((Row)targetRouteFeature)[SelectedNetworkLayer.Network.LineOrderFieldName].ToNullableLong();

                        targetRouteShape = (((Feature)targetRouteFeature).GetShape()) as Polyline;
                    }

                    var fromRouteShape = (((Feature)fromRouteFeature).GetShape()) as Polyline;
                    var toRouteShape = (((Feature)toRouteFeature).GetShape()) as Polyline;

                    // targetFromPoint and targetToPoint are the start and end of the target shape.
                    // The IsDisjoint tests below are called on them even when they are null.
                    MapPoint targetFromPoint = targetRouteShape?.FromPoint();
                    MapPoint targetToPoint = targetRouteShape?.ToPoint();

                    // fromPoint lies on the source route at the start measure, and toPoint lies on
                    // the end route at the end measure. Both are null when the route shape is not
                    // a polyline.
                    MapPoint fromPoint = fromRouteShape != null ? await ServiceMethods.GetPointAtMAsync(fromRouteShape, FromMeasureFullPrecision, true) : null;
                    MapPoint toPoint = toRouteShape != null ? await ServiceMethods.GetPointAtMAsync(toRouteShape, ToMeasureFullPrecision, false) : null;

                    // When the target line equals the source line by both name and id, the
                    // different-line rules do not apply.
                    if ((TargetLineName == LineName) && (TargetLineId == LineId))
                    {
                        return Tuple.Create<bool, string>(true, string.Empty);
                    }

                    // A target without a line order cannot be placed in line sequence, so the
                    // check fails.
                    if (TargetLineOrder == null)
                    {
                        return Tuple.Create<bool, string>(false, ReassignRouteViewRes.ReassignToDifferentLine);
                    }

                    if ((targetRouteShape == null) || (fromRouteShape == null) || toRouteShape == null)
                    {
                        return Tuple.Create<bool, string>(false, ReassignRouteViewRes.ReassignToDifferentLine);
                    }

                    // This looks for a gap between consecutive parts of the target shape that the
                    // stretch fills exactly. For example, part 1 ends at (10,0), part 2 starts at
                    // (20,0), and the stretch runs from (10,0) to (20,0). The last condition
                    // requires the two part ends to be separate points.
                    for (int i = 0; i < targetRouteShape.PartCount - 1; i++)
                    {
                        var curPart = targetRouteShape.Parts[i];
                        var afterPart = targetRouteShape.Parts[i + 1];

                        var lastSeg = curPart[curPart.Count - 1];
                        var firstSeg = afterPart[0];

                        if (!lastSeg.EndPoint.IsDisjoint(fromPoint) && !firstSeg.StartPoint.IsDisjoint(toPoint) && lastSeg.EndPoint.IsDisjoint(firstSeg.StartPoint))
                        {
                            return Tuple.Create<bool, string>(true, string.Empty);
                        }
                    }

                    // The search covers every route on the target line that has a line order, in
                    // order. The filter still carries the where clause and temporal condition of
                    // the target query until this line replaces them.
                    queryFilter.WhereClause = SelectedNetworkLayer.Network.LineIdFieldName + "=" + TargetLineId.EscapeSingleQuotes().Enquote() + 
                                              " AND NOT " + SelectedNetworkLayer.Network.LineOrderFieldName + " IS NULL";
                    tvdImplementation.AddTemporalFilter(queryFilter, false);
                    queryFilter.PostfixClause = "ORDER BY " + SelectedNetworkLayer.Network.LineOrderFieldName;
                    // minLineOrder ends as the first row's order, and maxLineOrder follows the
                    // last row read.
                    long? minLineOrder = null;
                    long? maxLineOrder = null;
                    using (var targetRouteUnionRouteFeatureRows = _networkFeatureClass.Search(queryFilter, false))
                    {
                        Feature lastRouteRow = null;
                        Feature curRouteRow = null;

                        while (targetRouteUnionRouteFeatureRows.MoveNext() && (curRouteRow = targetRouteUnionRouteFeatureRows.Current as Feature) != null)
                        {
                            long? dCurLineOrder = curRouteRow[SelectedNetworkLayer.Network.LineOrderFieldName].ToNullableLong();
                            if (minLineOrder == null)
                            {
                                minLineOrder = dCurLineOrder;
                            }

                            maxLineOrder = dCurLineOrder;

                            // At the target's own row, the next row is read early, and its order
                            // becomes the current maximum. lastRouteRow holds the row before the
                            // target, or null when the target is first in order.
                            if (TargetLineOrder == dCurLineOrder)
                            {
                                Feature nextRouteRow = null;
                                if (targetRouteUnionRouteFeatureRows.MoveNext())
                                {
                                    if ((nextRouteRow = targetRouteUnionRouteFeatureRows.Current as Feature) != null)
                                    {
                                        maxLineOrder = nextRouteRow[SelectedNetworkLayer.Network.LineOrderFieldName].ToNullableLong();
                                        var lastTargetRoute = lastRouteRow == null ? null : lastRouteRow.GetShape() as Polyline;
                                        MapPoint lastToPoint = lastTargetRoute.IsNullOrEmpty() ? null : lastTargetRoute.ToPoint();

                                        var nextTargetRoute = nextRouteRow.GetShape() as Polyline;
                                        MapPoint nextFromPoint = nextTargetRoute.IsNullOrEmpty() ? null : nextTargetRoute.FromPoint();

                                        // This is forward orientation: the stretch starts where
                                        // one route ends and ends where the following route
                                        // starts. The pair is either target then next, or previous
                                        // then target.
                                        if (!targetToPoint.IsDisjoint(fromPoint) && !nextFromPoint.IsDisjoint(toPoint) ||
                                            lastToPoint != null && !targetFromPoint.IsDisjoint(toPoint) && !lastToPoint.IsDisjoint(fromPoint))
                                        {
                                            return Tuple.Create<bool, string>(true, string.Empty);
                                        }

                                        // This is the same test with the stretch reversed: its end
                                        // point meets the earlier route and its start point meets
                                        // the later one.
                                        if (!targetToPoint.IsDisjoint(toPoint) && !nextFromPoint.IsDisjoint(fromPoint) ||
                                            lastToPoint != null && !targetFromPoint.IsDisjoint(fromPoint) && !lastToPoint.IsDisjoint(toPoint))
                                        {
                                            return Tuple.Create<bool, string>(true, string.Empty);
                                        }
                                    }
                                }

                                // With no row after the target, the target is last in order, so
                                // maxLineOrder equals TargetLineOrder and the loop stops. If a
                                // next row exists but no pair matched, the loop continues from the
                                // row after it.
                                if (nextRouteRow == null)
                                {
                                    break;
                                }
                            }
                            // lastRouteRow becomes the previous row for the next iteration.
                            lastRouteRow = curRouteRow;
                        }
                    }

                    // When the target is last in line order and the stretch is appended at its
                    // end, the target's end measure must equal the reassign start measure. Both
                    // values are rounded to the display precision with banker's rounding. For
                    // example, at precision 3, 10.0004 and 10.0001 both round to 10.000 and pass.
                    // A mismatch reports the target's rounded end measure.
                    if (!targetToPoint.IsDisjoint(fromPoint) && maxLineOrder != null && TargetLineOrder == maxLineOrder)
                    {
                        if (targetToPoint != null && targetToPoint.M.Round(SelectedNetworkLayer.Network.MeasuresDisplayPrecision, MidpointRounding.ToEven) != ReassignFromMeasureFullPrecision.Round(SelectedNetworkLayer.Network.MeasuresDisplayPrecision, MidpointRounding.ToEven))
                        {
                            return Tuple.Create<bool, string>(false, string.Format(ReassignRouteViewRes.NonMonotonicFrom, targetToPoint.M.Round(SelectedNetworkLayer.Network.MeasuresDisplayPrecision, MidpointRounding.ToEven)));
                        }

                        return Tuple.Create<bool, string>(true, string.Empty);
                    }

                    // When the target is first in line order and the stretch is prepended at its
                    // start, the measures must match in the same way. This test is skipped only
                    // when the downstream recalibration option is visible and selected.
                    if (!targetFromPoint.IsDisjoint(toPoint) && minLineOrder != null && TargetLineOrder == minLineOrder)
                    {
                        if ((RecalibrateTargetDownstreamVisibility == Visibility.Visible ? IsPerformTargetDownstreamCalibration : false) == false && targetFromPoint != null && targetFromPoint.M.Round(SelectedNetworkLayer.Network.MeasuresDisplayPrecision, MidpointRounding.ToEven) != ReassignToMeasureFullPrecision.Round(SelectedNetworkLayer.Network.MeasuresDisplayPrecision, MidpointRounding.ToEven))
                        {
                            return Tuple.Create<bool, string>(false, ReassignRouteViewRes.NonMonotonicTo);
                        }

                        return Tuple.Create<bool, string>(true, string.Empty);
                    }

                    // Reversed contact at the last or first route in order passes without a
                    // measure comparison.
                    if (!targetToPoint.IsDisjoint(toPoint) && maxLineOrder != null && TargetLineOrder == maxLineOrder)
                    {
                        return Tuple.Create<bool, string>(true, string.Empty);
                    }

                    if (!targetFromPoint.IsDisjoint(fromPoint) && minLineOrder != null && TargetLineOrder == minLineOrder)
                    {
                        return Tuple.Create<bool, string>(true, string.Empty);
                    }

                    // The stretch geometry comes from GetReassignSegment. If it does not touch the
                    // target shape at all, a gap would be created.
                    Polyline segment = (await GetReassignSegment()).Item1;
                    if (segment.IsDisjoint(targetRouteShape))
                    {
                        return Tuple.Create<bool, string>(false, ReassignRouteViewRes.ReassignToDifferentLineWithAGap);
                    }

                    // If the stretch touches the target but neither of its end points lies on the
                    // target, it does not join at an end, so this is also a gap.
                    if (!segment.IsDisjoint(targetRouteShape) && fromPoint.IsDisjoint(targetRouteShape) && toPoint.IsDisjoint(targetRouteShape))
                    {
                        return Tuple.Create<bool, string>(false, ReassignRouteViewRes.ReassignToDifferentLineWithAGap);
                    }

                    var mTolerance = await MapUtilities.GetMTolerance(SelectedNetworkLayer, _spatialReference);
                    // A start measure strictly inside the target's measure range, more than the M
                    // tolerance from either end, also counts as a gap. For example, with target
                    // measures 0 to 100 and a tolerance of 0.001, a start measure of 50 fails.
                    if (ReassignFromMeasure > targetRouteShape.FromPoint().M + mTolerance && ReassignFromMeasure < targetRouteShape.ToPoint().M - mTolerance)
                    {
                        return Tuple.Create<bool, string>(false, ReassignRouteViewRes.ReassignToDifferentLineWithAGap);
                    }

                    return Tuple.Create<bool, string>(true, string.Empty);
                }
                catch (Exception ex)
                {
                    // Any exception in the queries or geometry calls is logged, and the generic
                    // different-line message is returned as a failure.
                    Logger.ErrorException("ValidateRulesForReassignmentToDifferentLine() failed.", ex);
                    return Tuple.Create<bool, string>(false, ReassignRouteViewRes.ReassignToDifferentLine);
                }
            });
        }
    }
}
