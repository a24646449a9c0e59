/*
 * Keeps two side-by-side map controls for a change-reporting pane in step with the pane's selected
 * session. A layer list from the active map is turned into two sets of layer CIM XML, one for each
 * control. Layers stored in the parent's workspace have their connection string swapped for the
 * session's comparison workspace on the left and its base workspace on the right. The built
 * content is cached per session name. Handlers on each view track loading state, which gates
 * zooming, and copy extents from one side to the other. Zoom-to and flash commands find a
 * feature's layer through a shared index into both maps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
    internal sealed class ChangeReporterMapControlsVM : ViewModelBase
    {
        #region Map View
        private MapControlView _leftMapView;
        private MapControlView _rightMapView;
        /// <summary>
        /// Set by RefreshMaps so the next initialization rebuilds content even when the session is
        /// already cached, and cleared once a rebuild finishes.
        /// </summary>
        private bool MapsRefreshing = false;
        /// <summary>
        /// Counts the left view's extent-change events; with the right counter it decides which
        /// side an extent change started on.
        /// </summary>
        private int leftMapExtentCounterChange = 0;
        private int rightMapExtentCounterChange = 0;
        internal void SetLeftMapView(object view)
        {
            SetLeftView(view);
        }

        internal void SetRightMapView(object view)
        {
            SetRightView(view);
        }
        public MapControlView LeftMapView
        {
            get { return _leftMapView; }
        }

        public MapControlView RightMapView
        {
            get { return _rightMapView; }
        }


        #endregion

        #region Properties
        private ChangeReporterPaneViewModel _parent;
        private MapControlContent _leftmapContent;
        private MapControlContent _rightMapContent;
        private SpatialReference _spRef;
        private Envelope _extent;
        private Envelope _leftMapExtent;
        private Envelope _rightMapExtent;
        private bool _showMaps;
        private bool _isLeftMapLoading;
        private bool _isRightMapLoading;
        private bool _mapControlContentUpdated;

        /// <summary>
        /// Source layers for both controls; SetMapLayerList and RefreshMaps fill it. Being a set, a
        /// layer that is added twice appears once.
        /// </summary>
        private HashSet<Layer> MapLayers = new HashSet<Layer>();
        
        /// <summary>
        /// Maps a session name to its (left, right) content pair so that switching back to a
        /// session reuses what was built earlier.
        /// </summary>
        private Dictionary<string, Tuple<MapControlContent, MapControlContent>> SessionMapControls = new Dictionary<string, Tuple<MapControlContent, MapControlContent>>();

        /// <summary>
        /// Maps a lowercased dataset name to the position of that layer's entry in the XML lists.
        /// ZoomToSelected and FlashSelected use that position to index each control's flattened
        /// layer list.
        /// </summary>
        public Dictionary<string, int> LayerIndexesDict = new Dictionary<string, int>();

        public ChangeReporterPaneViewModel ParentView
        {
            get => _parent;
            private set
            {
                SetProperty(ref _parent, value, () => ParentView);
            }
        }

        public MapControlContent LeftMapContent
        {
            get { return _leftmapContent; }
            set
            {
                SetProperty(ref _leftmapContent, value, () => LeftMapContent);
            }
        }

        public MapControlContent RightMapContent
        {
            get { return _rightMapContent; }
            set
            {
                SetProperty(ref _rightMapContent, value, () => RightMapContent);
            }
        }

        public SpatialReference SpRef
        {
            get => _spRef;
            private set
            {

                SetProperty(ref _spRef, value, () => SpRef);
            }
        }

        public Envelope Extent
        {
            get { return _extent; }
            set
            {
                SetProperty(ref _extent, value, () => Extent);
            }
        }

        public Envelope LeftMapExtent
        {
            get { return _leftMapExtent; }
            set
            {
                SetProperty(ref _leftMapExtent, value, () => LeftMapExtent);
            }
        }

        public Envelope RightMapExtent
        {
            get { return _rightMapExtent; }
            set
            {
                SetProperty(ref _rightMapExtent, value, () => RightMapExtent);
            }
        }

        public bool ShowMaps
        {
            get => _showMaps;
            private set
            {
                SetProperty(ref _showMaps, value, () => ShowMaps);
            }
        }

        public bool IsLeftMapLoading
        {
            get { return _isLeftMapLoading; }
            set
            {
                SetProperty(ref _isLeftMapLoading, value, () => IsLeftMapLoading);
            }
        }
        public bool IsRightMapLoading
        {
            get { return _isRightMapLoading; }
            set
            {
                SetProperty(ref _isRightMapLoading, value, () => IsRightMapLoading);
            }
        }
        public bool MapControlContentUpdated
        {
            get { return _mapControlContentUpdated; }
            set
            {
                SetProperty(ref _mapControlContentUpdated, value, () => MapControlContentUpdated);
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public ChangeReporterMapControlsVM(ChangeReporterPaneViewModel parentView)
        {
            // Watches its own property changes so that a new Extent value can be routed to
            // OnZoomToSelectedSource.
            _parent = parentView;
            this.PropertyChanged += ChangeReporterMapControlsVM_PropertyChanged;
        }
        #endregion

        //checks to see if the layer's workspace is equal to the parent view's workspace path
        private async Task<bool> LayerInWorskpace(Layer layer)
        {
            return await QueuedTask.Run(() =>
            {
                // Takes the layer path's local form and removes a trailing "\LayerName" segment,
                // so that "...\ws\Runways" for a layer named Runways becomes "...\ws". It then
                // compares that to the parent's WorkspacePath, ignoring case.
                string withBacklash = @"\" + layer.Name;
                string layerPath = layer.GetPath().LocalPath;
                layerPath = layerPath.EndsWith(withBacklash) ? layerPath.Substring(0, layerPath.LastIndexOf(withBacklash)) : layerPath;
                if (string.Equals(layerPath, ParentView.WorkspacePath, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
                return false;
            });
        }

        #region MapViewEvents

        /// <summary>
        /// Clears the left loading flag, and enables zooming only when the right map is not loading
        /// too, so both maps must be idle before zooming is allowed.
        /// </summary>
        private void _leftMapView_ContentLoaded(object sender, EventArgs e)
        {
            IsLeftMapLoading = false;
            if (!IsRightMapLoading)
            {
                CanZoomIn = CanZoomOut = true;
            }
        }

        private void _leftMapView_ContentLoadStarted(object sender, EventArgs e)
        {
            IsLeftMapLoading = true;
            CanZoomIn = CanZoomOut = false;
        }

        private void _leftMapView_ViewerDrawingCompleted(object sender, EventArgs e)
        {
            IsLeftMapLoading = false;
            if (!IsRightMapLoading)
            {
                CanZoomIn = CanZoomOut = true;
            }
        }

        private void _leftMapView_ViewerDrawingStarted(object sender, EventArgs e)
        {
            IsLeftMapLoading = true;
            CanZoomIn = CanZoomOut = false;
            // Only the left drawing-start event sets MapControlsReady to true. The right-side
            // start events set it to false, and the right-side completion events set it back to
            // true when the left map is idle.
            ParentView.MapControlsReady = true;
        }

        private void _rightMapView_ContentLoaded(object sender, EventArgs e)
        {
            IsRightMapLoading = false;
            if (!IsLeftMapLoading)
            {
                CanZoomIn = CanZoomOut = ParentView.MapControlsReady = true;
            }
        }

        private void _rightMapView_ContentLoadStarted(object sender, EventArgs e)
        {
            IsRightMapLoading = true;
            CanZoomIn = CanZoomOut = ParentView.MapControlsReady = false;
        }

        private void _rightMapView_ViewerDrawingCompleted(object sender, EventArgs e)
        {
            IsRightMapLoading = false;
            if (!IsLeftMapLoading)
            {
                CanZoomIn = CanZoomOut = ParentView.MapControlsReady = true;
            }
        }

        private void _rightMapView_ViewerDrawingStarted(object sender, EventArgs e)
        {
            IsRightMapLoading = true;
            CanZoomIn = CanZoomOut = ParentView.MapControlsReady = false;
        }

        private void SetLeftView(object view)
        {
            // Returning early on the same view prevents the handlers from being subscribed a
            // second time.
            if (_leftMapView == view)
                return;

            // Detaching from the old view first stops a replaced view from still driving this view
            // model's flags and extents.
            if (_leftMapView != null)
            {
                _leftMapView.ViewerExtentChanged -= _leftMapView_ViewerExtentChanged;
                _leftMapView.ContentLoadStarted -= _leftMapView_ContentLoadStarted;
                _leftMapView.ContentLoaded -= _leftMapView_ContentLoaded;
                _leftMapView.ViewerDrawingStarted -= _leftMapView_ViewerDrawingStarted;
                _leftMapView.ViewerDrawingCompleted -= _leftMapView_ViewerDrawingCompleted;
            }

            // An object that is not a MapControlView leaves the field null, and then no handlers
            // are attached.
            _leftMapView = view as MapControlView;

            if (_leftMapView != null)
            {
                _leftMapView.ViewerExtentChanged += _leftMapView_ViewerExtentChanged;
                _leftMapView.ContentLoadStarted += _leftMapView_ContentLoadStarted;
                _leftMapView.ContentLoaded += _leftMapView_ContentLoaded;
                _leftMapView.ViewerDrawingStarted += _leftMapView_ViewerDrawingStarted;
                _leftMapView.ViewerDrawingCompleted += _leftMapView_ViewerDrawingCompleted;
            }
        }

        private void _leftMapView_ViewerExtentChanged(object sender, EventArgs e)
        {
            // Worked case: both counters start at 0, and a left change makes left 1 and right 0.
            // The right counter is exactly one behind, so RightMapExtent takes the LeftMapExtent
            // value. If the right view then raises its own extent change, the counters become 1
            // and 1 and nothing is copied back, which stops the two views echoing each other.
            leftMapExtentCounterChange++;

            //no changes required
            if (rightMapExtentCounterChange == leftMapExtentCounterChange)
                return;

            //Right map has not been changed before so make these the same extents
            if (rightMapExtentCounterChange == leftMapExtentCounterChange - 1)
            {
                RightMapExtent = LeftMapExtent;
            }
        }

        private void SetRightView(object view)
        {
            if (_rightMapView == view)
                return;

            if (_rightMapView != null)
            {
                _rightMapView.ViewerExtentChanged -= _rightMapView_ViewerExtentChanged;
                _rightMapView.ContentLoadStarted -= _rightMapView_ContentLoadStarted;
                _rightMapView.ContentLoaded -= _rightMapView_ContentLoaded;
                _rightMapView.ViewerDrawingStarted -= _rightMapView_ViewerDrawingStarted;
                _rightMapView.ViewerDrawingCompleted -= _rightMapView_ViewerDrawingCompleted;
            }

            _rightMapView = view as MapControlView;

            if (_rightMapView != null)
            {
                _rightMapView.ViewerExtentChanged += _rightMapView_ViewerExtentChanged;
                _rightMapView.ContentLoadStarted += _rightMapView_ContentLoadStarted;
                _rightMapView.ContentLoaded += _rightMapView_ContentLoaded;
                _rightMapView.ViewerDrawingStarted += _rightMapView_ViewerDrawingStarted;
                _rightMapView.ViewerDrawingCompleted += _rightMapView_ViewerDrawingCompleted;
            }
        }

        private void _rightMapView_ViewerExtentChanged(object sender, EventArgs e)
        {
            // Mirror of the left handler: the right counter is bumped, and LeftMapExtent takes
            // RightMapExtent only when the left counter is exactly one behind.
            rightMapExtentCounterChange++;

            //no changes required
            if (leftMapExtentCounterChange == rightMapExtentCounterChange)
                return;

            //Left map has not been changed before so make these the same extents
            if (leftMapExtentCounterChange == rightMapExtentCounterChange - 1)
            {
                LeftMapExtent = RightMapExtent;
            }
        }

        /// <summary>
        /// Returns only the group's direct children. AddAllLayers handles nesting by calling itself
        /// again for any child that is itself a group.
        /// </summary>
        private HashSet<Layer> GroupLayerLayers(GroupLayer group)
        {
            HashSet<Layer> groupLayers = new HashSet<Layer>();
            foreach (var i in group.Layers)
            {
                groupLayers.Add(i);
            }
            return groupLayers;
        }
        #endregion



        private async Task InitializeMapControlsInternal()
        {
            try
            {
                // The whole build runs inside QueuedTask.Run. The session, the parent map view's
                // extent and the layer definitions are all read there.
                await QueuedTask.Run(async () =>
                {
                    var childLayerXMLs = new List<string>();
                    var parentLayerXMLs = new List<string>();
                    var dataConnections = new List<CIMDataConnection>();

                    var currSession = ParentView.SelectedSession;
                    var parentMapExtent = ParentView.MapView.Extent;

                    // With no selected session nothing is built or restored, and both contents
                    // keep their current values.
                    if (currSession != null)
                    {
                        if (!SessionMapControls.ContainsKey(currSession.SessionName) || MapsRefreshing)
                        {
                            var childWKS = currSession.ComparisonWKSConnection;
                            var parentWKS = currSession.BaseWKSConnection;
                            // When the session has no comparison connection, the base connection
                            // is used for both maps, so both show the same workspace.
                            if (string.IsNullOrWhiteSpace(childWKS))
                            {
                                await AddAllLayers(MapLayers, childLayerXMLs, parentLayerXMLs, parentWKS, parentWKS);
                            }
                            else
                            {
                                await AddAllLayers(MapLayers, childLayerXMLs, parentLayerXMLs, childWKS, parentWKS);
                            }

                            // An empty XML list yields null content for that side rather than an
                            // empty map. Both maps start at the parent map view's extent.
                            LeftMapContent = childLayerXMLs.IsNullOrEmpty() ? null : MapControlContentFactoryInternal.Create(childLayerXMLs, parentMapExtent);
                            RightMapContent = parentLayerXMLs.IsNullOrEmpty() ? null : MapControlContentFactoryInternal.Create(parentLayerXMLs, parentMapExtent);
                            // The pair is cached even if one or both sides are null, so a session
                            // with no usable layers is not rebuilt until a refresh.
                            SessionMapControls[currSession.SessionName] = Tuple.Create(LeftMapContent, RightMapContent);
                            MapsRefreshing = false;
                        }
                        else
                        {
                            // This check matters when the cache key is present but MapsRefreshing
                            // is false; it is the only way this branch is reached.
                            if (SessionMapControls.ContainsKey(currSession.SessionName))
                            {
                                var mapMatch = SessionMapControls[currSession.SessionName];
                                LeftMapContent = mapMatch.Item1;
                                RightMapContent = mapMatch.Item2;
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
                //Nothing to do
            }
        }
        /// <summary>
        /// Walks the layer set depth first and fills both XML lists in the same order, one entry
        /// per leaf layer that is kept. A layer is skipped if it is null or not visible, or if it
        /// is a utility network or topology layer. A hidden group layer therefore hides all of its
        /// children.
        /// </summary>
        private async Task AddAllLayers(HashSet<Layer> layers, List<string> childLayerXMLs, List<string> parentLayerXMLs, string childWorkspaceConnectionString, string parentWorkspaceConnectionString)
        {
            foreach (var layer in layers)
            {
                if (layer == null)
                    continue;

                var name = layer.Name;

                if (layer.IsVisible && !(layer is UtilityNetworkLayer) && !(layer is TopologyLayer) && layer != null)
                {
                    if (layer is GroupLayer)
                    {
                        await AddAllLayers(GroupLayerLayers(layer as GroupLayer), childLayerXMLs, parentLayerXMLs, childWorkspaceConnectionString, parentWorkspaceConnectionString);
                    }
                    else
                    {
                        await AddLayerXMLs(layer, ParentView._cimworkspaceConnectionString, childWorkspaceConnectionString, parentWorkspaceConnectionString, childLayerXMLs, parentLayerXMLs);
                    }
                }
            }
        }
        /// <summary>
        /// Normalizes a connection string by removing its VERSION and ENCRYPTED_PASSWORD entries.
        /// Two strings for the same workspace can then be compared even when they differ in version
        /// or stored password.
        /// </summary>
        private string WorkspaceExtractor(string workspaceConnectionString)
        {
            // Sanity Check
            if (string.IsNullOrWhiteSpace(workspaceConnectionString))
            {
                return string.Empty;
            }

            var keysToRemove = new List<string>();

            keysToRemove.Add("VERSION");
            keysToRemove.Add("ENCRYPTED_PASSWORD");

            foreach (var Key in keysToRemove)
            {
                workspaceConnectionString = RemoveKeyFromString(workspaceConnectionString, Key);
            }
            return workspaceConnectionString;
        }
        /// <summary>
        /// Removes only the first "key=" occurrence, from the key up to but not including the next
        /// semicolon. For example, "A=1;VERSION=x;B=2" becomes "A=1;" + ";B=2", which is
        /// "A=1;;B=2". If no semicolon follows, everything from the key onward is dropped.
        /// </summary>
        private string RemoveKeyFromString(string workspaceConnectionString, string key)
        {
            // The match is case-sensitive and is not anchored to an entry boundary, so the key
            // text is found wherever it appears.
            var indexOfKey = workspaceConnectionString.IndexOf(key + "=");
            if (indexOfKey >= 0)
            {
                int indexOfNextSemiColon = workspaceConnectionString.IndexOf(";", indexOfKey);
                if (indexOfNextSemiColon < 0)
                {
                    return workspaceConnectionString.Substring(0, indexOfKey);
                }
                return workspaceConnectionString.Substring(0, indexOfKey) + workspaceConnectionString.Substring(indexOfNextSemiColon);
            }
            return workspaceConnectionString;
        }
        /// <summary>
        /// Adds exactly one XML entry to each list for every layer that passes the guards, so the
        /// two lists stay the same length. Position N on the left matches position N on the right.
        /// The tuple it returns holds the same two list objects it was given.
        /// </summary>
        private async Task<Tuple<List<string>, List<string>>> AddLayerXMLs(Layer layer, string parentWorkspace, string childWorkspaceConnectionStrings, string parentWorkspaceConnectionString, List<string> childlayerXmls, List<string> parentXMLs)
        {

            CIMBaseLayer layerDefinition = null;
            string workspaceName = ((Internal.Mapping.IInternalMapMember)layer).WorkspaceName;
            var datasetName = string.Empty;
            var layerCIMStandardDataConnection = string.Empty;
            var layerXML = "";
            var tempChildXML = "";
            var tempParentXML = "";
            // The parent's connection string is normalized once here so it can be compared against
            // each layer's normalized connection below.
            parentWorkspace = WorkspaceExtractor(parentWorkspace);

            // Layers without a workspace name add nothing. Skipping them here keeps both lists
            // aligned, because neither list gets an entry.
            if (workspaceName == null)
            {
                return Tuple.Create(childlayerXmls, parentXMLs);
            }

            if (layer != null)
            {
                //Get the layer's CIM definition
                await QueuedTask.Run(() =>
                {
                    // get the layerDefinition xml for the layer from the CIM.
                    layerDefinition = layer.GetDefinition();
                    // A layer may have a plain standard data connection or a feature-dataset
                    // connection. Both give a workspace connection string and a dataset name.
                    var connection = layer.GetDataConnection() as CIMStandardDataConnection;

                    if (connection == null)
                    {
                        var featDataConnection = layer.GetDataConnection() as CIMFeatureDatasetDataConnection;
                        // The dataset name is the last dot-separated segment, lowercased;
                        // "owner.schema.Runway" becomes "runway". This matches the lowercased
                        // SourceName lookup in ZoomToSelected and FlashSelected.
                        datasetName = featDataConnection != null ? featDataConnection.Dataset.Split(".".ToCharArray()).Last().ToLower() : null;
                        layerCIMStandardDataConnection = featDataConnection?.WorkspaceConnectionString;
                    }
                    else
                    {
                        layerCIMStandardDataConnection = connection.WorkspaceConnectionString;
                        datasetName = connection.Dataset.Split(".".ToCharArray()).Last().ToLower();
                    }
                });

                if (layerDefinition == null)
                {
                    return Tuple.Create(childlayerXmls, parentXMLs);
                }

            }
            layerXML = layerDefinition.ToXml();
            // Only layers whose normalized connection matches the parent's workspace are
            // redirected. Any other layer is copied unchanged into both maps.
            if (WorkspaceExtractor(layerCIMStandardDataConnection).Equals(parentWorkspace) && layerCIMStandardDataConnection != null)
            {
                // The first layer seen for a dataset keeps its index. Later layers from the same
                // dataset are still added but are not indexed, which is why RefreshMaps clears
                // this dictionary before rebuilding.
                if (datasetName != string.Empty && !LayerIndexesDict.ContainsKey(datasetName))
                {
                    // The index is taken before the add below, so it equals the position the new
                    // entry is about to take.
                    LayerIndexesDict[datasetName] = childlayerXmls.Count;
                }
                if (!string.IsNullOrWhiteSpace(childWorkspaceConnectionStrings))
                {
                    // The replacement is textual: every occurrence of the layer's full original
                    // connection string in the XML becomes the comparison connection.
                    tempChildXML = layerXML.Replace(layerCIMStandardDataConnection, childWorkspaceConnectionStrings);
                }
                else
                {
                    tempChildXML = layerXML;
                }

                if (!string.IsNullOrWhiteSpace(parentWorkspaceConnectionString))
                {
                    tempParentXML = layerXML.Replace(layerCIMStandardDataConnection, parentWorkspaceConnectionString);
                }
                else
                {
                    tempParentXML = layerXML;
                }
            }
            else
            {
                tempChildXML = layerXML;
                tempParentXML = layerXML;
            }

            // Both lists grow together on every path that reaches this point.
            childlayerXmls.Add(tempChildXML);
            parentXMLs.Add(tempParentXML);

            return Tuple.Create(childlayerXmls, parentXMLs);
        }
        /// <summary>
        /// Its body is empty, so a change to Extent has no further effect here.
        /// </summary>
        private void OnZoomToSelectedSource()
        {
        }
        private void ChangeReporterMapControlsVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes to Extent are acted on; all other property names are ignored.
            if (e.PropertyName == nameof(Extent))
            {
                OnZoomToSelectedSource();
            }
        }

        /// <summary>
        /// An async void entry point for callers that cannot await. The cache check inside decides
        /// whether content is rebuilt or restored.
        /// </summary>
        public async void InitializeMapControls()
        {
            await InitializeMapControlsInternal();
        }

        /// <summary>
        /// Follows the same path as InitializeMapControls. Calling it after a session change
        /// restores the cached pair, or builds one the first time a session is seen.
        /// </summary>
        public async void UpdateSessionMapControls()
        {
            await InitializeMapControlsInternal();
        }

        public void SetMapLayerList(ReadOnlyObservableCollection<Layer> initialLayers)
        {
            // Replaces the layer set rather than merging into it. The new list takes effect only
            // on the next rebuild, when the session is not cached or MapsRefreshing is set.
            MapLayers.Clear();
            foreach (var layer in initialLayers)
            {
                MapLayers.Add(layer);
            }

        }

        public async void SetExtent(Envelope extent)
        {

            // All three extents are set together inside QueuedTask.Run, so the two maps and the
            // shared Extent receive the same envelope.
            await QueuedTask.Run(() =>
            {
                Extent = extent;
                LeftMapExtent = extent;
                RightMapExtent = extent;
            });
        }

        #region ZoomInCommand
        private bool _canZoomIn;
        public bool CanZoomIn
        {
            get => _canZoomIn;
            // The view loading handlers set and clear this flag. The command's can-execute does
            // not read it and always returns true.
            set { SetProperty(ref _canZoomIn, value, () => CanZoomIn); }
        }

        private RelayCommand _zoomInCommand;
        public System.Windows.Input.ICommand ZoomInCommand
        {
            get
            {
                return _zoomInCommand ?? (_zoomInCommand = 
                    new RelayCommand(OnZoomIn, () => true));
            }
        }

        public void OnZoomIn(object param)
        {
            ZoomInFixed(param);
        }

        public void ZoomInFixed(object param)
        {
            // Does nothing until both views are attached, and does nothing while either map is
            // still loading.
            if (_leftMapView == null || _rightMapView == null)
                return;

            if (!IsLeftMapLoading && !IsRightMapLoading)
            {
                // Only the left view is told to zoom. Any change to the right map's extent goes
                // through the extent-changed handlers.
                LeftMapView.ZoomInFixed();
            }
        }
        #endregion

        #region ZoomOutCommand
        private bool _canZoomOut;
        public bool CanZoomOut
        {
            get => _canZoomOut;
            set { SetProperty(ref _canZoomOut, value, () => CanZoomOut); }
        }

        private RelayCommand _zoomOutCommand;
        public System.Windows.Input.ICommand ZoomOutCommand
        {
            get
            {
                return _zoomOutCommand ?? (_zoomOutCommand = new RelayCommand(() => ZoomOut(), () => true));
            }
        }

        private void ZoomOut()
        {
            if (_leftMapView == null || _rightMapView == null)
                return;

            if (!IsLeftMapLoading && !IsRightMapLoading)
            {
                // As with zooming in, only the left view is zoomed, and only when both views exist
                // and neither is loading.
                LeftMapView.ZoomOutFixed();
            }
        }
        #endregion

        #region ZoomToSelectedCommand
        private RelayCommand _zoomToSelectedCommand;
        public System.Windows.Input.ICommand ZoomToSelectedCommand
        {
            get
            {
                return _zoomToSelectedCommand ?? (_zoomToSelectedCommand = new RelayCommand(() => ZoomToSelected(), () => true));
            }
        }

      

        private void ZoomToSelected()
        {

            if (ParentView.SelectedChange == null)
            {
                return;
            }
            // Looks up the selected change's lowercased source name to find the layer index
            // recorded when the XML lists were built. Unknown names and negative indexes stop
            // here.
            long OID = ParentView.SelectedChange.SourceOID;
            int layerIndex = -1;
            if (!LayerIndexesDict.TryGetValue(ParentView.SelectedChange.SourceName.ToLower(), out layerIndex))
                return;
            if (layerIndex < 0)
            {
                return;
            }

            // Each view zooms with the layer at the same index in its own map. This relies on both
            // maps holding the same layers in the same order.
            var layerToSelect = LeftMapView.Map.GetLayersAsFlattenedList()[layerIndex];
            if (layerToSelect != null)
            {
                // Each view zooms to the same object ID in its own layer at that index.
                LeftMapView.ZoomToFeature(layerToSelect, new[] { OID });
                RightMapView.ZoomToFeature(RightMapView.Map.GetLayersAsFlattenedList()[layerIndex], new[] { OID });
            }
        }

        private RelayCommand _flashSelectedCommand;
        public System.Windows.Input.ICommand FlashSelectedCommand
        {
            get
            {
                return _flashSelectedCommand ?? (_flashSelectedCommand = new RelayCommand(() => FlashSelected(), () => true));
            }
        }

        private void FlashSelected()
        {

            if (ParentView.SelectedChange == null)
            {
                return;
            }
            // Uses the same lowercased dataset lookup as ZoomToSelected, then takes the layer at
            // that index from each control's flattened list.
            long OID = ParentView.SelectedChange.SourceOID;
            string DSname = ParentView.SelectedChange.SourceName;
            int layerIndex = -1;
            if (!LayerIndexesDict.TryGetValue(DSname.ToLower(), out layerIndex)) 
                return;
            if (layerIndex < 0)
            {
                return;
            }
            var leftLayer = LeftMapView.Map.GetLayersAsFlattenedList()[layerIndex];
            var rightLayer = RightMapView.Map.GetLayersAsFlattenedList()[layerIndex];
            // Flashing needs each layer's internal ID rather than the layer object. A side whose
            // ID is -1 or lower is not flashed.
            int leftLayerID = ((Internal.Mapping.IInternalMapMember)leftLayer).ID;
            int rightLayerID = ((Internal.Mapping.IInternalMapMember)rightLayer).ID;
            if (leftLayerID > -1)
            {
                LeftMapView.FlashFeature(leftLayerID, OID, null, true);
            }
            if (rightLayerID > -1)
            {
                RightMapView.FlashFeature(rightLayerID, OID, null, true);
            }
        }

        private RelayCommand _refreshMapsCommand;
        public System.Windows.Input.ICommand RefreshMapsCommand
        {
            get
            {
                return _refreshMapsCommand ?? (_refreshMapsCommand = new RelayCommand(() => RefreshMaps(), () => true));
            }
        }
        private async void RefreshMaps()
        {

            // Setting this flag forces InitializeMapControlsInternal to rebuild even though the
            // session name may still be cached.
            MapsRefreshing = true;
            // Both caches are cleared so that no index or content from the old layer set survives
            // the rebuild.
            LayerIndexesDict.Clear();
            SessionMapControls.Clear();
            var currentMapView = AviationModule.ActiveMapView;
            // With no active map view, the previous layer set is kept and the rebuild uses it.
            if (currentMapView != null)
            {
                Map currMap = currentMapView.Map;
                SetMapLayerList(currMap.Layers);
            }

            // The rebuild clears MapsRefreshing. If an exception is caught inside it first, the
            // flag stays set and the next initialization rebuilds again.
            await InitializeMapControlsInternal();

        }
        #endregion 
    }
}
