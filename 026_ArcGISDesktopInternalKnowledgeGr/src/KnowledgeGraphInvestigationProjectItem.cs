/*
 * Represents an investigation as a container item in the project catalog. Fetch builds up to four
 * children: the graph, a collections folder, a data-loading-configurations folder and a
 * filtered-find-paths-configurations folder. It caches each child in a field and reuses it on
 * later fetches. A SetDataSource event or a pull clears those fields and calls Refresh, so the
 * children are rebuilt with the new graph name and connection. Opening, renaming and adding to a
 * map are passed to KnowledgeGraphModule. The event handler is attached in EventSubscribe and
 * detached on removal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    #region Investigation as a project item within a Project

    public sealed partial class KnowledgeGraphInvestigationProjectItem : BaseKnowledgeGraphProjectItem, IProjectItem, IMappableItem,IProjectItemRename, IProjectItemEdit, IPortalProjectItem
    {
        /// <summary>
        /// Cached children. A null field makes the next Fetch create a new child, and a non-null
        /// one is reused as it is. OnInvestigationEvent and OnPull set all four back to null.
        /// </summary>
        private KnowledgeGraphProjectItem KgChild = null;
        private KnowledgeGraphCollectionsProjectItem CollectionsChild = null;
        private KnowledgeGraphDataLoadingConfigurationsProjectItem DataLoadingConfigurationsChild = null;
        private KnowledgeGraphFilteredFindPathsConfigurationsProjectItem FilteredFindPathsConfigurationsChild = null;

        /// <summary>
        /// The base class receives the item info with isContainer forced on. The investigation path
        /// comes from catalogPath, and the graph name is read from the item's stored properties
        /// under IIV_graphName.
        /// </summary>
        public KnowledgeGraphInvestigationProjectItem(ItemInfoValue itemInfoValue)
            : base(CleanItemInfo(itemInfoValue))
        {
            this.DisplayType = Properties.Resources.ProjectItem_DisplayType_Investigation;
            InvestigationCimPath = itemInfoValue.catalogPath;
            KnowledgeGraphName = ItemInfoHelper.GetPropertyValue(ref itemInfoValue, KnowledgeGraphConstants.IIV_graphName);
        }

        #region InvestigationEvents
        /// <summary>
        /// The constructor does not subscribe, so this call is needed before data-source changes
        /// reach the item. OnRemoveFromProject undoes it.
        /// </summary>
        public void EventSubscribe()
        {
            InvestigationEvent.Subscribe(OnInvestigationEvent);
        }

        /// <summary>
        /// The tuple comparison acts only on SetDataSource events for this investigation's own
        /// path. The payload must be a list holding a CIMWorkspaceConnection at index 0 and a graph
        /// name string at index 1; any other shape is ignored without an error.
        /// </summary>
        private async Task OnInvestigationEvent(InvestigationEventArgs args)
        {
            if ((args.InvestigationPath, args.InvestigationEventAction) == (InvestigationCimPath, InvestigationEventAction.SetDataSource))
            {

                     if (args.EventValue is List<object> eventValue && eventValue.Count >= 2)
                    {
                        if (eventValue[0] is CIMWorkspaceConnection cimwsc)
                        {
                            if (eventValue[1] is string graphName)
                            {
                                DataConnection = cimwsc;
                                KnowledgeGraphName = graphName;
                                // Stores the new name in the item's properties and commits it.
                                // Outside test mode it also updates the item cache. The connection
                                // is then sent to the service as XML.
                                ItemInfoHelper.UpdatePropertyValue(ref _itemInfoValue, KnowledgeGraphConstants.IIV_graphName, KnowledgeGraphName);
                                (this as IItemInternal).PropertiesXml = graphName;
                                (this as IItemInternal).Commit();
                                if (!FrameworkApplication.TestMode)
                                {
                                    ItemCacheFactory.Current.UpdateItemInfo(_itemInfoValue);
                                }
                                KnowledgeGraphModule.KnowledgeGraphService.SetDataConnection(Project.Current.ID, InvestigationCimPath, XmlUtil.ToXml(cimwsc));

                                // All children are dropped, so each is rebuilt with the new name
                                // and connection.
                                KgChild = null;
                                CollectionsChild = null;
                                DataLoadingConfigurationsChild = null;
                                FilteredFindPathsConfigurationsChild = null;

                                // Refresh runs on the QueuedTask thread because Fetch checks that
                                // it is on a worker thread.
                                await QueuedTask.Run(() => { Refresh(); });
                            
                                // The completion event is published only after the children have
                                // been rebuilt. It uses a different action from SetDataSource, so
                                // the filter at the top of this handler does not react to it
                                // again.
                                await InvestigationEvent.PublishAsync(new InvestigationEventArgs(InvestigationCimPath, new List<object>{ cimwsc , graphName}, InvestigationEventAction.SetDataSourceCompleteProjectItem));
                            }
                        }
                    }
               
            }
        }
        #endregion

        /// <summary>
        /// Sets isContainer to the string "True", so the catalog treats the investigation as an
        /// item with children.
        /// </summary>
        private static ItemInfoValue CleanItemInfo(ItemInfoValue iiv)
        {
            iiv.isContainer = true.ToString();
            return iiv;
        }

		#region BrowseProjectFilter
		/// <summary>
		/// Clears the current children and then adds back graph, collections, data loading and
		/// filtered find paths, in that order, creating only the ones whose cached field is null.
		/// If an exception occurs partway, it is traced, and the children already in results are
		/// still added. IsLoading is cleared in every case.
		/// </summary>
		protected internal override void Fetch(BrowseConcerns concerns)
		{
			Utilities.ThreadHelper.EnsureWorkerThread();

			base.Fetch(concerns);

			base.ClearChildren();

            List<Item> results = new List<Item>();

            try
            {
                if (this.KgChild == null)
                {

                    // Each newly created child gets a fresh upper-case GUID, so a child rebuilt
                    // after a reset has a new identity. The comma-joined propertyNames and
                    // propertyValues pair the graph name and the investigation URI by position.
                    ItemInfoValue iivKG = new ItemInfoValue
                    {
                        type = KnowledgeGraphConstants.IIV_KnowledgeGraph,
                        typeID = KnowledgeGraphConstants.KnowledgeGraphTypeID,
                        name = KnowledgeGraphName,
                        title = KnowledgeGraphName,
                        guid = System.Guid.NewGuid().ToString().ToUpper(),
                        catalogPath = "",
                        isContainer = KnowledgeGraphConstants.IIV_false,
                        propertyNames = KnowledgeGraphConstants.IIV_graphName + "," + KnowledgeGraphConstants.IIV_investigationURI,
                        propertyValues = KnowledgeGraphName + "," + InvestigationCimPath
                    };

                    // The child takes this item's Path as its investigation path and shares the
                    // current DataConnection. A connection change therefore reaches it only once
                    // the child is rebuilt.
                    KgChild = new KnowledgeGraphProjectItem(iivKG)
                    {
                        InvestigationCimPath = this.Path,
                        InvestigationName = this.Name,
                        ContextMenuID = KnowledgeGraphConstants.KnowledgeGraphMenuID,
                        Name = KnowledgeGraphName,
                        KnowledgeGraphName = KnowledgeGraphName,
                        DataConnection = DataConnection,
                        Dataset = KnowledgeGraphItemType.Graph
                    };
                }

                results.Add(KgChild);

                if (this.CollectionsChild == null)
                {
                    ItemInfoValue iivCF = new ItemInfoValue
                    {
                        type = Properties.Resources.Collections,
                        typeID = KnowledgeGraphConstants.KnowledgeGraphCollectionsFolderTypeID,
                        name = Properties.Resources.Collections,
                        title = Properties.Resources.Collections,
                        guid = System.Guid.NewGuid().ToString().ToUpper(),
                        catalogPath = "",
                        isContainer = KnowledgeGraphConstants.IIV_false,
                        propertyNames = KnowledgeGraphConstants.IIV_graphName + "," + KnowledgeGraphConstants.IIV_investigationURI,
                        propertyValues = KnowledgeGraphName + "," + InvestigationCimPath
                    };
                    // GroupSortOrder 1 here, against 0 for the two configuration folders, sets
                    // where the collections folder falls when the children are sorted.
                    CollectionsChild = new KnowledgeGraphCollectionsProjectItem(iivCF)
                    {
                        InvestigationCimPath = this.Path,
                        InvestigationName = this.Name,
                        ContextMenuID =KnowledgeGraphConstants.KnowledgeGraphItemPlaceHolderMenuID,
                        Name = KnowledgeGraphName,
                        KnowledgeGraphName = KnowledgeGraphName,
                        GroupSortOrder = 1,
                        DataConnection = DataConnection,
                        DisplayType = Properties.Resources.CollectionsFolder
                    };
                }
                results.Add(CollectionsChild);

                if (DataLoadingConfigurationsChild == null)
                {
                    // Both configuration folders are containers and carry only the investigation
                    // URI as a property, not the graph name.
                    ItemInfoValue iivDLC = new ItemInfoValue
                    {
                        type = KnowledgeGraphConstants.IIV_Folder,
                        typeID = KnowledgeGraphConstants.KnowledgeGraphDataLoadingConfigurationFolderTypeID,
                        name = Properties.Resources.LoadDataConfigurations,
                        title = Properties.Resources.LoadDataConfigurations,
                        guid = System.Guid.NewGuid().ToString().ToUpper(),
                        catalogPath = "",
                        isContainer = KnowledgeGraphConstants.IIV_true,
                        propertyNames = KnowledgeGraphConstants.IIV_investigationURI ?? "",
                        propertyValues = InvestigationCimPath
                    };

                    DataLoadingConfigurationsChild = new KnowledgeGraphDataLoadingConfigurationsProjectItem(iivDLC)
                    {
                        KnowledgeGraphName = KnowledgeGraphName,
                        InvestigationCimPath = this.Path,
                        GroupSortOrder = 0,
                        DataConnection = DataConnection,
                        ContextMenuID = KnowledgeGraphConstants.KnowledgeGraphDataLoadingConfigurationFolderMenuID,
                        DisplayType = Properties.Resources.ProjectItem_DisplayType_InvestigationFolder
                    };
                }
                results.Add(DataLoadingConfigurationsChild);

                if (FilteredFindPathsConfigurationsChild == null)
                {
                    ItemInfoValue iivFFPC = new ItemInfoValue
                    {
                        type = KnowledgeGraphConstants.IIV_Folder,
                        typeID = KnowledgeGraphConstants.KnowledgeGraphFilteredFindPathsConfigurationFolderTypeID,
                        name = Properties.Resources.FilteredFindPathsConfigurations,
                        title = Properties.Resources.FilteredFindPathsConfigurations,
                        guid = System.Guid.NewGuid().ToString().ToUpper(),
                        catalogPath = "",
                        isContainer = KnowledgeGraphConstants.IIV_true,
                        propertyNames = KnowledgeGraphConstants.IIV_investigationURI ?? "",
                        propertyValues = InvestigationCimPath
                    };

                    FilteredFindPathsConfigurationsChild = new KnowledgeGraphFilteredFindPathsConfigurationsProjectItem(iivFFPC)
                    {
                        KnowledgeGraphName = KnowledgeGraphName,
                        InvestigationCimPath = this.Path,
                        GroupSortOrder = 0,
                        DataConnection = DataConnection,
                        ContextMenuID = KnowledgeGraphConstants.KnowledgeGraphFilteredFindPathsConfigurationFolderMenuID,
                        DisplayType = Properties.Resources.ProjectItem_DisplayType_InvestigationFolder
                    };
                }
                results.Add(FilteredFindPathsConfigurationsChild);

                //do not remove the try/catch we don't want to break anybody if something goes south.
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            finally
            {
                IsLoading = false;
            }


                // results can be empty only when the first child fails to build.
                if (results.Count > 0)
            {
                AddRangeToChildren(results);   //by default, don't sort now. It will be sorted when shown.
            }

        }
		#endregion

        /// <summary>
        /// An investigation can always be opened in a view.
        /// </summary>
        protected internal override bool CanOpenView()
        {
            return true;
        }

        /// <summary>
        /// While the knowledge graph is being opened, IsLoading stays true. Because the method is
        /// async void, a failure is caught and traced here instead of being passed to the caller,
        /// and IsLoading is reset afterwards on both paths.
        /// </summary>
        protected internal override async void OnOpenView()
        {
            IsLoading = true;
            try
            {
                await KnowledgeGraph.KnowledgeGraphModule.OpenKnowledgeGraphAsync(InvestigationCimPath);
                KnowledgeGraph.KnowledgeGraphModule.OnKnowledgeGraphViewOpenInternal();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Failed to initialize Investigation. " + ex);
            }
            IsLoading = false;
        }

        #region IProjectItemRename

        public bool CanRename => true;

        /// <summary>
        /// The preview is built on the QueuedTask thread.
        /// </summary>
        public Task<ItemInfoValue> PreviewRenameAsync(string newName)
        {
            return QueuedTask.Run(() => (this as IProjectItemRename).PreviewRename(newName));
        }

        /// <summary>
        /// Takes the current item info and replaces only its name, for display before the rename is
        /// applied.
        /// </summary>
        public ItemInfoValue PreviewRename(string newName)
        {
            var preview = base.ItemInfoValue;
            preview.name = newName;
            return preview;
        }

        /// <summary>
        /// Runs the rename on the QueuedTask thread, which Rename requires.
        /// </summary>
        public Task RenameAsync(string newName)
        {
            return QueuedTask.Run(() => (this as IProjectItemRename).Rename(newName));
        }

        /// <summary>
        /// Throws when called off the expected thread. The rename itself is done by
        /// KnowledgeGraphModule using the project ID and the investigation path, and any exception
        /// is passed on to the caller.
        /// </summary>
        public void Rename(string newName)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            try
            {
                var info = base.ItemInfoValue;
                info.name = newName;
                KnowledgeGraphModule.RenameInvestigation(Project.Current.ID,InvestigationCimPath, newName);
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region IMappableItem

        /// <summary>
        /// Every map type is accepted.
        /// </summary>
        public bool CanAddToMap(MapType? mapType)
        {
            return true;
        }

        /// <summary>
        /// Starts the work on the QueuedTask and returns null immediately without waiting for it.
        /// Inside the task, it builds a types-and-objects selection for this item as if it came
        /// from the context menu, then blocks until that selection has been added to the map.
        /// </summary>
        public List<string> OnAddToMap(Map map)

        {
            QueuedTask.Run( () =>
            {
                NamedObjectSelection namedObjectSelection = KnowledgeGraphModule.GetNamedObjectSelection(ClickedFrom.ContextMenu, new List<Item>() { this }, esriSelectionType.TypesAndObjects, null).Result;

                KnowledgeGraphModule.AddToMap(map, namedObjectSelection.SelectionByType, namedObjectSelection.DataConnection).Wait();
            });
            return null;
        }

        /// <summary>
        /// Adding into a specific group layer at an index is not supported and always throws.
        /// </summary>
        public List<string> OnAddToMap(Map map, ILayerContainerEdit groupLayer, int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reloads DataConnection from the investigation path. The cached children keep the
        /// connection they already had.
        /// </summary>
        internal async Task UpdateDataConnection()
        {
            DataConnection = await DataConnectionHelper.GetDataConnectionFromInvestigationCimPath(InvestigationCimPath);
        }

        #endregion

        #region IProjectItem

        /// <summary>
        /// Keeps the title the same as the name.
        /// </summary>
        public void SetName(string newName)
        {
            this.Name = newName;
            this.Title = newName;
        }

        /// <summary>
        /// This method and SetType, SetDefault, SetSourceUri and SetSourceModifiedTime have empty
        /// bodies, so calling them leaves the item unchanged.
        /// </summary>
        public void SetPath(string path)
        {
        }

        public void SetType(string type)
        {
        }

        public void SetDefault(bool isDefault)
        {
        }

        public void SetInvalid(bool isInvalid)
        {
            IsInvalid = isInvalid;
        }

        public void SetSourceUri(string uri)
        {
        }

        public void SetSourceModifiedTime(TimeInstant lastModifiedTime)
        {
        }
        #endregion

        #region Remove

        /// <summary>
        /// Detaches the event handler, so a removed item no longer reacts to data-source changes.
        /// </summary>
        public override void OnRemoveFromProject()
        {
            base.OnRemoveFromProject();
            InvestigationEvent.Unsubscribe(OnInvestigationEvent);
        }

        #endregion Remove

        #region Pull

        /// <summary>
        /// First announces a forced refresh, then drops the cached children. On the QueuedTask it
        /// reloads the connection, reads the investigation name from the service, and updates the
        /// item cache, the title and the item info. The service name taken from the connection
        /// becomes the new graph name. Finally it stores that name and calls Refresh, so Fetch
        /// rebuilds the children with the new values.
        /// </summary>
        public async void OnPull()
        {
            await InvestigationEvent.PublishAsync(new InvestigationEventArgs(InvestigationCimPath, null, InvestigationEventAction.ForcedRefresh));

            KgChild = null;
            CollectionsChild = null;
            DataLoadingConfigurationsChild = null;
            FilteredFindPathsConfigurationsChild = null;
            KnowledgeGraphName = await QueuedTask.Run<string>(async () =>
            {

                DataConnection = await DataConnectionHelper.GetDataConnectionFromInvestigationCimPath(InvestigationCimPath);
                Name = KnowledgeGraphModule.KnowledgeGraphService.GetInvestigationName(Project.Current.ID, InvestigationCimPath);
                // RenameItem is called after Name has been set, so the cache sees the name just
                // read from the service.
                ItemCacheFactory.Current.RenameItem(this);
                Title = Name;
                _itemInfoValue.name = Name;
                _itemInfoValue.title = Name;
                ItemCacheFactory.Current.UpdateItemInfo(_itemInfoValue);

                return KnowledgeGraphModule.KnowledgeGraphService.GetServiceNameFromDataConnection(XmlUtil.ToXml(DataConnection));
            });

            ItemInfoHelper.UpdatePropertyValue(ref _itemInfoValue, KnowledgeGraphConstants.IIV_graphName, KnowledgeGraphName); //we need this to NOT be null.

            // Refresh is run on the QueuedTask thread because Fetch requires a worker thread.
            await QueuedTask.Run(() => { Refresh(); });    // needed to work
        }
        #endregion

        /// <summary>
        /// Deleting goes through the same path as removal, which also detaches the event handler.
        /// </summary>
        public void Delete()
        {
            OnRemoveFromProject();
        }

    }
    #endregion



}
