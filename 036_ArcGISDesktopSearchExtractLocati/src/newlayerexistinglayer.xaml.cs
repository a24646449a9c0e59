/*
 * A WPF user control that lets the user either pick an editable feature layer from the active map
 * or type or browse a path for a new feature class or shapefile. Its dependency properties drive
 * each other through change callbacks: a combo index of -1 switches to new-layer mode, a valid
 * index loads that layer's URI, type and spatial reference, and typed or browsed text is turned
 * into a full output path. The _internalLayerNameSetting counter and the _ignoreIndexChanges flag
 * stop those callbacks from reacting while the control updates several properties together.
 * setupLayerNames rebuilds the dropdown list under _lock_LayerInfos whenever a subscribed map,
 * layer, project or editing event fires, and those events are hooked while loaded and unhooked on
 * unload.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Framework.Threading.Tasks;

using Events = ArcGIS.Desktop.Mapping.Events;
using DesktopProject = ArcGIS.Desktop.Core.Project;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// Interaction logic for NewLayerExistingLayer.xaml
    /// </summary>
    internal partial class NewLayerExistingLayer : UserControl
    {
        /// <summary>
        /// IsNewLayer defaults to true, and its callback guesses the new layer's type each time the
        /// value changes to true and a LayerName exists.
        /// </summary>
        public static readonly DependencyProperty IsNewLayerProperty = DependencyProperty.Register(
        name: "IsNewLayer",
        propertyType: typeof(bool),
        ownerType: typeof(NewLayerExistingLayer),
        typeMetadata: new PropertyMetadata(
            defaultValue: true,
            propertyChangedCallback: new PropertyChangedCallback(IsNewLayerPropertyChangedCallback)));

        public bool IsNewLayer
        {
            // Any stored value that is not a bool reads as false.
            get { return GetValue(IsNewLayerProperty) is bool b ? b : false; }
            set { SetValue(IsNewLayerProperty, value); }
        }

        /// <summary>
        /// WPF calls this only when the value actually changes, and a change to false does nothing.
        /// With LayerName "C:\out\roads.shp" the last four characters match ".shp"
        /// case-insensitively, giving NewShapefile; "Roads" and any name of four characters or
        /// fewer give NewFeatureClass.
        /// </summary>
        private static void IsNewLayerPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not NewLayerExistingLayer nle)
                return;
            if ((bool)e.NewValue && nle.LayerName != null)
            {
                // Make best guess as to new layer type based on file extension
                if (nle.LayerName.Length > 4 && 0 == string.Compare(nle.LayerName.Substring(nle.LayerName.Length - 4), ".shp", StringComparison.OrdinalIgnoreCase))
                    nle.SelectedLayerType = ExtractLocationsRes.NewShapefile;
                else
                    nle.SelectedLayerType = ExtractLocationsRes.NewFeatureClass;
            }
        }

        /// <summary>
        /// Holds one of the ExtractLocationsRes strings set in this class: NewShapefile or
        /// NewFeatureClass for new layers, and Shapefile or FeatureClass for existing ones. It
        /// defaults to an empty string.
        /// </summary>
        public string SelectedLayerType
        {
            get { return GetValue(SelectedLayerTypeProperty) as string; }
            set { SetValue(SelectedLayerTypeProperty, value); }
        }

        public static readonly DependencyProperty SelectedLayerTypeProperty = DependencyProperty.Register(
            name: "SelectedLayerType",
            propertyType: typeof(string),
            ownerType: typeof(NewLayerExistingLayer),
            typeMetadata: new PropertyMetadata("", null));

        /// <summary>
        /// Occurs when the cbo gets focus, which means user clicked in it.
        /// Highlight entire text string.
        /// </summary>
        private void layerListCBO_GotFocus(object sender, RoutedEventArgs e)
        {
            // For new layer name, whether typing text in TextBox or selecting .../shape or fc in dropdown,
            //   note update to LayerCBOText and IsNewLayer often happens after layerListCBO_GotFocus is called
            // do not adjust LayerCBOText from layerListCBO_GotFocus as it will stop edit and leave an 
            //    empty entry, that is why we use _internalLayerNameSetting to suppress setting LayerName when coming from here
            if (IsNewLayer && e.OriginalSource is System.Windows.Controls.TextBox)
            {
                // highlight the entire text string, OnGotFocus may call IsNewLayerPropertyChangedCallback() which messes it up otherwise
                _internalLayerNameSetting++;
                // The counter is raised around this write so that any LayerName or LayerCBOText
                // callback it triggers returns early instead of changing the selection.
                layerListCBO.Text = LayerName;
                // The ComboBox template's editable TextBox is found by its standard part name, and
                // the cast expects the template to supply one.
                var tb = (System.Windows.Controls.TextBox)((Control)layerListCBO).Template.FindName("PART_EditableTextBox", layerListCBO);
                // The caret goes after the last character of the name, and a null LayerName gives
                // position 0.
                tb.CaretIndex = LayerName?.Length ?? 0;
                tb.ScrollToEnd();
                _internalLayerNameSetting--;
            }
        }

        /// <summary>
        /// Occurs when the cbo loses focus, which means typed a name or selected from dropdown or lost focus
        /// Make sure has valid path.
        /// </summary>
        private void layerListCBO_LostFocus(object sender, RoutedEventArgs e)
        {
            // New text is committed only when the edit box itself loses focus in new-layer mode.
            // Focus changes from dropdown items, or in existing-layer mode, leave LayerName
            // untouched.
            if (IsNewLayer && e.OriginalSource is System.Windows.Controls.TextBox)
                setLayerNameAndCBODisplay(layerListCBO.Text);
        }

        private void layerListCBO_DropDownClosed(object sender, EventArgs e)
        {
            // This looks up the same template part as the GotFocus handler.
            var tb = (System.Windows.Controls.TextBox)((Control)layerListCBO).Template.FindName("PART_EditableTextBox", layerListCBO);
            tb.Select(0, 0);   // clears highlight of cbo's internal TextBox control after pulled-down from the mouse etc
        }

        /// <summary>
        /// Turns a typed or browsed path into a full path, shows only its final name in the combo
        /// box and stores the full path in LayerName. SpatialRef is captured first and restored
        /// after IsNewLayer changes, so switching modes keeps the chosen spatial reference.
        /// IsNewLayer is set before LayerName because the LayerName callback runs setOverwrite,
        /// which only checks the path in new-layer mode. For example, "C:\out\roads.shp" with a
        /// folder parent displays "roads".
        /// </summary>
        private void setLayerNameAndCBODisplay(string path)
        {
            _internalLayerNameSetting++;

            var wkid = SpatialRef;
            var layerName = makeValidFCandGetLayerType(path, out var layerType);
            layerListCBO.Text = getInitialFCName(layerName, (ExtractLocationsRes.NewShapefile == layerType));
            IsNewLayer = true;
            SpatialRef = wkid;
            LayerName = layerName;
            SelectedLayerType = layerType;
            _internalLayerNameSetting--;
        }

        /// <summary>
        /// Returns the full output path and reports the new layer's type. "Roads" has no separator,
        /// so it becomes DefaultGeodatabasePath + "\Roads". For "C:/out/data/" the parent "C:\out"
        /// is looked up. If it is a general folder the result is "C:\out\data.shp" with
        /// NewShapefile. If it is unrecognized the result is the default geodatabase path +
        /// "\data". A null or empty input comes back unchanged, with NewFeatureClass.
        /// </summary>
        private string makeValidFCandGetLayerType(string path, out string layerType)
        {
            layerType = ExtractLocationsRes.NewFeatureClass;

            if (string.IsNullOrEmpty(path))
                return path;

            // Forward slashes become backslashes and trailing separators are removed, so "C:/a/b/"
            // splits cleanly into "C:\a" and "b".
            path = path.Trim();
            path = path.Replace('/', '\\');
            path = path.TrimEnd('\\');
            // Input made only of spaces and slashes ends up empty here and is returned as is.
            if (string.IsNullOrEmpty(path))
                return path;

            // If our names use relative paths or have hard links etc., then could get multiple names 
            //   for the same file/feature class. Could call GetUniqueName, but that might results in 
            //   things like Roads.gdb\Roads1 when the original Roads.gdb does not exist.  
            if (File.Exists(path) || Directory.Exists(path))
                path = Path.GetFullPath(path);

            var splitIdx = path.LastIndexOf('\\');
            if (-1 == splitIdx)
            {
                //  no '\\' so it's a fc in default geodatabase
                return DesktopProject.Current?.DefaultGeodatabasePath + '\\' + path;
            }

            // The item index is asked about the parent location, and an empty result means it is
            // not a recognized container.
            var itemInfoVal = ItemInfoHelper.GetItemInfoValue(path.Substring(0, splitIdx), string.Empty);

            if (!itemInfoVal.HasValue)
            {
                // left of '\\' is not valid so it's a fc in default geodatabase
                return DesktopProject.Current?.DefaultGeodatabasePath + '\\' + path.Substring(splitIdx + 1);
            }

            // A parent of type "folder_general" is a plain folder, so the output is a shapefile.
            // Any other recognized type keeps NewFeatureClass and leaves the path unchanged.
            if (0 == string.Compare("folder_general", itemInfoVal.Value.typeID, StringComparison.OrdinalIgnoreCase))
            {
                layerType = ExtractLocationsRes.NewShapefile;

                // fubar'ed name like c:\output\shapefiles1\xyz.shp
                if (path.Length > 4 && 0 != string.Compare(path.Substring(path.Length - 4), ".shp", StringComparison.OrdinalIgnoreCase))
                    path += ".shp";
            }

            return path;
        }

        /// <summary>
        /// In existing-layer mode, its callback turns display text into a dropdown index.
        /// </summary>
        private string LayerCBOText
        {
            get { return (string)GetValue(LayerCBOTextProperty); }
            set { SetValue(LayerCBOTextProperty, value); }
        }

        private static readonly DependencyProperty LayerCBOTextProperty = DependencyProperty.Register(
            name: "LayerCBOText",
            propertyType: typeof(string),
            ownerType: typeof(NewLayerExistingLayer),
            typeMetadata: new PropertyMetadata(
                defaultValue: "",
                propertyChangedCallback: new PropertyChangedCallback(LayerCBOTextPropertyChangedCallback)));

        /// <summary>
        /// Returns early during internal updates and in new-layer mode. Otherwise it selects the
        /// first non-null LayerInfos entry whose Name equals the text case-insensitively, so
        /// "roads" selects a layer named "Roads". If nothing matches, the index becomes -1, and the
        /// index callback then switches to new-layer mode.
        /// </summary>
        private static void LayerCBOTextPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (NewLayerExistingLayer)d;

            if (view._internalLayerNameSetting > 0)
                return;

            if (!view.IsNewLayer && (e.NewValue != null))
            {
                var index = -1;
                lock (view._lock_LayerInfos)
                {
                    for (int i = 0; i < view.LayerInfos.Count; i++)
                    {
                        if (view.LayerInfos[i] != null && 0 == string.Compare(view.LayerInfos[i].Name, (string)e.NewValue, StringComparison.OrdinalIgnoreCase))
                        {
                            index = i;
                            break;
                        }
                    }
                }
                view.SelectedLayerNameIndex = index;
            }
        }

        /// <summary>
        /// Path of layer to use.
        /// </summary>
        public string LayerName
        {
            get { return GetValue(LayerNameProperty) as string; }
            set { SetValue(LayerNameProperty, value); }
        }


        public static readonly DependencyProperty LayerNameProperty = DependencyProperty.Register(
            name: "LayerName",
            propertyType: typeof(string),
            ownerType: typeof(NewLayerExistingLayer),
            typeMetadata: new PropertyMetadata(
                defaultValue: "",
                propertyChangedCallback: new PropertyChangedCallback(LayerNamePropertyChangedCallback)));

        /// <summary>
        /// setOverwrite runs before the suppression check, so Overwrite follows every LayerName
        /// change, including internal ones. For outside changes, the first entry whose URI equals
        /// the new value exactly (case-sensitively) is selected. With no match, the index becomes
        /// -1, which makes the control a new layer, and the raw value is shown in the combo text.
        /// </summary>
        private static void LayerNamePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (NewLayerExistingLayer)d;
            if (view == null) return;

            view.setOverwrite();

            if (view._internalLayerNameSetting > 0)
                return;

            lock (view._lock_LayerInfos)
            {
                for (int i = 0; i < view._layerInfos.Count; i++)
                {
                    if (view._layerInfos[i].URI == e.NewValue as string)
                    {
                        view.SelectedLayerNameIndex = i;
                        return;
                    }
                }
            }
            view.SelectedLayerNameIndex = -1;   // clears combo selection
            view.layerListCBO.Text = e.NewValue as string;  // displays the newly-typed GDB feature class name
        }

        /// <summary>
        /// Mirrors the combo selection, where -1 means a new layer. Its default is 0, and OnLoaded
        /// sets it to -1.
        /// </summary>
        private int SelectedLayerNameIndex
        {
            get { return (int)GetValue(SelectedLayerNameIndexProperty); }
            set { SetValue(SelectedLayerNameIndexProperty, value); }
        }

        private static readonly DependencyProperty SelectedLayerNameIndexProperty = DependencyProperty.Register(
            name: "SelectedLayerNameIndex",
            propertyType: typeof(int),
            ownerType: typeof(NewLayerExistingLayer),
            typeMetadata: new PropertyMetadata(
                defaultValue: 0,
                propertyChangedCallback: new PropertyChangedCallback(SelectedLayerNameIndexPropertyChangedCallback)));

        /// <summary>
        /// Does nothing while setupLayerNames restores state. Index -1 only sets IsNewLayer to
        /// true, which triggers the type guess. Any other index switches to existing-layer mode,
        /// looks the layer up on the CIM thread and waits for the result. It then sets the layer
        /// type, spatial reference and LayerName to the entry's URI.
        /// </summary>
        private static void SelectedLayerNameIndexPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (NewLayerExistingLayer)d;
            if (view == null) return;

            if (view._ignoreIndexChanges)
                return;

            // NOTE: e.NewValue is an int... UI combobox index
            var isNewLayer = (-1 == (int) e.NewValue);
            view.IsNewLayer = isNewLayer;
            if (!isNewLayer)
            {
                // -1 == (int) e.NewValue may mean it was set by typing, so setting it to the entered name below causes the type-in to not work
                lock (view._lock_LayerInfos)
                {
                    // The index must be within _layerInfos, so the list must not have been cleared
                    // since the index was chosen.
                    var uri = view._layerInfos.ElementAt((int)e.NewValue).URI;
                    (bool is_filesystem, SpatialReference spatial_ref) = QueuedTask.Run(() => {
                        try
                        {
                            // If there is no active map or no layer with this URI, the result is
                            // (false, null). A found layer that is not a FeatureLayer fails the
                            // cast, and the outer catch returns the same result.
                            var featureLayer = (FeatureLayer)MapView.Active?.Map?.FindLayer(uri, true);
                            if (null != featureLayer)
                            {
                                bool is_file_system = false;
                                var spatial_ref = featureLayer.GetSpatialReference();
                                var temp_table = featureLayer.GetTable();
                                try
                                {
                                    try
                                    {
                                        // scroll back to ultimate base table (eg feature class in a gdb)
                                        var temp_join = temp_table?.GetJoin();
                                        // Each loop pass disposes the current table and replaces
                                        // it with the join's origin table, stopping when no join
                                        // remains. The datastore check therefore looks at the base
                                        // table rather than the joined view.
                                        try
                                        {
                                            for (; null != temp_join; temp_join = temp_table?.GetJoin())
                                            {
                                                temp_table?.Dispose();
                                                temp_table = temp_join.GetOriginTable();
                                                temp_join.Dispose();
                                            }
                                        }
                                        finally
                                        {
                                            temp_join?.Dispose();
                                        }
                                    }
                                    catch { }
                                    // A FileSystemDatastore marks a file-based source, which is
                                    // reported as a shapefile below. The datastore is disposed
                                    // right after the check.
                                    using (var datastore = temp_table?.GetDatastore())
                                        if (datastore is FileSystemDatastore)
                                            is_file_system = true;
                                    // The spatial reference comes from the layer itself, not from
                                    // the base table.
                                    return Tuple.Create(is_file_system, spatial_ref);
                                }
                                finally
                                {
                                    temp_table?.Dispose();
                                }
                            }
                            return Tuple.Create(false, (SpatialReference)null);
                        }
                        catch
                        {
                            // Any exception gives the feature class type and a null spatial
                            // reference.
                            return Tuple.Create(false, (SpatialReference)null);
                        }
                    }).Result;
                    view.SelectedLayerType = is_filesystem ? ExtractLocationsRes.Shapefile : ExtractLocationsRes.FeatureClass;
                    view.SpatialRef = spatial_ref;
                    view._internalLayerNameSetting++;
                    // The index read back here equals e.NewValue. The counter keeps the LayerName
                    // callback from searching the list and resetting the index again.
                    view.LayerName = view._layerInfos.ElementAt(view.SelectedLayerNameIndex).URI;
                    view._internalLayerNameSetting--;
                }
            }
        }

        /// <summary>
        /// Overwrite is true only in new-layer mode when the item index recognizes LayerName as an
        /// existing item, and it is always false for existing layers. Because this reads IsNewLayer
        /// as it is at the time of the call, callers set the mode before the name.
        /// </summary>
        private void setOverwrite()
        {
            ItemInfoValue? itemInfoVal = (IsNewLayer)
                                     ? ItemInfoHelper.GetItemInfoValue(LayerName, string.Empty)
                                     : null;

            Overwrite = null != itemInfoVal;
        }

        /// <summary>
        /// Whether newly created FC overwrites an existing FC if together they results in a fubar name, 
        /// eg c:\gdb\FC1\FC1
        /// </summary>
        public bool Overwrite
        {
            get { return GetValue(OverwriteProperty) is bool b ? b : false; }
            set { SetValue(OverwriteProperty, value); }
        }

        /// <summary>
        /// Only setOverwrite writes this property in this class.
        /// </summary>
        public static readonly DependencyProperty OverwriteProperty = DependencyProperty.Register(
            name: "Overwrite",
            propertyType: typeof(bool),
            ownerType: typeof(NewLayerExistingLayer),
            typeMetadata: new PropertyMetadata(
                defaultValue: false,
                propertyChangedCallback: null));

        /// <summary>
        /// Set to WGS84 on load. Choosing an existing layer replaces it with that layer's spatial
        /// reference, or null if the lookup failed.
        /// </summary>
        public SpatialReference SpatialRef
        {
            get { return GetValue(SpatialRefProperty) as SpatialReference; }
            set { SetValue(SpatialRefProperty, value); }
        }

        private static readonly DependencyProperty SpatialRefProperty = DependencyProperty.Register(
        name: "SpatialRef",
        propertyType: typeof(SpatialReference),
        ownerType: typeof(NewLayerExistingLayer),
        typeMetadata: new PropertyMetadata(
            defaultValue: null,
            propertyChangedCallback: new PropertyChangedCallback(SpatialRefPropertyChangedCallback)));

        private static void SpatialRefPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The list behind LayerInfos. Every access here holds _lock_LayerInfos, which is also
        /// registered with WPF collection synchronization so bound views can read under the same
        /// lock.
        /// </summary>
        private ObservableCollection<LayerInfo> _layerInfos = new ObservableCollection<LayerInfo>();
        private ReadOnlyObservableCollection<LayerInfo> _readOnlyLayerInfos;
        private object _lock_LayerInfos = new object();

        private ICommand _browseCmd = null;

        /// <summary>
        /// A counter rather than a bool, so nested internal updates keep suppression on until the
        /// outermost one finishes. For example, setupLayerNames raises it to 1, and
        /// setLayerNameAndCBODisplay raises it to 2 and then back to 1.
        /// </summary>
        private int _internalLayerNameSetting = 0; // records if we are internally changing LayerName
        /// <summary>
        /// Set only while setupLayerNames restores the selection, so restored index changes neither
        /// re-query the layer nor flip IsNewLayer.
        /// </summary>
        private bool _ignoreIndexChanges = false; // can't pass an additional arg to SelectedLayerNameIndexPropertyChangedCallback

        public NewLayerExistingLayer()
        {
            InitializeComponent();

            _readOnlyLayerInfos = new ReadOnlyObservableCollection<LayerInfo>(_layerInfos);

            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_readOnlyLayerInfos, _lock_LayerInfos);
            // With the initial flag set, the list is only filled and no selection is restored,
            // since OnLoaded sets the starting state.
            setupLayerNames(true);

            ConnectEvents(true);
            Loaded += OnLoaded;
            // On first load, events are already hooked, so this returns. After Unloaded has
            // disconnected them, a later Loaded reconnects the events, reattaches the project
            // listener and rebuilds the list.
            Loaded += (s, e) =>
            {
                if (_hookedEvents)
                    return;
                ConnectEvents(true);
                OnProjectOpened(null);
                setupLayerNames();
            };
            Unloaded += NewLayerExistingLayer_Unloaded;
        }

        private void NewLayerExistingLayer_Unloaded(object sender, RoutedEventArgs e)
        {
            // Dropping the cached command makes BrowseCmd build a new RelayCommand the next time
            // it is read.
            _browseCmd = null;
            ConnectEvents(false);
        }

        ~NewLayerExistingLayer()
        {
            ConnectEvents(false);
        }

        /// <summary>
        /// Runs only once because it detaches itself. Setting IsNewLayer to false before the index
        /// matters: moving the index from 0 to -1 makes its callback set IsNewLayer back to true,
        /// which fires the type guess. With LayerName "" that guess picks NewFeatureClass.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnLoaded;

            // defaults for new layer name
            SpatialRef = ArcGIS.Core.Geometry.SpatialReferences.WGS84;
            IsNewLayer = false;          // tab starts on exisitng layer, must be set before SelectedLayerNameIndex
            SelectedLayerNameIndex = -1; // -1 selects text box
        }

        /// <summary>
        /// For a new layer "C:\out\roads.shp" this returns "C:\out" if that root is valid. The
        /// separator must be past position 0, so a path like "\roads" never yields an empty folder.
        /// Every other case uses the project's default geodatabase.
        /// </summary>
        private string getInitialBrowseLocation()
        {
            // set a valid default value for IDataset
            if (IsNewLayer && LayerName != null && 0 < LayerName.LastIndexOf('\\'))
            {
                var dir = LayerName.Substring(0, LayerName.LastIndexOf('\\'));
                if (Utils.isPathRootValid(dir, 0/*noRootMessage*/))
                    return dir;
            }
            return DesktopProject.Current.DefaultGeodatabasePath;
        }

        /// <summary>
        /// Returns the last path segment, optionally without ".shp". "C:\out\roads.shp" with the
        /// flag gives "roads". A path ending in a separator, or one with no separator, is returned
        /// whole, and an empty path gives "".
        /// </summary>
        private string getInitialFCName(string path, [Optional] bool removeSHPExtension)
        {
            var idx = path.LastIndexOf('\\');
            if (0 < idx && idx < path.Length - 1)
            {
                string name = path.Substring(idx + 1);
                if (removeSHPExtension && 4 < name.Length && 0 == string.Compare(name.Substring(name.Length - 4), ".shp", StringComparison.OrdinalIgnoreCase))
                    name = name.Substring(0, name.Length - 4);
                return name;
            }
            else if (!string.IsNullOrEmpty(path))
                return path;

            return "";
        }

        /// <summary>
        /// Built lazily and always enabled. It opens a save-mode dialog limited to local feature
        /// classes, starting from the current new layer's folder and name. If the user confirms,
        /// the chosen path goes through the same normalization as typed text, and a cancel leaves
        /// everything unchanged.
        /// </summary>
        public ICommand BrowseCmd
        {
            get
            {
                if (_browseCmd == null)
                    _browseCmd = new ArcGIS.Desktop.Framework.RelayCommand(() =>
                    {
                        var browseArgs = new BrowseEnvironment("");

                        browseArgs.IsMultipleSelect = false;
                        browseArgs.IsSaveMode = true;
                        browseArgs.OverwritePrompt = true;
                        browseArgs.Title = ExtractLocationsRes.NewFeatureClass;
                        browseArgs.InitialLocation = getInitialBrowseLocation();
                        browseArgs.SelectedText = (IsNewLayer) ? getInitialFCName(LayerName) : "";

                        browseArgs.Filter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_featureClasses_localonly");

                        var res = BrowseDialog.ShowDialog(browseArgs);
                        if (res != true)
                            return;

                        setLayerNameAndCBODisplay(browseArgs.SelectedText);
                    }, () => true);

                return _browseCmd;
            }
        }

        /// <summary>
        /// ReadOnlyObservableCollection() for binding (or something)
        /// </summary>
        public ReadOnlyObservableCollection<LayerInfo> LayerInfos
        {
            get { return _readOnlyLayerInfos; }
        }

        /// <summary>
        /// scan project layers to fill the dropdown list
        /// </summary>
        async void setupLayerNames(bool inititalSettings = false)
        {
            // The work must run on the UI thread, so calls from other threads are queued there
            // with the same flag.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    setupLayerNames(inititalSettings);
                });
                return;
            }

            // view values which may have changed but are about to be overwritten
            var isNewLayer = IsNewLayer;
            var wkid = SpatialRef;
            var LayerCboText = layerListCBO.Text;  // copy of LayerCBOText
            var layerName = LayerName;
            var selectedLayerType = SelectedLayerType;

            // Keeps connected operational layers whose ShapeType equals mitaDorType.mitaDorPoint.
            // The query is deferred, so it is actually enumerated inside QueuedTask.Run.
            var layers1 = MapView.Active?.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where(it => it.ConnectionStatus == ConnectionStatus.Connected && it.MapLayerType == ArcGIS.Core.CIM.MapLayerType.Operational && it.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPoint);

            var layers = await QueuedTask.Run(() =>
            {
                var features = new List<FeatureLayer>();
                if (layers1 != null)
                {
                    foreach (var it in layers1)
                    {
                        // Only layers that report editable data are offered.
                        if (it?.CanEditData() == true)
                            features.Add(it);
                    }
                }
                return features;
            }
            );

            lock (_lock_LayerInfos)
            {
                _layerInfos.Clear(); // unsets all our pretty little values

                foreach (var it in layers.Select(it => new LayerInfo(it.URI, it.Name)))
                    _layerInfos.Add(it);

                // The initial call stops after filling the list, with no selection restored.
                if (inititalSettings)
                    return;

                // now that we are structured to know when and how changes are made, we can be consistent with 
                // SelectedLayerNameIndexPropertyChangedCallback(), etc. This is overkill but less likely to have problems.

                _internalLayerNameSetting++;
                _ignoreIndexChanges = true;

                // first restore the previous state of IsNewLayer and SpatialRef
                IsNewLayer = isNewLayer;
                SpatialRef = wkid;

                if (isNewLayer)
                {
                    // IsNewLayer = true 
                    setLayerNameAndCBODisplay(LayerName);
                }
                else  // !IsNewLayer
                {
                    // show new/empty feature class as selected
                    int selectedIndex = -1;
                    // The saved layer is matched by exact URI. Because index changes are ignored
                    // here, the layer is not re-queried, and LayerName is set directly below.
                    for (int i = 0; i < _layerInfos.Count; i++)
                    {
                        if (_layerInfos[i].URI == layerName)
                        {
                            selectedIndex = i;
                            break;
                        }
                    }
                    SelectedLayerNameIndex = selectedIndex;

                    // None of the available FC match the new layer path FCName that user had selected and 
                    // which we are trying to reload, show it using the editable text box.
                    if (-1 == selectedIndex)
                    {
                        IsNewLayer = true;
                        setLayerNameAndCBODisplay("");
                    }
                    else
                        LayerName = layerName;
                }
                _ignoreIndexChanges = false;
                _internalLayerNameSetting--;
            }
        }

        private void OnEvent(object e)
        {
            setupLayerNames();
        }

        /// <summary>
        /// Only Name or ConnectionStatus hints rebuild the list, and at most once per event.
        /// </summary>
        private void CheckLayerNameChanged(Events.MapMemberPropertiesChangedEventArgs args)
        {
            if (null == args) return;

            foreach (var it in args.EventHints)
            {
                // in ArcGIS 3.3: ArcGIS.Desktop.Mapping.Events.MapMemberPropertiesChangedEvent.Subscribe can 
                // fire for VisibilityRange which we do not need to handle
                if ((Events.MapMemberEventHint.Name == it) || (Events.MapMemberEventHint.ConnectionStatus == it))
                {
                    setupLayerNames();
                    break;
                }
            }
        }

        private bool _hookedEvents = false;
        /// <summary>
        /// _hookedEvents makes repeated connect or disconnect calls do nothing. Disconnecting also
        /// detaches the project PropertyChanged handler.
        /// </summary>
        private void ConnectEvents(bool connect)
        {
            // reintitalise if the current project is changed
            if (connect)
            {
                if (_hookedEvents)
                    return;

                Events.ActiveMapViewChangedEvent.Subscribe(OnEvent, false);
                Events.LayersAddedEvent.Subscribe(OnEvent, false);
                Events.LayersRemovedEvent.Subscribe(OnEvent, false);
                Events.LayersMovedEvent.Subscribe(OnEvent, false);
                Events.MapMemberPropertiesChangedEvent.Subscribe(CheckLayerNameChanged, false);
                ProjectClosedEvent.Subscribe(OnProjectClosed, false);
                ProjectOpenedEvent.Subscribe(OnProjectOpened, false);

                _hookedEvents = true;
            }
            else
            {
                if (!_hookedEvents)
                    return;

                Events.ActiveMapViewChangedEvent.Unsubscribe(OnEvent);
                Events.LayersAddedEvent.Unsubscribe(OnEvent);
                Events.LayersRemovedEvent.Unsubscribe(OnEvent);
                Events.LayersMovedEvent.Unsubscribe(OnEvent);
                Events.MapMemberPropertiesChangedEvent.Unsubscribe(CheckLayerNameChanged);
                ProjectClosedEvent.Unsubscribe(OnProjectClosed);
                ProjectOpenedEvent.Unsubscribe(OnProjectOpened);
                OnProjectClosed(null);
                _hookedEvents = false;
            }
        }

        /// <summary>
        /// Attaches the handler to whichever project is current, if any.
        /// </summary>
        private void OnProjectOpened(object e)
        {
            var p = DesktopProject.Current;
            if (null != p)
                p.PropertyChanged += ProjectPropertyChanged;
        }

        /// <summary>
        /// Detaches from the current project, which is the one ConnectEvents(false) and the
        /// project-closed event see.
        /// </summary>
        private void OnProjectClosed(object e)
        {
            var p = DesktopProject.Current;
            if (null != p)
                p.PropertyChanged -= ProjectPropertyChanged;
        }

        /// <summary>
        /// The list keeps only layers whose CanEditData returns true, so a change to
        /// IsEditingEnabled rebuilds it.
        /// </summary>
        private void ProjectPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if ("IsEditingEnabled" == e.PropertyName)
                setupLayerNames();
        }
    }
}
