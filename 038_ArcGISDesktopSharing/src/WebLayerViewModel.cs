/*
 * Builds and checks the layer tree of an existing service that a web layer will overwrite, and
 * keeps the custom server object extension settings up to date. LoadExistedServiceLayerInfo reads
 * the overwrite item's "layers" and "tables" JSON into the flat list ExistServiceLayerInfos
 * through AddServiceLayerInfo. LoadExistedServiceInfo then turns that list into the
 * ExistedServiceInfos tree, with CreateExistedServiceItem following sub-layer IDs downward. The
 * CompareLayerID command runs UpdateOverwriteLayerItemStatus, which matches the new and existing
 * trees by service layer ID and puts warnings on items whose names differ or whose IDs are absent.
 * The SOE methods find a CustomSOEViewModel by type name, ignoring case, and turn it on or off or
 * change its values.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Sharing;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using Path = System.IO.Path;
using Newtonsoft.Json.Schema;

namespace ArcGIS.Desktop.Sharing
{
	#region Internal classes
	internal partial class WebLayerViewModel : PackageViewModelBase,  IMultiSelectTreeViewModel
	{

		/// <summary>
		/// Flat list of every layer and table parsed from the overwrite item's JSON, in array
		/// order; the tree builders and the comparison search it by ID.
		/// </summary>
		private ObservableCollection<ServiceSubItemInfo> _existServiceLayerInfos;
		/// <summary>
		/// Roots of the existing-service tree that LoadExistedServiceInfo builds from the flat
		/// list; the comparison walks it recursively.
		/// </summary>
		private ObservableCollection<ServiceItemBaseViewModel> _existedServiceInfos;

		private const string c_WCS_defaultVersion = "2.0.1";
		private bool _wfsEnabled;
		private bool _wmsEnabled;
		private bool _wcsEnabled;
		private bool _kmlEnabled;
		private bool _ogcEnabled;
		private bool _wcsLayerCreated;
		private Dictionary<string, string> _hostWFSProps;
		private ObservableCollection<ServiceProptery> _WFSServiceProperties;
		private ObservableCollection<ServiceProptery> _WMSServiceProperties;
		private ObservableCollection<ServiceProptery> _WCSServiceProperties;
		private RelayCommand _browseQueryFileCmd;
		private RelayCommand _browseSLDFileCmd;
		private RelayCommand _showWFSPropertiesCmd;
		private RelayCommand _showWMSPropertiesCmd;
		private RelayCommand _showWCSPropertiesCmd;
		private RelayCommand _showTopoMappingPropertiesCmd;
		private RelayCommand _showOGCPropertiesCmd;
		private const string _unknownZoneId = "UNKNOWN";
		private int _sceneConfigTabIndex;
		private int _vectorTileConfigTabIndex;
		private int _webLayerConfigTabIndex;
		protected int _serverConnectionID;
		protected bool _showConfig;
		protected bool _showMessages;
		protected bool _showProperties;
		private bool _createNew;
		private bool _overwrite;
		protected bool _hostedTileService;
		protected bool _featureService;
		protected bool _sceneService;
		protected bool _dynamicMapService;
		protected bool _imageService;
		protected bool _elevationService;
		protected bool _vectorTileService;
		protected bool _hostedMapImageLayer;
		protected bool _sdsFeatureService;
		protected bool _saveWebLayer;
		protected bool _3dTilesService;
		private bool _initializedManifest;
		protected bool _isSharing;
		private bool _selectionOnly;
		protected bool _tableOnly;
		private bool _manualBuildSceneCache;
		private bool _autoBuildSceneCache;
		private bool _hasConfigurableItem;
		private bool _succeededLoadedTilingScheme;
		/// <summary>
		/// Declared volatile, so a thread reading this flag sees the latest write made on another
		/// thread.
		/// </summary>
		private volatile bool _updatingLayers;
		private bool _canEditFSUpdate;
		private bool _canEditFSAdd;
		private bool _canEditFSAll;
		private bool _canEditFSDelete;
		private bool _enableEditFSUpdate;
		private bool _enableEditFSAdd;
		private bool _enableEditFSAll;
		private bool _enableEditFS;
		private bool _enableEditFSAddUpdate;
		private bool _enableEditFSUpdateAttributeOnly;
		private bool _enableEditFSCheckDelete;
		private bool _enableEditFSCheckAdd;
		private bool _enableEditFSCheckUpdate;
		private bool _enableEditFSCheckUpdateAll;
		private bool _validToOverwrite;
		private bool _loadMDFromWebLayer;
		private bool _loadMDFromMapOrLayer;
		private bool _isLocalScene;
		protected bool _avoidCopyingData;
		protected bool _copyingData;
		protected bool _enableByRefFeature;
		private bool _previousIsPortal;
		private bool _hasOrphanedCache;
		private bool _hasMosaic;
		protected bool _hasAnalyzed;
		private bool _hostWFSEnabled;
		private bool _vectorTileContainsFGDB;
		private bool _vectorTileContainsMGDB;
		private bool _mapserviceContainsMGDB;
		private bool _initializingFSConfig;
		private bool _initializedTilingSchema;
		private bool _onlineSupport3DObject;
		private double _mapPanelHeight;
		private double _lercTolerance;
		private double _maxSourceCellSize;
		private double _multiTPKXThreasholdInGB;
		private bool _avoidWriteCIMSymbolsToWebLayer;
		private bool _changedAvoidWriteCIMSymbols;
		private bool _initializedSDSFSConfig;
		private string _layerTypeWarningMessage;
		protected string _rasterDataPath;
		private string _localCacheFolder;
		private string _selectedTilingSchemaName;
		private string _initialElevationTilingScheme;
		private SelectionItemViewMode _indexPolygonLocation;
		private SelectionItemViewMode _indexPolygonBrowseLocation;
		private string _checkedOrphanedCacheName;
		private string _checkedOrphanedCacheFolder;
		private string _checkedOrphanedCacheUrl;
		private string _orphanedCacheTilingSchemeFile;
		private string _overwriteOrigSharedGroupIDs;
		protected string _standaloneServerUrl;
		protected string _standaloneServerName;
		private string _overwriteMapName;
		private List<string> _scaleImages;
		private List<string> _scaleNames;
		private Visibility _showLayerTypeWarning;
		private RelayCommand _analyzeCmd;
		private RelayCommand _shareCmd;
		private RelayCommand _stageSDCmd;
		private RelayCommand _showConfigCmd;
		private RelayCommand _goBackCmd;
		private RelayCommand _goBackWLCmd;
		private RelayCommand _setDynamicServiceCmd;
		private RelayCommand _setTileServiceCmd;
		private RelayCommand _setVectorTileServiceCmd;
		private RelayCommand _loadWebLayerMetadataCmd;
		private RelayCommand _loadMapOrLayerMetadataCmd;
		private RelayCommand _showFeaturePropertiesCmd;
		private RelayCommand _showTilePropertiesCmd;
		private RelayCommand _showScenePropertiesCmd;
		private RelayCommand _showMapImagePropertiesCmd;
		private RelayCommand _showImageServicePropertiesCmd;
		private RelayCommand _showVectorTilePropertiesCmd;
		private RelayCommand _showNAPropertiesCmd;
		private RelayCommand _browseTempFolderCmd;
		private RelayCommand _browseIndexPolygonCmd;
		private RelayCommand _browseAOIFeatureClassCmd;
		private RelayCommand _buildTilesCmd;
		private RelayCommand _estimateCacheSizeCmd;
		private ObservableCollection<ArcGIS.Desktop.Mapping.Layer> _validLayerList = new ObservableCollection<ArcGIS.Desktop.Mapping.Layer>();
		private ObservableCollection<ArcGIS.Desktop.Mapping.StandaloneTable> _validTableList = new ObservableCollection<ArcGIS.Desktop.Mapping.StandaloneTable>();
		private ObservableCollection<object> _additionalFSItemList = new ObservableCollection<object>();
		private ServiceItemViewModel _additionalFeatureService;
		private ObservableCollection<LayerItem> _layerItems;
		private ObservableCollection<TableItem> _tableItems;
		protected ObservableCollection<PanelHeader> _panelHeader;
		private ObservableCollection<TilingSchemaViewModel> _tilingSchemaList;
		private ObservableCollection<TilingSchemaViewModel> _tilingSchemaListWebScene;
		private ObservableCollection<TilingSchemaViewModel> _tilingSchemaListVectorTile;
		private ObservableCollection<TilingSchemaViewModel> _tilingSchemaListElevation;
		private ObservableCollection<SelectionItemViewMode> _antiAliasingModeList;
		private ObservableCollection<SelectionItemViewMode> _textAntiAliasingModeList;
		private ObservableCollection<SelectionItemViewMode> _areaOfInterestModeList;
		private ObservableCollection<double> _lercToleranceList;
		private ObservableCollection<SelectionItemViewMode> _serverCacheDirectories;
		private ObservableCollection<ServiceItemBaseViewModel> _newServiceItem;
		private ObservableCollection<LayerConfigItem> _pointLayerConfigs;
		private ObservableCollection<LayerConfigItem> _lineLayerConfigs;
		private ObservableCollection<LayerConfigItem> _polygonLayerConfigs;
		private ObservableCollection<LayerConfigItemVM> _layerConfigsVM;
		private ObservableCollection<CustomSOEViewModel> _customSOEsVM;
		private ObservableCollection<CDWLayerInfoItemViewModel> _cdwLayerInfoMILConfigs;
		private ObservableCollection<CDWLayerInfoItemViewModel> _cdwLayerInfoSDSConfigs;
		private FacadeManifest _featureManifest;
		private FacadeManifest _tileManifest;
		private FacadeManifest _dynamicManifest;
		private FacadeManifest _vectorTileByRefManifest;
		private FacadeManifest _vectorTileByValueManifest;
		private FacadeManifest _imageManifest;
		private FacadeManifest _elevationManifest;
		private FacadeManifest _vectorTileManifest;
		private FacadeManifest _sdsFeatureManifest;
		private ServiceItemViewModel _configServiceItemVM;
		private BuildTilesViewModel _buildTilesViewModel;
		private EstimateCacheSizeViewModel _estimateCacheSizeViewModel;
		private TilingSchemaViewModel _selectedTilingSchema;
		private TilingSchemaViewModel _previousSelectedTilingScheme;
		private Visibility _showWebTileLayerMismatchSpatialRef;
		private Visibility _showWebTileLayerNoBasemap;
		private Visibility _showHasOrphanedCache;
		private Visibility _showHostedTableMessage;
		private Visibility _showNoOrphanedCache;
		private Visibility _showHostedTableSOEMessage;
		private Visibility _validAOICacheWarning;
		private WebLayerItemType _currentConfigType;
		private bool _drawImageServiceWebLayerFromCache;
		private WebMapViewModel _parent;
		private int _overwriteCachedMapImageServiceMinScaleLevel;
		private int _overwriteCachedMapImageServiceMaxScaleLevel;
		private string _overwriteCachedMapImageServiceCacheDirectory;
		private string _overwriteCachedMapImageServiceMaxScaleLevelText;
		private string _overwriteCachedMapImageServiceMinScaleLevelText;
		private string _overwriteCachedMapImageServiceTilingServiceFilePath;
		private bool _isOverwriteCachedMapImageService;
		private long _tilesToCreate;
		private string _estimatedStorageText;
		protected bool _isMapService;
		private LayerConfigItemVM _selectedLayerConfig;
		private Visibility _validTempPath;
		private string _invalidTempPathMessage;
		private List<SelectionItemViewMode> _indexPolygonLayerList;
		private Visibility _validIndexPolygon;
		private string _invalidIndexPolygonPathMessage;
		private bool _lrEnabled;
		private bool _drEnabled;
		private Visibility _showInstantTypeChangeInfo;
		private bool _versionManagementEnabled;
		private bool _validationEnabled;
		private bool _topoMappingEnabled;
		private bool _defaultDMap107Server;
		private string _estimateQuality;
		internal SharingLayerTypeOption _selectedLayerType;
		private bool _checkingOrphanCache;
		private bool _creatingManifest;
		private bool _hasBDAWLayer;
		private bool _hasNoDocDbLayer;
		private OfflineSDVersionTypeOption _offlineSDVersionType;
		private bool _hasCatalogLayer;
		private bool _hasOrientedImageryLayer;
		private bool _showLayerImageService;
		private CachingStatus[] _cachingStatus;
		private bool _hasRetrievedCachingStatus;
		private bool _isRetrievingCachingStatus;

		/// <summary>
		/// Created on first read, so callers can clear or search the list before anything has been
		/// parsed.
		/// </summary>
		public ObservableCollection<ServiceSubItemInfo> ExistServiceLayerInfos
		{
			get
			{
				if (_existServiceLayerInfos == null)
				{
					_existServiceLayerInfos = new ObservableCollection<ServiceSubItemInfo>();
				}
				return _existServiceLayerInfos;
			}
		}

		public ObservableCollection<ServiceItemBaseViewModel> ExistedServiceInfos
		{
			get
			{
				return _existedServiceInfos;
			}
		}

		/// <summary>
		/// The ID comparison is offered only when overwriting a feature, dynamic map or SDS feature
		/// service; every other combination returns false.
		/// </summary>
		public override bool SupportCompareServiceID
		{
			get
			{
				return Overwrite && (FeatureService || DynamicMapService || SDSFeatureService);
			}
		}

		private RelayCommand _compareLayerIDCmd;
		public override ICommand CompareLayerIDCmd
		{
			get
			{
				if (_compareLayerIDCmd == null)
				{
					// The command is created on first access and the same instance is returned
					// afterwards.
					_compareLayerIDCmd = new RelayCommand(() => CompareLayerID(), true);
				}
				return _compareLayerIDCmd;
			}
		}

		/// <summary>
		/// Entry point for loading the existing service: it parses layers first and then tables
		/// into the flat list, and only then builds the tree from that list. Tree building depends
		/// on that order.
		/// </summary>
		protected void LoadExistedServiceLayerInfo()
		{
			// Does nothing unless overwriting, so _overwriteItem is read only in overwrite mode.
			if (!Overwrite) return;

			this.ExistServiceLayerInfos.Clear();
			string layerInfos;
			// The raw "layers" and "tables" strings come from the overwrite item's property list;
			// if a string is empty, AddServiceLayerInfo skips it.
			SharingUtilities.GetParameterFromList(_overwriteItem._allProperties, "layers", out layerInfos);
			string tableInfos;
			SharingUtilities.GetParameterFromList(_overwriteItem._allProperties, "tables", out tableInfos);
			this.AddServiceLayerInfo(layerInfos);
			// Tables are appended after the layers and marked with Type "Table", so
			// CreateExistedServiceItem gives them the table item type.
			this.AddServiceLayerInfo(tableInfos, true);
			// Runs after both lists are filled, because the tree is built only from
			// ExistServiceLayerInfos.
			this.LoadExistedServiceInfo();
			return;
		}

		/// <summary>
		/// Builds the tree root folder, then an optional service folder, then the service item,
		/// then its top-level layers. Example: with an empty Folder and no standalone server, the
		/// tree is My Content, then the service, then its layers.
		/// </summary>
		private void LoadExistedServiceInfo()
		{
			// The default type is a table service when only tables are published and a feature
			// service otherwise; a map-service overwrite item replaces this on the next line.
			ServiceItemType serviceType = _tableOnly ? ServiceItemType.ServiceItemTypeTableService : ServiceItemType.ServiceItemTypeFeatureService;
			if (_overwriteItem?._serviceType == "Map Service" || _overwriteItem?._serviceType == "MapServer")
				serviceType = PublishToStandaloneServer ? ServiceItemType.ServiceItemTypeMapArcGISServerStandalone : ServiceItemType.ServiceItemTypeMapService;

			this.ExistedServiceInfos.Clear();
			ServiceFolderItemViewModel folderItem;
			// On a standalone server the root is named after that server; otherwise it is the
			// portal's My Content.
			if (PublishToStandaloneServer)
			{
				folderItem = new ServiceFolderItemViewModel(null, null, true, _standaloneServerName);
				folderItem.ItemType = ServiceItemType.ServiceItemTypeStandaloneServer;
			}
			else
			{
				folderItem = new ServiceFolderItemViewModel(null, null, true, ArcGIS.Desktop.Sharing.Properties.Resources.MyContent);
			}
			this.ExistedServiceInfos.Add(folderItem);

			ServiceFolderItemViewModel serviceFolderItem = null;
			// A non-empty Folder takes precedence; the overwrite item's own folder name is used
			// only when publishing to a standalone server and Folder is empty.
			if (Folder.Length > 0)
			{
				serviceFolderItem = new ServiceFolderItemViewModel(folderItem, folderItem, true, Folder);
			}
			else if (PublishToStandaloneServer && !string.IsNullOrEmpty(_overwriteItem._serviceFolderName))
			{
				serviceFolderItem = new ServiceFolderItemViewModel(folderItem, folderItem, true, _overwriteItem._serviceFolderName);
			}

			// When there is no service folder, the service's parent is the root itself.
			var existedServiceItem = new ServiceItemViewModel(folderItem, serviceFolderItem ?? folderItem, true, _overwriteItem._serviceName, serviceType, "", "", "");
			foreach (var item in this.ExistServiceLayerInfos)
			{
				//We need to update the newservice here, top item first
				if (item.ParentLayerID < 0)
				{
					// Each top-level entry brings its whole subtree with it, because
					// CreateExistedServiceItem follows SubLayerIds recursively.
					var childItem = CreateExistedServiceItem(folderItem, existedServiceItem, item);
					if (childItem != null)
						existedServiceItem.Children.Add(childItem);
				}
			}

			// The service gets its children before it is attached, and the service folder is
			// attached to the root last.
			if (serviceFolderItem != null)
			{
				serviceFolderItem.Children.Add(existedServiceItem);
				folderItem.Children.Add(serviceFolderItem);
			}
			else
			{
				folderItem.Children.Add(existedServiceItem);
			}
		}

		/// <summary>
		/// Parses a JSON array of layer or table objects into ServiceSubItemInfo entries. Only the
		/// id, name, parentLayerId, geometryType, type and subLayerIds properties are read, and any
		/// others are ignored.
		/// </summary>
		private void AddServiceLayerInfo(string layerInfos, bool forTable = false)
		{
			if (string.IsNullOrEmpty(layerInfos)) return;
			// A malformed string or a value that cannot be cast, such as a null id, throws and
			// stops the parsing; objects added before the failing one stay in the list.
			try
			{
				var layerJsonArray = JArray.Parse(layerInfos);
				var layerJsons = layerJsonArray.Children<JObject>();
				foreach (JObject layerJson in layerJsons)
				{
					var subItemInfo = new ServiceSubItemInfo();
					foreach (JProperty property in layerJson.Properties())
					{
						if (property.Name == "id")
							subItemInfo.ID = (int)property.Value;
						else if (property.Name == "name")
							subItemInfo.Name = (string)property.Value;
						else if (property.Name == "parentLayerId")
							subItemInfo.ParentLayerID = (int)property.Value;
						else if (property.Name == "geometryType")
							subItemInfo.GeometryType = (string)property.Value;
						else if (property.Name == "type")
							subItemInfo.Type = (string)property.Value;
						else if (property.Name == "subLayerIds")
						{
							// A null subLayerIds value leaves SubLayerIds as it was.
							var array = property.Value?.ToObject<int[]>();
							var ids = array?.ToList();
							if (ids != null)
								subItemInfo.SubLayerIds = ids;
						}
						// This runs after every property, so for tables any "type" value read from
						// the JSON is replaced with "Table".
						if (forTable)
						{
							subItemInfo.Type = "Table";
						}
					}
					// Each object is added once its properties are read, so duplicate IDs in the
					// JSON produce duplicate entries, and FirstOrDefault lookups then find the
					// first one.
					this.ExistServiceLayerInfos.Add(subItemInfo);
				}
			}
			catch (Exception)
			{
				//ignore bad string
			}
		}

		/// <summary>
		/// Applies or clears overwrite warnings. With UseServiceLayerIDs off, it clears warnings on
		/// existing items only. With it on, it checks the new tree against the existing list, then
		/// the existing tree against the new tree, collecting any warning into one flag.
		/// </summary>
		private void UpdateOverwriteLayerItemStatus()
		{
			if (!Overwrite) return;

			if (!UseServiceLayerIDs)
			{
				foreach (var existedItem in ExistedServiceInfos)
				{
					ResetOverwriteExistedLayerItem(existedItem);
				}
			}
			else
			{
				// Starts false and is set true by either pass, so a single mismatch anywhere shows
				// the mismatch message.
				bool hasWarning = false;
				foreach (var newItem in NewServiceItem)
				{
					UpdateOverwriteNewLayerItem(newItem, ref hasWarning);
				}
				foreach (var existedItem in ExistedServiceInfos)
				{
					UpdateOverwriteExistedLayerItem(existedItem, ref hasWarning);
				}
				// The two messages are set as opposites, so exactly one of them is shown after a
				// comparison.
				ShowMismatchCompareLayerInfo = hasWarning;
				ShowMatchCompareLayerInfo = !hasWarning;
				this.NotifyPropertyChanged("ShowRunCompareLayerInfo");
			}
		}

		/// <summary>
		/// Walks the new service tree depth first. A layer whose ServiceID matches an existing
		/// entry with a different name is flagged. Example: new ID 3 "Streets" against existing ID
		/// 3 "Roads" gets a name-changed warning.
		/// </summary>
		private void UpdateOverwriteNewLayerItem(ServiceItemBaseViewModel item, ref bool hasWarning)
		{
			if (item == null) return;

			var layerItem = item as ServiceLayerItemViewModel;
			if (layerItem != null)
			{
				// The search covers the flat list, so a match can come from any depth and from
				// tables too.
				var existedSiblingItem = ExistServiceLayerInfos.FirstOrDefault(x=>x.ID== layerItem.ServiceID);
				if (existedSiblingItem != null && existedSiblingItem.Name != layerItem.Name)
				{
					hasWarning = true;
					layerItem.ShowOverwriteWarning = true;
					layerItem.OverwriteWarningInfo = string.Format(ArcGIS.Desktop.Sharing.Properties.Resources.OverwriteItemNameChangedInfo, item.ServiceID);
				}
			}

			foreach (var childItem in item.Children)
			{
				UpdateOverwriteNewLayerItem(childItem as ServiceItemBaseViewModel, ref hasWarning);
			}
		}

		/// <summary>
		/// Walks the existing tree and looks up each item's ServiceID in the new trees. The first
		/// new root that holds the ID decides: a name difference sets a warning, and a matching
		/// name clears any earlier one.
		/// </summary>
		private void UpdateOverwriteExistedLayerItem(ServiceItemBaseViewModel item, ref bool hasWarning)
		{
			if (item == null) return;

			var existedItem = item as ExistedServiceItemViewModel;
			if (existedItem != null)
			{
				bool found = false;
				// Roots are searched in order, and the break stops at the first root that holds
				// the ID.
				foreach (var newItem in NewServiceItem)
				{
					var existedChildItem = FindServiceLayerItem(existedItem.ServiceID, newItem);
					if (existedChildItem != null)
					{
						found = true;
						if (existedChildItem.Name != existedItem.Name)
						{
							hasWarning = true;
							existedItem.ShowOverwriteWarning = true;
							existedItem.OverwriteWarningInfo = string.Format(ArcGIS.Desktop.Sharing.Properties.Resources.OverwriteItemNameChangedInfo, existedItem.ServiceID);
							break;
						}
						else
						{
							existedItem.ShowOverwriteWarning = false;
							existedItem.OverwriteWarningInfo = string.Empty;
							break;
						}
					}
				}

				// An empty group layer doesn't need to exist in the new service
				if (!found && (existedItem.Type != "Group Layer" || existedItem.Children.Count>0))
				{
					hasWarning = true;
					item.ShowOverwriteWarning = true;
					item.OverwriteWarningInfo = string.Format(ArcGIS.Desktop.Sharing.Properties.Resources.OverwriteItemIDNotExistInfo, existedItem.ServiceID);
				}
			}

			// Children are checked even when the parent was flagged, so every missing or renamed
			// descendant gets its own warning.
			foreach (var childItem in item.Children)
			{
				UpdateOverwriteExistedLayerItem(childItem as ServiceItemBaseViewModel, ref hasWarning);
			}
		}

		/// <summary>
		/// Recursively clears the warning flag and text on every existing item; items of other
		/// types are passed through without change.
		/// </summary>
		private void ResetOverwriteExistedLayerItem(ServiceItemBaseViewModel item)
		{
			if (item == null) return;

			var existedItem = item as ExistedServiceItemViewModel;
			if (existedItem != null)
			{
				existedItem.ShowOverwriteWarning = false;
				existedItem.OverwriteWarningInfo = string.Empty;
			}

			foreach (var childItem in item.Children)
			{
				ResetOverwriteExistedLayerItem(childItem as ServiceItemBaseViewModel);
			}
		}

		/// <summary>
		/// Depth-first search of a new-service subtree that returns the first layer item whose
		/// ServiceID matches.
		/// </summary>
		private ServiceLayerItemViewModel FindServiceLayerItem(int serviceID, ServiceItemBaseViewModel item)
		{
			// A negative ID never matches and returns null straight away.
			if (serviceID < 0 || item == null)
				return null;

			var layerItem = item as ServiceLayerItemViewModel;
			if (layerItem != null && layerItem.ServiceID == serviceID)
			{
				return layerItem;
			}

			foreach (var childItem in item.Children)
			{
				var existedSiblingItem = FindServiceLayerItem(serviceID, childItem as ServiceItemBaseViewModel);
				if (existedSiblingItem != null)
				{
					return existedSiblingItem;
				}
			}
			return null;
		}

		/// <summary>
		/// Creates the item for one entry and then, recursively, an item for each sub-layer ID
		/// found in the flat list; IDs with no entry are skipped.
		/// </summary>
		private ExistedServiceItemViewModel CreateExistedServiceItem(ITreeViewRootNode rootItem, TreeViewItemViewModel parent, ServiceSubItemInfo item)
		{
			// Entries typed "Table" become table items; every other type becomes a feature-layer
			// item.
			var existedServiceItem = new ExistedServiceItemViewModel(rootItem, parent, true, item.ID, item.Name, item.GeometryType, item.Type, item.Type=="Table" ? ServiceItemType.ServiceItemTypeTable : ServiceItemType.ServiceItemTypeFeatureLayer);
			foreach (var subLayerID in item.SubLayerIds)
			{
				var subLayerItem = ExistServiceLayerInfos.FirstOrDefault(x => x.ID == subLayerID);
				if (subLayerItem != null)
				{
					var childItem = CreateExistedServiceItem(rootItem, existedServiceItem, subLayerItem);
					if (childItem != null)
						existedServiceItem.Children.Add(childItem);
				}

			}
			return existedServiceItem;
		}

		#region Web Layer Send
		/// <summary>
		/// Turns comparison on. If SelectedIndex is not 2, it only sets it to 2; the warning update
		/// runs here only when SelectedIndex is already 2.
		/// </summary>
		private void CompareLayerID()
		{
			AllowCompareWebLayer = true;
			if (SelectedIndex != 2)
			{
				SelectedIndex = 2;
			}
			else
			{
				// Holds _locks while the trees are walked, so the update cannot interleave with
				// other code that takes the same lock.
				lock (_locks)
				{
					UpdateOverwriteLayerItemStatus();
				}
			}

			this.NotifyPropertyChanged("ShowRunCompareLayerInfo");
		}

		#endregion
		#region SOE Common

		public string CurrentSOEType { get; set; }

		/// <summary>
		/// Looks up the view model whose TypeName equals CurrentSOEType, ignoring case; it returns
		/// null when no type is set or none matches.
		/// </summary>
		public CustomSOEViewModel CurrentSOEVM
		{
			get
			{
				if (CurrentSOEType == null)
					return null;
				return CustomSOEsVM.FirstOrDefault(x => x.TypeName.ToLower() == CurrentSOEType.ToLower());
			}
		}

		/// <summary>
		/// Reloads the custom SOEs, then closes the properties panel if it shows a custom SOE that
		/// is now invalid, and refreshes ShowCapabilities.
		/// </summary>
		public void UpdateCustomSOE()
		{
			LoadCustomSOE(false);
			if (ShowProperties && CurrentConfigType == WebLayerItemType.WebLayerItemTypeCustomSOE && !CurrentSOEVM.IsValid)
				ShowProperties = false;
			this.NotifyPropertyChanged("ShowCapabilities");
		}

		/// <summary>
		/// An extension name with no matching view model is ignored; the match ignores case.
		/// </summary>
		public void EnableCustomSOE(string extension, bool isEnable)
		{
			var soeVM = CustomSOEsVM.FirstOrDefault(x => x.TypeName.ToLower() == extension.ToLower());
			if (soeVM == null)
				return;

			soeVM.EnabledSOE = isEnable;
		}

		/// <summary>
		/// Updates or adds one named value. isInfo chooses the Infos collection over Properties;
		/// names match ignoring case, and an unknown name adds a new SOEProperty.
		/// </summary>
		public void UpdateSOEProperties(string extension, string propName, string value, bool isInfo = false)
		{
			var soeVM = CustomSOEsVM.FirstOrDefault(x => x.TypeName.ToLower() == extension.ToLower());
			if (soeVM == null)
				return;

			if (isInfo)
			{
				var soePropItem = soeVM.Infos.FirstOrDefault(x => x.PropName.ToLower() == propName.ToLower());
				if (soePropItem != null)
					soePropItem.PropValue = value;
				else
					soeVM.Infos.Add(new SOEProperty(propName, value));

				// A WebCapabilities info value is also passed to the view model so that it can
				// update its capabilities from it.
				if (propName.ToLower() == "WebCapabilities".ToLower())
					soeVM.UpdateWebCapabilities(value);
			}
			else
			{
				var soePropItem = soeVM.Properties.FirstOrDefault(x => x.PropName.ToLower() == propName.ToLower());
				if (soePropItem != null)
					soePropItem.PropValue = value;
				else
					soeVM.Properties.Add(new SOEProperty(propName, value));
			}
		}
		#endregion
	}
	#endregion
}
