/*
 * Lets the user click a map location and reports which obstacle identification surfaces (OIS) a
 * proposed obstacle there would meet or penetrate. A left mouse up finishes a multipoint sketch,
 * and OnSketchCompleteAsync passes it to GraphicGeneration. GraphicGeneration samples ground Z
 * from a surface or raster elevation source and moves X/Y into the OIS layer's spatial reference.
 * It asks AviationModule.AirportService for intersections and hands each result set to
 * GenerateIntersections, which builds one EvaluateObstacleModel per entry.
 * AviationModule.EvaluateObstacleVM supplies the chosen layers, height and unit, and receives the
 * finished points, whose graphics are also collected in GraphicUtils.CoordinatePointGraphics.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Aviation.ViewModels;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using MapPointBuilder = ArcGIS.Core.Geometry.MapPointBuilder;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Aviation.Tools
{
    internal class EvaluateObstacleMapTool : MapTool
    {
        public EvaluateObstacleMapTool()
        {
            Initialize();
        }

        /// <summary>
        /// Called from the constructor and again on every activation, so IsSketchTool follows
        /// IsAirportsLicensed each time the tool becomes active. The sketch is a multipoint in
        /// screen coordinates with snapping off.
        /// </summary>
        private void Initialize()
        {
            if (AviationModule.IsAirportsLicensed)
                IsSketchTool = true;
            else
                IsSketchTool = false;
            SketchType = SketchGeometryType.Multipoint;
            SketchOutputMode = SketchOutputMode.Screen;
            UseSnapping = false;
        }

        public static string ToolId => "esri_Aviation_EvaluateObstacle";

        /// <summary>
        /// Yields an empty string when the view model is absent, which GraphicGeneration's
        /// whitespace check then reports as a missing OIS layer.
        /// </summary>
        public string CurrentOISLayerName
        {
            get
            {
                var EOVM = AviationModule.EvaluateObstacleVM;
                return EOVM != null ? EOVM.SelectedObserverLyrName : "";
            }
        }

        /// <summary>
        /// Yields null when the view model is absent, which GraphicGeneration reports as a missing
        /// elevation layer.
        /// </summary>
        public IAviationElevationSource CurrentElevationLayerName
        {
            get
            {
                var EOVM = AviationModule.EvaluateObstacleVM;
                return EOVM?.SelectedElevationSource;
            }
        }

        /// <summary>
        /// Returns false without adding anything when there is no active view, the geometry is not
        /// a point, a layer is unset, surface sampling fails or the OIS layer is not found.
        /// Exceptions are shown in a message box and also give false. Zero intersections still
        /// returns true, with no point added.
        /// </summary>
        internal async Task<bool> GraphicGeneration(Geometry geometry, IAviationElevationSource elevationSource, string oisSource)
        {
            try
            {
                if (AviationModule.ActiveMapView == null)
                    return false;
                #region Validation

                var missingLayers = new List<string>();
                // Any other geometry type returns false silently, without the missing-layer
                // message.
                if (geometry is Multipoint || geometry is MapPoint)
                {
                    if (elevationSource == null)
                        missingLayers.Add(EvaluateObstacleResources.Elevation_Layer);
                    if (string.IsNullOrWhiteSpace(oisSource))
                        missingLayers.Add(EvaluateObstacleResources.OIS_Layer);
                    if (missingLayers.Count > 0)
                    {
                        // With both sources missing, the elevation and OIS resource names are
                        // joined by the Message_and separator, elevation first.
                        var missingLayerNames = string.Join(EvaluateObstacleResources.Message_and, missingLayers);
                        ShowMessage(EvaluateObstacleResources.Title_EvaluateObstacle, $"{EvaluateObstacleResources.Message_SelectLayers} {missingLayerNames}.");
                        return false;
                    }
                } else
                    return false;

                #endregion

                SpatialReference groundTransform = null;
                Coordinate3D groundCoordinate = new Coordinate3D(0.0, 0.0, 0.0);
                MapPoint groundMapPoint = null;
                // NaN placeholders. X and Y always come from the clicked point. Z is replaced by
                // the sampled elevation only for Surface or Raster sources, otherwise it keeps the
                // clicked point's Z.
                var groundWKSPoint = new WKSPointZ { X = double.NaN, Y = double.NaN, Z = double.NaN };

                #region Get Coordinate from Given Geometry

                var multiPoint = geometry as Multipoint;

                var evmVM = AviationModule.EvaluateObstacleVM;
                // The proposed height is converted to meters here and stored on the
                // CoordinatePoint, so GenerateIntersections works in meters.
                var height = evmVM.CurrentEvaluateObstacle.ProposedObstacleHeight;
                height = Utils.ConvertToMeters(height, evmVM.CurrentEvaluateObstacle.SelectedUnit);
                var elevationSourceString = "";
                // Only the first point of a multipoint is evaluated; any further points are
                // ignored.
                if (multiPoint != null)
                    groundMapPoint = multiPoint.Points.ElementAt(0) as MapPoint;
                if (multiPoint == null)
                    groundMapPoint = geometry as MapPoint;
                if (groundMapPoint == null)
                    return false;

                groundWKSPoint.X = groundMapPoint.X;
                groundWKSPoint.Y = groundMapPoint.Y;
                groundWKSPoint.Z = groundMapPoint.Z;

                // The surface Z is scaled by the unit conversion factor of the sampled point's
                // spatial reference. For example, a factor of 0.3048 turns a sampled Z of 100 into
                // 30.48. The ground spatial reference is taken from the sampled point rather than
                // the click.
                if (elevationSource.Type == ElevationSourceType.Surface)
                {
                    var result = await GetMapPointAtElevationSourceZWithConversionFactor(elevationSource, groundMapPoint);
                    if (result is null || result.Item1 is null)
                        return false;
                    elevationSourceString = GetElevationSourcesString(elevationSource.Name);
                    var gp = result.Item1;
                    var conversionFactor = result.Item2;
                    groundTransform = ((Geometry)gp).SpatialReference;
                    groundCoordinate = gp.Coordinate3D;
                    groundWKSPoint.Z = groundCoordinate.Z = gp.Z * conversionFactor;
                }
                // Takes the first layer in the flattened map whose name matches. The service reads
                // the DEM Z at the WKS point, which is still in the clicked point's coordinates.
                // This Z is used without unit scaling.
                if (elevationSource.Type == ElevationSourceType.Raster)
                {
                    var elevationlayer = MapView.Active?.Map?.GetLayersAsFlattenedList()
                        ?.FirstOrDefault(l => l?.Name == elevationSource.Name);
                    elevationSourceString = elevationlayer.Name;
                    var demZ = await QueuedTask.Run(() =>
                    {
                        var zValue = AviationModule.AirportService.GetDEMZVALUE(groundWKSPoint, Utils.CurrentProjectId, Utils.ActiveMap?.URI, elevationlayer.URI, "");
                        return zValue;
                    });
                    groundTransform = groundMapPoint.SpatialReference;
                    groundCoordinate = groundMapPoint.Coordinate3D;
                    groundWKSPoint.Z = groundCoordinate.Z = demZ;
                }
                // The first layer whose name equals the chosen OIS source is used.
                var oisLayer = MapView.Active.Map?.GetLayersAsFlattenedList()
                    ?.FirstOrDefault(l => l.Name == oisSource);

                #endregion

                if (oisLayer is null)
                    return false;

                #region Transform to PCS Of OIS

                var spatial = await QueuedTask.Run(() => { return oisLayer.GetSpatialReference(); });
                // Only WKIDs are compared. When they differ, only the X/Y sent to the intersection
                // service are projected. Z stays as sampled, and groundCoordinate stays in the
                // ground spatial reference used for display.
                if (spatial.Wkid != groundMapPoint.SpatialReference.Wkid)
                {
                    var transformedGround = GeometryEngine.Instance.Project(groundMapPoint, spatial) as MapPoint;
                    groundWKSPoint.X = transformedGround.X;
                    groundWKSPoint.Y = transformedGround.Y;
                }

                #endregion

                #region Intersect Operation on OIS

                var activePath = await QueuedTask.Run(() => { return oisLayer.GetPath(); });
                var oisURI = activePath;
                // The result is a property set with one entry per intersected item. Each value is
                // itself a property set that GenerateIntersections walks.
                var intersectionResult = await QueuedTask.Run(() =>
                {
                    return AviationModule.AirportService.FindIntersection(groundWKSPoint, Utils.CurrentProjectId, Utils.ActiveMap?.URI, oisLayer.URI);
                });
                var intersectedSurfaceCount = intersectionResult.Count();

                #endregion

                #region Calculate Intersection Details and Generate Model

                if (intersectedSurfaceCount > 0)
                {
                    // The displayed point uses the unprojected ground coordinate with the metric
                    // obstacle height. Every intersection model for this click is appended to its
                    // IntersectedSurfaces.
                    var groundPoint = new CoordinatePoint(MapPointBuilder.CreateMapPoint(groundCoordinate, groundTransform), height);
                    for (int i = 0; i < intersectedSurfaceCount; i++)
                    {
                        intersectionResult.GetKeyValue(i, out string key, out object value);
                        try
                        {
                            GenerateIntersections(groundPoint, groundWKSPoint, elevationSourceString, value as INativePropertySet, oisURI, oisLayer);
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                    // Ascending order puts the lowest intersected surface first.
                    groundPoint.IntersectedSurfaces = groundPoint.IntersectedSurfaces.OrderBy(s => s.IntersectedHeight).ToList();
                    // The point is drawn, registered in the shared graphics list and then handed
                    // to the view model, in that order.
                    var coordinatePointsGraphics = new CoordinatePointGraphics(groundPoint, ActiveMapView.Map.IsScene);
                    coordinatePointsGraphics.CreateGraphics();
                    GraphicUtils.CoordinatePointGraphics.Add(coordinatePointsGraphics);
                    AviationModule.EvaluateObstacleVM.AddCoordinatePoint(groundPoint);
                }

                #endregion
            }
            catch (Exception ex)
            {
                var errDesc = $"{EvaluateObstacleResources.Error_Issue_Analyzing_Intersections}\n{ex.Message}";
                MessageBox.Show(errDesc, AviationRes.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds saved points from JSON without querying the intersection service. Entries whose
        /// location string cannot be turned into a map point are skipped, and exceptions propagate
        /// to the caller.
        /// </summary>
        internal void ImportPoints(EvaluateObstacleJSON json)
        {
            try
            {
                if (AviationModule.ActiveMapView == null)
                    return;
                foreach (var coord in json.Coordinates)
                {
                    var eovm = AviationModule.EvaluateObstacleVM;
                    var groundLocation = ConversionUtils.GetMapPointFromGeoString(coord.CoordinateLocation, true, coord.GroundZ);
                    if (groundLocation is null)
                        continue;
                    var point = new CoordinatePoint(coord, groundLocation);
                    var coordinatePointsGraphics = new CoordinatePointGraphics(point, ActiveMapView.Map.IsScene);
                    coordinatePointsGraphics.CreateGraphics();
                    GraphicUtils.CoordinatePointGraphics.Add(coordinatePointsGraphics);
                    eovm.AddCoordinatePoint(point);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Re-applies the sketch settings before the base activation runs.
        /// </summary>
        protected override async Task OnToolActivateAsync(bool hasMapViewChanged)
        {
            Initialize();
            await base.OnToolActivateAsync(hasMapViewChanged);
        }

        /// <summary>
        /// Marking a left button release as handled is what makes the framework call
        /// HandleMouseUpAsync for it.
        /// </summary>
        protected override void OnToolMouseUp(MapViewMouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
                e.Handled = true;
        }

        protected override void OnToolMouseMove(MapViewMouseEventArgs e)
        {
            try
            {
                // The task is not awaited, so the base handler runs right away. ClientToMap runs
                // on the queued worker thread, and the resulting point goes back to the UI
                // dispatcher to run the view model's MouseMovePoint command.
                QueuedTask.Run(() =>
                {
                    var mapView = ArcGIS.Desktop.Mapping.MapView.Active;
                    if (mapView == null)
                        return;
                    var mp = mapView.ClientToMap(e.ClientPoint) as MapPoint;
                    var EOVM = AviationModule.EvaluateObstacleVM;
                    Application.Current.Dispatcher.BeginInvoke((Action)delegate
                    {
                        EOVM.MouseMovePoint.Execute(mp);
                    });
                });
            }
            catch (Exception)
            {
            }
            base.OnToolMouseMove(e);
        }

        /// <summary>
        /// Finishing the sketch on every left release makes each click a complete one-point
        /// evaluation through OnSketchCompleteAsync.
        /// </summary>
        protected override async Task HandleMouseUpAsync(MapViewMouseButtonEventArgs e)
        {
            if (e.ChangedButton != System.Windows.Input.MouseButton.Left)
                return;

            await FinishSketchAsync();
        }

        /// <summary>
        /// ArgumentException is turned into false, and other exceptions propagate.
        /// GraphicGeneration already catches and reports its own errors.
        /// </summary>
        protected override async Task<bool> OnSketchCompleteAsync(Geometry geometry)
        {
            try
            {
                return await GraphicGeneration(geometry, CurrentElevationLayerName, CurrentOISLayerName);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        private void ShowMessage(string title, string message)
        {
            MessageBox.Show(message, title);
        }

        /// <summary>
        /// Finds the elevation surface with the given name among the map's elevation surfaces and
        /// joins the names of its child layers with semicolons. For example, children DEM1 and DEM2
        /// give "DEM1;DEM2". It returns an empty string when the map, the surface container, the
        /// named surface or its children are absent.
        /// </summary>
        private string GetElevationSourcesString(string elevationSourceName)
        {
            var layerNames = new List<string>();
            var map = AviationModule.ActiveMapView?.Map;
            if (map == null)
                return "";

            var elevationSurfaceLyrContainer = ((IInternalMap)map).ElevationSurfaceLayerContainer;
            if (elevationSurfaceLyrContainer == null)
                return "";

            ArcGIS.Desktop.Mapping.Layer elevationLayer = elevationSurfaceLyrContainer.GetSnapshot()
                .Where(s => s.Name == elevationSourceName).FirstOrDefault();

            if (elevationLayer != null)
            {
                var elevationSurfaceLayer = elevationLayer as ArcGIS.Desktop.Mapping.ElevationSurfaceLayer;
                var elevationLayers = elevationSurfaceLayer.GetSnapshot();

                foreach (Layer eachLayer in elevationLayers)
                {
                    layerNames.Add(eachLayer.Name);
                }
            }

            if (layerNames.Count() == 0)
                return "";
            if (layerNames.Count() > 0)
                return string.Join(";", layerNames);
            return layerNames.First();
        }

        /// <summary>
        /// Searches layers inside elevation surfaces first, then the flattened layer list. On the
        /// first match it sets found and returns. Otherwise it clears found and adds the name to
        /// missingLayers. With no active map it returns leaving both untouched.
        /// </summary>
        private void CheckTOC(string layerName, ref bool found, ref HashSet<string> missingLayers)
        {
            var elevationSurfaces = MapView.Active?.Map?.GetElevationSurfaceLayers();
            if (elevationSurfaces == null)
                return;
            foreach (var srfLayer in elevationSurfaces)
            {
                if (srfLayer.Layers.Any(p => p.Name == layerName))
                {
                    found = true;
                    return;
                }
            }
            if (MapView.Active?.Map?.GetLayersAsFlattenedList().Where(l => l.Name == layerName).Any() == true)
            {
                found = true;
                return;
            }
            found = false;
            missingLayers.Add(layerName);
        }

        /// <summary>
        /// Samples Z from the source's elevation layer at the given point and pairs it with the
        /// unit conversion factor of the returned geometry. It returns null for a non-Surface
        /// source, no active map or no result.
        /// </summary>
        private async Task<Tuple<MapPoint, double>> GetMapPointAtElevationSourceZWithConversionFactor(IAviationElevationSource elevationSource, Geometry point)
        {
            var map = MapView.Active?.Map;
            if (map == null)
                return null;
            if (elevationSource.Type == ElevationSourceType.Surface)
            {
                var surfaceZsResult = await map.GetZsFromSurfaceAsync(point, elevationSource.ElevationLayer);
                if (surfaceZsResult is null)
                    return null;
                // With no spatial reference the factor is 0.0, which would make the caller's
                // scaled ground Z zero.
                var conversionFactor = surfaceZsResult.Geometry?.SpatialReference?.Unit.ConversionFactor ?? 0.0;
                return Tuple.Create(surfaceZsResult.Geometry as MapPoint, conversionFactor);
            }
            return null;
        }

        /// <summary>
        /// Each entry must carry OID, NAME, INTERSECTEDHEIGHT, GROUNDZ and RUNWAYDESIGNATOR. The
        /// delta is obstacle height plus ground Z minus surface height. For example, 30 + 100 − 120
        /// = 10, which is above zero and so marked as penetrating. A missing NAME or designator
        /// throws, which ends the loop, and GraphicGeneration then shows the error.
        /// </summary>
        private void GenerateIntersections(CoordinatePoint groundPoint, WKSPointZ firstPoint, string elevationSourceString, INativePropertySet intersectionInfo, Uri oisURI, Layer layer = null)
        {

            if (AviationModule.ActiveMapView == null)
                return;
            try
            {
                var count = intersectionInfo.Count();
                for (int i = 0; i < count; i++)
                {
                    intersectionInfo.GetKeyValue(i, out string key, out object value);
                    var pValues = value as INativePropertySet;
                    var oid = pValues.GetValue("OID");
                    var name = pValues.GetValue("NAME") as string;
                    var oisZ = pValues.GetValue("INTERSECTEDHEIGHT");
                    var groundZ = pValues.GetValue("GROUNDZ");
                    var desg = pValues.GetValue("RUNWAYDESIGNATOR") as string;
                    var diffOfElevation = groundPoint.ObstacleHeight + Convert.ToDouble(groundZ) - Convert.ToDouble(oisZ);
                    #region Error Handling
                    if (name == null && desg == null)
                    {
                        throw new Exception(EvaluateObstacleResources.Error_Layer_Missing_Name_RWYDESG_Fields);
                    }
                    if (name == null)
                    {
                        throw new Exception(EvaluateObstacleResources.Error_Layer_Missing_NameField);
                    }
                    if (desg == null)
                    {
                        throw new Exception(EvaluateObstacleResources.Error_Layer_Missing_RWYDESField);
                    }
                    #endregion
                    // The model's point keeps the ground X/Y and spatial reference but takes the
                    // surface height as Z, placing it on the OIS.
                    var coordinate = groundPoint.Point.Coordinate3D;
                    coordinate.Z = Convert.ToDouble(oisZ);
                    var outPoint = MapPointBuilder.CreateMapPoint(coordinate, groundPoint.Point.SpatialReference);
                    // The OIS source is recorded as the layer's workspace name, or an empty string
                    // when no layer is passed.
                    var surfaceModel = new EvaluateObstacleModel(name.ToString(), Convert.ToInt64(oid), Convert.ToDouble(oisZ), Convert.ToDouble(groundZ), mapPoint: outPoint, obstacleHeight: groundPoint.ObstacleHeight, deltaHeight: diffOfElevation, runwayDesignator: desg.ToString(), elevationLayerSource: elevationSourceString, oisLayerSource: layer is not null ? ((IInternalMapMember)layer).WorkspaceName : "", IsPenetrate: diffOfElevation > 0);
                    groundPoint.IntersectedSurfaces.Add(surfaceModel);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Created once with the class and shared by every instance through this static field.
        /// </summary>
        public static GraphicUtils GraphicUtilsHelper = new GraphicUtils();
    }
}
