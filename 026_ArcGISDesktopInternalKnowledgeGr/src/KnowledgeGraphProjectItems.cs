/*
 * Two browse items model the saved query definitions of one investigation: a container whose
 * children are the queries, and a leaf for each query that can be renamed. The container rebuilds
 * its shared _queries list in Fetch from the knowledge graph service on a worker thread. After
 * that it keeps the list and its children in step by handling QueryDefinitionChangedEvent for its
 * own investigation path. A leaf's Rename calls the module first and, only on success, publishes a
 * Renamed event with clones of the definition before and after, which the container uses to find
 * and retitle its copy. The searches item holds no state.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.KnowledgeGraph;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class KnowledgeGraphQueriesProjectItem : KnowledgeGraphBaseProjectItem, IInternalChildUniqueHelper
    {
        /// <summary>
        /// Cached leaf items, created on demand by either Fetch or an Added event, whichever comes
        /// first. Fetch clears and refills the list, while events add, remove or retitle entries,
        /// so IsChildUnique and later lookups see current names without a refetch.
        /// </summary>
        private List<KnowledgeGraphQueryProjectItem> _queries;

        public KnowledgeGraphQueriesProjectItem(ItemInfoValue iiv) : base(CleanItemInfo(iiv))
        {
            // Subscribing in the constructor means events are handled even before the first Fetch,
            // which is why the handler creates _queries on demand.
            QueryDefinitionChangedEvent.Subscribe(QueryDefinitionChanged);
        }

        public bool IsChildUnique(object child)
        {
            // Only string names are checked; any other child is reported as not unique.
            if (child is not string queryName)
                return false;

            // Uses string equality, which is case-sensitive, so with a cached "Query1" the name
            // "query1" still counts as unique.
            return !_queries.Any(x => x.Name == queryName);
        }

        private Task QueryDefinitionChanged(QueryDefinitionChangedEventArgs obj)
        {
            // Events for other investigations are ignored; the source is compared to this item's
            // path as a plain string.
            if (obj.Source == InvestigationCimPath)
            {
                switch (obj.Operation)
                {
                    case CRUDOperation.Added:
                        // Only the first targeted definition is added. The guid and catalog path
                        // are fresh uppercase GUIDs. The property names and values are
                        // comma-joined in the same order, so the graph name lines up with the
                        // graph name key and this path with the investigation URI key.
                        var iiv = new ItemInfoValue()
                        {
                            type = KnowledgeGraphConstants.IIV_KnowledgeGraphQueryDefintion,
                            typeID = KnowledgeGraphConstants.KnowledgeGraphQueryDefinitionTypeID,
                            name = obj.TargettedItems[0].Name,
                            title = obj.TargettedItems[0].Name,
                            guid = System.Guid.NewGuid().ToString().ToUpper(),
                            catalogPath = System.Guid.NewGuid().ToString().ToUpper(),
                            isContainer = KnowledgeGraphConstants.IIV_false,
                            propertyNames = $"{KnowledgeGraphConstants.IIV_graphName},{KnowledgeGraphConstants.IIV_investigationURI}",
                            propertyValues = $"{KnowledgeGraphName},{InvestigationCimPath}"
                        };
                        KnowledgeGraphQueryProjectItem query = new KnowledgeGraphQueryProjectItem(iiv)
                        {
                            ContextMenuID = KnowledgeGraphConstants.KnowledgeGraphQueryDefinitionItemMenuID,
                            Name = obj.TargettedItems[0].Name,
                            Title = obj.TargettedItems[0].Name,
                            QueryDef = obj.TargettedItems[0],
                            DataConnection = DataConnection,
                            Dataset = KnowledgeGraphItemType.QueryDefinition,
                            InvestigationCimPath = InvestigationCimPath
                        };
                        if(_queries == null)
                        {
                            _queries = new List<KnowledgeGraphQueryProjectItem>();
                        }
                        _queries.Add(query);
                        // Appends the new leaf to the displayed children directly, without
                        // refetching from the service.
                        AddRangeToChildren(new[] { query });
                        break;
                    case CRUDOperation.Deleted:
                        try
                        {
                            // Removed items are collected so the item cache is told once, with all
                            // of them, instead of once per definition.
                            List<KnowledgeGraphQueryProjectItem> itemsRemoved = new List<KnowledgeGraphQueryProjectItem>();
                            foreach (var item in obj.TargettedItems)
                            {
                                // An item is removed only when both a child and a cached query
                                // carry the name; a name found in just one of them is skipped.
                                var toBeRemoved = GetChildren().FirstOrDefault(t => t.Name.Equals(item.Name));
                                if (toBeRemoved != null)
                                {
                                    var qpi = _queries.FirstOrDefault(q => q.Name.Equals(item.Name));
                                    if (qpi != null)
                                    {
                                        _queries.Remove(qpi);
                                        Project.Current.RemoveItem(qpi);
                                        itemsRemoved.Add(qpi);
                                    }
                                }
                            }
                            if (itemsRemoved.Count > 0)
                            {
                                ItemCacheFactory.Current.ChildrenRemoved(this, itemsRemoved.ToArray());
                            }
                        }
                        catch (Exception e)
                        {
                            // Errors are traced and not rethrown; if one occurs partway through
                            // the loop, the cache notification at the end is not reached.
                            Trace.TraceError(e.Message);
                        }
                        break;
                    case CRUDOperation.Updated:
                        // Only the definition object is swapped; name and title stay as they were,
                        // and no child or cache notification is raised.
                        var q = _queries?.FirstOrDefault(qd => qd.Name.Equals(obj.TargettedItems[0].Name));
                        if(q != null)
                        {
                            q.QueryDef = obj.TargettedItems[0];
                        }
                        break;
                    case CRUDOperation.Renamed:
                        try
                        {
                            // The first targeted item is the old definition and the second is the
                            // new one. Either name is accepted because the leaf that published the
                            // rename has already set its own Name to the new value, and that leaf
                            // may be the same instance held here.
                            var renamed = _queries.FirstOrDefault(qd => qd.Name.Equals(obj.TargettedItems[0].Name) || qd.Name.Equals(obj.TargettedItems[1].Name));
                            if (renamed != null)
                            {
                                renamed.Name = obj.TargettedItems[1].Name;
                                renamed.Title = obj.TargettedItems[1].Name;
                                // Invoke marshals Refresh onto the UI dispatcher thread and waits
                                // for it to finish, since this handler may run on another thread.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    this.Refresh();
                                });
                            }
                        }
                        catch (Exception e)
                        {
                            Trace.TraceError(e.Message);
                        }
                        break;
                }
            }
            // All the work above is synchronous, so a completed task is returned.
            return Task.CompletedTask;
        }

        private static ESRI.ArcGIS.ItemIndex.ItemInfoValue CleanItemInfo(ItemInfoValue iiv)
        {
            // Forces the container flag to "True" before the base constructor receives the item
            // info, whatever value the caller passed.
            iiv.isContainer = true.ToString();
            return iiv;
        }

        protected internal override void Fetch(BrowseConcerns concerns)
        {
            // Fetch has to run on a worker thread; the helper checks this before any service
            // calls.
            Utilities.ThreadHelper.EnsureWorkerThread();

            base.Fetch(concerns);

            // Children are cleared first and re-added from _queries at the end, so a fetch
            // replaces the list rather than merging into it.
            ClearChildren();
            try
            {
                if (_queries == null)
                {
                    _queries = new List<KnowledgeGraphQueryProjectItem>();
                }
                _queries.Clear();
                if (Project.Current != null)
                {
                    // The names come from the service for this project and investigation; each
                    // name is then resolved to its full definition.
                    var tmp = KnowledgeGraphModule.KnowledgeGraphService.GetAllQueryDefinitionNames(Project.Current.ID, this.InvestigationCimPath);
                    foreach (var qn in tmp)
                    {
                        var def = Utilities.QueryDefinitionHelper.GetQueryDefinition(Project.Current, InvestigationCimPath, qn);
                        var kgtype = new KnowledgeGraphQueryProjectItem(new ItemInfoValue()
                        {
                            type = KnowledgeGraphConstants.IIV_KnowledgeGraphQueryDefintion,
                            typeID = KnowledgeGraphConstants.KnowledgeGraphQueryDefinitionTypeID,
                            name = def.Name,
                            title = def.Name,
                            guid = System.Guid.NewGuid().ToString().ToUpper(),
                            catalogPath = System.Guid.NewGuid().ToString().ToUpper(),
                            isContainer = KnowledgeGraphConstants.IIV_false,
                            propertyNames = $"{KnowledgeGraphConstants.IIV_graphName},{KnowledgeGraphConstants.IIV_investigationURI}",
                            propertyValues = $"{KnowledgeGraphName},{InvestigationCimPath}"
                        })
                        {
                            ContextMenuID = KnowledgeGraphConstants.KnowledgeGraphQueryDefinitionItemMenuID,
                            Name = def.Name,
                            DataConnection = DataConnection,
                            Dataset = KnowledgeGraphItemType.QueryDefinition,
                            InvestigationCimPath = this.InvestigationCimPath,
                            QueryDef = def,
                        };
                        _queries.Add(kgtype);
                    }
                }

            }
            catch (Exception e)
            {
                // On failure the message goes to the trace output and fetching stops, but queries
                // already built stay in _queries and are still added below. For example, if the
                // third of five definitions fails, the first two still appear.
                Trace.WriteLine(e.Message);
            }
            finally
            {
                // IsLoading is cleared whether or not the rebuild succeeded.
                this.IsLoading = false;
            }

            // Children are added only when at least one query was built.
            if (_queries?.Count > 0)
            {
                AddRangeToChildren(_queries, false);
            }
        }
    }

    /// <summary>
    /// Leaf item for one query definition. The container finds leaves by comparing Name with event
    /// definition names, so Name tracks QueryDef.Name.
    /// </summary>
    internal class KnowledgeGraphQueryProjectItem : ProjectItemInfoCrawl, IProjectItemRename
    {
        public KnowledgeGraphQueryProjectItem(ItemInfoValue iiv) : base(CleanItemInfo(iiv))
        {
        }

        public KnowledgeGraphItemType Dataset { get; set; }

        public string InvestigationCimPath { get; internal set; }

        public string InvestigationName { get; internal set; }

        public string KnowledgeGraphName { get; internal set; }

        public CIMWorkspaceConnection DataConnection { get; internal set; }

        private static ESRI.ArcGIS.ItemIndex.ItemInfoValue CleanItemInfo(ItemInfoValue iiv)
        {
            // Forces the container flag to "False", overriding any value callers set.
            iiv.isContainer = false.ToString();
            return iiv;
        }

        public bool CanRename
        {
            get
            {
                return true;
            }
        }

        public CIMKnowledgeGraphQueryDefinition QueryDef { get; internal set; }

        public ItemInfoValue PreviewRename(string newName)
        {
            var originalItemInfoValue = ItemInfoValue;
            // Returns the item info with both name and title set to the proposed name; the
            // module's stored query is not renamed.
            originalItemInfoValue.name = newName;
            originalItemInfoValue.title = originalItemInfoValue.name;
            return originalItemInfoValue;
        }

        public Task<ItemInfoValue> PreviewRenameAsync(string newName)
        {
            // Same as PreviewRename, wrapped in a task that has already completed.
            var originalItemInfoValue = ItemInfoValue;
            originalItemInfoValue.name = newName;
            originalItemInfoValue.title = originalItemInfoValue.name;
            return Task.FromResult(originalItemInfoValue);
        }

        public void Rename(string newName)
        {
            var proj = ArcGIS.Desktop.Core.Project.Current;
            if (proj != null)
            {
                bool success = true;

                // The old name is captured before the queued work so the module can find the
                // existing definition.
                string previous = this.Name;

                var tsk = QueuedTask.Run(() =>
                {
                    success = KnowledgeGraphModule.RenameQuery(proj.ID, newName, previous, InvestigationCimPath);
                });

                // Wait blocks the caller until the module rename finishes, so success is read only
                // after the queued task has set it.
                tsk.Wait();
                if (success)
                {

                    Title = newName;
                    Name = newName;

                    // Clones taken on either side of the name change give subscribers separate
                    // before and after definitions; the container reads the old name from the
                    // first and the new name from the second.
                    var before = QueryDef.Clone();
                    QueryDef.Name = newName;
                    var after = QueryDef.Clone();
                    QueryDefinitionChangedEvent.Publish(new QueryDefinitionChangedEventArgs(InvestigationCimPath, CRUDOperation.Renamed, before, after));

                    // Marks the project as having unsaved changes.
                    Project.Current?.SetDirty(true);
                }
            }
        }

        public Task RenameAsync(string newName)
        {
            // Runs the synchronous Rename on the QueuedTask thread and returns that task.
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => Rename(newName));
        }
    }

    internal class KnowledgeGraphSearchesProjectItem
    {
        public KnowledgeGraphSearchesProjectItem() { }
    }
}
