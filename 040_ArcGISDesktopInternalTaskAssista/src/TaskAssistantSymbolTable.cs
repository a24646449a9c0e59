/*
 * Keeps a shared, static table of task parameters (CurrentSymbols) in step with the open project.
 * Each entry is keyed by a key derived from the item's URI or path.
 * AddCurrentProjectItemsToCurrentSymbols fills the table from the project's maps, their layers and
 * standalone tables, its layouts, and the tools in its toolboxes. Once SubscribeToEvents has run,
 * project, map and map member events keep the table current. Additions create entries or mark
 * existing ones as in the project, removals only clear that flag, and name changes rename the
 * entry. The refresh and every handler return early while CurrentSymbols is null, so it must be
 * assigned first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System.Collections.Specialized;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.IO;
using System.Xml.Linq;
using ArcGIS.Desktop.TaskAssistant;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using TaskDataType = ArcGIS.Desktop.Internal.TaskAssistant.ParameterType;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
    internal class TaskAssistantSymbolTable : Dictionary<Guid, Dictionary<string, TaskAssistantParameter>>
    {
        #region Singleton

        private static TaskAssistantSymbolTable _instance;
        /// <summary>
        /// Created lazily on first access. The handlers and helpers in this class work on the
        /// static CurrentSymbols rather than on this instance's own dictionary contents.
        /// </summary>
        public static TaskAssistantSymbolTable Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TaskAssistantSymbolTable();
                }
                return _instance;
            }
        }

        #endregion Singleton

        #region Event Handlers

        /// <summary>
        /// The handlers are static methods, so they stay attached until UnsubscribeToEvents
        /// detaches the same set. Calling this twice without unsubscribing in between would run
        /// each handler twice for each event.
        /// </summary>
        public static void SubscribeToEvents()
        {
            ProjectItemsChangedEvent.Subscribe(OnProjectChanged);
            MapPropertyChangedEvent.Subscribe(OnMapPropertyChanged);
            MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged);

            LayersAddedEvent.Subscribe(OnLayerAdded);
            LayersRemovedEvent.Subscribe(OnLayerRemoved);
            StandaloneTablesAddedEvent.Subscribe(OnStandaloneTableAdded);
            StandaloneTablesRemovedEvent.Subscribe(OnStandaloneTableRemoved);
        }

        public static void UnsubscribeToEvents()
        {
            ProjectItemsChangedEvent.Unsubscribe(OnProjectChanged);
            MapPropertyChangedEvent.Unsubscribe(OnMapPropertyChanged);
            MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertyChanged);

            LayersAddedEvent.Unsubscribe(OnLayerAdded);
            LayersRemovedEvent.Unsubscribe(OnLayerRemoved);
            StandaloneTablesAddedEvent.Unsubscribe(OnStandaloneTableAdded);
            StandaloneTablesRemovedEvent.Unsubscribe(OnStandaloneTableRemoved);
        }

        /// <summary>
        /// Event handler for when the value of a map property changes.
        /// </summary>
        /// <param name="obj">Event arguments for the event.</param>
        private static void OnMapPropertyChanged(MapPropertyChangedEventArgs obj)
        {
            if (obj == null || obj.Maps == null)
                return;

            // Only renames matter here, because the symbol entry stores the display name. Other
            // map property changes leave the table as it is.
            if (!obj.EventHints.Contains(MapEventHint.Name))
                return;

            if (CurrentSymbols == null)
                return;

            // Live maps can only ever have a single map presented in the Project Events
            Map map = obj.Maps.FirstOrDefault();
            if (map == null)
                return;

            // The lookup compares lowercased keys with a linear scan over the values. So "Map1"
            // and "map1" count as the same entry even if the dictionary keys differ in case.
            string key = BuildParameterKey(map.URI);
            if (!string.IsNullOrEmpty(key))
            {
                TaskAssistantParameter p = CurrentSymbols.Values.FirstOrDefault(p => p.Key.ToLower() == key.ToLower());
                if (p != null)
                {
                    p.Name = map.Name;
                }
            }
        }

        /// <summary>
        /// Renames the entry of each layer or standalone table in the event. Other kinds of map
        /// member are skipped, and members whose URI gives an empty key are ignored.
        /// </summary>
        private static void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs obj)
        {
            if (obj == null || obj.MapMembers == null)
                return;

            if (!obj.EventHints.Contains(MapMemberEventHint.Name))
                return;

            if (CurrentSymbols == null)
                return;

            foreach (MapMember mapMember in obj.MapMembers)
            {
                if (mapMember is Layer || mapMember is StandaloneTable)
                {
                    string key = BuildParameterKey(mapMember.URI);
                    if (!string.IsNullOrEmpty(key))
                    {
                        TaskAssistantParameter p = CurrentSymbols.Values.FirstOrDefault(p => p.Key.ToLower() == key.ToLower());
                        if (p != null)
                        {
                            p.Name = mapMember.Name;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reacts to project items being added or removed. Maps, layouts and geoprocessing items
        /// get entries on Add; on Remove, matching entries only have IsInCurrentProject cleared.
        /// Entries are never deleted, so a re-added item reuses its earlier entry with its parent
        /// and description intact.
        /// </summary>
        private static async void OnProjectChanged(ProjectItemsChangedEventArgs args)
        {
            if (args == null)
                return;

            // Takes a local copy because the awaits below can yield. Later steps then keep writing
            // to the table that was current when the event arrived, even if CurrentSymbols is
            // reassigned meanwhile.
            Dictionary<string, TaskAssistantParameter> symbols = CurrentSymbols;
            if (symbols == null)
                return;

            Item item = args.ProjectItem;
            if (item == null)
                return;

            if (args.Action == NotifyCollectionChangedAction.Add)
            {
                string key = BuildParameterKey(item.Path);
                if (string.IsNullOrEmpty(key))
                    return;

                if (item is MapProjectItem)
                {
                    if (!symbols.ContainsKey(key))
                    {
                        // For maps and layouts, the item description becomes the parameter
                        // description; for layers and tables, the name is used in both places.
                        symbols.Add(key, new TaskAssistantParameter(key, "esriDTMap", item.Path, item.Name, item.Description, true));
                    }
                    else
                    {
                        symbols[key].IsInCurrentProject = true;
                    }

                    // Add layers & tables now so that f.symbology.RenderLayer is defined when map project items is the user chooses CONDITIONALLY_AVAILABLE
                    Map map = await TaskAssistantModule.MappingInternal.GetMapAsync(item.Path);
                    if (map != null)
                    {
                        // Keeps the map's key before the key variable is reused for each layer and
                        // table. Every child entry can then record this map as its parent.
                        string parentDir = key;
                        IReadOnlyList<Layer> layers = TaskUtil.GetAllLayers(map);
                        foreach (Layer layer in layers)
                        {
                            key = BuildParameterKey(layer.URI);
                            if (!string.IsNullOrEmpty(key))
                            {
                                if (!symbols.ContainsKey(key))
                                {
                                    symbols.Add(key, new TaskAssistantParameter(key, "esriDTLayer", layer.URI, layer.Name, layer.Name, isInCurrentProject: true, parent: parentDir));
                                }
                                else
                                {
                                    symbols[key].IsInCurrentProject = true;
                                }
                            }
                        }

                        IReadOnlyList<StandaloneTable> tables = TaskUtil.GetAllTables(map);
                        foreach (var table in tables)
                        {
                            key = BuildParameterKey(table.URI);
                            if (!string.IsNullOrEmpty(key))
                            {
                                if (!symbols.ContainsKey(key))
                                {
                                    symbols.Add(key, new TaskAssistantParameter(key, "esriDTStandaloneTable", table.URI, table.Name, table.Name, isInCurrentProject: true, parent: parentDir));
                                }
                                // Runs whether the entry was just created or already existed. A
                                // newly created entry is therefore marked twice, which leaves the
                                // same state.
                                symbols[key].IsInCurrentProject = true;
                            }
                        }
                    }
                }
                else if (item is LayoutProjectItem)
                {
                    if (!symbols.ContainsKey(key))
                    {
                        symbols.Add(key, new TaskAssistantParameter(key, "esriDTLayout", item.Path, item.Name, item.Description, true));
                    }
                    else
                    {
                        symbols[key].IsInCurrentProject = true;
                    }
                }
                else if (item is GeoprocessingProjectItem)
                {
                    // Plus tools!
                    await RecurseGPAddToSymbols(item, symbols);
                }
            }
            else if (args.Action == NotifyCollectionChangedAction.Remove)
            {
                string key = BuildParameterKey(item.Path);
                if (string.IsNullOrEmpty(key))
                    return;

                if (symbols.ContainsKey(key))
                {
                    // This is done before the type checks, so any removed item with a known key,
                    // layouts included, is flagged as no longer in the project.
                    symbols[key].IsInCurrentProject = false;
                }

                if (item is MapProjectItem)
                {
                    // The map is loaded so its layers and tables can be flagged too. If it cannot
                    // be found, only the map entry itself was flagged above.
                    Map map = await TaskAssistantModule.MappingInternal.GetMapAsync(item.Path);
                    if (map != null)
                    {
                        IReadOnlyList<Layer> layers = TaskUtil.GetAllLayers(map);
                        foreach (Layer layer in layers)
                        {
                            key = BuildParameterKey(layer.URI);
                            if (!string.IsNullOrEmpty(key) && symbols.ContainsKey(key))
                            {
                                symbols[key].IsInCurrentProject = false;
                            }
                        }

                        IReadOnlyList<StandaloneTable> tables = TaskUtil.GetAllTables(map);
                        foreach (var table in tables)
                        {
                            key = BuildParameterKey(table.URI);
                            if (!string.IsNullOrEmpty(key) && symbols.ContainsKey(key))
                            {
                                symbols[key].IsInCurrentProject = false;
                            }
                        }
                    }
                }
                else if (item is GeoprocessingProjectItem)
                {
                    // Plus tools!
                    await RecurseGPRemoveFromSymbols(item, symbols);
                }
            }
        }

        /// <summary>
        /// LayersAddedEvent handler. Each layer goes through OnMapMemberAdded with the layer
        /// parameter type string.
        /// </summary>
        private static void OnLayerAdded(LayerEventsArgs args)
        {
            if (args == null || args.Layers == null)
                return;

            if (CurrentSymbols == null)
                return;

            foreach (Layer layer in args.Layers)
            {
                OnMapMemberAdded(layer, "esriDTLayer");
            }
        }

        private static void OnLayerRemoved(LayerEventsArgs args)
        {
            if (args == null || args.Layers == null)
                return;

            if (CurrentSymbols == null)
                return;

            foreach (Layer layer in args.Layers)
            {
                OnMapMemberRemoved(layer);
            }
        }

        /// <summary>
        /// Same as OnLayerAdded, except that tables are recorded with the standalone table type
        /// string.
        /// </summary>
        private static void OnStandaloneTableAdded(StandaloneTableEventArgs args)
        {
            if (args == null || args.Tables == null)
                return;

            if (CurrentSymbols == null)
                return;

            foreach (StandaloneTable table in args.Tables)
            {
                OnMapMemberAdded(table, "esriDTStandaloneTable");
            }
        }

        private static void OnStandaloneTableRemoved(StandaloneTableEventArgs args)
        {
            if (args == null || args.Tables == null)
                return;

            if (CurrentSymbols == null)
                return;

            foreach (StandaloneTable table in args.Tables)
            {
                OnMapMemberRemoved(table);
            }
        }

        /// <summary>
        /// Creates an entry for a newly added layer or table, or re-marks an existing one as in the
        /// project. When the member has no map, the parent key stays an empty string instead of a
        /// map key.
        /// </summary>
        private static void OnMapMemberAdded(MapMember mapMember, string paramType)
        {
            if (CurrentSymbols == null)
                return;

            string key = BuildParameterKey(mapMember.URI);
            if (string.IsNullOrEmpty(key))
                return;

            string parentDir = "";
            if (mapMember.Map != null)
            {
                parentDir = BuildParameterKey(mapMember.Map.URI);
            }

            if (!CurrentSymbols.ContainsKey(key))
            {
                CurrentSymbols.Add(key, new TaskAssistantParameter(key, paramType, mapMember.URI, mapMember.Name, mapMember.Name, true, parentDir));
            }
            else
            {
                CurrentSymbols[key].IsInCurrentProject = true;
            }
        }

        /// <summary>
        /// Clears the flag for the member and, for a group layer, recursively for every layer
        /// nested inside it at any depth. Members whose URI gives an empty key, and their children,
        /// are skipped.
        /// </summary>
        private static void OnMapMemberRemoved(MapMember mapMember)
        {
            if (CurrentSymbols == null)
                return;

            string key = BuildParameterKey(mapMember.URI);
            if (string.IsNullOrEmpty(key))
                return;

            if (CurrentSymbols.ContainsKey(key))
            {
                CurrentSymbols[key].IsInCurrentProject = false;
            }

            GroupLayer gl = mapMember as GroupLayer;
            if (gl != null)
            {
                foreach (Layer layer in gl.Layers)
                {
                    OnMapMemberRemoved(layer);
                }
            }
        }
        #endregion Event Handlers

        #region Utility
        /// <summary>
        /// The shared table that every handler and refresh method works on. While it is null they
        /// all do nothing, and the XML type list comes back empty.
        /// </summary>
        public static Dictionary<string, TaskAssistantParameter> CurrentSymbols { get; set; }

        /// <summary>
        /// Full pass over the project, in this order: maps, then each map's layers and tables, then
        /// layouts, then toolbox tools. New items get entries. Existing entries get their Name
        /// refreshed and are flagged as in the current project, so a renamed item is corrected even
        /// if no rename event was seen.
        /// </summary>
        public static async Task AddCurrentProjectItemsToCurrentSymbols()
        {
            if (CurrentSymbols == null)
                return;

            Dictionary<string, TaskAssistantParameter> symbols = CurrentSymbols;
            foreach (var mapsProjItem in TaskUtil.GetAllMapProjectItems())
            {
                // Map
                string mapKey = BuildParameterKey(mapsProjItem.Path);
                if (!string.IsNullOrEmpty(mapKey))
                {
                    if (!symbols.ContainsKey(mapKey))
                    {
                        symbols.Add(mapKey, new TaskAssistantParameter(mapKey, "esriDTMap", mapsProjItem.Path, mapsProjItem.Name, mapsProjItem.Description, isInCurrentProject: true));
                    }
                    else
                    {
                        // The entry is found with a lowercased comparison on the Key property
                        // rather than by dictionary index. First throws if no value's key matches,
                        // even though ContainsKey returned true just above.
                        TaskAssistantParameter p = symbols.Values.First(p => p.Key.ToLower() == mapKey.ToLower());
                        if (p != null)
                        {
                            p.Name = mapsProjItem.Name;
                            p.IsInCurrentProject = true;
                        }
                    }
                }

                // Layers and Standalone Tables
                var datasets = await EditingModuleInternal.GetContentUrisFromMap(mapsProjItem.Path);
                foreach (KeyValuePair<string, string> layerUri in datasets.Item1)
                {
                    string layerKey = BuildParameterKey(layerUri.Key);
                    if (!string.IsNullOrEmpty(layerKey))
                    {
                        if (!symbols.ContainsKey(layerKey))
                        {
                            symbols.Add(layerKey, new TaskAssistantParameter(layerKey, "esriDTLayer", layerUri.Key, layerUri.Value, layerUri.Value, isInCurrentProject: true, parent: mapKey));
                        }
                        else
                        {
                            TaskAssistantParameter p = symbols.Values.First(p => p.Key.ToLower() == layerKey.ToLower());
                            if (p != null)
                            {
                                p.Name = layerUri.Value;
                                p.IsInCurrentProject = true;
                            }
                        }
                    }
                }

                foreach (KeyValuePair<string, string> tableUri in datasets.Item2)
                {
                    string tableKey = BuildParameterKey(tableUri.Key);
                    if (!string.IsNullOrEmpty(tableKey))
                    {
                        if (!symbols.ContainsKey(tableKey))
                        {
                            symbols.Add(tableKey, new TaskAssistantParameter(tableKey, "esriDTStandaloneTable", tableUri.Key, tableUri.Value, tableUri.Value, isInCurrentProject: true, parent: mapKey));
                        }
                        else
                        {
                            TaskAssistantParameter p = symbols.Values.First(p => p.Key.ToLower() == tableKey.ToLower());
                            if (p != null)
                            {
                                p.Name = tableUri.Value;
                                p.IsInCurrentProject = true;
                            }
                        }
                    }
                }
            }


            foreach (var layoutsProjItem in TaskUtil.GetAllLayoutProjectItems())
            {
                string key = BuildParameterKey(layoutsProjItem.Path);
                if(!string.IsNullOrEmpty(key))
                {
                    if (!symbols.ContainsKey(key))
                    {
                        symbols.Add(key, new TaskAssistantParameter(key, "esriDTLayout", layoutsProjItem.Path, layoutsProjItem.Name, layoutsProjItem.Description, isInCurrentProject: true));
                    }
                    else
                    {
                        TaskAssistantParameter p = symbols.Values.First(p => p.Key.ToLower() == key.ToLower());
                        if (p != null)
                        {
                            p.Name = layoutsProjItem.Name;
                            p.IsInCurrentProject = true;
                        }
                    }
                }
            }

            // TaskUtil.Safe is applied to the toolbox list before it is enumerated. Each toolbox
            // is then walked recursively for tools.
            foreach (var gpProj in TaskUtil.Safe(TaskUtil.GetProjectToolboxes()))
            {
                // Plus Tools
                await RecurseGPAddToSymbols(gpProj, symbols);
            }
        }

        /// <summary>
        /// Adds one entry per tool under the given item, recursing into items whose TypeID is
        /// "toolset". Each new entry's type comes from TaskUtil.TranslateGPTypeID, and existing
        /// entries are renamed and flagged as in the project.
        /// </summary>
        private static async Task RecurseGPAddToSymbols(Item gpPI, Dictionary<string, TaskAssistantParameter> symbols)
        {
            if (symbols == null)
                return;

            IEnumerable<Item> items = null;

            // GetItems runs inside QueuedTask.Run, and the await waits for it to finish. Any
            // exception is swallowed, which leaves items null, and the method then returns without
            // touching the table.
            await QueuedTask.Run(() =>
            {
                try
                {
                    // Issue 3966: XML files being created where tools don't exist (old unused unsaved File GDB no longer exists)
                    items = (gpPI as IItemInternal).GetItems();
                }
                catch
                {
                }
                return;
            });

            if (items == null)
                return;

            foreach (var gpToolOrSet in items)
            {
                if (gpToolOrSet.TypeID == "toolset")
                {
                    // Plus Tools
                    await RecurseGPAddToSymbols(gpToolOrSet, symbols);
                }
                else
                {
                    // Tools are keyed by their raw Path, not by BuildParameterKey like maps and
                    // layers. The key may be shortened below.
                    string key = gpToolOrSet.Path;
                    if (string.IsNullOrEmpty(key))
                        continue;

                    // Issue 3966: XML files being created where tools don't exist (old unused unsaved File GDB no longer exists)
                    int toolsetIndex, toolIndex;
                    (toolsetIndex, toolIndex) = TaskUtil.GetCustomGPToolIndexOf(key);
                    // Worked example: for the key "T.tbx\set\tool", if the two indices sum to 5,
                    // keyToolset becomes "T.tbx". keyChild is the text after the last backslash,
                    // "tool", so the key becomes "T.tbx\tool". The key is left unchanged when
                    // toolsetIndex is 0 or less, or when the path has no backslash after position
                    // 0.
                    if (toolsetIndex > 0)
                    {
                        string keyToolset = key.Substring(0, toolsetIndex + toolIndex);
                        string keyChild = "";
                        int bslash = key.LastIndexOf("\\");
                        if (bslash > 0)
                        {
                            keyChild = key.Substring(bslash + 1);
                        }
                        if (!string.IsNullOrEmpty(keyChild))
                        {
                            key = keyToolset + "\\" + keyChild;  // Rebuild a valid full path
                        }
                    }

                    if (!symbols.ContainsKey(key))
                    {
                        string typeID = TaskUtil.TranslateGPTypeID(gpToolOrSet.TypeID);
                        symbols.Add(key, new TaskAssistantParameter(key, typeID, gpToolOrSet.Path, gpToolOrSet.Name, description: gpToolOrSet.Description, isInCurrentProject: true));
                    }
                    else
                    {
                        TaskAssistantParameter p = symbols.Values.First(p => p.Key.ToLower() == key.ToLower());
                        if (p != null)
                        {
                            p.Name = gpToolOrSet.Name;
                            p.IsInCurrentProject = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of RecurseGPAddToSymbols that only clears IsInCurrentProject. It uses the same
        /// guarded GetItems call and the same toolset recursion, but it has no null check on
        /// symbols.
        /// </summary>
        private static async Task RecurseGPRemoveFromSymbols(Item gpPI, Dictionary<string, TaskAssistantParameter> symbols)
        {
            IEnumerable<Item> items = null;

            await QueuedTask.Run(() =>
            {
                try
                {
                    // Issue 3966: XML files being created where tools don't exist (old unused unsaved File GDB no longer exists)
                    items = (gpPI as IItemInternal).GetItems();
                }
                catch
                {
                }
                return;
            });

            if (items == null)
                return;

            foreach (var gpToolOrSet in items)
            {
                if (gpToolOrSet.TypeID == "toolset")
                {
                    await RecurseGPRemoveFromSymbols(gpToolOrSet, symbols);
                }
                else
                {
                    string key = gpToolOrSet.Path;
                    // Matches on each parameter's Path rather than on its dictionary key, using an
                    // exact, case-sensitive comparison. Tools with no matching entry are skipped.
                    TaskAssistantParameter tool = symbols.Values.FirstOrDefault(t => t.Path == key);
                    if (tool != null)
                    {
                        tool.IsInCurrentProject = false;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new list on each read. It holds each distinct, non-empty InternalXmlType in the
        /// order first met while enumerating the values, with duplicates dropped by a linear
        /// Contains check.
        /// </summary>
        public static List<string> CurrentSymbolInternalXmlTypes
        {
            get
            {
                List<string> results = new List<string>();

                if (CurrentSymbols == null)
                    return results;

                foreach (TaskAssistantParameter p in CurrentSymbols.Values)
                {
                    if (!results.Contains(p.InternalXmlType) && p.InternalXmlType.Length > 0)
                    {
                        results.Add(p.InternalXmlType);
                    }
                }
                return results;
            }
        }

        /// <summary>
        /// Every map, layout, layer and table key in this class is built here, so changing
        /// TaskUtil.TranslateURIToKey changes how all of those entries are found.
        /// </summary>
        private static string BuildParameterKey(string uri)
        {
            return TaskUtil.TranslateURIToKey(uri);
        }

        /// <summary>
        /// Returns the first Map-type entry whose Path lies under mapDir. The added "/" makes "a/b"
        /// match a Path of "a/b/c" but not "a/bc" or "a/b" itself. Returns null when there is no
        /// table or no match.
        /// </summary>
        public static TaskAssistantParameter GetParentMapParameter(string mapDir)
        {
            if (CurrentSymbols == null)
                return null;

            return CurrentSymbols.Values.FirstOrDefault(p => p.ParameterType == TaskDataType.Map && p.Path.StartsWith(mapDir + "/"));
        }
        #endregion
    }
}
