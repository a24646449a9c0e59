/*
 * Lets the user choose a spatial reference in one of three ways: the active map's, an operational
 * layer's, or any system picked in a coordinate-system dialog. SpatialRefColl holds the map entry
 * first, then the connected non-group operational layers, and it is rebuilt when the active view
 * changes or layers are added or removed. Setting CoordSysName runs a coerce callback that reads
 * SelIndex to decide where SpatialRef comes from. Any outside change to SpatialRef resets SelIndex
 * to -1 ("Custom") and recomputes the name. _internalUpdate keeps these two paths from feeding
 * back into each other.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.CoordinateSystem;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// Interaction logic for CoordSysControl.xaml
    /// </summary>
    internal partial class CoordSysControl : UserControl
    {
        /// <summary>
        /// Index 0 is always the current-map entry and later indexes are layers;
        /// CoordSysNameCoerceValueCallback depends on this order.
        /// </summary>
        public ObservableCollection<LayerInfo> SpatialRefColl { get; } = new ObservableCollection<LayerInfo>();
        private object _spatialRefColl_LOCK = new object();

        public CoordSysControl()
        {
            InitializeComponent();

            // Lets WPF bindings read the collection from other threads, provided every writer
            // takes the same lock, as setupSpatialRefColl does.
            BindingOperations.EnableCollectionSynchronization(SpatialRefColl, _spatialRefColl_LOCK);

            IsVisibleChanged += On_IsVisibleChanged;
            setupSpatialRefColl();
            ConnectEvents(true);
        }

        /// <summary>
        /// Drops the cached command when the control is hidden, so the next read of CoordSysCmd
        /// builds a new RelayCommand.
        /// </summary>
        private void On_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsVisible)
            {
                _coordSysCmd = null;
            }
        }
        /// <summary>
        /// Unhooks the map events, but only when the garbage collector finalizes the control; until
        /// then the subscriptions stay active.
        /// </summary>
        ~CoordSysControl()
        {
            ConnectEvents(false);
        }

        /// <summary>
        /// Runs when SpatialRef changes from outside. It marks the selection as Custom and then
        /// sets CoordSysName, whose coerce callback replaces the empty string with SpatialRef.Name.
        /// </summary>
        private void forceTextUpdateToCurrentSpatialRef()
        {
            // Skips changes that the coerce callback itself makes, which would otherwise reset the
            // SelIndex it has just read.
            if (_internalUpdate)
                return;

            // SelIndex must be set before CoordSysName, so that the coerce callback takes the
            // Custom branch and leaves SpatialRef as it is.
            SelIndex = -1;
            CoordSysName = "";
        }


        public static readonly DependencyProperty SpatialRefProperty = DependencyProperty.Register(
          "SpatialRef",
          typeof(SpatialReference),
          typeof(CoordSysControl),
          new PropertyMetadata(null, SpatialRefPropertyChangedCallback));

        public SpatialReference SpatialRef
        {
            get { return (SpatialReference)GetValue(SpatialRefProperty); }
            set { SetValue(SpatialRefProperty, value); }
        }

        private static void SpatialRefPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CoordSysControl)d).forceTextUpdateToCurrentSpatialRef();
        }

        /// <summary>
        /// Private, so only this class sets it; the coerce callback computes its real value.
        /// </summary>
        private static readonly DependencyProperty CoordSysNameProperty = DependencyProperty.Register(
         "CoordSysName",
         typeof(string),
         typeof(CoordSysControl),
         new PropertyMetadata("", CoordSysNamePropertyChangedCallback, CoordSysNameCoerceValueCallback));

        private string CoordSysName
        {
            get { return (string)GetValue(CoordSysNameProperty); }

            set { SetValue(CoordSysNameProperty, value); }
        }

        private static void CoordSysNamePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Works out SpatialRef from SelIndex and returns its name, or an empty string if it is
        /// null. For example, with layers A and B, the collection is [Current Map, A, B], so
        /// SelIndex 2 loads B's reference by its URI. SelIndex 0 uses the active map's reference,
        /// which is null when there is no active view.
        /// </summary>
        private static object CoordSysNameCoerceValueCallback(DependencyObject d, object value)
        {
            ((CoordSysControl)d)._internalUpdate = true;
            try
            {
                int idx = ((CoordSysControl)d).SelIndex;

                switch (idx)
                {
                    case -1: //Custom
                        break;
                    case 0: //Current Map
                        ((CoordSysControl)d).SpatialRef = MapView.Active?.Map?.SpatialReference;
                        break;
                    default:
                        lock (((CoordSysControl)d)._spatialRefColl_LOCK)
                        {
                            string uri = ((CoordSysControl)d).SpatialRefColl.ElementAt(((CoordSysControl)d).SelIndex).URI;
                            // Starts the lookup without waiting for it. The returned name is
                            // therefore based on the SpatialRef held before the layer's reference
                            // arrives.
                            setSpatialRefFromLayerUriAsync((CoordSysControl)d, uri);
                        }

                        break;
                }
            }
            finally
            {
                ((CoordSysControl)d)._internalUpdate = false;
            }

            // WPF stores the coerced value in place of the value passed in, so the displayed name
            // always follows SpatialRef.
            if (((CoordSysControl)d).SpatialRef != null)
                return ((CoordSysControl)d).SpatialRef.Name;
            return "";
        }

        /// <summary>
        /// Finds the layer by URI on the QueuedTask thread, searching nested layers too, and then
        /// assigns its reference. A missing view, map or layer, or any exception, leaves SpatialRef
        /// set to null.
        /// </summary>
        private static async void setSpatialRefFromLayerUriAsync(CoordSysControl d, string uri)
        {
            SpatialReference sr = await QueuedTask.Run(() =>
            {
                try
                {
                    Layer layer = MapView.Active?.Map?.FindLayer(uri, true);

                    SpatialReference layerSpatialRef = layer?.GetSpatialReference();

                    return (SpatialReference)layerSpatialRef;
                }
                catch
                {
                    return null;
                }
            });

            d.SpatialRef = sr;
        }

        /// <summary>
        /// Defaults to -1, the Custom case.
        /// </summary>
        private static readonly DependencyProperty SelIndexProperty = DependencyProperty.Register(
        "SelIndex",
        typeof(int),
        typeof(CoordSysControl),
        new PropertyMetadata(-1));

        private int SelIndex
        {
            get { return (int)GetValue(SelIndexProperty); }
            set { SetValue(SelIndexProperty, value); }
        }

        //Coordinate system button command
        private async System.Threading.Tasks.Task Invoke_CoordSysCmd()
        {
            // Seeds the picker with the current SpatialRef so the dialog opens on it.
            var prop = new CoordinateSystemPickerProperties();

            prop.SetSpatialReference(SpatialRef);
            prop.ShowVcs = true;
            prop.ShowAllVCSForGlobalScene = true;

            // Map-specific providers and the viewing mode are set only when a map view is active;
            // otherwise the picker uses its defaults.
            if (MapView.Active != null)
            {
                prop.MapViewingMode = MapView.Active.ViewingMode;
                prop.UserDefinedCoordinateSystemsProvider = new LayerCoordinateSystemProvider(MapView.Active.Map?.URI);
                prop.CustomProjectionCoordinateSystemProvider = new CoordinateSystemCustomProjectionProvider(MapView.Active.Map?.URI);
                prop.UserFilterProvider = new CoordinateSystemFilterProvider(MapView.Active.Map?.URI);
            }

            CoordSysPickerViewModel vm = new CoordSysPickerViewModel(prop);
            DialogManager.ShowDialog(vm);
            // A null DialogResult counts as a cancel, just like false, and leaves SpatialRef as it
            // was.
            if (!(vm.DialogResult ?? false))
                return;

            //Get the spatialRef from the vm
            var sr = await prop.GetSpatialReference();

            //force an update to the selIdx
            SpatialRef = sr;
        }

        private RelayCommand _coordSysCmd;
        public ICommand CoordSysCmd
        {

            get
            {
                if (_coordSysCmd == null)
                {
                    // Created lazily; the command is always executable.
                    _coordSysCmd = new RelayCommand(async (sender) => await Invoke_CoordSysCmd(), () => true, true, true);
                }

                return _coordSysCmd;
            }
        }


        /// <summary>
        /// Rebuilds the list under the lock. With no active map view it stays empty, so the
        /// SelIndex branches that index into it have no entries.
        /// </summary>
        private void setupSpatialRefColl()
        {
            lock (_spatialRefColl_LOCK)
            {
                SpatialRefColl.Clear();

                if (MapView.Active != null)
                {
                    // Keeps only connected operational layers; composite layers are skipped, which
                    // leaves just the layers that can supply a reference.
                    var srlist = MapView.Active.Map.GetLayersAsFlattenedList()
                        .Where(it => (it.ConnectionStatus == ConnectionStatus.Connected)
                        && !(it is CompositeLayer)
                        && it.MapLayerType == MapLayerType.Operational
                        )
                        .Select(it => new LayerInfo(it.URI, it.Name))
                        .ToList();

                    // The map entry goes in at index 0 to match the "Current Map" case in the
                    // coerce callback.
                    srlist.Insert(0, new LayerInfo(MapView.Active.Map.URI, ExtractLocationsRes.CurrentMap + " [" + MapView.Active.Map.Name + "]"));

                    foreach (var si in srlist)
                    {
                        SpatialRefColl.Add(si);
                    }
                }
            }
        }
        /// <summary>
        /// Handles all three subscribed events by fully rebuilding the list; the event argument is
        /// ignored.
        /// </summary>
        private void OnEvent(object e)
        {
            setupSpatialRefColl();
        }

        /*
         * Hook events if connect is true
         * Unhook events if connect is false.
         */
        private void ConnectEvents(bool connect)
        {
            // The _hookedEvents guard makes repeated calls with the same argument do nothing, so
            // nothing is subscribed twice or removed when not subscribed.
            if (connect)
            {
                if (_hookedEvents)
                    return;

                ActiveMapViewChangedEvent.Subscribe(OnEvent);
                LayersAddedEvent.Subscribe(OnEvent);
                LayersRemovedEvent.Subscribe(OnEvent);

                _hookedEvents = true;
            }
            else
            {
                if (!_hookedEvents)
                    return;

                ActiveMapViewChangedEvent.Unsubscribe(OnEvent);
                LayersAddedEvent.Unsubscribe(OnEvent);
                LayersRemovedEvent.Unsubscribe(OnEvent);

                _hookedEvents = false;
            }
        }

        private bool _hookedEvents = false;
        /// <summary>
        /// True only while the coerce callback runs; it blocks SpatialRef changes made inside that
        /// callback from resetting SelIndex.
        /// </summary>
        private bool _internalUpdate = false;
    }
}
