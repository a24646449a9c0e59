using CIM = ArcGIS.Core.CIM;
using LinearDisplayUnit = ArcGIS.Desktop.Core.LinearDisplayUnit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping.Events;
using Win32 = ArcGIS.Desktop.Internal.Mapping.Win32;

namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// The pane's values read from its texts, the view it works on, the items of the view it
    /// lists, and the handlers of the map and application events it subscribes to.
    /// </summary>
    internal partial class InteractiveAnalysisDockPaneViewModel
    {
        private const string ExploratoryAnalysisToolID = "esri_mapping_exploratoryAnalysisTool";

        #region Values from texts

        /// <summary>The number the text holds, or null when the text names a field (the value then comes from each feature).</summary>
        private static double? NumberOf(string text) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value) ? value : null;

        /// <summary>For a text that names a field: the field's name under its alias; for a number: none.</summary>
        private string FieldTooltipOf(string text) =>
            NumberOf(text) != null ? null : (_fields?.FieldArray?.FirstOrDefault(field => field.AliasName == text)?.Name ?? text);

        public double? Azimuth => NumberOf(AzimuthText);
        public double? Pitch => NumberOf(PitchText);
        public double? HorizontalAngle => NumberOf(HorizontalAngleText);
        public double? VerticalAngle => NumberOf(VerticalAngleText);
        public double? MinimumRange => NumberOf(MinimumRangeText);
        public double? MaximumRange => NumberOf(MaximumRangeText);

        public string AzimuthTextTooltip => FieldTooltipOf(AzimuthText);
        public string PitchTextTooltip => FieldTooltipOf(PitchText);
        public string HorizontalAngleTextTooltip => FieldTooltipOf(HorizontalAngleText);
        public string VerticalAngleTextTooltip => FieldTooltipOf(VerticalAngleText);
        public string MinimumRangeTextTooltip => FieldTooltipOf(MinimumRangeText);
        public string MaximumRangeTextTooltip => FieldTooltipOf(MaximumRangeText);

        #endregion

        #region Tool and view

        /// <summary>Whether the pane is in use: shown, or its tool is the current tool.</summary>
        /// <summary>The view makes analyses of the pane's tool kind with the pane's click settings.</summary>
        internal void EnterAnalysisMode(MapViewInternal mapView) =>
            mapView?.Controls.EnterExploratoryAnalysisMode(LatestToolType, UseMouseTwoClicks, _useCamera, _useHorizontalRectForMouseClick, LatestToolType == ExploratoryAnalysisType.ElevationProfile);

        private bool IsToolActive => IsVisible || FrameworkApplication.CurrentTool == ExploratoryAnalysisToolID;

        /// <summary>Whether a line of sight waits on its observer's click before its targets are taken from a line.</summary>
        private bool ClickPositionRequired => LatestToolType == ExploratoryAnalysisType.LineOfSight && _observerClickOption == InteractiveAnalysisRes.Click;

        /// <summary>The surface the steepest path follows (null: the map's ground).</summary>
        internal string SteepestPathSurfaceID => _steepestPathSurfaceInfo?.ID;

        /// <summary>
        /// The view is valid for the pane when it shows a map: a scene for every tool, a 2D map
        /// for the elevation profile, the steepest path and object detection.
        /// </summary>
        private void GetIsValidView(MapViewInternal mapView)
        {
            _latestViewerID = mapView?.ViewerID ?? -1;
            IsValidView = mapView?.Map != null && (!mapView.Is2D ||
                LatestToolType == ExploratoryAnalysisType.ElevationProfile || LatestToolType == ExploratoryAnalysisType.SteepestPath || LatestToolType == ExploratoryAnalysisType.ObjectDetection);
        }

        /// <summary>The list of the view's items of a kind.</summary>
        private SortedSet<int> ItemsListOf(ExploratoryAnalysisType type) => type switch
        {
            ExploratoryAnalysisType.Viewshed => _viewshedItemsList,
            ExploratoryAnalysisType.LineOfSight => _lineOfSightItemsList,
            ExploratoryAnalysisType.ThreatDome => _threatDomeItemsList,
            ExploratoryAnalysisType.SliceRect => _sliceRectItemsList,
            ExploratoryAnalysisType.SliceBox => _sliceBoxItemsList,
            ExploratoryAnalysisType.SliceCylinder => _sliceCylinderItemsList,
            ExploratoryAnalysisType.SliceSphere => _sliceSphereItemsList,
            ExploratoryAnalysisType.CutAndFillRect => _cutFillRectItemsList,
            ExploratoryAnalysisType.CutAndFillPolygon => _cutFillPolyItemsList,
            _ => null,
        };

        /// <summary>
        /// Reads the items the active view holds into the lists of their kinds (with
        /// <paramref name="clear"/> the lists are emptied first, else the view's items are added).
        /// The creation points left are what the viewsheds, threat domes and lines of sight leave.
        /// </summary>
        private void GetExistingItems(bool clear)
        {
            MapViewInternal mapView = MappingModule.ActiveMapViewInternal;
            foreach (ExploratoryAnalysisType type in Enum.GetValues(typeof(ExploratoryAnalysisType)))
            {
                var list = ItemsListOf(type);
                if (list == null)
                    continue;
                if (clear)
                    list.Clear();
                foreach (int id in mapView?.Controls.GetInteractiveAnalysisItems(type) ?? new int[0])
                    list.Add(id);
            }
            _creationPointsRemaining = _creationPointsMax - _viewshedItemsList.Count * _pointsPerViewshed - _threatDomeItemsList.Count * _pointsPerThreatDome
                - _lineOfSightItemsList.Count * _pointsPerLineOfSight;
        }

        /// <summary>
        /// The items the selection covers: those of the kind selected as a whole, or (without
        /// such a kind) the selected item; null when nothing is selected. With
        /// <paramref name="refresh"/> the lists are read from the view first.
        /// </summary>
        private IEnumerable<int> GetSelectionItemsList(bool refresh)
        {
            if (refresh)
                GetExistingItems(true);
            if (SelectedAllType != ExploratoryAnalysisType.None)
                return ItemsListOf(SelectedAllType)?.ToList();
            return SelectedItemId >= 0 ? new List<int> { SelectedItemId } : null;
        }

        /// <summary>
        /// Takes the properties overlay off the view it stands on (with <paramref name="force"/>
        /// also while an item is being edited); with <paramref name="clearItem"/> the item it
        /// showed is let go.
        /// </summary>
        private void HidePropertiesOverlay(bool force, bool clearItem)
        {
            if (_propOverlayControl == null || (!force && _updatingPropValues))
                return;
            _overlayMapView?.RemoveOverlayControl(_propOverlayControl.Control);
            _propOverlayControl = null;
            _overlayMapView = null;
            if (clearItem)
                _currentItemProperties = null;
        }

        /// <summary>
        /// Gives the selected items the ranges (and for viewsheds the field of view) that the
        /// pane shows; a range or angle that names a field is left as the item has it.
        /// </summary>
        private void SetPropertiesToItem()
        {
            MapViewInternal mapView = MappingModule.ActiveMapViewInternal;
            var ids = GetSelectionItemsList(false);
            if (mapView == null || ids == null || !IsValidView)
                return;
            foreach (int id in ids.Where(id => id >= 0))
            {
                double minDistance = 0, maxDistance = 0;
                if (_viewshedItemsList.Contains(id))
                {
                    CameraInfo camera = default;
                    WKSPoint fieldOfView = default;
                    mapView.Controls.GetExploratoryAnalysisViewshed(id, ref camera, ref fieldOfView, ref minDistance, ref maxDistance);
                    fieldOfView.X = HorizontalAngle ?? fieldOfView.X;
                    fieldOfView.Y = VerticalAngle ?? fieldOfView.Y;
                    mapView.Controls.UpdateExploratoryAnalysisViewshed(id, camera, fieldOfView, RangeInMapUnits(MinimumRange, MinimumRangeUnit, minDistance), RangeInMapUnits(MaximumRange, MaximumRangeUnit, maxDistance));
                }
                else if (_lineOfSightItemsList.Contains(id))
                {
                    WKSPointZ start = default;
                    double[] targets = new double[0];
                    mapView.Controls.GetExploratoryAnalysisLineOfSight(id, ref start, ref targets, ref minDistance, ref maxDistance);
                    mapView.Controls.UpdateExploratoryAnalysisLineOfSight(id, start, targets, RangeInMapUnits(MinimumRange, MinimumRangeUnit, minDistance), RangeInMapUnits(MaximumRange, MaximumRangeUnit, maxDistance));
                }
                else if (_threatDomeItemsList.Contains(id))
                {
                    WKSPointZ position = default;
                    mapView.Controls.GetExploratoryAnalysisThreatDome(id, ref position, ref minDistance, ref maxDistance);
                    mapView.Controls.UpdateExploratoryAnalysisThreatDome(id, position, RangeInMapUnits(MinimumRange, MinimumRangeUnit, minDistance), RangeInMapUnits(MaximumRange, MaximumRangeUnit, maxDistance));
                }
            }
        }

        private double RangeInMapUnits(double? range, CIM.esriUnits unit, double itemRange) =>
            range.HasValue ? ConvertDistanceToMapUnit(range.Value, unit) : itemRange;

        #endregion

        #region Object detection

        /// <summary>
        /// Reads the detections that the detection script wrote to the results file (one a line)
        /// into the description of the detection layer.
        /// </summary>
        private async Task SetDetectedObjectResults(ProgressorSource progressor, Win32.POINT clientPt)
        {
            if (string.IsNullOrEmpty(_resultsFilePath) || !File.Exists(_resultsFilePath))
                return;
            progressor.Status = InteractiveAnalysisRes.ObjectDetection;
            string[] detections = (await File.ReadAllLinesAsync(_resultsFilePath)).Where(line => !string.IsNullOrWhiteSpace(line)).ToArray();
            _detectObjectDescription = string.Join(Environment.NewLine, detections);
            NotifyPropertyChanged("DetectObjectDescription");
        }

        /// <summary>A point layer's name or visibility changed: the detection layers are listed again.</summary>
        private void DetectObjectLayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Layer.Name) || e.PropertyName == nameof(Layer.IsVisible))
                LoadDeepLearningLayers();
        }

        /// <summary>
        /// The deep learning models (.dlpk and .emd files) that were browsed to, with the one named
        /// first (null: the list as it is); with <paramref name="select"/> the named one becomes
        /// the model in use.
        /// </summary>
        private void LoadDeepLearningModels(string model, bool select)
        {
            if (!string.IsNullOrEmpty(model) && !_browesedFiles.Contains(model))
                _browesedFiles.Insert(0, model);
            _deepLearningModels.Clear();
            foreach (string file in _browesedFiles.Where(File.Exists))
                _deepLearningModels.Add(file);
            if (select && model != null && _deepLearningModels.Contains(model))
                DeepLearningModel = model;
            else if (DeepLearningModel == null || !_deepLearningModels.Contains(DeepLearningModel))
                DeepLearningModel = _deepLearningModels.FirstOrDefault();
        }

        /// <summary>The map's point feature layers, any of which can take the detected objects.</summary>
        private void LoadDeepLearningLayers()
        {
            _invokerLoadDeepLearningLayers.Invoke(() =>
            {
                _detectObjectFeatureLayers.Clear();
                foreach (var layer in PointLayers.OfType<BasicFeatureLayer>())
                    _detectObjectFeatureLayers.Add(layer);
                if (DetectObjectFeatureLayer != null && !_detectObjectFeatureLayers.Contains(DetectObjectFeatureLayer))
                    DetectObjectFeatureLayer = null;
                _deepLearningLayersUpdateNeeded = false;
            });
        }

        #endregion

        #region Settings

        /// <summary>The line of sight and elevation profile settings of the application's options.</summary>
        private async void LoadGlobalSettings()
        {
            _loadingGlobalSettings = true;
            try
            {
                var lineOfSight = await ApplicationOptions.ExploratoryAnalysisOptions.GetLineOfSightOptionsAsync();
                if (lineOfSight != null)
                {
                    LineOfSightVisibleColor = lineOfSight.VisibleColor;
                    LineOfSightNotVisibleColor = lineOfSight.NotVisibleColor;
                    LineOfSightOutOfRangeColor = lineOfSight.OutOfRangeColor;
                    LineOfSightWireframeColor = lineOfSight.WireframeColor;
                    LineOfSightLineWidth = lineOfSight.LineWidth;
                    LineOfSightMaxDistance = lineOfSight.ExtendLines;
                    _showLineOfSightEditOverlay = lineOfSight.ShowEditOverlay;
                    ShowLineOfSightInViewDistance = lineOfSight.ShowIntersectionDistance;
                }
                var profile = await ApplicationOptions.ExploratoryAnalysisOptions.GetElevationProfileOptionsAsync();
                if (profile != null)
                {
                    _profileChartBackgroundColor = profile.BackgroundColor;
                    _profileChartLineColor = profile.LineColor;
                    _profileChartFillColor = profile.GraphColor;
                    _profileChartHighlightColor = profile.HighlightColor;
                    _profileChartShowMaxElevation = profile.ShowMaximumElevation;
                    _profileChartShowMinElevation = profile.ShowMinimumElevation;
                    _profileChartShowAvgElevation = profile.ShowAverageElevation;
                    _profileChartShowElevationChange = profile.ShowElevationChange;
                    _profileChartShowMaxSlope = profile.ShowMaximumSlope;
                    _profileChartShowAvgSlope = profile.ShowAverageSlope;
                }
            }
            catch (Exception) { }
            _loadingGlobalSettings = false;
            SetColors();
        }

        #endregion

        #region Event handlers

        /// <summary>The pane follows the active view: its kind, whether it is valid, its items, defaults and colors.</summary>
        private void RefreshFromView(MapViewInternal mapView)
        {
            Is3DView = mapView != null && !mapView.Is2D;
            GetIsValidView(mapView);
            _selectionNeedsUpdated = true;
            HidePropertiesOverlay(true, true);
            if (!IsValidView)
                return;
            UpdateLayerList();
            GetExistingItems(true);
            SetDefaults();
            SetColors();
        }

        private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args)
        {
            _activeViewChangeTime = Environment.TickCount;
            RefreshFromView(args.IncomingView?.MapViewInternal);
        }

        private void OnMapViewInitialized(MapViewEventArgs args)
        {
            var mapView = args.MapView?.MapViewInternal;
            if (mapView != null && mapView == MappingModule.ActiveMapViewInternal)
                RefreshFromView(mapView);
        }

        private void OnMapMemberPropChanged(MapMemberPropertiesChangedEventArgs args)
        {
            UpdateLayerList();
        }

        private void SelectionChanged(MapSelectionChangedEventArgs args)
        {
            _selectionNeedsUpdated = true;
        }

        private void OnMapPropertiesChanged(MapPropertyChangedEventArgs args)
        {
            _mapUnitCode = -1;
            SetDefaults();
        }

        private void OnDefaultUnitChanged(UnitChangedEventArgs args)
        {
            _mapLinearDisplayUnit = args.NewUnit as LinearDisplayUnit;
            SetDefaults();
        }

        /// <summary>Taking up the pane's tool brings the stale layer list up to date; leaving it hides the properties overlay.</summary>
        private void OnToolChanged(ToolEventArgs args)
        {
            if (args.CurrentID == ExploratoryAnalysisToolID)
            {
                if (_layerListUpdateNeeded)
                    UpdateLayerList();
            }
            else if (args.PreviousID == ExploratoryAnalysisToolID)
                HidePropertiesOverlay(false, false);
        }

        /// <summary>The map's surfaces changed: whether the view is valid is decided again.</summary>
        private void ElevationSurfaceLayers_CollectionChanged(ElevationSurfaceLayerCollectionChangedEventArgs args)
        {
            _invokerRefreshurfaces.Invoke(() =>
            {
                _mapSurfaceLayers = null;
                GetIsValidView(MappingModule.ActiveMapViewInternal);
            });
        }

        #endregion
    }
}
