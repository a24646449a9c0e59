/*
 * Lets a user pick a measure on a route and exposes the chosen measure, the point snapped onto the
 * route and the clicked point as change-notifying properties. The constructor listens to the
 * location referencing extension so the selected network's feature class is reloaded when that
 * selection changes. While the tool is active, a list of network layers in the map is kept current
 * through layer and map-member events, and mouse moves use it to show a measure tip below a
 * display scale. Derived tools call OnMouseDownAsync with a point and route ID to query the route,
 * prompt for a measure and set the properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing.Models;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using static ArcGIS.Desktop.Indoors.WorkspaceUtilities;

// ReSharper disable CheckNamespace

namespace ArcGIS.Desktop.LocationReferencing
{
    abstract class IdentifyMeasureTool : BaseMapTool
    {
        #region Private Fields

        /// <summary>
        /// Schedules each cursor-measure update started from OnToolMouseMove.
        /// </summary>
        private readonly DelayedInvoker _measureInvoker = new DelayedInvoker(25);
        protected bool IsFrom = true;

        #endregion

        #region Constructors

        internal IdentifyMeasureTool()
        {
            LRExtension = LocationReferencingModule.LocationReferencing.LRExtension;

            NetworkLayerInfo = LRExtension.SelectedNetwork;

            LRExtension = LocationReferencingModule.LocationReferencing.LRExtension;
            LRExtension.PropertyChanged += lrExtensionPropertyChanged;
            // Passing null arguments takes the e == null branch, so the network info and feature
            // class are loaded once at construction, before any change event is raised.
            lrExtensionPropertyChanged(null, null);

            Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void lrExtensionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other extension property changes are ignored; only a change of the selected network
            // refreshes the cached network data.
            if (e == null || e.PropertyName == GenericExtensionMethods.GetPropertyName(() => LRExtension.SelectedNetwork))
            {
                NetworkLayerInfo = LRExtension.SelectedNetwork;
                getNetworkFeatureClass();
            }
        }

        #endregion

        #region Protected Fields
        protected LocationReferencingExtension LRExtension;

        #endregion

        #region Public Properties
        public LrsLayerInfo NetworkLayerInfo { get; set; }

        #endregion
        #region Private Fields
        /// <summary>
        /// A null value means the class has not been loaded or no matching layer was found;
        /// OnMouseDownAsync tries one reload when it is null.
        /// </summary>
        private FeatureClass _networkFeatureClass;
        private Network _network;
        private Layer _networkLayer;
        /// <summary>
        /// Passed to UpdateCursorMeasure on mouse move; refreshed on activation and by the layer
        /// and map-member handlers.
        /// </summary>
        private List<LrsLayerInfo> presentNetworkLayers;
        /// <summary>
        /// Set while a cursor-measure update runs, so updates arriving meanwhile are dropped rather
        /// than queued.
        /// </summary>
        private bool isQueryFeaturesLocked = false;
        #endregion

        /// <summary>
        /// When no network info is held, it is re-read from the extension and the cached class
        /// cleared; if still none, a completed task is returned. Otherwise the matching layer info
        /// is looked up by LayerId among the active map's LRS layers and its network, layer and
        /// feature class are cached. Failures are logged and leave the class null, so callers check
        /// for null instead of catching.
        /// </summary>
        private Task getNetworkFeatureClass()
        {
            if (NetworkLayerInfo == null)
            {
                NetworkLayerInfo = LRExtension.SelectedNetwork;
                _networkFeatureClass = null;
                if (NetworkLayerInfo == null)
                    return Task.FromResult(false);
            }

            return QueuedTask.Run(async () =>
            {
                try
                {
                    List<LrsLayerInfo> lrsLayerInfo = LRExtension.ActiveMapLrsLayerInfos.ToList();
                    int foundIndex = lrsLayerInfo.FindIndex(obj => obj.LayerId == NetworkLayerInfo.LayerId);
                    if (foundIndex >= 0)
                    {
                        LrsLayerInfo item = lrsLayerInfo[foundIndex];
                        _network = item.Network;
                        _networkLayer = MapUtilities.ActiveMap.GetLayer(item.LayerId);
                        _networkFeatureClass = await _networkLayer.GetFeatureClass();
                    }
                    else
                        _networkFeatureClass = null;
                }
                catch (Exception ex)
                {
                    _networkFeatureClass = null;
                    Logger.Error(ex);
                }
            });
        }

        /// <summary>
        /// These three handlers re-query the present network layers with the same arguments so
        /// mouse-move tips use the map's current layers.
        /// </summary>
        private async void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs args)
        {
            presentNetworkLayers = await ToolUtilities.GetPresentNetworkLayers(LrExtension, ToolRes.PleaseAddAtLeastOneNetwork, ToolName, true, checkForDenormalization: false);
        }

        private async void OnLayerAdded(LayerEventsArgs evt)
        {
            presentNetworkLayers = await ToolUtilities.GetPresentNetworkLayers(LrExtension, ToolRes.PleaseAddAtLeastOneNetwork, ToolName, true, checkForDenormalization: false);
        }

        private async void OnLayerRemoved(LayerEventsArgs evt)
        {
            presentNetworkLayers = await ToolUtilities.GetPresentNetworkLayers(LrExtension, ToolRes.PleaseAddAtLeastOneNetwork, ToolName, true, checkForDenormalization: false);
        }

        #region BaseMapTool Overrides
        protected override async Task<Task> OnToolActivateAsync(bool hasMapViewChanged)
        {
            presentNetworkLayers = await ToolUtilities.GetPresentNetworkLayers(LrExtension, ToolRes.PleaseAddAtLeastOneNetwork, ToolName, true, true, false);

            // Subscribed only after the initial layer list is built; OnToolDeactivateAsync
            // unsubscribes the same three handlers.
            MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged);
            LayersAddedEvent.Subscribe(OnLayerAdded);
            LayersRemovedEvent.Subscribe(OnLayerRemoved);

            return base.OnToolActivateAsync(hasMapViewChanged);
        }

        protected override Task OnToolDeactivateAsync(bool hasMapViewChanged)
        {
            MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertyChanged);
            LayersAddedEvent.Unsubscribe(OnLayerAdded);
            LayersRemovedEvent.Unsubscribe(OnLayerRemoved);

            return base.OnToolDeactivateAsync(hasMapViewChanged);
        }

        protected override void OnToolMouseMove(MapViewMouseEventArgs e)
        {
            // The scale is truncated to an int before comparing, e.g. 2400.7 becomes 2400; above
            // the display scale the tip is cleared instead.
            if ((int)MapUtilities.ActiveMapViewInternal.MapScale.Value <= new EditingSettings().MeasureDisplayScale)
            {
                _measureInvoker.Invoke(async () =>
                {
                    await QueuedTask.Run(async () =>
                    {
                        // Check and set happen on the queued task, so one update runs at a time
                        // and later moves are skipped until it finishes.
                        if (isQueryFeaturesLocked)
                            return;
                        isQueryFeaturesLocked = true;
                        SketchTip = await ToolUtilities.UpdateCursorMeasure(e.ClientPoint, presentNetworkLayers);
                        isQueryFeaturesLocked = false;
                    }).ConfigureAwait(false);
                });
            }
            else
            {
                SketchTip = string.Empty;
            }
        }

        /// <summary>
        /// A null point returns silently, an empty route ID shows a message, and a missing feature
        /// class gets one reload attempt before giving up.
        /// </summary>
        protected async Task OnMouseDownAsync(MapPoint mapPoint, string routeId)
        {
            if (mapPoint == null)
                return;
            if (string.IsNullOrEmpty(routeId))
            {
                await MapUtilities.ShowMessageBox(IdentifyMeasureToolRes.SelectRouteAndTryAgain, IdentifyMeasureToolRes.IdentifyMeasureTool, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (_networkFeatureClass == null)
            {
                await getNetworkFeatureClass();
                if (_networkFeatureClass == null)
                    return;
            }

            await QueuedTask.Run(async () =>
            {
                QueryFilter queryFilter = new QueryFilter();
                // Single quotes in the route ID are escaped before it is quoted, so an ID
                // containing an apostrophe does not break the where clause.
                queryFilter.WhereClause = LRExtension.SelectedNetwork.Network.PersistedFeatureClassRouteIdFieldName + "=" + routeId.EscapeSingleQuotes().Enquote(true);

                // The operation time takes precedence; otherwise the selected route start date is
                // used, and with neither set no temporal filter is added and any time version of
                // the route can match.
                if (LRExtension.OperationTime != null)
                {
                    TemporalViewDateImplementation ctx = new TemporalViewDateImplementation(LRExtension.SelectedNetwork.Network.FromDateFieldName,
                                                                                 LRExtension.SelectedNetwork.Network.ToDateFieldName, LRExtension.OperationTime,
                                                                                 _networkFeatureClass.GetDBMSType());

                    ctx.AddTemporalFilter(queryFilter, false);
                }
                else
                {
                    DateTime? date = null;
                    if (LRExtension.SelectedRouteStartDate != null)
                        date = LRExtension.SelectedRouteStartDate;
                    if (date != null)
                    {
                        TemporalViewDateImplementation ctx = new TemporalViewDateImplementation(LRExtension.SelectedNetwork.Network.FromDateFieldName,
                                                                                    LRExtension.SelectedNetwork.Network.ToDateFieldName, date,
                                                                                    _networkFeatureClass.GetDBMSType());

                        ctx.AddTemporalFilter(queryFilter, false);
                    }
                }

                using (RowCursor rowCursor = _networkFeatureClass.Search(queryFilter, true))
                while (rowCursor.MoveNext())
                {
                    Feature ftr = rowCursor.Current as Feature;
                    Polyline polyline = ftr.GetShape() as Polyline;
                    var isZAware = polyline.HasZ;
                    // The clicked point is snapped onto the route polyline, keeping Z when the
                    // polyline has it.
                    MapPoint pointSnappedToRoute = mapPoint.GetRoutePoint(polyline, isZAware);
                    // The measures found at the snapped point are offered in a dialog; a NaN or
                    // infinite result is treated as no selection and the next matching feature is
                    // tried.
                    var value = await ToolUtilities.OpenSelectMeasureDialogAsync(await ServiceMethods.GetMsAtPointAsync(polyline, pointSnappedToRoute),
                        LRExtension.SelectedNetwork.Network.MeasuresDisplayPrecision, false);

                    if (!value.IsNaNOrInfinity())
                    {
                        // The returned point is projected into the clicked point's spatial
                        // reference so it can be compared with ClickedMapPoint.
                        MapPoint pointOnRoute = GeometryUtils.QueryPointAndDistance(polyline, SegmentExtensionType.NoExtension, pointSnappedToRoute, AsRatioOrLength.AsLength, out double measure, out double distance, isZAware);
                        // Measure is set last, so listeners to Measure see the clicked and route
                        // points already updated.
                        ClickedMapPoint = mapPoint;
                        MeasurePoint = GeometryEngine.Instance.Project(pointOnRoute, mapPoint.SpatialReference) as MapPoint;
                        Measure = value;
                        // The first feature that yields a valid measure ends the search.
                        break;

                    }

                }
            });
        }
        #endregion

        #region Public Properties

        public double Measure
        {
            get
            {
                return _measure;
            }
            set
            {
                // Resetting to NaN first means that, where SetProperty compares old and new
                // values, picking the same measure twice, such as 12.5 then 12.5, still counts as
                // a change and notifies listeners.
                _measure = double.NaN;
                SetProperty(ref _measure, value, () => Measure);
            }
        }

        public MapPoint MeasurePoint
        {
            get
            {
                return _MeasurePoint;
            }
            set
            {
                SetProperty(ref _MeasurePoint, value, () => MeasurePoint);
            }
        }
        private double _measure;
        private MapPoint _MeasurePoint;

        /// <summary>
        /// The raw clicked location, kept alongside MeasurePoint, which is the snapped location on
        /// the route.
        /// </summary>
        public MapPoint ClickedMapPoint
        {
            get
            {
                return _ClickedMapPoint;
            }
            set
            {
                SetProperty(ref _ClickedMapPoint, value, () => ClickedMapPoint);
            }
        }
        private MapPoint _ClickedMapPoint;
        #endregion
    }
}
