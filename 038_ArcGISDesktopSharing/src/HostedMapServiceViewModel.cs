/*
 * Prepares a share of the active map's contents-pane selection as a hosted map image layer, and
 * models the per-layer field lists whose cache presence decides which fields a share includes.
 * HostedMapServiceViewModel.InitAsync collects the selected layers and tables, looks up an item to
 * overwrite, loads the manifest and fills the title, summary, tags and folder. UpdateNewContent
 * then builds the preview tree from those items. LayerConfigItemVM and LayerFieldVM hold one
 * layer's fields and keep a tri-state SelectAll in step with the individual include checkboxes.
 * The remaining classes are plain shapes for JSON data and server connection data.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Reflection;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Esri.ArcGISRuntime.ArcGISServices;
using Esri.ArcGISRuntime.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ESRI.ArcGIS.ItemIndex;
using System.Text.Json;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Editing.Attributes;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Catalog;

using Task = System.Threading.Tasks.Task;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Internal.Mapping.Events;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Share configuration for a hosted map image layer backed by a dynamic map service, with
    /// feature-service layer children in its preview tree. The portal URL and account recorded by
    /// InitAsync block sharing if the user later changes either.
    /// </summary>
    class HostedMapServiceViewModel : WebLayerViewModel
    {
        /// <summary>
        /// Set by InitAsync from the workspace name of the first collected layer, or of the first
        /// table when no layer was collected; it is null when nothing was collected, and it fills
        /// the Title format.
        /// </summary>
        public string FeatureServiceName { get; set; }
        /// <summary>
        /// Fixes the package type as a web layer; the rest of the state is built later by
        /// InitAsync.
        /// </summary>
        public HostedMapServiceViewModel() : base() 
        {
            SetPackageType(esriPackageType.esriPackageType_WebLayer);
        }

        /// <summary>
        /// Builds all share state from the active map view and its contents pane, always as a
        /// selection-only share. It returns false only when no sharing session is active, and true
        /// after the manifest, metadata and pane message have been set up.
        /// </summary>
        public async override System.Threading.Tasks.Task<bool> InitAsync(bool configOnly = false, bool selectionOnly = false, ServiceItemViewModel configService = null, bool overwrite = false, 
            WebMapViewModel parent = null, bool imageService = false, bool isLERC = false, string rasterPath = "", string mapPath = "", string targetServer = "", string targetServerUrl = "", ItemInfoValue? overwriteServiceIvv = null, 
            bool saveSD = false, bool offlineSD = false, string serviceDefinitionSaveLocation = "")
        {
            // This check comes before Reset, so a call that fails here leaves the previous state
            // untouched.
            if (SharingModule.GetActiveSharingSession() == null)
            {
                return false;
            }

            Reset();
            SelectionOnly = true;
            // The map and viewer ID are taken from the dock pane's current map view, while layers
            // are read below from the module's active map view.
            _activeMap = DockPaneVM.CurrentMapView.Map;
            _currentViewerID = (DockPaneVM.CurrentMapView as Internal.Mapping.View).ViewerID;

            // True only for a data-source selection; it chooses folder-only or full metadata
            // loading and decides whether the manifest's summary and tags replace the layer's item
            // info.
            bool useServiceMetadata = false;
            // URI of the first selected member, passed to GetServiceItemIDFromData to find an
            // existing service item to overwrite; it stays empty if nothing is selected.
            string dataPath = string.Empty;

            // LayerItems and TableItems are rebuilt under _locks, which UpdateNewContent also
            // takes while it reads them.
            lock (_locks)
            {
                LayerItems.Clear();
                TableItems.Clear();

                var mapLayers = SharingModule.MappingInternal.ActiveMapView.Map.GetLayersAsFlattenedList();
                if (mapLayers != null)
                {
                    // The outer loop runs in map order, so LayerItems follow the flattened map
                    // order, not the selection order. Example: map [A, B, C] with selection [C, A]
                    // gives LayerItems [A, C], and dataPath becomes C's URI.
                    if (SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count > 0)
                    {
                        foreach (var layer in mapLayers)
                        {
                            foreach (var selectedLayer in SharingModule.MappingInternal.ActiveTOC.SelectedLayers)
                            {
                                // Set on the first inner pass, so it is always the first entry of
                                // the selection.
                                if (String.IsNullOrEmpty(dataPath))
                                {
                                    dataPath = selectedLayer.URI;
                                }

                                if (layer == selectedLayer)
                                {
                                    LayerItems.Add(new LayerItem(selectedLayer));
                                    // Leaving after the first match adds each map layer at most
                                    // once.
                                    break;
                                }
                            }
                        }
                    }
                    else if (SharingModule.MappingInternal.ActiveTOC.SelectedDataSource != null)
                    {
                        var members = SharingModule.MappingInternal.ActiveTOC.SelectedDataSource?.GetMembers();
                        foreach (var mapLayer in mapLayers)
                        {
                            // Every member is compared with the map layer; only members that are
                            // Layer instances can match.
                            foreach (var layer in members)
                            {
                                if (String.IsNullOrEmpty(dataPath))
                                {
                                    dataPath = layer.URI;
                                }

                                Layer l = layer as Layer;
                                if (l != null && mapLayer == l)
                                {
                                    LayerItems.Add(new LayerItem(l));
                                }
                            }
                        }  
                        
                        // A second pass over the same members collects the standalone tables in
                        // member order.
                        foreach (var layer in members)
                        {
                            if (String.IsNullOrEmpty(dataPath))
                            {
                                dataPath = layer.URI;
                            }

                            StandaloneTable t = layer as StandaloneTable;
                            if (t != null)
                            {
                                TableItems.Add(new TableItem(t));
                            }
                        }

                        useServiceMetadata = true;
                    }
                }

                // Selected standalone tables are appended in every case, after any tables taken
                // from a data source.
                if (SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneTables != null)
                {
                    foreach (var standaloneTable in SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneTables)
                    {
                        TableItems.Add(new TableItem(standaloneTable));
                    }
                }
            }

            // Limits the federated servers to those valid for MapServer and picks the first hosted
            // one; the choice is null when none is hosted.
            UpdateValidFederateServerInfo("MapServer");
            _selectedFederatedServer = ValidFederatedServerInfos.FirstOrDefault(x => x.IsHosted);
            ValidName = Visibility.Collapsed;

            // This snapshot is compared with the current portal and user in GetDisabledTooltip and
            // IsValidToShare.
            this.OverwrittenPortalURL = DockPaneVM.ActivePortalURL;
            this.OverwrittenAccount = DockPaneVM.SignedUserName;

            // The lookup runs on QueuedTask, and any exception turns into an empty item ID, so the
            // share proceeds as if nothing exists to overwrite.
            OverwriteItemItemID = await QueuedTask.Run(() =>
            {
                try
                {
                    return SharingModule.SharingService.GetServiceItemIDFromData(ArcGIS.Desktop.Core.Project.Current.GetID(), dataPath);
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            });

            // The workspace name of the first layer, or of the first table when no layer was
            // collected, names the service.
            FeatureServiceName = ((LayerItems.Count > 0 ? (object)LayerItems[0].Layer : TableItems.FirstOrDefault()?.Table) as IInternalMapMember)?.WorkspaceName;
            // The title is formatted with FeatureServiceName.
            Title = string.Format(Properties.Resources.PublishHDSTitleFormat, FeatureServiceName);
            // Only a single-layer share takes its display name and item info from the layer; with
            // several layers these values are not set here.
            if (LayerItems.Count == 1)
            {
                DisplayName = SharingUtilities.UpdateFileName(LayerItems[0].Layer.Name, true, false);

                ItemInfoValue? iiv = await ItemInfoHelper.GetItemInfoValueForSharingAsync(LayerItems[0].Layer.URI);
                // Missing item info leaves Summary and tags as they are, and a null snippet
                // becomes an empty summary.
                if (iiv != null)
                {
                    Summary = iiv.Value.snippet == null ? string.Empty : iiv.Value.snippet;
                    SetTags(iiv.Value.tags);
                }
            }

            // The service options are fixed for this share type: online upload only, a hosted
            // dynamic map image layer and the avoid-copying-data option; NotifyConfigUIChange
            // below refreshes the UI.
            IsOnlyHostedService = true;
            UploadOnline = true;
            SaveLocal = false;
            _featureService = false;
            _hostedMapImageLayer = true;
            _hostedTileService = false;
            _vectorTileService = false;
            _sceneService = false;
            _dynamicMapService = true;
            _avoidCopyingData = true;
            _copyingData = false;

            await GetManifest(Internal.Core.Sharing.eSVCServiceType.MapServer, "", GISClient.esriSVCServerType.esriSVCServerType_FullServer, GetServerConnectionID(), "");
            // A contents-pane layer selection passes folderOnly = true (mode 0), and a data-source
            // selection passes false (mode 2).
            await LoadServiceMetadata(!useServiceMetadata);

            FacadeManifest manifest = GetCurrentManifest();
            // For data-source shares, the summary and tags in the manifest's item info replace
            // whatever the layer's item info supplied.
            if (useServiceMetadata && manifest != null)
            {
                Summary = manifest.GetSVCManifest().ItemInfo.Snippet;
                SetTags(string.Join(",", manifest.GetSVCManifest().ItemInfo.Tags));
            }

            // The folder name from staging settings is also stored as OrigPortalFolderName so the
            // starting folder stays available, and the folder picker shows it with its dropdown
            // closed.
            object fnObj = manifest?.GetProperty("PortalFolderName", ePropertySet.ePropertySetStagingSettings);
            if (fnObj != null)
            {
                manifest.SetProperty("OrigPortalFolderName", ePropertySet.ePropertySetStagingSettings, fnObj);
                Folder = fnObj.ToString();
                PortalFolderDisplayName = Folder;
                if (PortalFolderIsDropDownOpen)
                {
                    PortalFolderIsDropDownOpen = false;
                }
            }
            
            InitializedManifest = true;
            NotifyConfigUIChange();

            await CheckUseServiceID();
            UpdateSharingPaneMessage();
            // IsModified is cleared after all the setters above, so initialization does not count
            // as a user edit.
            IsModified = false;

            IsBusy = false;
            return true;
        }

        /// <summary>
        /// Rebuilds the preview tree under _rootFolderItem: an optional folder node, one hosted map
        /// service node with a child for each layer and then each table, and an optional WMS node
        /// beside it. folder must not be null; an empty string places the service at the root.
        /// </summary>
        public override async Task UpdateNewContent(string folder, string name)
        {
            SharingModule.GetServerConnectionID();

            ServiceFolderItemViewModel folderItem = null;
            ServiceItemType configItemType = ServiceItemType.ServiceItemTypeHostedMapService;
            lock (_locks)
            {
                if (folder.Length > 0)
                {
                    folderItem = new ServiceFolderItemViewModel(_rootFolderItem, _rootFolderItem, true, folder);
                    folderItem.Children.Clear();
                }
            }

            lock (_locks)
            {
                // Clearing the selection and children first keeps repeated calls from stacking
                // duplicate nodes.
                _rootFolderItem.ItemSelection.ClearSelection();
                _rootFolderItem.Children.Clear();

                NewServiceItem.Clear();
                NewServiceItem.Add(_rootFolderItem);

                ServiceItemViewModel serviceItem = new ServiceItemViewModel(_rootFolderItem, folder.Length > 0 ? folderItem : _rootFolderItem,
                    true, name, configItemType);
                serviceItem.Children.Clear();

                foreach (LayerItem item in LayerItems)
                {
                    // Layer children pass UseServiceLayerIDs; table children below always pass
                    // false.
                    ServiceLayerItemViewModel serviceLayerItem = new ServiceLayerItemViewModel(_rootFolderItem, serviceItem, true, item.Layer, ServiceType.LayerServiceTypeFeatureService, null, false, false, UseServiceLayerIDs);
                    serviceLayerItem.TypeName = Properties.Resources.FeatureServiceLayer;
                    // An empty URL results when the member has no standard data connection.
                    serviceLayerItem.LayerServiceURL = GetLayerServiceURL(item.Layer);
                    serviceItem.Children.Add(serviceLayerItem);
                }

                foreach (TableItem item in TableItems)
                {
                    ServiceLayerItemViewModel serviceTableItem = new ServiceLayerItemViewModel(_rootFolderItem, serviceItem, true, item.Table, ServiceType.LayerServiceTypeFeatureService, null, false, false, false);
                    serviceTableItem.TypeName = Properties.Resources.FeatureServiceLayer;
                    serviceTableItem.LayerServiceURL = GetLayerServiceURL(item.Table);
                    serviceItem.Children.Add(serviceTableItem);
                }

                ServiceItemViewModel wmsItem = null;
                // The WMS node takes the same name and parent as the service node and becomes its
                // sibling.
                if (WMSEnabled)
                {
                    wmsItem = new ServiceItemViewModel(_rootFolderItem, folder.Length > 0 ? folderItem : _rootFolderItem,
                        true, name, ServiceItemType.ServiceItemTypeWMSLayer);
                    wmsItem.Children.Clear();
                }

                if (WCSEnabled)
                {
                    ServiceItemViewModel wcsItem = new ServiceItemViewModel(_rootFolderItem, folder.Length > 0 ? folderItem : _rootFolderItem,
                        true, name, ServiceItemType.ServiceItemTypeWCSLayer);
                    wcsItem.Children.Clear();
                }

                // Children are added to the folder before the folder is attached to the root.
                if (folder.Length == 0)
                {
                    _rootFolderItem.Children.Add(serviceItem);
                    if (wmsItem != null)
                    {
                        _rootFolderItem.Children.Add(wmsItem);
                    }
                }
                else if (folderItem != null)
                {
                    folderItem.Children.Add(serviceItem);
                    if (wmsItem != null)
                    {
                        folderItem.Children.Add(wmsItem);
                    }
                    _rootFolderItem.Children.Add(folderItem);
                }                
            }
        }

        /// <summary>
        /// Returns the overwrite error tooltip when the portal or signed-in account differs from
        /// the one recorded in InitAsync; otherwise the base class decides.
        /// </summary>
        public override string GetDisabledTooltip()
        {
            // not same portal or account
            if (!SharingUtilities.IsSamePortal(OverwrittenPortalURL, DockPaneVM.ActivePortalURL) 
                || OverwrittenAccount != DockPaneVM.SignedUserName)
            {
                return OverwriteErrorTooltip;
            }

            return base.GetDisabledTooltip();
        }

        /// <summary>
        /// Uses the same portal and account check as GetDisabledTooltip, so a blocked share and its
        /// tooltip agree.
        /// </summary>
        public override bool IsValidToShare()
        {
            // not same portal or account
            if (!SharingUtilities.IsSamePortal(OverwrittenPortalURL, DockPaneVM.ActivePortalURL)
                || OverwrittenAccount != DockPaneVM.SignedUserName)
            {
                return false;
            }

            return base.IsValidToShare();
        }

        /// <summary>
        /// Builds a layer URL from a standard data connection. Example: connection string
        /// "URL=a/FeatureServer" with dataset "3" gives "a/FeatureServer/3"; any other connection
        /// type gives "".
        /// </summary>
        private string GetLayerServiceURL(object layer)
        {
            CIMStandardDataConnection cdc = (layer as IInternalMapMember).DataConnection as ArcGIS.Core.CIM.CIMStandardDataConnection;
            if (cdc == null)
            {
                return "";
            }

            // Every "URL=" is removed, and a trailing slash is added only when one is missing, so
            // "a/" and "a" both lead to "a/3".
            string wsConnString = cdc.WorkspaceConnectionString.Replace("URL=", "");
            if (!wsConnString.EndsWith("/"))
            {
                wsConnString += "/";
            }

            return wsConnString + cdc.Dataset;
        }

        /// <summary>
        /// Asks the session to update the overwrite configuration of the manifest at _manifestPath
        /// for OverwriteItemItemID on the recorded portal, using mode 0 for folder only and 2
        /// otherwise. Nothing changes when there is no session, no current manifest or no result.
        /// </summary>
        private async Task LoadServiceMetadata(bool folderOnly = false)
        {
            SharingSession session = SharingModule.GetActiveSharingSession();
            if (session == null)
            {
                return;
            }

            FacadeManifest currentManifest = GetCurrentManifest();
            if (currentManifest == null)
            {
                return;
            }

            FacadeManifest manifest = await session.UpdateOverwriteServiceConfig(_manifestPath, currentManifest.GetServiceType(), "",
                this.Name, "", OverwriteItemItemID, OverwrittenPortalURL,
                folderOnly ? 0 : 2, "0"); // 0 -Clean Folder Only
            if (manifest == null)
            {
                return;
            }

            currentManifest = manifest;
            // Only a non-null result replaces the current manifest.
            this.UpdateCurrentManifest(manifest);
        }
    }

    /// <summary>
    /// Target of the JSON deserialization in RecheckFields; the lower-case property names must
    /// match the JSON keys, since System.Text.Json matches names case-sensitively by default.
    /// layers starts empty, so it is not null when the key is absent.
    /// </summary>
    class LayerConfigItems
    {
        public int repositoryID { get; set; }
        public string map20CIMPath { get; set; }
        public List<LayerConfigItem> layers { get; set; }
        public LayerConfigItems()
        {
            layers = new List<LayerConfigItem>();
        }
    }

    /// <summary>
    /// One field entry from that JSON: fieldType is cast to esriFieldType, cachePresence is
    /// compared with the LayerFieldVM state strings, and includeField is the default inclusion.
    /// </summary>
    class LayerField
    {
        public string fieldName { get; set; }
        public string fieldAlias { get; set; }
        public int fieldType { get; set; }
        public string cachePresence { get; set; }
        public string explanationField { get; set; }
        public bool includeField { get; set; }
    }

    /// <summary>
    /// uri is the key that LayerConfigItemVM.UpdateLayerInfo matches on; fields starts as an empty
    /// list.
    /// </summary>
    class LayerConfigItem
    {
        public string name { get; set; }
        public string uri { get; set; }
        public List<LayerField> fields { get; set; }
        public string layerType { get; set; }
        public LayerConfigItem()
        {
            fields = new List<LayerField>();
        }
    }

    /// <summary>
    /// Wrapper that holds a list of server connections, which starts empty.
    /// </summary>
    class ServerConnectionItems
    {
        public List<ServerConnectionItem> connectionItems { get; set; }
        public ServerConnectionItems()
        {
            connectionItems = new List<ServerConnectionItem>();
        }
    }

    /// <summary>
    /// Description of one server connection: its yes/no flags are held as strings, serverVersion is
    /// numeric and serverJSON keeps a JSON text.
    /// </summary>
    class ServerConnectionItem
    {
        public string name { get; set; }
        public string type { get; set; }
        public string typeID { get; set; }
        public string description { get; set; }
        public string serverSideID { get; set; }
        public string url { get; set; }
        public string adminUrl { get; set; }
        public string isHosted { get; set; }
        public string userCanPublish { get; set; }
        public string userInAdminGroup { get; set; }
        public string isFederatedServer { get; set; }
        public string allowGPService { get; set; }
        public string isKnowledgeServer { get; set; }
        public string isEndeavour { get; set; }
        public string serverRole { get; set; }
        public string serverIsReadOnly { get; set; }
        public string serverTypes { get; set; }
        public string owningSystemUrl { get; set; }
        public double serverVersion { get; set; }
        public string serverJSON { get; set; }
        public string serverIsAccessible { get; set; }
        public string connectionFilePath { get; set; }
    }


    /// <summary>
    /// View model for whether one field is included. Its cache presence decides the rule: required
    /// fields are always included, excluded fields never, and all others can be chosen. Each change
    /// is reported to the parent layer, which moves its SelectAll to indeterminate when the change
    /// contradicts it.
    /// </summary>
    class LayerFieldVM : PropertyChangedBase
    {
        /// <summary>
        /// SetCachePresence compares these with ordinal string equality; "unknown" and any unlisted
        /// value count as optional there, but the parent's select-all and unselect-all act only on
        /// the exact "optional" value.
        /// </summary>
        public static string CachePresentStateUnknown = "unknown";
        public static string CachePresentStateRequired = "required";
        public static string CachePresentStateOptional = "optional";
        public static string CachePresentStateExcluded = "excluded";

        /// <summary>
        /// Must be non-null: the IncludeField setter and SetCachePresence use it without a check.
        /// </summary>
        readonly LayerConfigItemVM _parent;
        private string _fieldAlias;
        private string _explanationField;
        private bool _includeField;

        /// <summary>
        /// After SetCachePresence exactly one of these three flags is true.
        /// </summary>
        private bool _isRequired;
        private bool _isOptional;
        private bool _isDropped;

        /// <summary>
        /// Identity key used by UpdateField and by the parent's lookups and merges.
        /// </summary>
        public string FieldName { get; set; }

        public string FieldAlias
        {
            get {
                return _fieldAlias;
            }
            set {
                SetProperty(ref _fieldAlias, value, () => FieldAlias);
            }
        }

        public esriFieldType FieldType { get; set; }

        public string CachePresence { get; set; }

        public string ExplanationField
        {
            get {
                return _explanationField;
            }
            set {
                SetProperty(ref _explanationField, value, () => ExplanationField);
            }
        }

        /// <summary>
        /// The setter always calls the parent's SetModified, even if the value has not changed.
        /// Example: with SelectAll true, unchecking one field sets SelectAll to null.
        /// ResetSelectAll assigns null, which the SelectAll setter ignores, so this does not loop
        /// back into the fields.
        /// </summary>
        public bool IncludeField
        {
            get {
                return _includeField;
            }
            set {
                SetProperty(ref _includeField, value, () => IncludeField);
                _parent.SetModified();

                // in addition to tell parent that not all fields are selected
                // if any individual includeField is unchecked
                if (_parent.SelectAll == true && value ==false) 
                {
                    _parent.ResetSelectAll();
                }

                // and tell parent that some fields are selected
                // if any individual includeField is checked
                if (value == true && _parent.SelectAll != null && _parent.SelectAll.Value == false)
                {
                    _parent.ResetSelectAll();
                }                 
            }
        }

        public bool IsRequired
        {
            get {
                return _isRequired;
            }
            set {
                SetProperty(ref _isRequired, value, () => IsRequired);
            }
        }

        public bool IsOptional
        {
            get {
                return _isOptional;
            }
            set {
                SetProperty(ref _isOptional, value, () => IsOptional);
            }
        }

        public bool IsDropped
        {
            get {
                return _isDropped;
            }
            set {
                SetProperty(ref _isDropped, value, () => IsDropped);
            }
        }

        /// <summary>
        /// Writes _includeField directly rather than through IncludeField, so building the field
        /// neither marks the parent modified nor resets its SelectAll. A null alias falls back to
        /// the field name.
        /// </summary>
        public LayerFieldVM(LayerConfigItemVM parent, LayerField layerField)
        {
            _parent = parent;
            this.FieldName = layerField.fieldName;
            this.FieldAlias = layerField.fieldAlias == null ? layerField.fieldName : layerField.fieldAlias;
            this.FieldType = (esriFieldType)layerField.fieldType;
            this.ExplanationField = layerField.explanationField;            
            this._includeField = layerField.includeField;
            SetCachePresence(layerField);
        }

        /// <summary>
        /// Applies a newer LayerField with the same name; other names are ignored. The alias is
        /// assigned only when its effective value differs, and cache presence is reapplied only
        /// when it changed, which also reloads the include state. With reset, IncludeField goes
        /// through the setter and marks the parent modified.
        /// </summary>
        public void UpdateField(LayerField layerField, bool reset = false)
        {
            if (FieldName != layerField.fieldName)
            {
                return;
            }

            if (layerField.fieldAlias == null && FieldAlias != layerField.fieldName
                || layerField.fieldAlias != null && FieldAlias != layerField.fieldAlias)
            {
                FieldAlias = layerField.fieldAlias == null ? layerField.fieldName : layerField.fieldAlias;
            }

            ExplanationField = layerField.explanationField;
            if (CachePresence != layerField.cachePresence)
            {
                SetCachePresence(layerField);
            }

            if (reset)
            {
                IncludeField = layerField.includeField;
            }
        }

        /// <summary>
        /// Only optional fields change; required and excluded fields keep their fixed state.
        /// </summary>
        public void ToggleIncludeField()
        {
            if (IsOptional)
            {
                IncludeField = !IncludeField;
            }
        }

        public void SetIncludeField(bool include)
        {
            if (IsOptional)
            {
                IncludeField = include;
            }
        }

        /// <summary>
        /// Copies the presence and raw include value only when the presence changed, then sets the
        /// flags. Example: "required" forces inclusion, "excluded" forces exclusion, and "optional"
        /// with parent SelectAll true gives true; with SelectAll null the copied value stays. The
        /// notification is raised by hand because the backing field was written directly.
        /// </summary>
        private void SetCachePresence(LayerField layerField)
        {
            if (CachePresence != layerField.cachePresence)
            {
                CachePresence = layerField.cachePresence;
                _includeField = layerField.includeField;
            }

            IsRequired = IsOptional = IsDropped = false;
            if (CachePresence == CachePresentStateRequired)
            {
                IsRequired = true;
                _includeField = true;
            }
            else if (CachePresence == CachePresentStateExcluded)
            {
                IsDropped = true;
                _includeField = false;
            }
            else
            {
                IsOptional = true;
                if (_parent.SelectAll == true)
                {
                    _includeField = true;
                }
                else if (_parent.SelectAll == false)
                {
                    _includeField = false;
                }
            }

            this.NotifyPropertyChanged("IncludeField");
        }
    }


    /// <summary>
    /// One layer's field list built from a LayerConfigItem and matched by URL on later updates. The
    /// Reset and Refresh commands reload the session's default publishing properties, and every
    /// change is forwarded as modified to the owning PackageViewModelBase.
    /// </summary>
    class LayerConfigItemVM : PropertyChangedBase
    {
        private readonly PackageViewModelBase _parent;
        private string _name;
        private ObservableCollection<LayerFieldVM> _layerFields;
        private bool? _selectAll;
        private LayerFieldVM _selectedField;

        private ICommand _resetCmd;
        private ICommand _refreshCmd;
        private ICommand _toggleCacheFieldCmd;

        public string Name
        {
            get {
                return _name;
            }
            set {
                this.SetProperty(ref _name, value, () => Name);
            }
        }

        public string URL { get; set; }
        public string LayerType { get; set; }

        /// <summary>
        /// Created on first access, so it is never null, even when the constructor returned early.
        /// </summary>
        public ObservableCollection<LayerFieldVM> LayerFields
        {
            get {
                if (_layerFields == null)
                {
                    _layerFields = new ObservableCollection<LayerFieldVM>();
                }
                return _layerFields;
            }
            set {
                this.SetProperty(ref _layerFields, value, () => LayerFields);
            }
        }

        /// <summary>
        /// Used to select all or none CachePresenceState fields, if any OptionalCachePresenceState field 
        /// is deselected or selected is checked then this property becomes null
        /// </summary>
        public bool? SelectAll
        {
            get {
                return _selectAll;
            }
            set {
                SetProperty(ref _selectAll, value, () => SelectAll);

                // don't do anything if value is null
                if (value == null)
                {
                    return;
                }

                // The new value is stored before these calls, so the guards in SelectAllFields and
                // UnselectAllFields see it.
                if (value == true)
                {
                    SelectAllFields();
                }
                else
                {
                    UnselectAllFields();
                }
            }
        }

        /// <summary>
        /// Falls back to the first field on first read; it stays null while there are no fields.
        /// </summary>
        public LayerFieldVM SelectedField
        {
            get {
                if (_selectedField == null && LayerFields.Count > 0)
                {
                    _selectedField = LayerFields[0];
                }
                return _selectedField;
            }
            set {
                SetProperty(ref _selectedField, value, () => SelectedField);
            }
        }

        /// <summary>
        /// Reloads the defaults with reset, which clears SelectAll and restores each field's
        /// default inclusion.
        /// </summary>
        public ICommand ResetCmd
        {
            get {
                if (_resetCmd == null)
                {
                    _resetCmd = new RelayCommand(() => RecheckFields(), true);
                }
                return _resetCmd;
            }
        }

        /// <summary>
        /// Reloads the defaults without reset, so fields whose cache presence did not change keep
        /// the user's choice.
        /// </summary>
        public ICommand RefreshCmd
        {
            get {
                if (_refreshCmd == null)
                {
                    _refreshCmd = new RelayCommand(() => RecheckFields(false), true);
                }
                return _refreshCmd;
            }
        }

        /// <summary>
        /// The command parameter is passed through to ToggleCacheField, which reads it as the
        /// collection of selected fields.
        /// </summary>
        public ICommand ToggleCacheFieldCmd
        {
            get {
                if (_toggleCacheFieldCmd == null)
                {
                    _toggleCacheFieldCmd = new RelayCommand((sender) => ToggleCacheField(sender), () => true, false, true);
                }
                return _toggleCacheFieldCmd;
            }
        }

        /// <summary>
        /// The parent is stored before the null check, so a config-less instance can still report
        /// changes. SelectAll is null before the fields are added, so each field keeps the include
        /// value from the config.
        /// </summary>
        public LayerConfigItemVM(LayerConfigItem layerConfig, PackageViewModelBase parent)
        {
            _parent = parent;
            if (layerConfig == null)
            {
                return;
            }

            this.SelectAll = null;
            this.Name = layerConfig.name;
            this.URL = layerConfig.uri;
            this.LayerType = layerConfig.layerType;

            foreach (LayerField layerField in layerConfig.fields)
            {
                this.LayerFields.Add(new LayerFieldVM(this, layerField));
            }
        }

        /// <summary>
        /// Merges a newer config for the same URL; another URL is ignored. Example: fields [A, B,
        /// C] with new fields [B, D] become [B, D]: A and C are removed, B is updated and D is
        /// appended.
        /// </summary>
        public void UpdateLayerInfo(LayerConfigItem layerConfig, bool reset = false)
        {
            if (this.URL != layerConfig.uri)
            {
                return;
            }

            if (this.Name != layerConfig.name)
            {
                this.Name = layerConfig.name;
            }

            // Walking backwards lets RemoveAt drop an entry without shifting the indices still to
            // be visited.
            for (int i = LayerFields.Count - 1; i >= 0; i--)
            {
                LayerField filed = layerConfig.fields.FirstOrDefault(u => u.fieldName == LayerFields[i].FieldName);
                if (filed == null)
                {
                    LayerFields.RemoveAt(i);
                }
                else
                {
                    LayerFields[i].UpdateField(filed, reset);
                }
            }

            // Fields new in the config are appended at the end, after the existing ones.
            foreach (LayerField item in layerConfig.fields)
            {
                LayerFieldVM layerField = LayerFields.FirstOrDefault(u => u.FieldName == item.fieldName);
                if (layerField == null)
                {
                    LayerFields.Add(new LayerFieldVM(this, item));
                }
            }
        }

        public void ResetSelectAll()
        {
            this.SelectAll = null;
        }

        /// <summary>
        /// Expects an ObservableCollection&lt;object&gt; of LayerFieldVM items, and null is
        /// ignored. SetModified runs once for each item, including non-optional ones that the
        /// toggle leaves unchanged.
        /// </summary>
        public void ToggleCacheField(object selections)
        {
            if (selections == null)
            {
                return;
            }

            List<LayerFieldVM> fields = (selections as ObservableCollection<object>).Cast<LayerFieldVM>().ToList();
            foreach (LayerFieldVM value in fields)
            {
                value.ToggleIncludeField();
                SetModified();
            }
        }

        /// <summary>
        /// A blank or unknown name is ignored, and only an optional field changes.
        /// </summary>
        public void SetCacheField(string fieldName, bool include)
        {
            if (String.IsNullOrWhiteSpace(fieldName))
            {
                return;
            }
            LayerFieldVM value = this.LayerFields.FirstOrDefault(x => x.FieldName == fieldName);
            if (value != null)
            {
                value.SetIncludeField(include);
            }
        }

        /// <summary>
        /// Returns true with the field's state when the name is found; for a blank or unknown name
        /// it returns false and isInclude is false.
        /// </summary>
        public bool CheckCacheFieldIncludeStatus(string fieldName, out bool isInclude)
        {
            isInclude = false;
            if (String.IsNullOrWhiteSpace(fieldName))
            {
                return false;
            }
            LayerFieldVM value = this.LayerFields.FirstOrDefault(x => x.FieldName == fieldName);
            if (value == null)
            {
                return false;
            }
            isInclude = value.IncludeField;
            return true;
        }

        public void SetModified()
        {
            if (_parent != null)
            {
                _parent.SetModified();
            }
        }

        /// <summary>
        /// Sets IncludeField only on fields whose presence is exactly "optional"; each assignment
        /// marks the parent modified, and SelectAll stays true because neither reset condition in
        /// the setter holds.
        /// </summary>
        private void SelectAllFields()
        {
            if (!SelectAll.GetValueOrDefault())
            {
                return;
            }

            foreach (LayerFieldVM value in LayerFields)
            {
                if (value.CachePresence == LayerFieldVM.CachePresentStateOptional)
                {
                    value.IncludeField = true;
                }
            }
        }

        /// <summary>
        /// Mirror of SelectAllFields for false; the fields' setters leave SelectAll at false.
        /// </summary>
        private void UnselectAllFields()
        {
            if (SelectAll != false)
            {
                return;
            }

            foreach (LayerFieldVM value in LayerFields)
            {
                if (value.CachePresence == LayerFieldVM.CachePresentStateOptional)
                {
                    value.IncludeField = false;
                }
            }
        }

        /// <summary>
        /// Runs from the Reset and Refresh commands and is not awaited by them. Without a session
        /// it does nothing, not even mark the layer modified. With reset, SelectAll is cleared
        /// first so the defaults are not overridden by an earlier all or none choice.
        /// </summary>
        private async void RecheckFields(bool reset = true)
        {
            SharingSession session = SharingModule.GetActiveSharingSession();
            if (session == null)
            {
                return;
            }

            SetModified();
            if (reset)
            {
                this.SelectAll = null;
            }

            string resourceName = this.URL;
            string category = "";

            LayerConfigItems layerConfig = null;
            try
            {
                // The layer's URL is the resource name, and the category is empty.
                string response = await session.CreateDefaultLayerPublishingProps(ArcGIS.Desktop.Core.Project.Current.GetID(), SharingModule.MappingInternal.ActiveMapView.MapURI, resourceName, category);
                if (!string.IsNullOrWhiteSpace(response))
                {
                    layerConfig = JsonSerializer.Deserialize<LayerConfigItems>(response);
                }
            }
            catch
            {
                // A failed request or failed JSON parse shows an error box except in test mode;
                // either way the fields stay unchanged.
                if (!FrameworkApplication.TestMode)
                {
                    DialogManager.ShowMessageBox(Properties.Resources.CreateLayerPublishingPropsFailMessage,
                    Properties.Resources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                return;
            }

            if (layerConfig == null || layerConfig.layers.Count <= 0)
            {
                return;
            }

            // Only the first returned layer is applied, and UpdateLayerInfo ignores it unless its
            // uri equals URL.
            this.UpdateLayerInfo(layerConfig.layers[0], reset);
        }
    }


    /// <summary>
    /// Plain URL, name and type triple.
    /// </summary>
    class CDWLayerTypeInfo
    {
        public string URL { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
    }

    /// <summary>
    /// Pairs a layer URL with a query policy string under lower-case property names.
    /// </summary>
    class CDWLayerOptionInfo
    {
        public string url { get; set; }
        public string queryPolicy { get; set; }

        /// <summary>
        /// Both values start as empty strings, so neither is null.
        /// </summary>
        public CDWLayerOptionInfo()
        {
            this.url = "";
            this.queryPolicy = "";
        }

        public CDWLayerOptionInfo(string layerPath, string option)
        {
            this.url = layerPath;
            this.queryPolicy = option;
        }
    }
}
