/*
 * Backs a Source property page for a geostatistical layer, showing its data source, extent and
 * spatial reference and letting the user repoint the layer at new data. InitializeAsync queries
 * the layer's data source, extent and spatial-reference properties and fills three child view
 * models, whose visibility is driven by the Show* flags. SetDataSource runs a browse dialog for
 * each sub-connection of the layer's geostatistical data connection, stores the edited connection
 * in _userSelectedDataConnection and refreshes the child view models from a preview query.
 * CommitAsync later writes that connection to the layer and pushes refreshed layer definitions
 * back to the properties manager. A copy command and a bool-to-brush converter complete the page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GAWizard;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping.DataSources;

namespace ArcGIS.Desktop.Geostatistics.PropertyPages
{
    internal class SourceViewModel : LayerPropertyPage
    {
        #region private members

        /// <summary>
        /// Empty until SetDataSource fails; each new SetDataSource run clears it before browsing.
        /// </summary>
        private string _dataSourceWarnings = string.Empty;
        /// <summary>
        /// Set by SetDataSource to the layer's own geostatistical connection, whose sub-connections
        /// it replaces in place. CommitAsyncInternal applies it and sets it back to null, so a null
        /// value means there is nothing to commit.
        /// </summary>
        private CIMDataConnection _userSelectedDataConnection;

        private bool _showExtent;
        private bool _showSpatialRefence;
        private bool _showChangeDataSource;
        private bool _showDataSourceWarnings;

        /// <summary>
        /// The page starts in a Loading state with the warning flag true; InitializeAsync replaces
        /// these once its queries finish or fail.
        /// </summary>
        private bool _dataSourceIsLoaded = false;
        private string _dataSourceStatus = LocalResources.Local.Loading;
        private bool _dataSourceStatusWarning = true;

        /// <summary>
        /// These three stay null until InitializeAsync or SetDataSource builds them; the extent and
        /// spatial-reference models are built during initialization only when the layer is
        /// connected.
        /// </summary>
        private GADataSourcePropertiesViewModel _dataSourcePropertiesViewModel = null;
        private ExtentViewModel _extentViewModel = null;
        private SpatialReferencesViewModel _spatialReferencesViewModel = null;

        private RelayCommand _setDataSourceCmd = null;
        private RelayCommand _copyCmd = null;

        #endregion

        #region constructor

        public SourceViewModel() : base()
        {
            // The set-data-source command is enabled only while the page has a layer, the same
            // test SetDataSource repeats before doing any work.
            _setDataSourceCmd = new RelayCommand(
            () => SetDataSource(),
            () => CanSetDataSource()
            );

            // Copying is always enabled; OnCopyItems itself ignores a null parameter.
            _copyCmd = new RelayCommand(
                this.OnCopyItems,
                () => true
            );
        }

        /// <summary>
        /// Disconnects both commands when the garbage collector finalizes the view model.
        /// </summary>
        ~SourceViewModel()
        {
            _setDataSourceCmd.Disconnect();
            _copyCmd.Disconnect();
        }


        #endregion

        /// <summary>
        /// Returns true if Change Data Source should be shown.
        /// </summary>
        public bool ShowChangeDataSource
        {
            get { return _showChangeDataSource; }
            // Each bindable property below assigns through SetProperty with an expression naming
            // itself, which raises the change notification the view needs to refresh.
            set { SetProperty(ref _showChangeDataSource, value, () => this.ShowChangeDataSource); }
        }


        public GADataSourcePropertiesViewModel DataSourceViewModel
        {
            get { return _dataSourcePropertiesViewModel; }
            set { SetProperty(ref _dataSourcePropertiesViewModel, value, () => DataSourceViewModel); }
        }

        public ExtentViewModel ExtentViewModel
        {
            get { return _extentViewModel; }
            set { SetProperty(ref _extentViewModel, value, () => ExtentViewModel); }
        }

        public SpatialReferencesViewModel SpatialReferencesViewModel
        {
            get { return _spatialReferencesViewModel; }
            set { SetProperty(ref _spatialReferencesViewModel, value, () => SpatialReferencesViewModel); }
        }

        public bool DataSourceIsLoaded
        {
            get { return _dataSourceIsLoaded; }
            set { SetProperty(ref _dataSourceIsLoaded, value, () => DataSourceIsLoaded); }
        }


        public bool DataSourceStatusWarning
        {
            get { return _dataSourceStatusWarning; }
            set { SetProperty(ref _dataSourceStatusWarning, value, () => DataSourceStatusWarning); }
        }

        public string DataSourceStatus
        {
            get { return _dataSourceStatus; }
            set { SetProperty(ref _dataSourceStatus, value, () => DataSourceStatus); }
        }

        public bool ShowExtent
        {
            get { return _showExtent; }
            set { SetProperty(ref _showExtent, value, () => ShowExtent); }
        }

        public bool ShowSpatialReference
        {
            get { return _showSpatialRefence; }
            set { SetProperty(ref _showSpatialRefence, value, () => ShowSpatialReference); }
        }

        public bool ShowDataSourceWarnings
        {
            get { return _showDataSourceWarnings; }
            set { SetProperty(ref _showDataSourceWarnings, value, () => ShowDataSourceWarnings); }
        }

        public string DataSourceWarnings
        {
            get { return _dataSourceWarnings; }
            set { SetProperty(ref _dataSourceWarnings, value, () => DataSourceWarnings); }
        }

        #region Set Data Source Command
        public System.Windows.Input.ICommand SetDataSourceCmd
        {
            get
            {
                return _setDataSourceCmd;
            }
        }


        /// <summary>
        /// Builds a filter whose first entry is the composite geoprocessing filter with every given
        /// filter merged into it, followed by each given filter as its own entry. Two inputs, such
        /// as the point and multipoint filters, give three entries in Filters.
        /// </summary>
        private static BrowseProjectFilter composeFilters(List<BrowseProjectFilter> filter_list)
        {
            var ret = new BrowseProjectFilter();
            var compositeFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_gpcomposite");
            ret.Filters.Add(compositeFilter);

            // Select is lazy, so the trailing Count() is what actually runs the merge and add for
            // each element; the true values it counts are discarded.
            filter_list.Select(it =>
            {
                (compositeFilter as IInternalBrowseFilter).Merge(it);
                ret.Filters.Add(it);
                return true;
            }).Count();

            return ret;
        }

        /// <summary>
        /// Being async void, its exceptions cannot reach the caller, so every failure, including a
        /// model XML without a model element or name attribute, lands in the catch below and is
        /// shown as a page warning instead.
        /// </summary>
        private async void SetDataSource()
        {
            try
            {
                if (!CanSetDataSource())
                    return;

                DataSourceWarnings = string.Empty;

                var layer = Layer as Layer;

                // The layer's CIM definition is read as a CIMGALayer; its Method carries both the
                // model XML and the data connection to edit.
                var laySettingsCIM = await (layer as IInternalLayer).QueryCIMDefinitionAsync();
                var laySettingsXML = (laySettingsCIM as CIMGALayer).Method.Model;

                _userSelectedDataConnection = (laySettingsCIM as CIMGALayer).Method.DataConnection;
                var dataConn = _userSelectedDataConnection as CIMGADataConnection;

                // The method name comes from the name attribute of the model root element. Only
                // "ArealKriging" switches the browse dialog to polygon feature classes below.
                string method = XDocument.Parse(laySettingsXML).Element("model").Attribute("name").Value;
                var bAreal = (method == "ArealKriging");


                // Each sub-connection gets its own browse dialog, in array order. Cancelling or
                // choosing nothing at any step returns at once, so the preview query and the
                // IsModified flag are skipped, while entries already replaced earlier in this loop
                // stay replaced in the array.
                for (int i = 0; i < dataConn.DataConnections.Length; i++)
                {

                    var dc = dataConn.DataConnections[i];
                    CIMStandardDataConnection dcs = dc as CIMStandardDataConnection;
                    CIMRasterBandDataConnection dcr = dc as CIMRasterBandDataConnection;

                    // The workspace path is resolved from the current sub-connection so the dialog
                    // title can show which dataset is being replaced.
                    string ws = await GAModule.MappingInternal.QueryWorkspaceFromDataConnectionAsync(dc, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);

                    // For a standard connection the path is workspace plus dataset, with ".shp"
                    // added for shapefiles: workspace ws and dataset wells give ws\wells.shp. For
                    // a raster band connection the band name is appended: ws\elev\Band_1. Any
                    // other connection type leaves the path empty.
                    string dspath = "";
                    if(dcs != null)
                    {
                        dspath = Path.Combine(ws, dcs.Dataset);
                        dspath += (dcs.WorkspaceFactory == WorkspaceFactory.Shapefile) ? ".shp" : "";
                    }
                    else if(dcr != null)
                    {
                        dspath = Path.Combine(ws, dcr.Dataset);
                        dspath = Path.Combine(dspath, dcr.RasterBandName);
                    }

                    BrowseProjectFilter browseFilter;
                    // Raster filters are used for raster band connections and for standard
                    // connections that are a raster workspace, raster dataset or raster band; any
                    // other non-areal source browses for point or multipoint feature classes.
                    if (bAreal)
                    {
                        browseFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_featureClasses_polygon");
                    }
                    else if ((dcs != null && ((dcs.WorkspaceFactory == WorkspaceFactory.Raster) || (dcs.DatasetType == esriDatasetType.esriDTRasterDataset || dcs.DatasetType == esriDatasetType.esriDTRasterBand))) ||
                                (dcr != null))
                    {
                        browseFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_composite_rasters");
                    }
                    else
                    {
                        browseFilter = composeFilters(new List<BrowseProjectFilter>() { BrowseProjectFilter.GetFilter("esri_browseDialogFilters_featureClasses_point"), BrowseProjectFilter.GetFilter("esri_browseDialogFilters_featureClasses_multipoint") });
                    }

                    var dialogueEnv = new BrowseEnvironment(browseFilter);
                    dialogueEnv.Title = "Update " + dspath;
                    dialogueEnv.IsMultipleSelect = false;
                    // A single selection is required because exactly one item replaces the current
                    // array slot.
                    dialogueEnv.SaveLocation = true;
                    bool? isOKPressed = BrowseDialog.ShowDialog(dialogueEnv);

                    // A null or false dialog result both count as cancel.
                    if (!isOKPressed.HasValue || (false == isOKPressed.Value))
                        return;

                    var itmFirst = dialogueEnv.SelectedItems.FirstOrDefault();
                    if (itmFirst == null)
                    {
                        await Task.FromResult(0);
                        return;
                    }

                    // The chosen item's info value is turned into a serialized data connection and
                    // deserialized; a null result ends the whole operation without replacing this
                    // slot.
                    var i_itemInfoVal = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync((itmFirst as IItemInternal).ItemInfoValue);
                    var CIMDataConn = await ArcGIS.Desktop.Internal.Models.Utilities.Util.DeserializeCIMObjectAsync<CIMDataConnection>(i_itemInfoVal);
                    if (CIMDataConn == null)
                    {
                        await Task.FromResult(0);
                        return;
                    }

                    dataConn.DataConnections[i] = CIMDataConn;

                    // After each replacement the page goes back to its Loading state until the
                    // preview query below completes.
                    DataSourceIsLoaded = false;
                    DataSourceStatus = LocalResources.Local.Loading;
                    DataSourceStatusWarning = true;
                }

                // Asks for the properties the layer would have with the edited connection, passing
                // false for the same argument that CommitAsyncInternal passes as true; a null
                // answer leaves the page in its Loading state.
                var updatePropSet = await GAModule.MappingInternal.QueryUpdatedDataConnectionPropertiesAsync(
                    Project.Current.GetID(), layer.Map.URI,
                    LayerPropertiesManager.GetLayerDefinitionToModify(layer), _userSelectedDataConnection,
                    string.Empty, string.Empty, false, layer.ConnectionStatus == ConnectionStatus.Connected,
                    Progressor.None);

                if (updatePropSet == null)
                {
                    await Task.FromResult(0);
                    return;
                }

                // Marks the source as modified on the shared properties manager as soon as a
                // preview succeeds, before the child view models are refreshed.
                LayerPropertiesManager.LayerSourceModified = true;

                // The reply bundles three nested property sets: data source details, extent with
                // spatial reference, and warnings; the warnings set is read but not displayed
                // here.
                var updatedDataSourceProperties = updatePropSet.GetValue("DatasourcePropertySet") as INativePropertySet;
                var updatedExtentAndSR = updatePropSet.GetValue("ExtentSpatialReferencePropertySet") as INativePropertySet;
                var updatedDSWarnings = updatePropSet.GetValue("WarningsPropertySet") as INativePropertySet;

                DataSourceViewModel.Initialize(updatedDataSourceProperties, layer);

                // The extent model is created here only if initialization did not create it, which
                // happens when the layer was not connected at load time.
                if (ExtentViewModel == null)
                {
                    ExtentViewModel = new ExtentViewModel(false, false);
                }
                ShowExtent = true;
                await ExtentViewModel.Initialize(updatedExtentAndSR);

                int iWkid = 0;
                int? wkidObj = null;
                // WKIDs are read as strings and parsed, so a stored value like "123" becomes 123
                // while a missing or non-numeric value leaves the nullable WKID null; these values
                // are only a fallback for the spatial reference below.
                if (updatedExtentAndSR.ContainsKey("WKID"))
                {
                    if (Int32.TryParse(System.Convert.ToString(updatedExtentAndSR.GetValue("WKID")), out iWkid))
                    {
                        wkidObj = iWkid;
                    }
                }

                int iVcsWkid = 0;
                int? vcsWkidObj = null;
                if (updatedExtentAndSR.ContainsKey("VERTICAL_WKID"))
                {
                    if (Int32.TryParse(System.Convert.ToString(updatedExtentAndSR.GetValue("VERTICAL_WKID")), out iVcsWkid))
                    {
                        vcsWkidObj = iVcsWkid;
                    }
                }

                // Get values from MCT
                var mctvals = await QueuedTask.Run<Tuple<int, string>[]>(() =>
                {
                    try
                    {
                        // GetSpatialReference runs inside QueuedTask.Run; a failure there,
                        // including a null spatial reference, yields an empty array instead of an
                        // exception.
                        var sr = layer.GetSpatialReference();

                        return new Tuple<int, string>[]
                        {
                                new Tuple<int, string>(sr.Wkid, sr.Wkt),
                                new Tuple<int, string>(sr.VcsWkid, sr.VcsWkt)
                        };
                    }
                    catch
                    {
                        return Array.Empty<Tuple<int, string>>();
                    }

                });

                SpatialReferencesViewModel = new SpatialReferencesViewModel();
                // Two tuples mean the layer's own horizontal and vertical WKID and WKT were read
                // and take priority; otherwise the WKIDs parsed from the property set are used.
                if (mctvals.Count() == 2)
                {
                    await SpatialReferencesViewModel.Initialize(mctvals[0].Item1, mctvals[0].Item2, mctvals[1].Item1, mctvals[1].Item2);
                }
                else
                {
                    await SpatialReferencesViewModel.Initialize(wkidObj, vcsWkidObj);
                }

                ShowSpatialReference = SpatialReferencesViewModel.HasSpatialReferenceProperties;

                // IsModified is what lets CommitAsyncInternal proceed later; it is set only when
                // the whole browse and preview sequence succeeded.
                IsModified = true;

                DataSourceIsLoaded = true;
                DataSourceStatusWarning = true;
            }
            catch(Exception exc)
            {
                Trace.WriteLine("--- SourceViewModel SetDataSource failed : begin ---");
                Trace.WriteLine(exc.Message);
                Trace.WriteLine("--- SourceViewModel SetDataSource failed : end ---");

                // Failures show the generic change-data-source error text and leave the loading
                // flags as they were.
                ShowDataSourceWarnings = true;
                DataSourceWarnings = LocalResources.Local.LayerChangingDatasourceError;

                return;
            }
        }

        /// <summary>
        /// Only a non-null Layer is required; the cast to Layer and IInternalLayer in SetDataSource
        /// assumes that layer also supports those types.
        /// </summary>
        internal bool CanSetDataSource()
        {
            return (Layer != null);
        }

        #endregion

        #region copy data to clipboard command

        public System.Windows.Input.ICommand CopyCmd
        {
            get
            {
                return _copyCmd;
            }
        }

        /// <summary>
        /// The command parameter is expected to be the page's data grid; a null parameter does
        /// nothing.
        /// </summary>
        internal void OnCopyItems(object parameter)
        {
            if (parameter == null)
                return;

            DataGrid dg = parameter as DataGrid; // connections data grid

            // With rows selected, the grid's own Copy command copies just those rows; with none
            // selected, every row is formatted as text and placed on VirtualClipboard, replacing
            // its contents.
            if (dg.SelectedItems.Count > 0)
            {
                ApplicationCommands.Copy.Execute(null, dg);
            }
            else
            {
                var clip = DataGridToString(dg);
                VirtualClipboard.Clear();
                VirtualClipboard.SetText(clip);
            }
        }

        /// <summary>
        /// Walks every item of the grid, not only the visible rows, and appends one formatted line
        /// per recognized item, each ending with a newline. An empty grid or a null grid gives an
        /// empty string.
        /// </summary>
        private string DataGridToString(DataGrid dg)
        {
            if (dg == null)
                return string.Empty;

            string clip = string.Empty;

            // Three row shapes are understood: name-value pairs, extent rows with a unit, and
            // dynamic rows that expose both DisplayName and Value keys; any other item, or a
            // dynamic row lacking either key, is skipped.
            foreach (var itm in dg.Items)
            {
                if (itm is NameValuePairViewModel)
                {
                    var nv = itm as NameValuePairViewModel;
                    clip += string.Format(LocalResources.Local.ClipboardFormatNameValuePair + Environment.NewLine,
                        nv.PropertyName, nv.PropertyValue);
                }
                else if (itm is ExtentRowViewModel)
                {
                    var ext = itm as ExtentRowViewModel;
                    clip += string.Format(LocalResources.Local.ClipboardFormatExtent + Environment.NewLine,
                        ext.ExtentName, ext.ExtentValue, ext.ExtentUnit);
                }
                else if (itm is ExpandoObject)
                {
                    var eo = itm as ExpandoObject;
                    if ((eo as IDictionary<string, object>).ContainsKey("DisplayName") &&
                        (eo as IDictionary<string, object>).ContainsKey("Value"))
                    {
                        clip += string.Format(LocalResources.Local.ClipboardFormatNameValuePair + Environment.NewLine,
                            (eo as IDictionary<string, object>)["DisplayName"],
                            (eo as IDictionary<string, object>)["Value"]);
                    }
                }
            }

            return clip;
        }

        #endregion


        /// <summary>
        /// Every exit path, the early return when no data source is found, the normal end and the
        /// catch, sets IsEnabled to true so the page becomes usable whether or not the source could
        /// be read.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            try
            {
                await base.InitializeAsync();

                // Guard failures throw only to reach the catch below, which shows the source as
                // unavailable; the page supports a single layer only.
                if ((LayerPropertiesManager == null) || !IsSingleLayer)
                {
                    throw new Exception("SourceViewModel - Initialize failed");
                }

                if (LayerPropertiesManager.Layers == null || LayerPropertiesManager.Layers.Count < 1)
                {
                    throw new Exception("SourceViewModel - Initialize failed");
                }

                var MCTLayer = Layer;
                if (MCTLayer == null)
                    throw new Exception("SourceViewModel - Initialize failed");

                DataSourceViewModel = new GADataSourcePropertiesViewModel();

                INativePropertySet dataSourcePropertySet = null;
                // A failed data-source query is swallowed and treated the same as a null result.
                try
                {
                    dataSourcePropertySet = await GAModule.MappingInternal.QueryLayerDatasourcePropertiesAsync(
                        Project.Current.GetID(), MCTLayer.URI, Progressor.None);
                }
                catch
                { }

                // The data-source model is initialized even with a null property set, so its grid
                // exists in the unavailable case too.
                DataSourceViewModel.Initialize(dataSourcePropertySet, MCTLayer);

                // Change Data Source is offered only when the current source could not be read.
                ShowChangeDataSource = (dataSourcePropertySet == null) ? true : false;

                // With no source properties the page stops here: extent and spatial reference are
                // never queried, and the status shows the source as unavailable with the warning
                // flag false.
                if (dataSourcePropertySet == null)
                {
                    DataSourceStatus = LocalResources.Local.DataSourceUnavailable;
                    DataSourceStatusWarning = false;
                    DataSourceIsLoaded = false;
                    IsEnabled = true;
                    return;
                }

                // Extent and spatial reference are only queried for a connected layer; a
                // disconnected layer with a readable source still ends as loaded, just without
                // those sections.
                if (MCTLayer.ConnectionStatus == ConnectionStatus.Connected)
                {
                    INativePropertySet extentAndSrProps = null;
                    try
                    {
                        extentAndSrProps = await GAModule.MappingInternal.QueryLayerExtentAndSpatialReferencePropertiesAsync(
                            Project.Current.GetID(), MCTLayer.URI, Progressor.None);
                    }
                    catch { }


                    // As in SetDataSource, the WKID values parsed below serve only as a fallback
                    // when the layer's own spatial reference cannot be read on the QueuedTask.
                    ExtentViewModel = new ExtentViewModel(false, false);

                    await ExtentViewModel.Initialize(extentAndSrProps);

                    ShowExtent = true;

                    int iWkid = 0;
                    int? wkidObj = null;
                    if (extentAndSrProps.ContainsKey("WKID"))
                    {
                        if (Int32.TryParse(System.Convert.ToString(extentAndSrProps.GetValue("WKID")), out iWkid))
                        {
                            wkidObj = iWkid;
                        }
                    }

                    int iVcsWkid = 0;
                    int? vcsWkidObj = null;
                    if (extentAndSrProps.ContainsKey("VERTICAL_WKID"))
                    {
                        if (Int32.TryParse(System.Convert.ToString(extentAndSrProps.GetValue("VERTICAL_WKID")), out iVcsWkid))
                        {
                            vcsWkidObj = iVcsWkid;
                        }
                    }

                    // Get values from MCT
                    var mctvals = await QueuedTask.Run<Tuple<int, string>[]>(() =>
                    {
                        try
                        {
                            var sr = MCTLayer.GetSpatialReference();

                            return new Tuple<int, string>[]
                            {
                                    new Tuple<int, string>(sr.Wkid, sr.Wkt),
                                    new Tuple<int, string>(sr.VcsWkid, sr.VcsWkt)
                            };
                        }
                        catch
                        {
                            return Array.Empty<Tuple<int, string>>();
                        }

                    });

                    SpatialReferencesViewModel = new SpatialReferencesViewModel();
                    if (mctvals.Count() == 2)
                    {
                        await SpatialReferencesViewModel.Initialize(mctvals[0].Item1, mctvals[0].Item2, mctvals[1].Item1, mctvals[1].Item2);
                    }
                    else
                    {
                        await SpatialReferencesViewModel.Initialize(wkidObj, vcsWkidObj);
                    }

                    ShowSpatialReference = SpatialReferencesViewModel.HasSpatialReferenceProperties;
                }

                // Reached for both connected and disconnected layers once the source properties
                // were read.
                DataSourceIsLoaded = true;
                DataSourceStatusWarning = true;

                IsEnabled = true;
            }
            catch (Exception exc)
            {
                // Any failure in initialization, including the guard exceptions above, ends in the
                // unavailable state with the page still enabled.
                DataSourceStatus = LocalResources.Local.DataSourceUnavailable;
                DataSourceIsLoaded = false;
                DataSourceStatusWarning = false;
                IsEnabled = true;

                Trace.WriteLine("--- SourceViewModel : begin ---");

                Trace.WriteLine(exc.Message);

                Trace.WriteLine("--- SourceViewModel : end ---");

                return;
            }
        }

        protected override Task CommitAsync()
        {
            // Committing is delegated so the same work can be called directly through
            // CommitAsyncInternal.
            return CommitAsyncInternal();
        }

        #region internal overrides

        /// <summary>
        /// Lets a caller supply the properties manager before running the normal initialization;
        /// the manager must be set first because InitializeAsync checks it.
        /// </summary>
        internal async Task InitializeAsync(LayerPropertiesManager layerPropertiesManager)
        {            
            this.LayerPropertiesManager = layerPropertiesManager;            
            await this.InitializeAsync();            
        }

        #endregion

        #region private overrides

        /// <summary>
        /// Applies the connection chosen in SetDataSource to the layer, then refreshes the stored
        /// definitions of every layer that the change affects. Errors are only traced, so a failed
        /// commit leaves the page unchanged and reports nothing to the user.
        /// </summary>
        internal async Task CommitAsyncInternal()
        {
            try
            {
                var gaLayer = Layer as GALayer;

                // Nothing happens unless the page is modified, has a manager, holds a
                // geostatistical layer and has a pending connection.
                if (!this.IsModified || (LayerPropertiesManager == null) || (gaLayer == null) || (_userSelectedDataConnection == null))
                    return;

                // The layer's data connection is updated first and then committed, and only
                // afterwards is the updated-properties query repeated, this time with true for the
                // flag the preview passed as false.
                await gaLayer.updateDataConnectionAsync(_userSelectedDataConnection as CIMGADataConnection, false);

                await gaLayer.CommitAsync();

                var map = (Layer as Layer).Map;

                if (map == null)
                    return;

                var updatePropSet = await GAModule.MappingInternal.QueryUpdatedDataConnectionPropertiesAsync(
                    Project.Current.GetID(), gaLayer.Map.URI,
                    LayerPropertiesManager.GetLayerDefinitionToModify(gaLayer), _userSelectedDataConnection,
                    string.Empty, string.Empty, true, gaLayer.ConnectionStatus == ConnectionStatus.Connected,
                                    Progressor.None);

                if (updatePropSet == null)
                    return;

                // The reply must contain a nested LayerDefinitionXML set; otherwise the refresh
                // and the manager flags below are skipped.
                if (!updatePropSet.ContainsKey("LayerDefinitionXML"))
                    return;

                var updatedLayerDefinitionProperties = updatePropSet.GetValue("LayerDefinitionXML") as INativePropertySet;

                if (updatedLayerDefinitionProperties == null)
                    return;

                // Each entry is keyed by a layer URI with a serialized layer definition as its
                // value; entries with an empty key, null value, undeserializable value or no
                // matching layer in the map are skipped individually.
                for (int i = 0; i < updatedLayerDefinitionProperties.Count(); i++)
                {
                    var propKey = string.Empty;
                    object propValue = null;

                    updatedLayerDefinitionProperties.GetKeyValue(i, out propKey, out propValue);

                    if (string.IsNullOrEmpty(propKey) || (propValue == null))
                        continue;

                    var layerDef = await ArcGIS.Desktop.Internal.Models.Utilities.Util.DeserializeCIMObjectAsync<CIMBaseLayer>(System.Convert.ToString(propValue));

                    if (layerDef == null)
                        continue;

                    // The lookup searches the map recursively, so layers inside group layers are
                    // found too.
                    var updatedLayer = map.FindLayer(propKey, true);

                    if (updatedLayer != null)
                    {
                        var updatedLayerDefInMaps = LayerPropertiesManager.GetLayerDefinitionToModify(updatedLayer);

                        if (updatedLayerDefInMaps != null)
                        {
                            // The new definition takes the URI of the definition the manager
                            // already holds, so replacing it keeps the manager's reference to that
                            // layer intact.
                            layerDef.URI = updatedLayerDefInMaps.URI;
                            LayerPropertiesManager.UpdateLayerDefinitionToModify(updatedLayer, layerDef);
                        }
                    }
                }

                // Clearing the pending connection makes a repeated commit return at the guard
                // above.
                _userSelectedDataConnection = null;

                // These flags are raised only after the whole refresh loop finished; any early
                // return above leaves them as they were.
                LayerPropertiesManager.LayerDefinitionModified = true;
                LayerPropertiesManager.LayerDrawingModified = true;
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine("--- SourceViewModel CommitAsync : begin ---");

                System.Diagnostics.Trace.WriteLine(exc.Message);

                System.Diagnostics.Trace.WriteLine("--- SourceViewModel CommitAsync : end ---");
            }
        }
        #endregion
    }

    /// <summary>
    /// Maps a bool to a pale green brush for true and a light pink brush for false, creating a new
    /// brush on each call.
    /// </summary>
    public class BrushColorConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is unboxed directly, so a null value throws NullReferenceException and a
            // non-bool value throws InvalidCastException.
            if ((bool)value)
                return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.PaleGreen);
            else
                return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightPink);
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way binding is supported; converting a brush back to a bool always throws.
            throw new NotSupportedException();
        }
    }
}
