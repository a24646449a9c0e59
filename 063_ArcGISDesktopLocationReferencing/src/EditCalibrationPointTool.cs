/*
 * A map tool that takes a left click, finds the calibration point features under the cursor, links
 * each one to its network and route, and opens the edit view for the one the user picks.
 * HandleMouseDownAsync reads the layer lists, then queries inside QueuedTask.Run. That query fills
 * calibrationPoints, routes and a route-to-layer dictionary, which the method reads once the task
 * is done. Each Route's ObjectId holds the index of its calibration point in calibrationPoints,
 * and later lines use it to find the chosen point again. OnToolMouseDown only marks left-button
 * presses as handled.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.LocationReferencing.Models;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ErrorMessageRes = ArcGIS.Desktop.LocationReferencing.ErrorMessageRes;
using ToolRes = ArcGIS.Desktop.LocationReferencing.ToolRes;

namespace ArcGIS.Desktop.LocationReferencing
{
    /// <summary>
    /// Adds no state of its own; the query lock flag and LrExtension used below come from the base
    /// class.
    /// </summary>
    internal sealed class EditCalibrationPointTool : BaseCalibrationPointTool
    {
        #region Constructor

        internal EditCalibrationPointTool()
        {
            ToolName = ToolNameRes.EditCalibrationPoint;
            Cursor = System.Windows.Input.Cursors.Cross;
        }

        #endregion Constructor

        #region Override Methods

        /// <summary>
        /// In the ArcGIS Pro tool model, HandleMouseDownAsync runs only when this method sets
        /// Handled, so a null event or any other button ends the click here.
        /// </summary>
        protected override void OnToolMouseDown(MapViewMouseButtonEventArgs e)
        {
            if (e == null || e.ChangedButton != System.Windows.Input.MouseButton.Left)
            {
                return;
            }

            e.Handled = true;
        }

        /// <summary>
        /// The work has two stages. Feature queries and route lookups run on the MCT inside
        /// QueuedTask.Run and fill lists declared outside it. Choosing a route, checking rules and
        /// opening the view happen after the task ends.
        /// </summary>
        protected override async Task HandleMouseDownAsync(MapViewMouseButtonEventArgs e)
        {
            // Stays null when the chosen route has no network, so the measure string then uses the
            // default double format.
            string geographicCoordSysFormat = null;

            // Either call can return null, and the check below stops the tool before any query
            // runs.
            List<LrsLayerInfo> presentCalibrationPointLayers = await ToolUtilities.GetPresentCalibrationPointLayers(LrExtension,
                                                                                                                    ToolRes.PleaseAddLayerMessage,
                                                                                                                    ToolName,
                                                                                                                    true);

            List<LrsLayerInfo> presentNetworkLayers = await ToolUtilities.GetPresentNetworkLayers(LrExtension,
                                                                                                    ToolRes.PleaseAddLayerMessage,
                                                                                                    ToolName,
                                                                                                    true,
                                                                                                    true,
                                                                                                    false);
            // Both layer lists are null-checked here, as both are used inside the loop below.
            if (presentCalibrationPointLayers == null || presentNetworkLayers == null)
                return;

            // The click position is read before the queued task, so the query uses where the user
            // clicked.
            System.Windows.Point mousePoint = MapUtilities.MouseLocation();
            List<CalibrationPoint> calibrationPoints = new List<CalibrationPoint>();
            Route selectedRoute = null;
            List<Route> routes = new List<Route>();
            // Maps each route built below to the calibration point layer it came from, so the
            // chosen route can be traced back to its layer after the dialog.
            Dictionary<Route, int> psuedoRouteCPLayerDictionary = new Dictionary<Route, int>();
            // Set when the message box inside the task has already run, so the check after the
            // task does not show it a second time.
            bool showedSelectErrorMsgBox = false;

            await QueuedTask.Run(async () =>
            {
                // Returning here leaves routes empty, so the user gets the select-a-point message
                // after the task.
                MapViewInternal mapView = MapViewInternal.FromMapView(MapUtilities.ActiveMapViewInternal);
                Map map = MapUtilities.ActiveMap;

                if (mapView == null || map == null)
                    return;

                List<Layer> layers = new List<Layer>();

                presentCalibrationPointLayers.ForEach(lyr =>
                {
                    layers.Add(map.GetLayer(lyr.LayerId));
                });

                SelectionSetInternal selectionSet = null;

                // Guards against overlapping queries from quick clicks. While the flag is set,
                // selectionSet stays null and the snapped-location fallback below runs.
                if (!isQueryFeaturesLocked)
                {
                    isQueryFeaturesLocked = true;

                    selectionSet = await MapUtilities.QueryFeaturesEx(mousePoint,
                                                                            layers,
                                                                            false,
                                                                            false);
                    isQueryFeaturesLocked = false;
                }

                Layer calibrationPointLayer;

                // The fallback snap query searches only the first calibration point layer. If it
                // also finds nothing, the task ends with empty lists.
                if (selectionSet == null || selectionSet.Count() == 0)
                {
                    calibrationPointLayer = MapUtilities.ActiveMap.GetLayer(presentCalibrationPointLayers.FirstOrDefault().LayerId);

                    selectionSet = await ToolUtilities.QuerySnapppedLocation(
                        await calibrationPointLayer.GetFeatureClass(),
                        calibrationPointLayer,
                        mousePoint);

                    if (selectionSet == null || selectionSet.Count() == 0)
                    {
                        return;
                    }
                }

                // Each layer's object IDs are read from the same selection set, so a click can
                // gather points from several layers and networks.
                foreach (var item in presentCalibrationPointLayers)
                {
                    calibrationPointLayer = map.GetLayer(item.LayerId);

                    FeatureClass calibrationPointFeatureClass = await calibrationPointLayer.GetFeatureClass();
                    LrsModel lrs = item.Lrs;

                    foreach (var objId in selectionSet[calibrationPointLayer].Safe().ToList())
                    {
                        CalibrationPoint calibrationPoint = CalibrationPoint.GetCalibrationPoint(objId, lrs, calibrationPointFeatureClass);

                        // Points that cannot be loaded, or that have a negative network ID, are
                        // skipped. They never reach calibrationPoints, so they cannot throw off
                        // the index scheme used by routes.
                        if (calibrationPoint == null || calibrationPoint.NetworkId < 0)
                            continue;

                        Network network = lrs.Networks.Find(obj => obj.NetworkId == calibrationPoint.NetworkId);

                        if (network == null)
                            continue;

                        LrsLayerInfo networkInfo = presentNetworkLayers.Find(obj => obj.Network.NetworkId == calibrationPoint.NetworkId);

                        if (networkInfo == null)
                            continue;

                        // Keeps the network's name matched to its active layer's name, so dialogs
                        // and the edit view show the layer's current name.
                        if (networkInfo.ActiveLayer.IsNullOrDbNull() == false && network.Name.Equals(networkInfo.ActiveLayer.Name) == false)
                        {
                            network.Name = networkInfo.ActiveLayer.Name;
                        }

                        calibrationPoint.Network = network;
                        calibrationPoint.LayerId = item.LayerId;

                        FeatureClass routeFC = await map.GetLayer(networkInfo.LayerId).GetFeatureClass();

                        if (routeFC != null)
                        {
                            var queryFilter = new QueryFilter();
                            string lhs = network.PersistedFeatureClassRouteIdFieldName;
                            // Filters on the network's route ID field, comparing it with the
                            // point's route ID as an escaped, quoted literal.
                            queryFilter.WhereClause = lhs + "=" + calibrationPoint.RouteId.EscapeSingleQuotes().Enquote(true);
                            // A recycling cursor is enough here because only the first matching
                            // row is read.
                            RowCursor resultCursor = routeFC.Search(queryFilter, true);

                            if (resultCursor != null)
                            {
                                using (resultCursor)
                                {
                                    // FindField returns -1 for a missing field, so each optional
                                    // field below is read only when its index is not negative.
                                    int routeNameFieldIndex = resultCursor.FindField(network.RouteNameFieldName);
                                    int routeIdFieldIndex = resultCursor.FindField(network.LineIdFieldName);
                                    int routeNameFieldIndexP = resultCursor.FindField(network.LineNameFieldName);
                                    int lineOrderFieldIndex = resultCursor.FindField(network.LineOrderFieldName);

                                    if (resultCursor.MoveNext())
                                    {
                                        if (resultCursor.Current is Feature routeRow)
                                        {
                                            if (routeNameFieldIndex >= 0)
                                            {
                                                calibrationPoint.RouteName = routeRow.GetOriginalValue(routeNameFieldIndex).ToNullableString();
                                            }

                                            // ObjectId is set to calibrationPoints.Count before
                                            // the point is added at the end of this iteration, so
                                            // it equals that point's index. Example: with two
                                            // points already stored, this route gets ObjectId 2
                                            // and its point lands at index 2.
                                            Route mappedRoute = new Route()
                                            {
                                                ObjectId = calibrationPoints.Count,
                                                RouteId = calibrationPoint.RouteId,
                                                RouteName = calibrationPoint.RouteName,
                                                Network = calibrationPoint.Network,
                                                FromDate = calibrationPoint.FromDate,
                                                ToDate = calibrationPoint.ToDate,
                                                StartMeasure = calibrationPoint.Measure,
                                                NetworkLayerId = networkInfo.LayerId,
                                                NetworkLayerInfo = networkInfo
                                            };
                                            mappedRoute.Network = network;
                                            if (routeIdFieldIndex >= 0)
                                            {
                                                mappedRoute.LineId = routeRow.GetOriginalValue(routeIdFieldIndex).ToNullableString();
                                            }
                                            if (routeNameFieldIndexP >= 0)
                                            {
                                                mappedRoute.LineName = routeRow.GetOriginalValue(routeNameFieldIndexP).ToNullableString();
                                            }
                                            if (lineOrderFieldIndex >= 0)
                                            {
                                                mappedRoute.LineOrder = routeRow.GetOriginalValue(lineOrderFieldIndex).ToNullableInt();
                                            }

                                            routes.Add(mappedRoute);

                                            psuedoRouteCPLayerDictionary[mappedRoute] = calibrationPoint.LayerId;
                                        }
                                    }
                                }
                            }
                        }

                        // The point is stored even if no route row was found. In that case routes
                        // can be shorter than calibrationPoints, but each route's index still
                        // lines up.
                        calibrationPoint.NetworkLayerId = networkInfo.LayerId;

                        calibrationPoints.Add(calibrationPoint);
                    }
                }

                // Only points that passed every check are counted here. If none did, the message
                // is shown from inside the task and the flag is set.
                if (calibrationPoints.IsEmpty())
                {
                    await MapUtilities.ShowMessageBox(string.Format(ToolRes.SelectCalibrationPointToEdit, "Calibration Point"),
                     ToolName, MessageBoxButton.OK, MessageBoxImage.Information);

                    showedSelectErrorMsgBox = true;

                    return;
                }
            });

            // Routes can be empty even when points exist, because no matching route row was found.
            // The flag keeps the message from showing twice.
            if (routes.IsEmpty())
            {
                if (!showedSelectErrorMsgBox)
                {
                    await MapUtilities.ShowMessageBox(string.Format(ToolRes.SelectCalibrationPointToEdit, "Calibration Point"),
                             ToolName, MessageBoxButton.OK, MessageBoxImage.Information);
                }

                return;
            }

            // When there are several candidate routes, the selection dialog runs on the UI
            // dispatcher. selectedRoute stays null if the dialog has no result or returns false.
            if (routes.Count > 1)
            {
                SelectRouteViewModel selectRouteViewModel = new SelectRouteViewModel(routes, true);

                Application.Current.Dispatcher.Invoke(() =>
                {
                    DialogManager.ShowDialog(selectRouteViewModel);
                });

                if (selectRouteViewModel.DialogResult.HasValue)
                {
                    if (selectRouteViewModel.DialogResult.Value)
                    {
                        selectedRoute = selectRouteViewModel.SelectedRoute;
                    }
                }
            }
            else
            {
                selectedRoute = routes[0];
            }

            // A cancelled selection ends the tool without any message.
            if (selectedRoute == null)
                return;

            // A route whose network does not auto-generate route IDs can only be edited over a
            // service connection, so other connection types stop here with a notice.
            if (selectedRoute.Network != null &&
                selectedRoute.NetworkLayerInfo != null &&
                selectedRoute.NetworkLayerInfo.LrsConnectionType != LrsConnectionType.service &&
                selectedRoute.Network.AutoGenerateRouteId == false)
            {
                await MapUtilities.ShowMessageBox(ErrorMessageRes.LrsEditUserGeneratedRouteIdsOnlyIfFeatureService,
                    ToolName,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);

                return;
            }

            // Uses the index stored in ObjectId to get back the calibration point behind the
            // chosen route.
            double measure = calibrationPoints[(int)selectedRoute.ObjectId].Measure;

            int calibrationPointLayerId = psuedoRouteCPLayerDictionary[selectedRoute];
            int precisionMeasure = await MapUtilities.MeasurePrecision(selectedRoute.Network,
                                                                            calibrationPointLayerId);

            // The measure is rounded to the precision for this network and layer, with midpoints
            // going away from zero. Example: 0.125 at precision 2 becomes 0.13.
            measure = Math.Round(measure, precisionMeasure, MidpointRounding.AwayFromZero);

            if (selectedRoute.Network != null)
            {
                // Builds a fixed-point format string from the network's display precision.
                // Example: precision 3 gives "F3", and 12.5 is shown as "12.500".
                geographicCoordSysFormat = "F" + selectedRoute.Network.MeasuresDisplayPrecision.ToString();
            }

            // Fills the edit view's model with route details and the matching calibration point's
            // object ID, measure and point shape. The shape is cast to MapPoint, so it must be a
            // point geometry.
            LocationReferencingModule.ShowEditCalibrationPointView(new CalibrationPointModel()
            {
                Network = selectedRoute.Network,
                NetworkLayerId = selectedRoute.NetworkLayerId,
                LayerId = calibrationPointLayerId,
                LineId = selectedRoute.LineId,
                RouteId = selectedRoute.RouteId,
                RouteName = selectedRoute.RouteName,
                FromDate = selectedRoute.FromDate,
                ToDate = selectedRoute.ToDate,
                Measure = measure,
                MeasureStr = measure.ToString(geographicCoordSysFormat),
                ObjectId = calibrationPoints[(int)selectedRoute.ObjectId].ObjectId,
                PointProjectedInMapSR = (MapPoint)calibrationPoints[(int)selectedRoute.ObjectId].Shape,
                RelatedRoute = selectedRoute
            });
        }

        #endregion Override Methods
    }
}
