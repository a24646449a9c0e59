/*
 * Holds the source of a layer or standalone-table creation request, along with its placement and
 * service parameters, and turns it into additions to a map. The source can be data connections,
 * items or URIs, with only one kind held at a time, or else a layer document. Every source setter
 * and InitializeSource goes through InitializeBulkSource, which first clears all sources and then
 * keeps the non-null entries of the first non-null list. The Create methods resolve the
 * container's map and build CreateLayerArgs through MakeCreateLayerArgs, which pulls in virtual
 * hooks such as LayerCreateHint, IncludeAssociatedLayers, GetProperties and GetCustomParameters.
 * They then pass the sources to the map's AddURIData, AddItemInfos or AddData and look up each
 * returned URL to get the created layers or tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.Internal.CIM;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Mapping
{
	public class BaseCreationParams
	{
		/// <summary>
		/// Read only by the short MakeCreateLayerArgs overload; the standalone-table methods pass
		/// EnforceStandaloneTable explicitly and ignore this value.
		/// </summary>
		internal AddDataTypeEnforcement AddDataTypeEnforcement { get; set; } = AddDataTypeEnforcement.EnforceLayer;
		/// <summary>
		/// Forwarded by the short MakeCreateLayerArgs overload as autoZoomOnLayerAdded, which is
		/// stored in the args as 1 or 0.
		/// </summary>
		internal bool AutoZoomOnEmptyMap { get; set; } = true;

		/// <summary>
		/// Set only by InitializeSource when no connection, item or URI is given, and cleared
		/// together with the three source lists.
		/// </summary>
		private CIMLayerDocument _layerDocument;

		private List<CIMDataConnection> _dataConnections;
		private List<Item> _items;

		private List<Uri> _uris;

		/// <summary>
		/// Defaults to int.MinValue and is stored and returned unchanged; nothing else in this
		/// class reads it.
		/// </summary>
		private int _mapMemberIndex = int.MinValue;
		private MapMemberPosition _mapMemberPosition;

		/// <summary>
		/// Consumed in two forms: GetCustomParameters builds a native property set from it, and
		/// InsertCustomParameters writes it into the data connections themselves.
		/// </summary>
		private Dictionary<string, string> _serviceCustomParameters;

		protected BaseCreationParams()
		{

		}

		/// <summary>
		/// Resets every source at once, which is what keeps only one kind of source populated at a
		/// time.
		/// </summary>
		protected void ClearSourceData()
		{
			_layerDocument = null;
			_dataConnections = null;
			_items = null;
			_uris = null;
		}

		/// <summary>
		/// Assigning this replaces all sources, so setting data connections discards any items,
		/// URIs or layer document, and assigning null clears everything.
		/// </summary>
		internal List<CIMDataConnection> DataConnections
		{
			get
			{
				return _dataConnections;
			}
			set
			{
				// The value binds to the first optional parameter, dataConnections, by position.
				InitializeBulkSource(value);
			}
		}

		internal List<Item> Items
		{
			get
			{
				return _items;
			}
			set
			{
				InitializeBulkSource(items: value);
			}
		}

		internal List<Uri> Uris
		{
			get
			{
				return _uris;
			}
			set
			{
				InitializeBulkSource(uris: value);
			}
		}

		internal CIMLayerDocument LayerDocument
		{
			get
			{
				return _layerDocument;
			}
		}

		/// <summary>
		/// Returns null when unset, but an empty list (for example one whose every supplied entry
		/// was null and got filtered out) makes the indexer throw ArgumentOutOfRangeException, so
		/// check DataConnectionCount first; FirstItem and FirstUri behave the same way.
		/// </summary>
		internal CIMDataConnection FirstDataConnection
		{
			get
			{
				if (_dataConnections is null)
				{
					return null;
				}
				return _dataConnections[0];
			}
		}

		internal Item FirstItem
		{
			get
			{
				if (_items is null)
				{
					return null;
				}
				return _items[0];
			}
		}

		internal Uri FirstUri
		{
			get
			{
				if (_uris is null)
				{
					return null;
				}
				return _uris[0];
			}
		}

		/// <summary>
		/// An unset list counts as zero; ItemCount and UriCount follow the same rule.
		/// </summary>
		internal int DataConnectionCount
		{
			get
			{
				if (_dataConnections is null)
				{
					return 0;
				}
				return _dataConnections.Count;
			}
		}

		internal int ItemCount
		{
			get
			{
				if (_items is null)
				{
					return 0;
				}
				return _items.Count;
			}
		}

		internal int UriCount
		{
			get
			{
				if (_uris is null)
				{
					return 0;
				}
				return _uris.Count;
			}
		}

		/// <summary>
		/// True when any one of the three lists has at least one entry; a layer document alone
		/// counts as zero, so an object initialized only with layerDoc reports false.
		/// </summary>
		internal bool HasValidData
		{
			get
			{
				int count = DataConnectionCount + ItemCount + UriCount;
				return count > 0;
			}
		}

		internal Dictionary<string, string> ServiceCustomParameters
		{
			get
			{
				return _serviceCustomParameters;
			}
			set
			{
				_serviceCustomParameters = value;
			}
		}

		public int MapMemberIndex
		{
			get
			{
				return _mapMemberIndex;
			}
			set
			{
				_mapMemberIndex = value;
			}
		}

		public MapMemberPosition MapMemberPosition
		{
			get
			{
				return _mapMemberPosition;
			}
			set
			{
				_mapMemberPosition = value;
			}
		}

		/// <summary>
		/// Only the first non-null argument is used, in the order connection, item, URI, layer
		/// document; passing both an item and a URI keeps only the item.
		/// </summary>
		protected virtual void InitializeSource(CIMDataConnection dataConnection = null, Item item = null, Uri uri = null, CIMLayerDocument layerDoc = null)
		{
			if (dataConnection != null)
			{
				InitializeBulkSource(dataConnections: new List<CIMDataConnection>() { dataConnection });
			}
			else if (item != null)
			{
				InitializeBulkSource(items: new List<Item> { item });
			}
			else if (uri != null)
			{
				InitializeBulkSource(uris: new List<Uri> { uri });
			}
			else
			{
				// The layer document path clears the lists itself because it skips
				// InitializeBulkSource; afterwards HasValidData is false.
				ClearSourceData();
				if (layerDoc != null)
				{
					_layerDocument = layerDoc;
				}
				return;
			}
		}

		/// <summary>
		/// Clearing first means a call with all arguments null leaves the object with no source at
		/// all.
		/// </summary>
		protected virtual void InitializeBulkSource(List<CIMDataConnection> dataConnections = null, List<Item> items = null, List<Uri> uris = null)
		{
			ClearSourceData();

			if (dataConnections != null)
			{
				// Where plus ToList builds a new list, so later changes to the caller's list do
				// not reach this object, and null entries are dropped.
				_dataConnections = dataConnections.Where(dc => dc != null).ToList();
			}
			else if (items != null)
			{
				_items = items.Where(item => item != null).ToList();
			}
			else if (uris != null)
			{
				_uris = uris.Where(uri => uri != null).ToList();
			}
		}

		internal virtual bool IsValid()
		{
			return true;
		}

		internal virtual bool HasPropertyOverrides
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Virtual; here it only creates an empty native property set when HasPropertyOverrides is
		/// true and props is still null. MakeCreateLayerArgs passes
		/// CreateLayerArgs.LayerCreationParameters by ref.
		/// </summary>
		internal virtual void GetProperties(ref INativePropertySet props)
		{
			if (!HasPropertyOverrides)
			{
				return;
			}

			if (props == null)
			{
				props = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
			}
		}

		/// <summary>
		/// Returns null when no dictionary is set or the service gives no property set; entries
		/// with null or empty values are skipped, so {"a":"1","b":""} yields only a=1.
		/// </summary>
		internal virtual INativePropertySet GetCustomParameters()
		{
			if (ServiceCustomParameters == null)
			{
				return null;
			}
			INativePropertySet customParams = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
			if (customParams == null)
			{
				return null;
			}
			foreach (var kvp in ServiceCustomParameters)
			{
				if (!string.IsNullOrEmpty(kvp.Value))
				{
					customParams.AddKeyValue(kvp.Key, kvp.Value);
				}
			}
			return customParams;
		}

		/// <summary>
		/// T is the type of layer being added; the container is wrapped in a ContainerInfo to reach
		/// its map.
		/// </summary>
		internal virtual (bool CanAdd, string Reason) CanAddToContainer(ILayerContainerEdit container, Type T)
		{
			ContainerInfo containerInfo = new ContainerInfo(container);
			return CanAddToContainerImpl(containerInfo, T);
		}

		internal virtual (bool CanAdd, string Reason) CanAddToContainer(IStandaloneTableContainerEdit container)
		{
			ContainerInfo containerInfo = new ContainerInfo(container);
			return CanAddToContainerImpl(containerInfo, typeof(StandaloneTable));
		}

		/// <summary>
		/// Outside link charts every type is allowed. In a link chart, GraphicsLayer and other
		/// types are allowed, while KnowledgeGraphLayer and GroupLayer are rejected with their own
		/// messages. A null map is rejected, and success carries an empty reason.
		/// </summary>
		private (bool CanAdd, string Reason) CanAddToContainerImpl(ContainerInfo containerInfo, Type T)
		{
			Map map = containerInfo?.Map;
			if (map == null)
			{
				return (false, "Map is null");
			}

			if (map.IsLinkChart)
			{
				bool linkChartIsGeographic = ArcGIS.Desktop.Internal.Mapping.KG.LinkChartMap.IsLinkChartLayoutGeographic(map);
				bool canAdd = false;
				if (T == typeof(GraphicsLayer))
				{
					canAdd = true;
				}
				else if (T == typeof(KnowledgeGraphLayer))
				{
					canAdd = false;
					return (canAdd, "A KnowledgeGraph layer can only be added when the link chart is created.");

				}
				else if (T == typeof(GroupLayer))
				{
					canAdd = false;
					return (canAdd, "A Group layer cannot be added to a link chart.");
				}
				else
				{
					canAdd = true;
				}

				if (!canAdd && linkChartIsGeographic)
				{
					return (false, "Cannot add to a link chart in geographic layout.");
				}
				else if (!canAdd)
				{
					return (false, "Cannot add to a link chart in non geographic layout.");
				}
			}

			return (true, "");
		}

		/// <summary>
		/// Returns null when there are no URIs, no map, an empty list, or no result from
		/// AddURIData; the strings passed are each URI's OriginalString, exactly as supplied.
		/// </summary>
		protected internal List<StandaloneTable> CreateStandaloneTablesFromURIs(IStandaloneTableContainerEdit container, int tableIndex, string tableName = "")
		{
			if (Uris is null)
			{
				return null;
			}

			ContainerInfo containerInfo = new ContainerInfo(container);
			if (containerInfo.Map is null)
			{
				return null;
			}

			string[] uriStrings = Uris.Select(uri => uri.OriginalString).ToArray();
			if (uriStrings.Count() == 0)
			{
				return null;
			}

			// This uses the long overload, so this object's hint, associated-layers flag and
			// custom parameters are not applied; the defaults are no hint, includeAssociatedLayers
			// false and autoGroup false.
			CreateLayerArgs args = MakeCreateLayerArgs(containerInfo.Map, AddDataTypeEnforcement.EnforceStandaloneTable, containerInfo.GroupLayerURI, tableIndex, tableName);
			string[] addedUrls = containerInfo.Map.AddURIData(uriStrings, args).addedUrls;
			if (addedUrls is null)
			{
				return null;
			}

			List<StandaloneTable> returnVal = new List<StandaloneTable>();
			// Each table is looked up by its added URL and appended without filtering, so the
			// result follows the order of addedUrls.
			foreach (string addedUri in addedUrls)
			{
				StandaloneTable table = containerInfo.Map.FindStandaloneTable(addedUri);
				returnVal.Add(table);
			}

			return returnVal;
		}

		protected internal List<StandaloneTable> CreateStandaloneTablesFromItems(IStandaloneTableContainerEdit container, int tableIndex, string tableName = "")
		{
			if (Items is null)
			{
				return null;
			}

			ContainerInfo containerInfo = new ContainerInfo(container);
			if (containerInfo.Map is null)
			{
				return null;
			}

			// Each item is cast to IItemInternal; an item that does not implement it throws
			// InvalidCastException.
			var itemInfos = Items.Select(item => ((IItemInternal)item).ItemInfoValue);
			ItemInfoValue[] itemInfoIndices = itemInfos.ToArray();
			if (itemInfoIndices.Count() == 0)
			{
				return null;
			}

			CreateLayerArgs args = MakeCreateLayerArgs(containerInfo.Map, AddDataTypeEnforcement.EnforceStandaloneTable, containerInfo.GroupLayerURI, tableIndex, tableName);
			// tableIndex goes both into the args as insertIndex and directly to AddItemInfos.
			string[] addedUrls = containerInfo.Map.AddItemInfos(itemInfoIndices, tableIndex, args, SceneLayerType.SceneLayer2D);
			if (addedUrls == null)
			{
				return null;
			}

			List<StandaloneTable> returnVal = new List<StandaloneTable>();
			foreach (string addedUri in addedUrls)
			{
				StandaloneTable table = containerInfo.Map.FindStandaloneTable(addedUri);
				returnVal.Add(table);
			}

			return returnVal;
		}

		protected internal List<StandaloneTable> CreateStandaloneTablesFromDataConnections(IStandaloneTableContainerEdit container, int tableIndex, string tableName = "")
		{
			if (DataConnections is null)
			{
				return null;
			}

			ContainerInfo containerInfo = new ContainerInfo(container);
			if (containerInfo.Map is null)
			{
				return null;
			}

			// Each connection is serialized to XML and any exception silently drops that
			// connection, so if every connection fails the method returns null.
			List<string> xmlDataConnections = new List<string>();
			foreach (CIMDataConnection dataConnection in DataConnections)
			{
				try
				{
					String xmlDataConnection = XmlUtil.ToXml<CIMDataConnection>(dataConnection);
					xmlDataConnections.Add(xmlDataConnection);
				}
				catch (Exception) { }
			}

			if (xmlDataConnections.Count() == 0)
			{
				return null;
			}

			// Positional values: includeAssociatedLayers false, hint null, autoGroup false,
			// keepInstanceId true.
			CreateLayerArgs args = MakeCreateLayerArgs(containerInfo.Map, AddDataTypeEnforcement.EnforceStandaloneTable, containerInfo.GroupLayerURI, tableIndex, tableName,
																false, null, false, true);
			string[] addedUrls = containerInfo.Map.AddData(xmlDataConnections.ToArray(), args).addedUrls;
			if (addedUrls == null)
			{
				return null;
			}

			List<StandaloneTable> returnVal = new List<StandaloneTable>();
			foreach (string addedUri in addedUrls)
			{
				StandaloneTable table = containerInfo.Map.FindStandaloneTable(addedUri);
				returnVal.Add(table);
			}

			return returnVal;
		}

		internal virtual string LayerCreateHint
		{
			get { return null; }
		}

		internal virtual bool IncludeAssociatedLayers
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Short overload that fills the args from instance state: the AddDataTypeEnforcement
		/// property, IncludeAssociatedLayers, LayerCreateHint, AutoZoomOnEmptyMap, autoGroup true,
		/// and a custom parameter set built fresh on each call.
		/// </summary>
		internal CreateLayerArgs MakeCreateLayerArgs(Map map, string parentLayerUri, int insertIndex, string layerName,
													bool keepInstanceId = false, AddDataServiceType addDataServiceType = AddDataServiceType.None)
		{
			return MakeCreateLayerArgs(map, AddDataTypeEnforcement, parentLayerUri, insertIndex, layerName,
										IncludeAssociatedLayers, LayerCreateHint, autoGroup: true, keepInstanceId: keepInstanceId, AutoZoomOnEmptyMap,
										addDataServiceType, GetCustomParameters());
		}

		/// <summary>
		/// Builds the args that the map add calls consume. The repository ID comes from
		/// Project.Current, a null map gives a null mapURI, and GetProperties runs last so it can
		/// fill LayerCreationParameters.
		/// </summary>
		internal CreateLayerArgs MakeCreateLayerArgs(Map map, AddDataTypeEnforcement enforcement,
													string parentLayerUri = "", int insertIndex = -1, string layerName = "", bool includeAssociatedLayers = false,
													string hint = null, bool autoGroup = false, bool keepInstanceId = false,
													bool autoZoomOnLayerAdded = true, AddDataServiceType addDataServiceType = AddDataServiceType.None,
													INativePropertySet customParameters = null)
		{

			CreateLayerArgs createLayerArgs = new CreateLayerArgs();
			createLayerArgs.repositoryID = Project.Current.GetID();
			createLayerArgs.mapURI = map?.URI;
			createLayerArgs.parentLayerURI = parentLayerUri;
			createLayerArgs.insertIndex = insertIndex;
			createLayerArgs.layerName = layerName;
			createLayerArgs.typeEnforcement = enforcement;
			createLayerArgs.layerCreateHint = hint;
			createLayerArgs.autoGroup = autoGroup;
			createLayerArgs.serviceConnectionTypeToCreate = addDataServiceType;
			createLayerArgs.keepInstanceId = keepInstanceId;
			createLayerArgs.includeAssociatedLayers = includeAssociatedLayers;
			createLayerArgs.autoZoomOnLayerAdded = autoZoomOnLayerAdded ? 1 : 0;
			createLayerArgs.customParameters = customParameters;
			GetProperties(ref createLayerArgs.LayerCreationParameters);
			return createLayerArgs;
		}

		/// <summary>
		/// Writes ServiceCustomParameters into each connection in place: string maps for AGS, KML
		/// and standard connections, capability dictionaries for WMS, WCS, OGC API and WMTS. It
		/// reads this object's DataConnections, not the list passed to
		/// CreateLayersFromDataConnectionsImpl, and leaves other connection types unchanged.
		/// </summary>
		private void InsertCustomParameters()
		{
			if (ServiceCustomParameters == null || DataConnections == null || DataConnections.Count == 0)
			{
				return;
			}

			Func<CIMStringMap[]> computeCIMStringMap = () =>
			{
				// The array is sized to the dictionary count and filled in enumeration order;
				// unlike GetCustomParameters, empty values are kept here.
				CIMStringMap[] returnVal = new CIMStringMap[ServiceCustomParameters.Count];
				int index = 0;

				foreach (KeyValuePair<string, string> kvp in ServiceCustomParameters)
				{
					returnVal[index++] = new CIMStringMap { Key = kvp.Key, Value = kvp.Value };
				}

				return returnVal;
			};

			Func<Dictionary<string, object>> computeCIMCapabilitiesParameters = () =>
			{
				Dictionary<string, object> returnVal = new Dictionary<string, object>();

				foreach (KeyValuePair<string, string> kvp in ServiceCustomParameters)
				{
					returnVal.Add(kvp.Key, kvp.Value);
				}

				return returnVal;
			};

			CIMStringMap[] undefinedCIMStringMap = computeCIMStringMap();
			Dictionary<string, object> capabilitiesParameters = computeCIMCapabilitiesParameters();

			// A single array and a single dictionary instance are shared by every matching
			// connection, and the first type test that matches wins because of the continue
			// statements.
			foreach (CIMDataConnection dataConnection in DataConnections)
			{
				if (dataConnection is CIMAGSServiceConnection arcgisserviceDataConnection)
				{
					arcgisserviceDataConnection.CustomParameters = undefinedCIMStringMap;

					continue;
				}

				if (dataConnection is CIMKMLDataConnection kmlDataConnection)
				{
					kmlDataConnection.CustomParameters = undefinedCIMStringMap;

					continue;
				}

				if (dataConnection is CIMWMSServiceConnection wmsDataConnection)
				{
					wmsDataConnection.CapabilitiesParameters = capabilitiesParameters;

					continue;
				}

				if (dataConnection is CIMWCSServiceConnection wcsDataConnection)
				{
					wcsDataConnection.CapabilitiesParameters = capabilitiesParameters;

					continue;
				}

				if (dataConnection is CIMStandardDataConnection standardDataConnection)
				{
					standardDataConnection.CustomParameters = undefinedCIMStringMap;

					continue;
				}

				if (dataConnection is CIMOGCAPIServiceConnection oapifDataConnection)
				{
					oapifDataConnection.CapabilitiesParameters = capabilitiesParameters;

					continue;
				}

				if (dataConnection is CIMWMTSServiceConnection wmtsDataConnection)
				{
					wmtsDataConnection.CapabilitiesParameters = capabilitiesParameters;

					continue;
				}
			}
		}

		internal virtual void ApplyPropertyOverridesForCustomItem(Layer layer, CreateLayerArgs createLayerArgs)
		{

		}

		/// <summary>
		/// Rejects null URIs and those with an empty AbsoluteUri. http and https URIs are also
		/// checked by Utilities.CanCreateLayerFromUri, and any other scheme, such as file, passes.
		/// </summary>
		protected virtual bool CanCreateLayerFrom(Uri uri)
		{
			if (uri is null || String.IsNullOrEmpty(uri.AbsoluteUri))
			{
				return false;
			}

			if (String.Equals(Uri.UriSchemeHttps, uri.Scheme) || String.Equals(Uri.UriSchemeHttp, uri.Scheme))
			{
				if (!Utilities.CanCreateLayerFromUri(uri))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// The list of URIs the map did not add is discarded here.
		/// </summary>
		protected internal List<Layer> CreateLayersFromURIs(ILayerContainerEdit container, int index, string layerName = "")
		{
			(List<Layer> layers, List<string> skippedUris) = CreateLayersFromURIsImpl(Uris, container, index, layerName);

			return layers;
		}

		/// <summary>
		/// Validation runs before the map lookup, so one rejected URI throws ArgumentException even
		/// when the container has no map.
		/// </summary>
		protected internal (List<Layer> layers, List<string> notYetLoadedItems) CreateLayersFromURIsImpl(List<Uri> uris, ILayerContainerEdit container, int index, string layerName = "")
		{
			if (uris is null)
			{
				return (null, null);
			}

			foreach (Uri uri in uris)
			{
				if (!CanCreateLayerFrom(uri))
				{
					throw new ArgumentException($"Cannot create Layer with provided uri - {uri.OriginalString}");
				}
			}

			ContainerInfo containerInfo = new ContainerInfo(container);
			if (containerInfo.Map is null)
			{
				return (null, null);
			}

			if (uris.Count() == 0)
			{
				return (null, null);
			}

			// Only the first URI is probed, and the service type it yields is applied to the whole
			// batch; probing requires a worker thread.
			AddDataServiceType serviceType = AddDataServiceType.None;
			string path = uris[0].AbsoluteUri;
			if (Utilities.DoesPathStartWithHttp(path))
			{
				Utilities.EnsureWorkerThread();
				INativePropertySet propertySet = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
				// Only refinedType is used; the refined path and property set are discarded.
				MappingModule.Current.MapAuthoringService.ParseUrlForAddDataFromPath(path, out var refinedPath, out propertySet, out var refinedType);
				serviceType = refinedType;
			}

			bool customItem = false;
			bool standardItem = false;

			// Each URI is classified as custom or standard. The empty-list return above guarantees
			// at least one flag is set, and a mix of the two throws.
			foreach (Uri uri in uris)
			{
				if (MappableItemUtils.IsCustomItem(uri.OriginalString))
				{
					customItem = true;
				}
				else
				{
					standardItem = true;
				}
			}

			if (customItem && standardItem)
			{
				throw new ArgumentException("Unable to bulk create layers with a combination of standard and custom items");
			}

			// Built even for custom items, where it is only handed to
			// ApplyPropertyOverridesForCustomItem.
			CreateLayerArgs createLayerArgs = MakeCreateLayerArgs(containerInfo.Map, containerInfo.GroupLayerURI, index, layerName, false, serviceType);

			List<string> addedUrls = new List<string>();
			List<string> remaininguris = new List<string>();

			// Custom items are added one at a time, and the index advances only on success, with
			// only the first returned URL kept. For index 2 and URIs A, B, C where B fails, A
			// lands at 2, C at 3, and B goes to the remaining list.
			if (customItem)
			{
				int runningIndex = index;
				foreach (Uri uri in uris)
				{
					string[] addedStandaloneTables = MappableItemUtils.OnAddToMap(uri.OriginalString, containerInfo.Map, container, runningIndex);
					if (addedStandaloneTables != null && addedStandaloneTables.Count() > 0)
					{
						addedUrls.Add(addedStandaloneTables[0]);
						runningIndex++;
					}
					else
					{
						remaininguris.Add(uri.OriginalString);
					}
				}
			}
			else if (standardItem)
			{
				List<String> uristrings = new List<string>();
				uristrings = uris.Select(uri => uri.OriginalString).ToList();
				(var returnedaddedUrls, var returnedremaininguris) = containerInfo.Map.AddURIData(uristrings.ToArray(), createLayerArgs);
				if (returnedaddedUrls is not null && returnedaddedUrls.Count() > 0)
				{
					addedUrls.AddRange(returnedaddedUrls);
				}
				if (returnedremaininguris is not null && returnedremaininguris.Count() > 0)
				{
					remaininguris.AddRange(returnedremaininguris);
				}
			}

			// When nothing was added the layer list is null, but the remaining URIs are still
			// returned.
			if (addedUrls.Count == 0)
			{
				return (null, remaininguris);
			}

			List<Layer> returnVal = new List<Layer>();
			foreach (var addedUri in addedUrls)
			{
				// Each created layer or elevation source layer is found by its URL; for custom
				// items the virtual override hook runs, and it does nothing in this class.
				Layer layerOrElevationSourceLayer = containerInfo.FindLayerOrElevationSourceLayer(addedUri);
				if (customItem)
				{
					ApplyPropertyOverridesForCustomItem(layerOrElevationSourceLayer, createLayerArgs);
				}
				returnVal.Add(layerOrElevationSourceLayer);
			}

			return (returnVal, remaininguris);
		}

		protected internal List<Layer> CreateLayersFromItems(ILayerContainerEdit container, int index, string layerName = "")
		{
			return CreateLayersFromItemsImpl(Items, container, index, layerName);
		}

		/// <summary>
		/// Follows the same flow as the URI path, but with no scheme validation and no service-type
		/// probing, and custom items that fail are not reported anywhere.
		/// </summary>
		protected internal List<Layer> CreateLayersFromItemsImpl(List<Item> items, ILayerContainerEdit container, int index, string layerName = "")
		{
			if (items is null)
			{
				return null;
			}

			ContainerInfo containerInfo = new ContainerInfo(container);
			if (containerInfo.Map is null)
			{
				return null;
			}

			if (items.Count() == 0)
			{
				return null;
			}

			bool customItem = false;
			bool standardItem = false;

			foreach (Item item in items)
			{
				if (MappableItemUtils.IsCustomItem(item.Path))
				{
					customItem = true;
				}
				else
				{
					standardItem = true;
				}
			}

			if (customItem && standardItem)
			{
				throw new ArgumentException("Unable to bulk create layers with a combination of standard and custom items");
			}

			CreateLayerArgs createLayerArgs = MakeCreateLayerArgs(containerInfo.Map, containerInfo.GroupLayerURI, index, layerName, false, AddDataServiceType.None);

			List<string> addedUrls = new List<string>();

			if (customItem)
			{
				int runningIndex = index;
				foreach (Item item in items)
				{
					string[] addedStandaloneTables = MappableItemUtils.OnAddToMap(item, containerInfo.Map, container, runningIndex);
					if (addedStandaloneTables != null && addedStandaloneTables.Count() > 0)
					{
						addedUrls.Add(addedStandaloneTables[0]);
						runningIndex++;
					}
				}
			}
			else if (standardItem)
			{
				var itemInfos = items.Select(item => ((IItemInternal)item).ItemInfoValue);
				// index goes both into the args and directly to AddItemInfos, with the 2D scene
				// layer type.
				string[] addedUrl = containerInfo.Map.AddItemInfos(itemInfos.ToArray(), index, createLayerArgs, SceneLayerType.SceneLayer2D);
				if (addedUrl != null && addedUrl.Count() > 0)
				{
					addedUrls.AddRange(addedUrl);
				}
			}

			if (addedUrls.Count == 0)
			{
				return null;
			}

			List<Layer> returnVal = new List<Layer>();
			foreach (var addedUri in addedUrls)
			{
				Layer layerOrElevationSourceLayer = containerInfo.FindLayerOrElevationSourceLayer(addedUri);
				if (customItem)
				{
					ApplyPropertyOverridesForCustomItem(layerOrElevationSourceLayer, createLayerArgs);
				}
				returnVal.Add(layerOrElevationSourceLayer);
			}

			return returnVal;
		}

		protected internal List<Layer> CreateLayersFromDataConnections(ILayerContainerEdit container, int index, string layerName = "")
		{
			(List<Layer> layers, List<string> notYetLoadedLayers) = CreateLayersFromDataConnectionsImpl(DataConnections, container, index, layerName);

			return layers;
		}

		/// <summary>
		/// The second element holds whatever AddData reports as not added.
		/// </summary>
		protected internal (List<Layer> layers, List<string> skippedConnections) CreateLayersFromDataConnectionsImpl(List<CIMDataConnection> dataConnections, ILayerContainerEdit container, int index, string layerName = "")
		{
			if (dataConnections is null)
			{
				return (null, null);
			}

			ContainerInfo containerInfo = new ContainerInfo(container);
			if (containerInfo.Map is null)
			{
				return (null, null);
			}

			// Runs before serialization so that the custom parameters end up inside the XML sent
			// to AddData.
			InsertCustomParameters();

			List<string> xmlDataConnections = new List<string>();
			foreach (CIMDataConnection dataConnection in dataConnections)
			{
				try
				{
					String xmlDataConnection = XmlUtil.ToXml<CIMDataConnection>(dataConnection);
					xmlDataConnections.Add(xmlDataConnection);
				}
				catch (Exception) { }
			}

			if (xmlDataConnections.Count() == 0)
			{
				return (null, null);
			}

			List<string> addedUrls = new List<string>();
			List<string> remainingConnections = new List<string>();
			// The fifth argument sets keepInstanceId to true, unlike the URI and item paths.
			CreateLayerArgs createLayerArgs = MakeCreateLayerArgs(containerInfo.Map, containerInfo.GroupLayerURI, index, layerName, true);
			(string[] returnedaddedUrls, string[] returnedremainingConnections) = containerInfo.Map.AddData(xmlDataConnections.ToArray(), createLayerArgs);
			if (returnedaddedUrls is not null && returnedaddedUrls.Count() > 0)
			{
				addedUrls.AddRange(returnedaddedUrls);
			}
			if (returnedremainingConnections is not null && returnedremainingConnections.Count() > 0)
			{
				remainingConnections.AddRange(returnedremainingConnections);
			}

			if (addedUrls.Count == 0)
			{
				return (null, remainingConnections);
			}

			List<Layer> returnVal = new List<Layer>();
			foreach (var addedUri in addedUrls)
			{
				// Unlike the URI and item paths, no override hook is applied to these layers.
				Layer layerOrElevationSourceLayer = containerInfo.FindLayerOrElevationSourceLayer(addedUri);
				returnVal.Add(layerOrElevationSourceLayer);
			}

			return (returnVal, remainingConnections);
		}
	}
}
