/*
 * Models one node of a knowledge graph in the project catalog tree: the graph itself, its entity,
 * relationship and provenance folders, and the types inside them. Fetch runs on a worker thread
 * and builds the children one level at a time. At graph level FetchKnowledgeFolders adds folder
 * nodes, and at folder level FetchKnowledgeItems adds one node per type. Each child is a new
 * KnowledgeGraphProjectItem that copies the investigation path, investigation name, data
 * connection and graph name, while its Dataset value marks which level it is. Validity comes from
 * a workspace-access check followed by a server-compatibility check, and Repair, UpdateIsInvalid
 * and OnOpenView all depend on it. Every instance subscribes to investigation events when built,
 * and PrepareTypesList must fill TypesList before AddToMap can add anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using ItemInfoValue = ESRI.ArcGIS.ItemIndex.ItemInfoValue;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// The IDatabaseItem flags below are fixed at false, and validity is driven through
	/// IProjectItemCustomIsInvalid rather than by checking a file path.
	/// </summary>
	public sealed class KnowledgeGraphProjectItem : ProjectItemInfoCrawl, IProjectItem, IMappableItem, IDatabaseItem, IInternalKnowledgeGraphMapHelper, IProjectItemCustomIsInvalid
	{
		private bool _isLoading;
		/// <summary>
		/// Changes through this property raise notification via SetProperty, but Fetch writes the
		/// backing field directly, so only OnOpenView's changes notify listeners.
		/// </summary>
		public bool IsLoading
		{
			get
			{
				return _isLoading;
			}
			set
			{
				SetProperty(ref _isLoading, value);
			}
		}

		/// <summary>
		/// Repair is keyed to the investigation path rather than to a path of the graph itself.
		/// </summary>
		protected internal override string GetRepairPath()
		{
			return this.InvestigationCimPath;
		}

		/// <summary>
		/// The content of newPath is not used beyond being non-blank, because validity depends only
		/// on DataConnection. The server-compatibility check runs only if the workspace is
		/// accessible. On success, IsInvalid is cleared, the item cache is told and the children
		/// are rebuilt.
		/// </summary>
		public override bool Repair(string newPath)
		{
			Utilities.ThreadHelper.EnsureWorkerThread();
			if (!string.IsNullOrWhiteSpace(newPath) && KnowledgeGraphModule.KnowledgeGraphService.CanAccessWorkspace(XmlUtil.ToXml<CIMWorkspaceConnection>(this.DataConnection)) &&
				KnowledgeGraphModule.UpdateAndGetServerCompatibleState(this.DataConnection))
			{
				base.IsInvalid = false;
				ItemCacheFactory.Current.NotifyItemInValidStateChanaged(this);
				Refresh();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Clears existing children first so that a repeated fetch replaces the list instead of
		/// appending to it. The investigation's graph is loaded before any child is built. Any
		/// exception is traced and swallowed, so children collected before the failure are still
		/// added.
		/// </summary>
		protected internal override void Fetch(BrowseConcerns concerns)
		{
			Utilities.ThreadHelper.EnsureWorkerThread();
			ClearChildren();

			var kgChildren = new List<Item>();
			try
			{
				_isLoading = true;
				KnowledgeGraphModule.LoadKnowledgeGraph(InvestigationCimPath);

				// Graph and file-graph nodes get folder children; folder and meta-folder nodes get
				// type children, chosen inside FetchKnowledgeItems by Dataset.
				if ((TypeID == KnowledgeGraphConstants.KnowledgeGraphTypeID || TypeID == KnowledgeGraphConstants.FileKnowledgeGraphTypeID))
				{
					FetchKnowledgeFolders(ref kgChildren);
				}
				else if (TypeID == KnowledgeGraphConstants.KnowledgeGraphFolderTypeID)
				{
					var kn = FetchKnowledgeItems();
					if (kn != null)
						kgChildren.AddRange(kn);
				}
				else if (TypeID == KnowledgeGraphConstants.KnowledgeGraphMetaFolderTypeID)
				{
					var kn = FetchKnowledgeItems();
					if (kn != null)
						kgChildren.AddRange(kn);
				}
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("KnowledgeGraphProjectItem.Fetch - " + ex.Message);
			}
			finally
			{
				_isLoading = false;
			}

			// AddRangeToChildren is skipped when nothing was collected, leaving the node with no
			// children after the clear above.
			if (kgChildren.Count > 0)
				AddRangeToChildren(kgChildren, false);
		}

		/// <summary>
		/// Returns an empty list, never null, for any Dataset other than the entity, relationship
		/// or meta folders.
		/// </summary>
		private List<Item> FetchKnowledgeItems()
		{
			var list = new List<Item>();
			// When the workspace factory is Table, entity and relationship items get an empty url
			// while catalogPath still holds the service URI.
			bool IsStandAloneTable = (DataConnection.WorkspaceFactory == WorkspaceFactory.Table);
			// KnowledgeGraphModel is looked up by investigation path, and if it is null the
			// helpers receive a null connection.
			var serviceUrl = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(KnowledgeGraphModel?.DataConnection);
			switch (Dataset)
			{
				default:
					return new List<Item>();
				case KnowledgeGraphItemType.EntityFolder:
				case KnowledgeGraphItemType.RelationshipFolder:
					// A null name list produces no children, not an error.
					string[] nameList = (Dataset == KnowledgeGraphItemType.EntityFolder) ?
						DataModelHelper.GetDataModelEntityTypeNames(KnowledgeGraphModel?.DataConnection) :
						DataModelHelper.GetDataModelRelationshipTypeNames(KnowledgeGraphModel?.DataConnection);
					if (nameList != null)
					{
						foreach (string nm in nameList)
						{
							esriDatasetType cpType = DataModelHelper.GetDataSetType(KnowledgeGraphModel?.DataConnection, nm);
							// The enum name of the dataset type becomes the third property value;
							// for esriDTTable the value stored is "esriDTTable".
							string type = cpType.ToString();
							// propertyNames and propertyValues are parallel comma-joined lists, so
							// value positions must match name order. For graph "G" and path "P"
							// the values read "G,P,esriDTTable". A fresh GUID is made on every
							// fetch.
							ItemInfoValue ItemInfoDataset = new ItemInfoValue()
							{
								type = KnowledgeGraphConstants.IIV_KnowledgeGraphItemType,
								typeID = ((Dataset == KnowledgeGraphItemType.EntityFolder) ? KnowledgeGraphConstants.KnowledgeGraphEntityTypeID : KnowledgeGraphConstants.KnowledgeGraphRelationshipTypeID),
								name = nm.ToString(),
								title = nm.ToString(),
								guid = System.Guid.NewGuid().ToString().ToUpper(),
								catalogPath = serviceUrl,
								url = IsStandAloneTable ? String.Empty : Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(KnowledgeGraphModel?.DataConnection),
								workspaceFactoryID = Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(KnowledgeGraphModel?.DataConnection)?.WorkspaceFactory.ToString(),
								isContainer = KnowledgeGraphConstants.IIV_false,
								propertyNames = KnowledgeGraphConstants.IIV_graphName + "," + KnowledgeGraphConstants.IIV_investigationURI + "," + KnowledgeGraphConstants.IIV_DatasetType,
								propertyValues = this.KnowledgeGraphName + "," + InvestigationCimPath + "," + type,
							};

							// EntityFolder children become Entity items and RelationshipFolder
							// children become Relationship items, each using the item context
							// menu.
							list.Add(new KnowledgeGraphProjectItem(ItemInfoDataset)
							{
								InvestigationCimPath = this.InvestigationCimPath,
								InvestigationName = this.InvestigationName,
								Dataset = (Dataset == KnowledgeGraphItemType.EntityFolder) ? KnowledgeGraphItemType.Entity : KnowledgeGraphItemType.Relationship,
								ContextMenuID = KnowledgeGraphConstants.KnowledgeGraphItemMenuID,
								DisplayType = (Dataset == KnowledgeGraphItemType.EntityFolder) ? Resources.ProjectItem_DisplayType_Entity : Resources.ProjectItem_DisplayType_Relationship,
								DataConnection = this.DataConnection,
								KnowledgeGraphName = this.KnowledgeGraphName,
							});
						}
					}
					break;
				// The meta folder always yields exactly one Provenance child whose dataset type is
				// fixed as table.
				case KnowledgeGraphItemType.MetaFolder:
					string mdNm = DataModelHelper.GetProvenanceTypeName(KnowledgeGraphModel?.DataConnection);
					esriDatasetType cpm = esriDatasetType.esriDTTable;
					string typeProv = cpm.ToString();
					ItemInfoValue ItemInfoMeta = new ItemInfoValue()
					{
						type = KnowledgeGraphConstants.IIV_KnowledgeGraphMetaType,
						typeID = KnowledgeGraphConstants.KnowledgeGraphProvenanceTypeID,
						name = mdNm.ToString(),
						title = mdNm.ToString(),
						guid = System.Guid.NewGuid().ToString().ToUpper(),
						catalogPath = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(KnowledgeGraphModel?.DataConnection),
						url = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(KnowledgeGraphModel?.DataConnection),
						workspaceFactoryID = Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(KnowledgeGraphModel?.DataConnection)?.WorkspaceFactory.ToString(),
						isContainer = KnowledgeGraphConstants.IIV_false,
						propertyNames = KnowledgeGraphConstants.IIV_graphName + "," + KnowledgeGraphConstants.IIV_investigationURI + "," + KnowledgeGraphConstants.IIV_DatasetType,
						propertyValues = KnowledgeGraphName + "," + InvestigationCimPath + "," + typeProv,
					};

					// The provenance item gets its own context menu, separate from entity and
					// relationship items.
					list.Add(new KnowledgeGraphProjectItem(ItemInfoMeta)
					{
						InvestigationCimPath = this.InvestigationCimPath,
						InvestigationName = this.InvestigationName,
						Dataset = KnowledgeGraphItemType.Provenance,
						ContextMenuID = KnowledgeGraphConstants.KnowledgeGraphMetaProvenanceMenuID,
						DisplayType = Resources.ProjectItem_DisplayType_MetaType,
						DataConnection = this.DataConnection,
						KnowledgeGraphName = this.KnowledgeGraphName
					});
					break;
			}
			return list;
		}

		/// <summary>
		/// Appends to the caller's list in place: the entity folder with GroupSortOrder 4, the
		/// relationship folder with 3 and, when allowed, the meta folder with 2.
		/// </summary>
		private void FetchKnowledgeFolders(ref List<Item> kgChildren)
		{
			bool IsStandAloneTable = (DataConnection.WorkspaceFactory == WorkspaceFactory.Table);
			var serviceUrl = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(KnowledgeGraphModel?.DataConnection);

			ItemInfoValue gdbItemTypes = new ItemInfoValue()
			{
				type = KnowledgeGraphConstants.IIV_Folder,
				typeID = KnowledgeGraphConstants.KnowledgeGraphFolderTypeID,
				name = Resources.EntityTypes,
				title = Resources.EntityTypes,
				guid = System.Guid.NewGuid().ToString().ToUpper(),
				catalogPath = serviceUrl,
				isContainer = KnowledgeGraphConstants.IIV_false,
				propertyNames = KnowledgeGraphConstants.IIV_graphName + "," + KnowledgeGraphConstants.IIV_investigationURI,
				propertyValues = KnowledgeGraphName + "," + InvestigationCimPath,
			};

			kgChildren.Add(new KnowledgeGraphProjectItem(gdbItemTypes)
			{
				InvestigationCimPath = this.InvestigationCimPath,
				InvestigationName = this.InvestigationName,
				GroupSortOrder = 4,
				Dataset = KnowledgeGraphItemType.EntityFolder,
				ContextMenuID = KnowledgeGraphConstants.KnowledgeGraphFolderMenuID,
				DataConnection = this.DataConnection,
				KnowledgeGraphName = this.KnowledgeGraphName,
				DisplayType = Resources.ProjectItem_DisplayType_KnowledgeGraphFolder
			});

			// A new ItemInfoValue is built instead of editing the first one, because the first
			// child was already constructed from it.
			gdbItemTypes = new ItemInfoValue()
			{
				type = KnowledgeGraphConstants.IIV_Folder,
				typeID = KnowledgeGraphConstants.KnowledgeGraphFolderTypeID,
				name = Resources.RelationshipTypes,
				title = Resources.RelationshipTypes,
				guid = System.Guid.NewGuid().ToString().ToUpper(),
				catalogPath = serviceUrl,
				isContainer = KnowledgeGraphConstants.IIV_true,
				propertyNames = KnowledgeGraphConstants.IIV_graphName + "," + KnowledgeGraphConstants.IIV_investigationURI,
				propertyValues = KnowledgeGraphName + "," + InvestigationCimPath,
			};


			kgChildren.Add(new KnowledgeGraphProjectItem(gdbItemTypes)
			{
				InvestigationCimPath = this.InvestigationCimPath,
				InvestigationName = this.InvestigationName,
				GroupSortOrder = 3,
				Dataset = KnowledgeGraphItemType.RelationshipFolder,
				ContextMenuID = KnowledgeGraphConstants.KnowledgeGraphFolderMenuID,
				DataConnection = this.DataConnection,
				KnowledgeGraphName = this.KnowledgeGraphName,
				DisplayType = Resources.ProjectItem_DisplayType_KnowledgeGraphFolder
			});

			// is not SA table and server supports provenance.
			if ((!IsStandAloneTable) && KnowledgeGraphModule.KGService_GetSupportsProvenance_IgnoreExceptions(XmlUtil.ToXml<CIMWorkspaceConnection>(DataConnection)))
			{
				// The provenance folder is added only for non-table workspaces whose server
				// reports provenance support.
				gdbItemTypes = new ItemInfoValue()
				{
					type = KnowledgeGraphConstants.IIV_Folder,
					typeID = KnowledgeGraphConstants.KnowledgeGraphMetaFolderTypeID,
					name = Resources.MetaTypes,
					title = Resources.MetaTypes,
					guid = System.Guid.NewGuid().ToString().ToUpper(),
					catalogPath = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(KnowledgeGraphModel?.DataConnection),
					isContainer = KnowledgeGraphConstants.IIV_true,
					propertyNames = KnowledgeGraphConstants.IIV_graphName + "," + KnowledgeGraphConstants.IIV_investigationURI,
					propertyValues = KnowledgeGraphName + "," + InvestigationCimPath,
				};

				kgChildren.Add(new KnowledgeGraphProjectItem(gdbItemTypes)
				{
					InvestigationCimPath = this.InvestigationCimPath,
					InvestigationName = this.InvestigationName,
					GroupSortOrder = 2,
					Dataset = KnowledgeGraphItemType.MetaFolder,
					ContextMenuID = KnowledgeGraphConstants.KnowledgeGraphMetaFolderMenuID,
					DataConnection = this.DataConnection,
					KnowledgeGraphName = this.KnowledgeGraphName,
					DisplayType = Resources.ProjectItem_DisplayType_KnowledgeGraphFolder
				});
			}
		}

		#region IProjectItemCustomIsInvalid verification
		/// <summary>
		/// Runs the same two checks as Repair on the queued thread, then sets IsInvalid after the
		/// await.
		/// </summary>
		public async Task UpdateIsInvalid()
		{
			var isValid = await QueuedTask.Run(() =>
			{
				return (KnowledgeGraphModule.KnowledgeGraphService.CanAccessWorkspace(XmlUtil.ToXml<CIMWorkspaceConnection>(this.DataConnection)) && KnowledgeGraphModule.UpdateAndGetServerCompatibleState(this.DataConnection));
			});

			base.IsInvalid = !isValid;
		}
		#endregion

		/// <summary>
		/// Set by whoever creates the item. It decides the children Fetch builds, the view
		/// OnOpenView opens and what PrepareTypesList collects.
		/// </summary>
		public KnowledgeGraphItemType Dataset { get; set; }

		/// <summary>
		/// Any typeID other than entity, relationship or provenance is rewritten as a container
		/// with isContainer "True". This applies to folder nodes too, so the entity folder's
		/// IIV_false setting is replaced before the base constructor sees it.
		/// </summary>
		private static ItemInfoValue CleanItemInfo(ItemInfoValue iiv)
		{
			if (iiv.typeID != KnowledgeGraphConstants.KnowledgeGraphEntityTypeID &&
				iiv.typeID != KnowledgeGraphConstants.KnowledgeGraphRelationshipTypeID &&
				iiv.typeID != KnowledgeGraphConstants.KnowledgeGraphProvenanceTypeID) // Only resave acceptable features - not property folders!
			{
				iiv.type = KnowledgeGraphConstants.KnowledgeGraphContainerID;

				// clean bad values
				iiv.isContainer = true.ToString();
			}

			return iiv;
		}

		/// <summary>
		/// The investigation-event subscription made here stays active until OnRemoveFromProject
		/// unsubscribes it. This happens for every instance, including children built during Fetch.
		/// </summary>
		public KnowledgeGraphProjectItem(ItemInfoValue itemInfoValue)
		  : base(CleanItemInfo(itemInfoValue))
		{
			IsOpen = false;
			DisplayType = Resources.ProjectItem_DisplayType_KnowledgeGraph;
			InvestigationEvent.Subscribe(OnInvestigationEvent);
		}

		/// <summary>
		/// Reacts only to SetDataSource events for this item's investigation path. It expects
		/// EventValue to be a list holding the new connection at index 0 and the graph name at
		/// index 1, and ignores any other shape.
		/// </summary>
		private async Task OnInvestigationEvent(InvestigationEventArgs args)
		{
			if (args.InvestigationPath == InvestigationCimPath && args.InvestigationEventAction == InvestigationEventAction.SetDataSource)
			{
				var eventValue = args.EventValue as List<object>;
				if (eventValue != null && eventValue.Count >= 2)
				{
					var dataConnection = eventValue[0] as CIMWorkspaceConnection;
					if (dataConnection != null)
					{
						var kgName = eventValue[1] as string;
						if (kgName != null)
						{
							DataConnection = dataConnection;
							KnowledgeGraphName = kgName;
							// Keeps the graph name stored in the item info in step with the
							// property, so later children copy the new name.
							ItemInfoHelper.UpdatePropertyValue(ref _itemInfoValue, KnowledgeGraphConstants.IIV_graphName, KnowledgeGraphName);

							// A meta folder is refreshed only if the new source supports
							// provenance, while every other node is always refreshed.
							if (Dataset == KnowledgeGraphItemType.MetaFolder && KnowledgeGraphModule.KGService_GetSupportsProvenance_IgnoreExceptions(XmlUtil.ToXml<CIMWorkspaceConnection>(this.DataConnection)))
							{
								await QueuedTask.Run(() => { Refresh(); });
							}
							else if (Dataset != KnowledgeGraphItemType.MetaFolder)
							{
								await QueuedTask.Run(() => { Refresh(); });
							}

							// Prefers the active pane when it is a project pane, otherwise uses
							// the first open project pane. Navigation is skipped when no project
							// pane is open.
							Pane pane = FrameworkApplication.Panes.ActivePane is ProjectPaneVM
								? FrameworkApplication.Panes.ActivePane
								: FrameworkApplication.Panes.OfType<ProjectPaneVM>().Select(pvvm => (Pane)pvvm).FirstOrDefault();
							if (pane is IProjectPaneNavigate projectPaneNavigate)
							{
								// The parent investigation is matched by exact ordinal comparison
								// of its Path with InvestigationCimPath.
								var parent = Project.Current?.GetItems<KnowledgeGraphInvestigationProjectItem>().Where((KnowledgeGraphInvestigationProjectItem iv) => string.Equals(iv.Path, InvestigationCimPath)).FirstOrDefault();
								if (parent != null)
									await projectPaneNavigate.BrowseToParentPathAsync(parent, null);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Unsubscribing here keeps a removed item from reacting to later investigation events.
		/// </summary>
		public override void OnRemoveFromProject()
		{
			base.OnRemoveFromProject();
			InvestigationEvent.Unsubscribe(OnInvestigationEvent);
		}

		public string KnowledgeGraphName { get; set; }

		// returns true to allow double-click to make/return view FROM project.
		protected internal override bool CanOpenView()
		{
			return true;
		}

		/// <summary>
		/// Because this is async void, all failures are caught here and turned into IsInvalid set
		/// to true. The order is: open the graph, recheck validity, then choose a view by Dataset.
		/// Provenance and meta-folder nodes open no view.
		/// </summary>
		protected internal async override void OnOpenView()
		{
			IsLoading = true;
			try
			{
				await KnowledgeGraphModule.OpenKnowledgeGraphAsync(InvestigationCimPath);

				// verify ok to continue - exception prevents next step!
				await UpdateIsInvalid();
				if (!IsInvalid)
				{
					if (Dataset == KnowledgeGraphItemType.Entity || Dataset == KnowledgeGraphItemType.Relationship)
					{
						KnowledgeGraphModule.OnKnowledgeGraphViewOpenItem();
					}
					else if (Dataset == KnowledgeGraphItemType.EntityFolder || Dataset == KnowledgeGraphItemType.RelationshipFolder)
					{
						KnowledgeGraphModule.OnKnowledgeGraphViewOpenFolder();
					}
					else if (Dataset == KnowledgeGraphItemType.Graph || Dataset == KnowledgeGraphItemType.FileKnowledgeGraph)
					{
						KnowledgeGraphModule.OnKnowledgeGraphViewOpen();
					}
				}
			}
			catch (Exception ex)
			{
				base.IsInvalid = true;
				System.Diagnostics.Trace.WriteLine("Failed to initialize Investigation. " + ex);
			}

			IsLoading = false;
		}

		/// <summary>
		/// Looked up from the module on every access, so it reflects whichever graph is currently
		/// loaded for the investigation.
		/// </summary>
		internal KnowledgeGraphModel KnowledgeGraphModel
		{
			get
			{
				return KnowledgeGraphModule.Current.GetKnowledgeGraph(InvestigationCimPath);
			}
		}
		public bool IsOpen { get; internal set; }

		public bool CanAddToMap(MapType? mapType)
		{
			return true;
		}

		/// <summary>
		/// The selection and map add are queued and not awaited, so this returns null before any
		/// layers have been added.
		/// </summary>
		public List<string> OnAddToMap(Map map)
		{
			QueuedTask.Run(() => {
				var namedSelection = KnowledgeGraphModule.GetNamedObjectSelection(ClickedFrom.ContextMenu, new List<Item>() { this }, esriSelectionType.TypesAndObjects, null).Result;
				KnowledgeGraphModule.AddToMap(map, namedSelection.SelectionByType, namedSelection.DataConnection).Wait();;
			});
			return null;
		}

		public List<string> OnAddToMap(Map map, ILayerContainerEdit groupLayer, int index)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// Uses the active map view's map. It does nothing when TypesList is null, which is the
		/// case until PrepareTypesList has run.
		/// </summary>
		public async Task AddToMap()
		{
			Map map = MapView.Active?.Map;
			if (this.TypesList != null)
			{
				await KnowledgeGraphModule.AddToMap(map, this.TypesList, this.DataConnection);
			}
		}

		public CIMWorkspaceConnection DataConnection { get; set; }

		/// <summary>
		/// Keys are type names, and each value is an empty list of object IDs.
		/// </summary>
		public Dictionary<string, List<long>> TypesList { get; private set; }

		public string InvestigationCimPath { get; internal set; }
		public string InvestigationName { get; internal set; }

		public bool? IsVersioned
		{
			get
			{
				return false;
			}
		}

		public bool? IsMultiBranchVersioning
		{
			get
			{
				return false;
			}
		}

		public bool? IsArchiveEnabled
		{
			get
			{
				return false;
			}
		}

		public bool? IsRegisteredWithGDB
		{
			get
			{
				return false;
			}
		}

		public bool? IsInFeatureDataset
		{
			get
			{
				return false;
			}
		}

		public bool? IsAttributedRelationship
		{
			get
			{
				return false;
			}
		}

		public bool? IsMxNRelationship
		{
			get
			{
				return false;
			}
		}

		public bool? IsCompressed
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Exposes the base item info through the interface. That item info has already passed
		/// through CleanItemInfo.
		/// </summary>
		ItemInfoValue IDatabaseItem.ItemInfoValue
		{
			get
			{
				return base.ItemInfoValue;
			}
		}

		/// <summary>
		/// Replaces TypesList with an empty dictionary even when input is not a list. Each element
		/// is cast to KnowledgeGraphProjectItem, so any other implementation of the interface
		/// throws.
		/// </summary>
		public async Task PrepareTypesList(object input)
		{
			TypesList = new Dictionary<string, List<long>>();
			List<IInternalKnowledgeGraphMapHelper>  selectedItems = input as List<IInternalKnowledgeGraphMapHelper>;
			if (selectedItems != null)
			{
				await QueuedTask.Run(() => {
					foreach (KnowledgeGraphProjectItem item in selectedItems)
					{
						//This is due to multi select in investigation pane
						DataConnection = item.DataConnection;
						// Graph-level items contribute their grandchildren (the types inside their
						// folders), folders contribute their children, and a type contributes its
						// own name. A name that appears twice simply reuses the same key.
						if (item.Dataset == KnowledgeGraphItemType.Graph ||
							item.Dataset == KnowledgeGraphItemType.FileKnowledgeGraph ||
							item.Dataset == KnowledgeGraphItemType.Investigation)
						{
							foreach (var childItem in item.GetItems())
							{
								foreach (var gItem in childItem.GetItems())
								{
									TypesList[gItem.Name] = new List<long>();
								}
							}
						}
						else if (item.Dataset == KnowledgeGraphItemType.EntityFolder ||
							item.Dataset == KnowledgeGraphItemType.RelationshipFolder)
						{
							foreach (var gItem in item.GetItems())
							{                             
								TypesList[gItem.Name] = new List<long>();                             
							}
						}
						else if (item.Dataset == KnowledgeGraphItemType.Entity ||
							item.Dataset == KnowledgeGraphItemType.Relationship)
						{
							TypesList[item.Name] = new List<long>();
						}
					}
				});
			}
		}
	}
}
