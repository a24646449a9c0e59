/*
 * Drives the directions dock pane. It checks whether the selected network analysis layer can
 * produce directions, builds one route view model per route row that has direction points, and
 * narrows the shown routes to those selected on the map. UpdateViewAsync runs on the QueuedTask,
 * validates, fills RouteItems through FindRoutes and then calls UpdateCurrentRouteItem, which
 * filters by CurrentSelection and resets paging to the first route. NextRoute and PreviousRoute
 * page through the filtered list. Print commands hand the filtered routes to a
 * NADirectionsPrintViewModel, and a deleted route row or UpdateDirections turning on asks
 * AnalysisContext to refresh.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Directions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Directions
{
    internal sealed class NADirectionsViewModel : DockPane
    {
        #region Constructor/Destructor

        public NADirectionsViewModel()
        {
        }

        ~NADirectionsViewModel()
        {
        }

        #endregion

        #region Variables

        /// <summary>
        /// There is one print view model per pane, so the printer chosen in the print dialog is
        /// kept between the Print and PrintPreview commands.
        /// </summary>
        private NADirectionsPrintViewModel _printViewModel = new NADirectionsPrintViewModel();

        private bool _showMessage;
        private string _headerText = String.Empty;
        private string _messageText = String.Empty;
        /// <summary>
        /// _routeItems holds every route found by the last valid update. _selectedRouteItems is the
        /// subset that is shown and paged, and it is the same list as _routeItems when no route
        /// selection applies.
        /// </summary>
        private IReadOnlyList<NADirectionsRouteViewModel> _routeItems;
        private IReadOnlyList<NADirectionsRouteViewModel> _selectedRouteItems;
        /// <summary>
        /// Route IDs from the last map selection on the routes layer, or null when there is none;
        /// the next selection is compared against them to skip rebuilds that change nothing.
        /// </summary>
        private IReadOnlyList<long> _routeIDs;
        /// <summary>
        /// Zero-based index into _selectedRouteItems, reset to 0 whenever that list is rebuilt.
        /// </summary>
        private int _currentRouteIndex;

        private bool _updateDirectionsData;

        /// <summary>
        /// Token for the one RowDeletedEvent subscription on the current routes table; it is
        /// replaced whenever UpdateViewAsync sees a routes source.
        /// </summary>
        private SubscriptionToken _onRouteDeleted;

        #endregion

        #region Public Properties

        #region Input

        /// <summary>
        /// Path of the routes table from the last update; UpdateCurrentRouteItem matches selection
        /// layers against it.
        /// </summary>
        public Uri RoutesUri { get; set; }

        /// <summary>
        /// Map selection keyed by layer with their IDs; only the entry whose layer path equals
        /// RoutesUri is used.
        /// </summary>
        public Dictionary<MapMember, List<long>> CurrentSelection { get; set; }

        #endregion

        #region Item Properties

        public int TotalRoutesCount
        {
            get
            {
                if (_selectedRouteItems != null)
                {
                    return _selectedRouteItems.Count;
                }
                return 0;
            }
        }
        /// <summary>
        /// One-based for display, so internal index 0 shows as 1. A null or empty selected list
        /// shows 0.
        /// </summary>
        public int CurrentRouteIndex
        {
            get
            {
                if (_selectedRouteItems == null || _selectedRouteItems.Count == 0)
                {
                    return 0;
                }
                return _currentRouteIndex + 1;
            }
        }

        /// <summary>
        /// With 3 routes this is true at indexes 0 and 1 and false at 2. With no routes the bound
        /// is -1, so it is false.
        /// </summary>
        public bool HasNextRoute
        {
            get { return _currentRouteIndex < (TotalRoutesCount - 1); }
        }

        public bool HasPreviousRoute
        {
            get { return _currentRouteIndex > 0; }
        }

        /// <summary>
        /// Refresh is requested only when the value actually changes to true, because SetProperty
        /// returns false for an equal value. Setting it to false makes later UpdateViewAsync calls
        /// return without work.
        /// </summary>
        public bool UpdateDirections
        {
            get { return _updateDirectionsData; }
            set
            {
                if (SetProperty(ref _updateDirectionsData, value, () => UpdateDirections))
                {
                    if (_updateDirectionsData == true)
                    {
                        AnalysisContext.RefreshDirectionsAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Uses all found routes, not the selected subset.
        /// </summary>
        public bool CanPrintDirections
        {
            get { return _routeItems != null && _routeItems.Count > 0; }
        }

        public IReadOnlyList<NADirectionsRouteViewModel> RouteItems
        {
            get { return _routeItems; }
            private set
            {
                // CanPrintDirections is derived from this list, so its change is raised together
                // with it.
                SetProperty(ref _routeItems, value, () => RouteItems);
                NotifyPropertyChanged(() => CanPrintDirections);
            }
        }

        /// <summary>
        /// Returns a new one-element list holding the route at the current index on every get, or
        /// null when nothing is selected.
        /// </summary>
        public IReadOnlyList<NADirectionsRouteViewModel> CurrentRouteItem
        {
            get
            {
                if (_selectedRouteItems == null || _selectedRouteItems.Count == 0)
                {
                    return null;
                }
                return new List<NADirectionsRouteViewModel>() { _selectedRouteItems[_currentRouteIndex] };
            }
        }

        public IReadOnlyList<NADirectionsRouteViewModel> SelectedRouteItems
        {
            get { return _selectedRouteItems; }
        }

        #endregion

        #region Headers/Messages

        public string HeaderText
        {
            get { return _headerText; }
            private set
            {
                if (String.IsNullOrWhiteSpace(value)) value = String.Empty;
                SetProperty(ref _headerText, value, () => HeaderText);
            }
        }

        public string MessageText
        {
            get { return _messageText; }
            private set
            {
                if (String.IsNullOrWhiteSpace(value)) value = String.Empty;
                SetProperty(ref _messageText, value, () => MessageText);
            }
        }

        public bool ShowMessage
        {
            get { return _showMessage; }
            set
            {
                SetProperty(ref _showMessage, value, () => ShowMessage);
            }
        }

        #endregion

        #region Commands

        // commands to pass through to the print view model

        public System.Windows.Input.ICommand Print
        {
            get
            {
                // A new, always-enabled command is built on each get. It passes
                // SelectedRouteItems, so only the filtered routes are printed.
                return new RelayCommand(() => _printViewModel.ShowPrintDialog(this.SelectedRouteItems), true);
            }
        }

        public System.Windows.Input.ICommand PrintPreview
        {
            get
            {
                return new RelayCommand(() => _printViewModel.ShowPrintPreviewDialog(this.SelectedRouteItems), true);
            }
        }

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Advances only when a next route exists; both availability flags are raised either way so
        /// bound buttons refresh.
        /// </summary>
        public void NextRoute()
        {
            if (HasNextRoute == true)
            {
                _currentRouteIndex++;
                NotifyPropertyChanged(() => CurrentRouteIndex);
                NotifyPropertyChanged(() => CurrentRouteItem);
            }
            NotifyPropertyChanged(() => HasNextRoute);
            NotifyPropertyChanged(() => HasPreviousRoute);
        }

        public void PreviousRoute()
        {
            if (HasPreviousRoute == true)
            {
                _currentRouteIndex--;
                NotifyPropertyChanged(() => CurrentRouteIndex);
                NotifyPropertyChanged(() => CurrentRouteItem);
            }
            NotifyPropertyChanged(() => HasNextRoute);
            NotifyPropertyChanged(() => HasPreviousRoute);
        }

        /// <summary>
        /// Runs on the QueuedTask because it reads geodatabase tables and subscribes to edit
        /// events. If validation fails, both route lists are cleared and the message stays visible.
        /// If the layer is valid but has no routes, the run-analysis message is shown instead.
        /// </summary>
        public Task UpdateViewAsync(NALayerIdentifier selectedNALayer, NADirectionsData directionsData)
        {
            return QueuedTask.Run(() =>
            {
                if (UpdateDirections == false)
                {
                    return;
                }

                // Subscribe for route deletion events to update the ui when a route is deleted
                if (directionsData.RoutesSource != null)
                {
                    // The previous subscription is removed first, so only the current routes table
                    // reports deletions to this pane.
                    if (_onRouteDeleted != null)
                    {
                        RowDeletedEvent.Unsubscribe(_onRouteDeleted);
                    }
                    _onRouteDeleted = RowDeletedEvent.Subscribe(OnRouteDeleted, directionsData.RoutesSource);
                }

                try
                {
                    bool valid = Validate(selectedNALayer, directionsData);
                    // Validate has already set HeaderText and MessageText; the message is shown
                    // exactly when validation fails.
                    ShowMessage = !valid;

                    if (valid == true)
                    {
                        List<NADirectionsRouteViewModel> routeItems = FindRoutes(directionsData);
                        RouteItems = routeItems;
                        if (routeItems.Count == 0)
                        {
                            MessageText = NADirectionsViewRes.MessageRunAnalysisToGenerateDirections;
                            ShowMessage = true;
                        }
                    }
                    else
                    {
                        RouteItems = null;
                        _selectedRouteItems = null;
                    }

                    if (directionsData.RoutesSource != null)
                    {
                        RoutesUri = directionsData.RoutesSource.GetPath();
                    }

                    // Forced, so the selected list and paging are rebuilt even when the map
                    // selection is unchanged. UpdateCurrentRouteItem is async void and is not
                    // awaited, so this task can finish before it does.
                    UpdateCurrentRouteItem(true);
                }
                catch (Exception ex)
                {
                    // The exception is rethrown so the returned task faults and the caller sees
                    // that the update failed.
                    if (Debugger.IsAttached)
                    {
                        throw ex;
                    }
                    throw;
                }
            });
        }

        /// <summary>
        /// Stores the IDs of the selection entry whose layer path equals RoutesUri in _routeIDs.
        /// The shown list is rebuilt when forced, when that selection differs from the stored IDs,
        /// or when an earlier selection has disappeared. Otherwise the current index and list stay
        /// as they are.
        /// </summary>
        public async void UpdateCurrentRouteItem(bool forceUpdate = true)
        {
            bool hasSelection = false;
            bool selectionChanged = true;
            if (CurrentSelection != null)
            {
                foreach (var item in CurrentSelection)
                {
                    // we should already be on Queued Task here but just in case
                    Uri selectionUri = await QueuedTask.Run<Uri>(() => { return (item.Key as Layer)?.GetPath(); }) as Uri;
                    // Only the first entry whose layer matches is used; both branches end the
                    // search.
                    if (selectionUri?.Equals(RoutesUri) ?? false)
                    {
                        hasSelection = true;
                        if (_routeIDs != null && item.Value != null)
                        {
                            // A change means the counts differ or some stored ID is missing from
                            // the new list. So {1,2} against {2,1} is unchanged, and {1,2} against
                            // {1,3} is changed.
                            selectionChanged = _routeIDs.Count != item.Value.Count ||
                                _routeIDs.Except(item.Value).Any();
                            if (selectionChanged == false)
                            {
                                // we're done
                                break;
                            }
                        }
                        _routeIDs = item.Value;
                        break;
                    }
                }
            }

            // This is computed before _routeIDs is cleared below, which lets a dropped selection
            // trigger a rebuild. Example: not forced, with the selection present and unchanged,
            // gives false. Not forced, with no selection now but _routeIDs still holding earlier
            // IDs, gives true, and the full list comes back.
            bool updateRouteList = forceUpdate || ((hasSelection && selectionChanged) || (!hasSelection && _routeIDs != null));
            if (hasSelection == false)
            {
                _routeIDs = null;
            }

            if (updateRouteList == true)
            {
                // routeItems should never be null here.  if it is something bad is happening elsewhere
                if (_routeItems == null)
                {
                    _selectedRouteItems = null;
                }
                else
                {
                    // _routeIDs null means no route selection nor graphic so in this case show everything
                    if (_routeIDs == null)
                    {
                        _selectedRouteItems = _routeItems;
                    }
                    else
                    {
                        List<NADirectionsRouteViewModel> selectedItems = new List<NADirectionsRouteViewModel>();
                        foreach (NADirectionsRouteViewModel item in _routeItems)
                        {
                            // Keeps the order of _routeItems, not the selection order; selected
                            // IDs with no matching route are ignored.
                            if (_routeIDs.Contains(item.ID) == true)
                            {
                                selectedItems.Add(item);
                            }
                        }
                        _selectedRouteItems = selectedItems;
                    }
                }
                _currentRouteIndex = 0;
                NotifyPropertyChanged(() => CurrentRouteIndex);
                NotifyPropertyChanged(() => CurrentRouteItem);
                NotifyPropertyChanged(() => HasNextRoute);
                NotifyPropertyChanged(() => HasPreviousRoute);
                NotifyPropertyChanged(() => TotalRoutesCount);
            }
        }

        /// <summary>
        /// Reads every routes row but adds a route view model only when the route has at least one
        /// direction point, so a missing points table yields no routes. For each point it queries
        /// the matching lines, attaches them, and unions their extents into that maneuver's extent.
        /// namesWithAttributes is off for VRP analyses.
        /// </summary>
        private List<NADirectionsRouteViewModel> FindRoutes(NADirectionsData directionsData)
        {
            List<NADirectionsRouteViewModel> routeItems = new List<NADirectionsRouteViewModel>();
            if (directionsData.RoutesSource != null)
            {
                NADirectionsRouteFeatureFields routeFields =
                    new NADirectionsRouteFeatureFields(directionsData.RoutesSource.GetDefinition(),
                        directionsData.Context.TimeAttributeName, directionsData.Context.LengthAttributeName,
                        namesWithAttributes: !directionsData.Context.IsVRP);

                using (RowCursor routeCursor = directionsData.RoutesSource.Search())
                {
                    while (routeCursor.MoveNext())
                    {
                        // VRP analyses take time and length units from the field units; other
                        // analyses use the network attribute units.
                        esriNetworkAttributeUnits timeUnits = directionsData.Context.IsVRP ? directionsData.Context.TimeFieldUnits : directionsData.Context.TimeUnits;
                        esriNetworkAttributeUnits lengthUnits = directionsData.Context.IsVRP ? directionsData.Context.LengthFieldUnits : directionsData.Context.LengthUnits;

                        // A start time is passed as a time of day only when the context has one;
                        // otherwise null is passed.
                        NADirectionsRouteFeature routeFeature = new NADirectionsRouteFeature(routeCursor.Current,
                            routeFields, timeUnits, lengthUnits, directionsData.Context.IsLMD, directionsData.Context.IsWC,
                            directionsData.Context.HasStartTimeOnly ? TimeOnly.FromDateTime(directionsData.Context.StartTimeOnly) : null);


                        List<NADirectionsPointFeature> pointFeatures = FindDirectionPoints(routeFeature,
                            directionsData.DirectionsPointsSource);

                        if (pointFeatures.Count > 0)
                        {
                            // For each maneuver, get the lines and append the geometry to the lists
                            // for the parent route.
                            List<MapPoint> directionGeometry = new List<MapPoint>();
                            List<Envelope> directionExtents = new List<Envelope>();
                            foreach (NADirectionsPointFeature pointFeature in pointFeatures)
                            {
                                List<NADirectionsLineFeature> lineFeatures = FindDirectionsLines(routeFeature,
                                    pointFeature, directionsData.DirectionsLinesSource);

                                // Lines is set to null rather than an empty list when a maneuver
                                // has no lines.
                                pointFeature.Lines = lineFeatures.Count > 0 ? lineFeatures : null;

                                directionGeometry.Add(pointFeature.Geometry);

                                // The maneuver extent starts from its point and grows by union
                                // with each of its line extents.
                                var extent = pointFeature.Geometry.Extent;
                                foreach (NADirectionsLineFeature lineFeature in lineFeatures)
                                {
                                    extent = extent.Union(lineFeature.Geometry.Extent);
                                }

                                directionExtents.Add(extent);
                            }
                            // The route view model gathers the route's points and extents itself (LoadDirections).

                            NADirectionsPointFeatureFields pointFields =
                                new NADirectionsPointFeatureFields(directionsData.DirectionsPointsSource.GetDefinition());
                            bool hasStopInDirections = (pointFields.StopIDIndex != -1);
                            bool supportsStops = hasStopInDirections && directionsData.Context.IsVRP;
                            // The view model gets the sources and the route ID rather than the
                            // features gathered above.
                            routeItems.Add(new NADirectionsRouteViewModel(directionsData.RoutesSource, routeFeature.ID, directionsData.Context,
                                directionsData.DirectionsPointsSource, directionsData.DirectionsLinesSource, directionsData.StopsFeatureClasses));
                        }
                    }
                }
            }

            return routeItems;
        }

        /// <summary>
        /// Filters lines by both route ID and direction point ID in one where clause. It returns an
        /// empty list when no lines table is given.
        /// </summary>
        private List<NADirectionsLineFeature> FindDirectionsLines(NADirectionsRouteFeature routeFeature,
            NADirectionsPointFeature pointFeature, FeatureClass directionsLinesSource)
        {
            List<NADirectionsLineFeature> lineItems = new List<NADirectionsLineFeature>();

            if (directionsLinesSource != null)
            {
                QueryFilter queryFilter = new QueryFilter();
                queryFilter.WhereClause = "RouteID=" + routeFeature.ID.ToString() + " AND " + "DirectionPointID=" +
                                          pointFeature.ID.ToString();

                using (RowCursor rowCursor = directionsLinesSource.Search(queryFilter))
                {
                    NADirectionsLineFeatureFields lineFields =
                        new NADirectionsLineFeatureFields(directionsLinesSource
                            .GetDefinition());
                    while (rowCursor.MoveNext())
                    {
                        NADirectionsLineFeature lineFeature = new NADirectionsLineFeature(rowCursor.Current, lineFields);
                        lineItems.Add(lineFeature);
                    }
                }
            }

            return lineItems;
        }

        /// <summary>
        /// Points are returned ordered by Sequence, which sets the maneuver order used for lines
        /// and extents. A missing points table yields an empty list.
        /// </summary>
        private List<NADirectionsPointFeature> FindDirectionPoints(NADirectionsRouteFeature routeFeature,
            FeatureClass directionsPointsSource)
        {
            List<NADirectionsPointFeature> pointItems = new List<NADirectionsPointFeature>();

            if (directionsPointsSource == null)
            {
                return pointItems;
            }

            QueryFilter queryFilter = new QueryFilter();
            queryFilter.WhereClause = "RouteID=" + routeFeature.ID.ToString();
            queryFilter.PostfixClause = "ORDER BY Sequence";

            using (RowCursor rowCursor = directionsPointsSource.Search(queryFilter))
            {
                NADirectionsPointFeatureFields pointFields =
                    new NADirectionsPointFeatureFields(directionsPointsSource
                        .GetDefinition());
                while (rowCursor.MoveNext())
                {
                    NADirectionsPointFeature pointFeature = new NADirectionsPointFeature(rowCursor.Current, pointFields);
                    pointItems.Add(pointFeature);
                }
            }
            return pointItems;
        }

        /// <summary>
        /// Checks run in order: layer present, supported solve type, directions supported,
        /// directions enabled. The first failure sets its message and returns false. HeaderText is
        /// cleared only when the layer is missing; later failures keep the layer name as the
        /// header.
        /// </summary>
        private bool Validate(NALayerIdentifier selectedNALayer, NADirectionsData directionsData)
        {
            MessageText = String.Empty;

            // no selected NA Layer
            if (selectedNALayer == null)
            {
                HeaderText = String.Empty;
                MessageText = NADirectionsViewRes.MessageSelectLayerToShowDirections;
                return false;
            }
            HeaderText = selectedNALayer.QualifiedName;

            // check that the type of analysis is supported
            if (!this.IsSupportedAnalysis(selectedNALayer.CategoryType))
            {
                MessageText = NADirectionsViewRes.MessageAnalysisTypeNotSupported;
                return false;
            }

            // check that the network dataset has driving directions
            if (!directionsData.IsSupported)
            {
                MessageText = NADirectionsViewRes.MessageDirectionsNotSupported;
                return false;
            }

            // check that driving directions are enabled 
            if (!directionsData.IsEnabled)
            {
                MessageText = NADirectionsViewRes.MessageDirectionsNotEnabled;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only route, service area and vehicle routing problem solves pass; every other solve type
        /// returns false.
        /// </summary>
        private bool IsSupportedAnalysis(ArcGIS.Desktop.Mapping.NA.NASolveType solveType)
        {
            switch (solveType)
            {
                case ArcGIS.Desktop.Mapping.NA.NASolveType.Route:
                case ArcGIS.Desktop.Mapping.NA.NASolveType.ServiceArea:
                case ArcGIS.Desktop.Mapping.NA.NASolveType.VehicleRoutingProblem:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Any deleted row in the subscribed routes table triggers a directions refresh; the event
        /// arguments are not read.
        /// </summary>
        private void OnRouteDeleted(RowChangedEventArgs obj)
        {
            AnalysisContext.RefreshDirectionsAsync();
        }
        #endregion
    }
}
