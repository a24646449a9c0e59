using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.KnowledgeGraph;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Represents the Knowledge Graph Data Loading Configurations Project Item
    /// </summary>
    public sealed class KnowledgeGraphDataLoadingConfigurationsProjectItem : KnowledgeGraphBaseProjectItem
    {
        /// <summary>
        /// Cache of child items keyed by name; null until the first fetch or the first added event,
        /// and rebuilt on every fetch.
        /// </summary>
        private List<KnowledgeGraphDataLoadingConfigurationProjectItem> _dataLoadingConfigurations;

        /// <summary>
        /// Constructs KnowledgeGraphDataLoadingConfigurationsProjectItem
        /// </summary>
        /// <param name="itemInfoValue"></param>
        public KnowledgeGraphDataLoadingConfigurationsProjectItem(ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue) : base(CleanItemInfo(itemInfoValue))
        {
            // The container takes its catalog path as the investigation path, so incoming events
            // are matched against it.
            DisplayType = Properties.Resources.ProjectItem_DisplayType_LoadDataConfigurations;
            InvestigationCimPath = itemInfoValue.catalogPath;
            KnowledgeGraphName = ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetPropertyValue(ref itemInfoValue, KnowledgeGraphConstants.IIV_graphName);
            // Subscribes for the life of this item; only events whose source equals
            // InvestigationCimPath are acted on.
            DataLoadingConfigurationChangedEvent.Subscribe(DataLoadingConfigurationChanged, false);
        }

        /// <summary>
        /// Runs before the base constructor sees the info, so the base builds this item as a
        /// container that can hold children.
        /// </summary>
        private static ESRI.ArcGIS.ItemIndex.ItemInfoValue CleanItemInfo(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv)
        {
            // force the itemInfoValue to be a container
            iiv.isContainer = bool.TrueString;
            return iiv;
        }

        /// <summary>
        /// TargetItems[0] is always the setup name; on rename TargetItems[1] is the new name. An
        /// empty TargetItems throws here.
        /// </summary>
        private void DataLoadingConfigurationChanged(DataLoadingConfigurationChangedEventArgs args)
        {
            if (args.Source == InvestigationCimPath)
            {
                KnowledgeGraphDataLoadingConfigurationProjectItem dlcConfigProjectItem = null;

                switch (args.Operation)
                {
                    case CRUDOperation.Added:
                        // Guid and catalogPath are fresh random values, so they never match
                        // earlier items; children are identified by name instead.
                        var iiv = new ESRI.ArcGIS.ItemIndex.ItemInfoValue
                        {
                            type = KnowledgeGraphConstants.IIV_KnowledgeGraphDataLoadingConfiguration,
                            typeID = KnowledgeGraphConstants.KnowledgeGraphDataLoadingConfigurationTypeID,
                            name = args.TargetItems[0],
                            title = args.TargetItems[0],
                            guid = System.Guid.NewGuid().ToString().ToUpper(),
                            catalogPath = System.Guid.NewGuid().ToString().ToUpper(),
                            isContainer = KnowledgeGraphConstants.IIV_false,
                            propertyNames = $"{KnowledgeGraphConstants.IIV_graphName},{KnowledgeGraphConstants.IIV_investigationURI}",
                            propertyValues = $"{KnowledgeGraphName},{InvestigationCimPath}"
                        };

                        dlcConfigProjectItem = new KnowledgeGraphDataLoadingConfigurationProjectItem(iiv)
                        {
                            ContextMenuID = KnowledgeGraphConstants.KnowledgeGraphDataLoadingConfigurationItemMenuID,
                            Name = args.TargetItems[0],
                            Title = args.TargetItems[0],
                            DataConnection = DataConnection
                        };

                        // An add can arrive before any fetch, so the cache is created lazily here.
                        _dataLoadingConfigurations = _dataLoadingConfigurations ?? new List<KnowledgeGraphDataLoadingConfigurationProjectItem>();
                        _dataLoadingConfigurations.Add(dlcConfigProjectItem);

                        // Adds to the cache and the children, but does not check for a duplicate
                        // name; a second add with the same name gives two children.
                        AddRangeToChildren(new[] { dlcConfigProjectItem });
                        break;
                    case CRUDOperation.Deleted:
                        try
                        {
                            // Deletion is by name only; if no child has that name, nothing
                            // changes.
                            Item child = GetChildren().FirstOrDefault(it => it.Name == args.TargetItems[0]);
                            if (child != null)
                            {
                                dlcConfigProjectItem = _dataLoadingConfigurations?.FirstOrDefault(dlcConfigItem => dlcConfigItem.Name == args.TargetItems[0]);
                                if (dlcConfigProjectItem != null)
                                {
                                    _dataLoadingConfigurations?.Remove(dlcConfigProjectItem);
                                    // The child is removed from the project and the item cache is
                                    // notified, so open views drop the entry.
                                    Project.Current.RemoveItem(dlcConfigProjectItem);
                                    ArcGIS.Desktop.Internal.Core.ItemCacheFactory.Current.ChildrenRemoved(this, new Item[] { dlcConfigProjectItem });
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // ignore
                            System.Diagnostics.Trace.TraceError(ex.Message);
                        }
                        break;
                    // Content changes do not alter the name, so the tree needs no update.
                    case CRUDOperation.Updated:
                        break;
                    case CRUDOperation.Renamed:
                        try
                        {
                            Item child = GetChildren().FirstOrDefault(it => it.Name == args.TargetItems[0]);
                            if (child != null)
                            {
                                // Renames in place, keeping the same item object; the cache entry
                                // is the same object only if it was not rebuilt since.
                                child.Name = args.TargetItems[1];
                                child.Title = args.TargetItems[1];
                                // Refresh is marshalled to the UI thread and blocks until it
                                // completes, because the event may arrive on another thread.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    Refresh();
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            // ignore
                            System.Diagnostics.Trace.TraceError(ex.Message);
                        }
                        break;
                    default:
                        // Unknown operations are ignored.
                        return;
                }
            }
        }

        /// <summary>
        /// Refreshes this container using the supplied refresh concerns
        /// </summary>
        /// <param name="concerns"></param>
        protected internal override void Fetch(ArcGIS.Desktop.Internal.Core.BrowseConcerns concerns)
        {
            // The service call below blocks, so fetching must never run on the UI thread.
            Utilities.ThreadHelper.EnsureWorkerThread();

            base.Fetch(concerns);

            // Children are cleared before loading, so a failed load leaves the container empty
            // rather than stale.
            ClearChildren();

            try
            {
                if (_dataLoadingConfigurations == null)
                {
                    _dataLoadingConfigurations = new List<KnowledgeGraphDataLoadingConfigurationProjectItem>();
                }
                else
                {
                    _dataLoadingConfigurations.Clear();
                }

                var project = Project.Current;
                if (project != null)
                {
                    // Starts empty so that a failing service call yields no children instead of
                    // aborting the fetch.
                    string[] dlcConfigs = new string[0];
                    try
                    {
                        // Names come from the graph service per project and investigation; each
                        // name becomes one child.
                        dlcConfigs = ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphModule.KGService_GetAllLoadDataConfigNames(project.ID, InvestigationCimPath);
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.TraceError(e.Message);
                    }

                    foreach (var item in dlcConfigs)
                    {
                        var iiv = new ESRI.ArcGIS.ItemIndex.ItemInfoValue
                        {
                            type = KnowledgeGraphConstants.IIV_KnowledgeGraphDataLoadingConfiguration,
                            typeID = KnowledgeGraphConstants.KnowledgeGraphDataLoadingConfigurationTypeID,
                            name = item,
                            title = item,
                            guid = System.Guid.NewGuid().ToString().ToUpper(),
                            catalogPath = System.Guid.NewGuid().ToString().ToUpper(),
                            isContainer = KnowledgeGraphConstants.IIV_false,
                            propertyNames = $"{KnowledgeGraphConstants.IIV_graphName},{KnowledgeGraphConstants.IIV_investigationURI}",
                            propertyValues = $"{KnowledgeGraphName},{InvestigationCimPath}"
                        };
                        // Unlike the added path, Title is not set here, only Name.
                        KnowledgeGraphDataLoadingConfigurationProjectItem dlcConfigProjectItem = new KnowledgeGraphDataLoadingConfigurationProjectItem(iiv)
                        {
                            ContextMenuID = KnowledgeGraphConstants.KnowledgeGraphDataLoadingConfigurationItemMenuID,
                            Name = item,
                            DataConnection = DataConnection
                        };
                        _dataLoadingConfigurations.Add(dlcConfigProjectItem);
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            finally
            {
                // Cleared even on failure, so the container never stays marked as loading.
                IsLoading = false;
            }

            // Children are added in one batch after loading; with no names nothing is added.
            if (_dataLoadingConfigurations != null && _dataLoadingConfigurations.Count > 0)
            {
                AddRangeToChildren(_dataLoadingConfigurations);
            }
        }
    }
}
