/*
 * Helpers on the facility network module that open and prime dock panes, move trace configurations
 * and unit records between typed lists and the 2-D object arrays the network analyst service
 * exchanges, and start network-wide operations such as clearing trace locations, drawing flow
 * direction and building the base network. Service calls and selection queries run inside
 * QueuedTask.Run, while pane activation is sent to the UI thread through
 * NAFacilityUtil.ExecuteUIThread. Most service calls first resolve the base network layer type and
 * path from the active map view and return early when either is unknown or empty. Trace
 * configuration rows use a fixed column order shared by the array builder and the array reader, so
 * the two must stay in step with each other and with the service.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Models;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    public partial class NetworkAnalysisFacilityModule : Module, ServiceContracts.IFacilityNetworkAnalystServiceSync, IInternalNetworkAnalysisFacilityModule
    {
        #region Private MEMBER functions

        /// <summary>
        /// Converts a row-per-feature object array into unit records grouped by the map member that
        /// owns each layer ID. Each row must hold 13 cells in a fixed order (GUID string, display
        /// name, table name, OID, layer ID and so on), and every cell must box exactly the cast
        /// type, since unboxing a boxed int as long throws InvalidCastException. Guid.Parse throws
        /// FormatException on a malformed first cell.
        /// </summary>
        private List<Tuple<MapMember, List<ServiceContracts.UnitInfo>>> ProcessUnitInfos(object[,] features, MapViewInternal mapView)
        {
            List<Tuple<MapMember, List<ServiceContracts.UnitInfo>>> unitInfos = new List<Tuple<MapMember, List<ServiceContracts.UnitInfo>>>();
            // A null array and an array with fewer than 13 cells both yield an empty list rather
            // than an error.
            if (features == null)
            { return unitInfos; }

            // Row count is the total cell count divided by the fixed width of 13, for example a
            // 26-cell array gives 2 features.
            var totalFeatures = features.Length / 13;
            if (totalFeatures == 0)
            { return unitInfos; }

            var tempUnitInfos = new List<ServiceContracts.UnitInfo>();
            for (var i = 0; i < totalFeatures; ++i)
            {
                ServiceContracts.UnitInfo unitInfo = new ServiceContracts.UnitInfo();

                unitInfo.globalID = Guid.Parse((string)features[i, 0]);
                unitInfo.displayName = (string)features[i, 1];
                unitInfo.tableName = (string)features[i, 2];
                unitInfo.OID = (long)features[i, 3];
                unitInfo.layerID = (int)features[i, 4];
                unitInfo.networkSourceID = (int)features[i, 5];
                unitInfo.assetType = (int)features[i, 6];
                unitInfo.assetGroup = (int)features[i, 7];
                unitInfo.firstUnit = (short)features[i, 8];
                unitInfo.lastUnit = (short)features[i, 9];
                unitInfo.isJunctionUnitContainer = (bool)features[i, 10];
                unitInfo.isEdgeUnitContainer = (bool)features[i, 11];
                unitInfo.isUnitIdentifiable = (bool)features[i, 12];

                tempUnitInfos.Add(unitInfo);
            }

            // Groups the parsed records by layer ID so each map member gets one entry holding all
            // of its records.
            var layerIDToUnitInfoDict = new Dictionary<int, List<ServiceContracts.UnitInfo>>();

            foreach (var unitInfo in tempUnitInfos)
            {
                if (!layerIDToUnitInfoDict.ContainsKey(unitInfo.layerID))
                    layerIDToUnitInfoDict[unitInfo.layerID] = new List<ServiceContracts.UnitInfo>();
                layerIDToUnitInfoDict[unitInfo.layerID].Add(unitInfo);
            }

            foreach (var item in layerIDToUnitInfoDict)
            {
                // The member is searched in the flattened layer list, then in the top-level
                // standalone tables, then in the flattened standalone tables. If none matches, the
                // group is still added, paired with a null MapMember, so callers must allow for
                // that.
                MapMember foundMapMember = mapView.Map.GetLayersAsFlattenedList().FirstOrDefault(layer => ((IInternalMapMember)layer).ID == item.Key);
                if (foundMapMember == null)
                {
                    foundMapMember = mapView.Map.StandaloneTables.FirstOrDefault(table => ((IInternalMapMember)table).ID == item.Key);
                    if (foundMapMember == null)
                    {
                        foundMapMember = mapView.Map.GetStandaloneTablesAsFlattenedList().FirstOrDefault(table => ((IInternalMapMember)table).ID == item.Key);
                    }
                }
                unitInfos.Add(new Tuple<MapMember, List<ServiceContracts.UnitInfo>>(foundMapMember, item.Value));
            }

            return unitInfos;
        }

        /// <summary>
        /// Runs the selection query on the QueuedTask thread and returns the selected layer with
        /// the first object ID as an int. The result is the pair (null, -1) unless the selection
        /// set holds exactly one entry. The layer part can also be null when the selected member is
        /// not a FeatureLayer, such as a standalone table.
        /// </summary>
        private Task<Tuple<FeatureLayer, int>> GetSelectedFeature(Map map)
        {
            return QueuedTask.Run(async () =>
            {
                Tuple<FeatureLayer, int> tuple = null;
                SelectionSetInternal source = await SelectionSetInternal.QuerySelection(map, null, "");
                if (!SelectionSetInternal.IsNullOrEmpty(source) && source.Count() == 1)
                {
                    (MapMember, IEnumerable<long>) selection = source.GetSelection().First();
                    tuple = new Tuple<FeatureLayer, int>(selection.Item1 as FeatureLayer, Convert.ToInt32(selection.Item2.First()));
                }
                tuple ??= new Tuple<FeatureLayer, int>(null, -1);
                return tuple;
            });
        }

        /// <summary>
        /// Finds the shared starting points and barriers pane, activates it on the UI thread and
        /// switches it to the starting points tab. If the pane is missing or is not that view
        /// model, the method returns null rather than a Task, so callers must check the returned
        /// value before awaiting it.
        /// </summary>
        internal static Task<ModifyStartingPointsAndBarriersViewModel> ShowModifyStartingPointsWindow()
        {
            DockPane pane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_ModifyStartingPointsAndBarriersPane");
            if (pane == null)
            {
                return null;
            }

            ModifyStartingPointsAndBarriersViewModel startingPointsAndBarriersPaneViewModel = pane as ModifyStartingPointsAndBarriersViewModel;
            if (startingPointsAndBarriersPaneViewModel == null)
            {
                return null;
            }

            NAFacilityUtil.ExecuteUIThread(() =>
            {
                pane.Activate();
                startingPointsAndBarriersPaneViewModel.InitializeTracePaneTabType(EnumStartingPointsAndBarriersPaneType.eStartingPoints);
            });

            return Task.FromResult(startingPointsAndBarriersPaneViewModel);
        }

        /// <summary>
        /// Same steps as the starting points method, except that it selects the barriers tab of the
        /// same shared pane.
        /// </summary>
        internal static Task<ModifyStartingPointsAndBarriersViewModel> ShowModifyBarriersWindow()
        {
            DockPane pane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_ModifyStartingPointsAndBarriersPane");
            if (pane == null)
            {
                return null;
            }

            ModifyStartingPointsAndBarriersViewModel startingPointsAndBarriersPaneViewModel = pane as ModifyStartingPointsAndBarriersViewModel;
            if (startingPointsAndBarriersPaneViewModel == null)
            {
                return null;
            }

            NAFacilityUtil.ExecuteUIThread(() =>
            {
                pane.Activate();
                startingPointsAndBarriersPaneViewModel.InitializeTracePaneTabType(EnumStartingPointsAndBarriersPaneType.eBarriers);
            });

            return Task.FromResult(startingPointsAndBarriersPaneViewModel);
        }

        /// <summary>
        /// Same steps again, except that it selects the stopping points tab of the shared pane.
        /// </summary>
        internal static Task<ModifyStartingPointsAndBarriersViewModel> ShowModifyStoppingPointsWindow()
        {
            DockPane pane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_ModifyStartingPointsAndBarriersPane");
            if (pane == null)
            {
                return null;
            }

            ModifyStartingPointsAndBarriersViewModel startingPointsAndBarriersPaneViewModel = pane as ModifyStartingPointsAndBarriersViewModel;
            if (startingPointsAndBarriersPaneViewModel == null)
            {
                return null;
            }

            NAFacilityUtil.ExecuteUIThread(() =>
            {
                pane.Activate();
                startingPointsAndBarriersPaneViewModel.InitializeTracePaneTabType(EnumStartingPointsAndBarriersPaneType.eStoppingPoints);
            });

            return Task.FromResult(startingPointsAndBarriersPaneViewModel);
        }

        /// <summary>
        /// Selects the named configurations tab of the shared pane. Unlike its sibling methods, the
        /// UI-thread callback also awaits UpdateCurrentTool after the tab is initialised.
        /// </summary>
        internal static Task<ModifyStartingPointsAndBarriersViewModel> ShowNamedConfigurationsWindow()
        {
            DockPane pane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_ModifyStartingPointsAndBarriersPane");
            if (pane == null)
            {
                return null;
            }

            ModifyStartingPointsAndBarriersViewModel startingPointsAndBarriersPaneViewModel = pane as ModifyStartingPointsAndBarriersViewModel;
            if (startingPointsAndBarriersPaneViewModel == null)
            {
                return null;
            }

            NAFacilityUtil.ExecuteUIThread(async () =>
            {
                pane.Activate();
                startingPointsAndBarriersPaneViewModel.InitializeTracePaneTabType(EnumStartingPointsAndBarriersPaneType.eNamedConfigurations);
                await startingPointsAndBarriersPaneViewModel.UpdateCurrentTool();
            });

            return Task.FromResult(startingPointsAndBarriersPaneViewModel);
        }

        /// <summary>
        /// Removes every tracing point through the service, refreshes the shared pane if it exists
        /// and then hides all tracing flag graphics in the active map view. Runs on the QueuedTask
        /// thread, so a failure surfaces through the returned task.
        /// </summary>
        internal Task ClearAllTraceLocations()
        {
            return QueuedTask.Run(async () =>
            {
                try
                {
                    MapViewInternal activeMapView = MappingInternal.ActiveMapView;
                    ServiceContracts.esriBaseNetworkLayerType baseNetworkLayerType = Singleton.GetBaseNetworkLayerType(activeMapView.Map);

                    // Service deletion runs first, so the pane refill that follows reads the state
                    // after the points are gone.
                    FacilityNetworkAnalystService.DeleteAllTracingPoints(Project.Current.GetID(), baseNetworkLayerType);

                    DockPane pane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_ModifyStartingPointsAndBarriersPane");
                    if (pane != null)
                    {
                        if (pane is ModifyStartingPointsAndBarriersViewModel _startingPointsAndBarriersPane)
                        {
                            // The pane is refilled with no tracing points. Its selected named
                            // configuration is cleared before the configuration list is reloaded,
                            // so no stale selection survives the reload.
                            await _startingPointsAndBarriersPane.FillExistingTracingPoints(null);
                            _startingPointsAndBarriersPane.SelectedNamedConfiguration = null;
                            await _startingPointsAndBarriersPane.FillExistingNamedConfigurations();
                        }
                    }

                    // Hides the flags but leaves them in Singleton.TracingGraphics.
                    foreach (var temp in Singleton.TracingGraphics)
                    {
                        List<TracingFlag> tempList = temp.Value;
                        for (int i = 0; i < tempList.Count(); i++)
                        {
                            tempList[i].Hide(MappingInternal.ActiveMapView);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // The failure is traced and then rethrown with throw; so the original stack
                    // trace is kept for the caller awaiting the task.
                    Trace.WriteLine("--- ClearAllTraceLocations failed ---");
                    Trace.WriteLine(exc.Message);
                    Trace.WriteLine("--- ClearAllTraceLocations failed ---");
                    throw;
                }
            });
        }

        /// <summary>
        /// Reads all trace configurations for the base network layer of the active map, sorted by
        /// name and then by creator. Returns an empty list when the layer type is unknown or its
        /// path is empty.
        /// </summary>
        internal Task<List<ServiceContracts.TraceConfigurationInfo>> GetTraceConfigurations(CancelableProgressor progressor)
        {
            return QueuedTask.Run(() =>
                {
                    MapViewInternal activeMapView = MappingInternal.ActiveMapView;
                    ServiceContracts.esriBaseNetworkLayerType baseNetworkLayerType = Singleton.GetBaseNetworkLayerType(activeMapView.Map);
                    string networkLayerPath = Singleton.GetBaseNetworkLayerPath(activeMapView.Map, baseNetworkLayerType);
                    List<ServiceContracts.TraceConfigurationInfo> tracecConfigurations = new List<ServiceContracts.TraceConfigurationInfo>();
                    if ((baseNetworkLayerType == ServiceContracts.esriBaseNetworkLayerType.esriBNLTUnknown) ||
                        networkLayerPath == "")
                    {
                        return tracecConfigurations;
                    }

                    try
                    {
                        tracecConfigurations = GetTraceConfigurationList(FacilityNetworkAnalystService.GetTraceConfigurations(Project.Current.GetID(), networkLayerPath, baseNetworkLayerType));
                        // Both comparisons are ordinal, so uppercase sorts before lowercase:
                        // "Zeta" comes before "alpha". Rows with equal names are ordered by
                        // creator, so ("Feeder", "al") precedes ("Feeder", "bob").
                        tracecConfigurations.Sort((x, y) => string.Compare(x.name, y.name, StringComparison.Ordinal) == 0 ? string.Compare(x.creator, y.creator, StringComparison.Ordinal) : string.Compare(x.name, y.name, StringComparison.Ordinal));
                        return tracecConfigurations;
                    }
                    catch (COMException exc)
                    {
                        // Only COM exceptions are passed through Translate; any other exception
                        // propagates unchanged.
                        throw Translate(exc);
                    }
                });
        }

        /// <summary>
        /// Sends the given configurations to the service as the active set for the current base
        /// network layer. Does nothing when the layer type is unknown or the path is empty.
        /// </summary>
        internal Task SetActiveTraceConfigurationsAsync(List<ServiceContracts.TraceConfigurationInfo> activeTraceConfigurations)
        {
            return QueuedTask.Run(() =>
                {
                    MapViewInternal activeMapView = MappingInternal.ActiveMapView;
                    ServiceContracts.esriBaseNetworkLayerType baseNetworkLayerType = Singleton.GetBaseNetworkLayerType(activeMapView.Map);
                    string networkLayerPath = Singleton.GetBaseNetworkLayerPath(activeMapView.Map, baseNetworkLayerType);
                    if ((baseNetworkLayerType == ServiceContracts.esriBaseNetworkLayerType.esriBNLTUnknown) ||
                        networkLayerPath == "")
                    {
                        return;
                    }

                    try
                    {
                        object[,] traceConfigurationsArray = GetTraceConfigurationsArray(activeTraceConfigurations);
                        Singleton.FacilityNetworkAnalystService.SetActiveTraceConfigurations(Project.Current.GetID(), networkLayerPath, baseNetworkLayerType, traceConfigurationsArray);
                    }
                    catch (COMException exc)
                    {
                        throw Translate(exc);
                    }
                });
        }

        /// <summary>
        /// Reads the active configurations back through the same array format that
        /// GetTraceConfigurationList decodes. Returns an empty list when there is no usable base
        /// network layer.
        /// </summary>
        internal Task<List<ServiceContracts.TraceConfigurationInfo>> GetActiveTraceConfigurationsAsync()
        {
            return QueuedTask.Run(() =>
                {
                    MapViewInternal activeMapView = MappingInternal.ActiveMapView;
                    ServiceContracts.esriBaseNetworkLayerType baseNetworkLayerType = Singleton.GetBaseNetworkLayerType(activeMapView.Map);
                    string networkLayerPath = Singleton.GetBaseNetworkLayerPath(activeMapView.Map, baseNetworkLayerType);
                    if ((baseNetworkLayerType == ServiceContracts.esriBaseNetworkLayerType.esriBNLTUnknown) ||
                        networkLayerPath == "")
                    {
                        return new List<ServiceContracts.TraceConfigurationInfo>();
                    }

                    try
                    {
                        return GetTraceConfigurationList(Singleton.FacilityNetworkAnalystService.GetActiveTraceConfigurations(Project.Current.GetID(), networkLayerPath, baseNetworkLayerType));
                    }
                    catch (COMException exc)
                    {
                        throw Translate(exc);
                    }
                });
        }

        /// <summary>
        /// Builds one row per configuration in collection order. Column indexes here must match the
        /// ones read in GetTraceConfigurationList, or the service will receive shifted values.
        /// </summary>
        private static object[,] GetTraceConfigurationsArray(IReadOnlyCollection<ServiceContracts.TraceConfigurationInfo> traceConfigs)
        {
            // Columns beyond index 5, if the width constant allows any, are left null.
            var results = new object[traceConfigs.Count, Constants.NumberOfColumnsInSavedTraceConfigurations];
            int i = 0;
            foreach (ServiceContracts.TraceConfigurationInfo traceConfig in traceConfigs)
            {
                ServiceContracts.TraceConfigurationInfo _traceConfig = traceConfig;
                // Format "B" wraps the GUID in braces and ToUpper turns its hex digits to
                // uppercase. Guid.Parse on the reading side accepts that form.
                results[i, 0] = _traceConfig.globalID.ToString("B").ToUpper();
                results[i, 1] = _traceConfig.isActive;
                results[i, 2] = _traceConfig.name;
                results[i, 3] = _traceConfig.description;
                results[i, 4] = _traceConfig.creator;
                results[i, 5] = _traceConfig.createdDateTime;
                i++;
            }
            return results;
        }

        /// <summary>
        /// Reverse of GetTraceConfigurationsArray. A null array or one with fewer cells than a
        /// single row gives an empty list.
        /// </summary>
        private static List<ServiceContracts.TraceConfigurationInfo> GetTraceConfigurationList(object[,] results)
        {
            var tempTraceConfigurations = new List<ServiceContracts.TraceConfigurationInfo>();
            if (results == null)
            {
                return tempTraceConfigurations;
            }

            // Integer division by the row width means a partial trailing row is ignored.
            int totalTraceConfigurations = results.Length / Constants.NumberOfColumnsInSavedTraceConfigurations;
            if (totalTraceConfigurations == 0)
            {
                return tempTraceConfigurations;
            }

            for (int i = 0; i < totalTraceConfigurations; ++i)
            {
                // Each cast must match the boxed type exactly, including double for the creation
                // time, or an InvalidCastException is thrown.
                var traceConfig = new ServiceContracts.TraceConfigurationInfo
                {
                    globalID = Guid.Parse((string)results[i, 0]),
                    isActive = (bool)results[i, 1],
                    name = (string)results[i, 2],
                    description = (string)results[i, 3],
                    creator = (string)results[i, 4],
                    createdDateTime = (double)results[i, 5]
                };
                tempTraceConfigurations.Add(traceConfig);
            }

            return tempTraceConfigurations;
        }

        /// <summary>
        /// Activates the find subnetwork pane directly on the calling thread, without
        /// NAFacilityUtil.ExecuteUIThread, and returns its view model. Returns null when the pane
        /// is missing or has another type.
        /// </summary>
        internal static async Task<FindSubnetworkViewModel> ShowFindSubnetworksWindow()
        {
            DockPane pane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_FindSubnetworkPane");
            if (pane == null)
            {
                return null;
            }

            if (!(pane is FindSubnetworkViewModel subnetworkPaneViewModel))
            {
                return null;
            }

            subnetworkPaneViewModel.Activate();
            return await Task.FromResult(subnetworkPaneViewModel);
        }

        /// <summary>
        /// Activates the modify controller pane, shows the make-selection-first hint, then makes
        /// the source feature selection tool current so the user's next map click picks the source
        /// feature.
        /// </summary>
        internal static async Task<ModifyControllerViewModel> ShowModifySourceWindow()
        {
            DockPane pane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_ModifyControllerPane");
            if (pane == null)
            {
                return null;
            }

            if (!(pane is ModifyControllerViewModel sourcePane))
            {
                return null;
            }

            NAFacilityUtil.ExecuteUIThread(() =>
            {
                pane.Activate();
                sourcePane.FlagHasInfo(GenericRes.MakeSelectionFirst);
            });

            await Singleton.SetCurrentToolAsync("esri_networkanalysis_utility_associations_SelectSourceFeatureTool");
            return await Task.FromResult(sourcePane);
        }

        /// <summary>
        /// Activates the terminal connections pane with the select-line hint, then switches to the
        /// connection line selection tool.
        /// </summary>
        internal static async Task<ModifyTerminalConnectionsViewModel> ShowModifyTerminalConnectionsWindow()
        {
            DockPane pane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_ModifyTerminalConnectionsPane");
            if (pane == null)
            {
                return null;
            }

            if (!(pane is ModifyTerminalConnectionsViewModel terminalPaneViewModel))
            {
                return null;
            }

            NAFacilityUtil.ExecuteUIThread(() =>
            {
                pane.Activate();
                terminalPaneViewModel.FlagHasInfo(ModifyTerminalConnectionsRes.SelectLine);
            });

            await Singleton.SetCurrentToolAsync("esri_networkanalysis_utility_associations_SelectConnectionLineFeatureTool");
            return await Task.FromResult(terminalPaneViewModel);
        }

        /// <summary>
        /// Activates the terminal paths pane and makes the terminal feature selection tool current.
        /// No hint message is set here.
        /// </summary>
        internal static async Task<ModifyTerminalPathsViewModel> ShowModifyTerminalPathsWindow()
        {
            DockPane pane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_ModifyTerminalPathsPane");
            if (pane == null)
            {
                return null;
            }

            if (!(pane is ModifyTerminalPathsViewModel terminalPathsViewModel))
            {
                return null;
            }

            NAFacilityUtil.ExecuteUIThread(() =>
            {
                pane.Activate();
            });

            await Singleton.SetCurrentToolAsync("esri_networkanalysis_utility_paths_SelectTerminalFeature");
            return await Task.FromResult(terminalPathsViewModel);
        }

        /// <summary>
        /// Asks the service to add a flow direction layer for the trace network layer of the active
        /// map, limited to the current view extent and a configured maximum edge count. Returns
        /// silently when there is no active view, map or trace network layer.
        /// </summary>
        internal static async Task ShowFlowDirectionArrows()
        {
            MapViewInternal activeMapView = MappingInternal?.ActiveMapView;
            if (activeMapView == null)
            {
                return;
            }

            Map map = activeMapView.Map;
            int mapViewerId = activeMapView.ViewerID;
            if (map == null)
            {
                return;
            }

            // The layer held by the module takes priority, and FindTraceNetworkLayer on the map is
            // the fallback.
            TraceNetworkLayer networkLayer = Singleton.GetTNLayer(map) ?? FindTraceNetworkLayer(map);
            if (networkLayer == null)
            {
                return;
            }

            // The edge limit is read from settings before the background work starts and is passed
            // to the service with the renderer XML.
            int edgeCount = Singleton.GetMaxFlowDirectionEdgeCount();
            bool foundAdditional = false;

            // The progressor is created as not cancelable, and it is disposed once the service
            // call has completed.
            using (var progressor = new ProgressorSource(Resources.Progressor_AddingFlowDirection, false))
            {
                await QueuedTask.Run(() =>
                {
                    // The view extent is serialized to XML because the service takes the extent as
                    // a string.
                    string percentViewExtent = XmlUtil.SerializeCartoXObject(activeMapView.Extent);
                    // foundAdditional is written through the out parameter inside the lambda and
                    // read only after the awaited task finishes, so the check below sees the final
                    // value.
                    Singleton.FacilityNetworkAnalystService.AddBaseNetworkFlowDirectionLayerToMap(Project.Current.GetID(), map.URI, mapViewerId, networkLayer.URI, percentViewExtent, Constants.FlowDirectionRendererXml, edgeCount, out foundAdditional);
                }, progressor.Progressor);
            }

            // A warning toast tells the user that more flow direction edges were found than were
            // drawn.
            if (foundAdditional)
            {
                FrameworkApplication.AddNotification(new Notification() { Title = Properties.Resources.Caption_FoundAdditionalFlowDirectionEdges, Message = Properties.Resources.FoundAdditionalFlowDirectionEdges, ImageSource = System.Windows.Application.Current.Resources["Warning_Toast48"] as ImageSource });
            }
        }

        internal int GetMaxFlowDirectionEdgeCount()
        {
            return ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Settings.Default.MaxFlowDirectionEdgeCount;
        }

        /// <summary>
        /// Each options method opens the trace network or utility network options sheet on a given
        /// page: flow direction, trace or sharing.
        /// </summary>
        internal static void ShowFlowDirectionOptions()
        {
            InternalNetworkAnalysisFacilityModule.ShowOptionsSheet("esri_traceNetwork_optionsPropertySheet", "esri_networkanalysis_flowDirectionOptionsPropertyPage");
        }

        internal static void ShowTNTraceOptions()
        {
            InternalNetworkAnalysisFacilityModule.ShowOptionsSheet("esri_traceNetwork_optionsPropertySheet", "esri_networkanalysis_traceOptionsPropertyPage");
        }

        internal static void ShowUNTraceOptions()
        {
            InternalNetworkAnalysisFacilityModule.ShowOptionsSheet("esri_utilityNetwork_optionsPropertySheet", "esri_networkanalysis_traceOptionsPropertyPage");
        }

        internal static void ShowTNSharingOptions()
        {
            InternalNetworkAnalysisFacilityModule.ShowOptionsSheet("esri_traceNetwork_optionsPropertySheet", "esri_networkanalysis_sharingOptionsPropertyPage");
        }

        internal static void ShowUNSharingOptions()
        {
            InternalNetworkAnalysisFacilityModule.ShowOptionsSheet("esri_utilityNetwork_optionsPropertySheet", "esri_networkanalysis_sharingOptionsPropertyPage");
        }

        /// <summary>
        /// Clears the current tool before setting the requested one, so every switch passes through
        /// a no-tool state even when the same tool ID is already current.
        /// </summary>
        internal async Task SetCurrentToolAsync(string toolID)
        {
            await FrameworkApplication.SetCurrentToolAsync("");
            await FrameworkApplication.SetCurrentToolAsync(toolID);
        }

        #endregion Private MEMBER functions

        #region Static methods

        /// <summary>
        /// Builds the base network and reports the result as a toast or a message box. Being async
        /// void, it catches every exception itself, because an escaping exception could not be
        /// observed by a caller.
        /// </summary>
        private static async void BuildAsyncFullExtent()
        {
            // The TOC post-validity state is turned off before the build begins.
            FrameworkApplication.State.Deactivate("esri_editing_TOCItemSelectedIsValidForPost");
            try
            {
                bool success = await Singleton.BuildBaseNetwork(true, false);
                if (success)
                {
                    FrameworkApplication.AddNotification(new Notification() { Title = Properties.Resources.Caption_ValidateNetworkTopology, Message = Properties.Resources.ValidateSuccessful, ImageSource = System.Windows.Application.Current.Resources["Success_Toast48"] as ImageSource });
                }
            }
            catch (Exception exc)
            {
                // Exception messages are matched against the two warning resource texts. An exact
                // match, CompareTo returning 0, becomes a warning toast, and any other message is
                // shown in an error message box.
                if ((exc.Message.CompareTo(Properties.Resources.Warning_NoDirtyAreaFoundDuringValidate) == 0) ||
                    (exc.Message.CompareTo(Properties.Resources.Warning_ErrorsWereFoundDuringValidate) == 0))
                {
                    FrameworkApplication.AddNotification(new Notification() { Title = Properties.Resources.Caption_ValidateNetworkTopology, Message = exc.Message, ImageSource = System.Windows.Application.Current.Resources["Warning_Toast48"] as ImageSource });
                }
                else
                {
                    MessageBox.Show(exc.Message, Properties.Resources.Exception_Caption_ValidateNetworkTopology, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Same flow as BuildAsyncFullExtent but calls RebuildBaseNetwork with (true, true). The
        /// handling of success, warning and error results is identical.
        /// </summary>
        private static async void RebuildCurrentExtent()
        {
            FrameworkApplication.State.Deactivate("esri_editing_TOCItemSelectedIsValidForPost");
            try
            {
                bool success = await Singleton.RebuildBaseNetwork(true, true);
                if (success)
                {
                    FrameworkApplication.AddNotification(new Notification() { Title = Properties.Resources.Caption_ValidateNetworkTopology, Message = Properties.Resources.ValidateSuccessful, ImageSource = System.Windows.Application.Current.Resources["Success_Toast48"] as ImageSource });
                }
            }
            catch (Exception exc)
            {
                if ((exc.Message.CompareTo(Properties.Resources.Warning_NoDirtyAreaFoundDuringValidate) == 0) ||
                    (exc.Message.CompareTo(Properties.Resources.Warning_ErrorsWereFoundDuringValidate) == 0))
                {
                    FrameworkApplication.AddNotification(new Notification() { Title = Properties.Resources.Caption_ValidateNetworkTopology, Message = exc.Message, ImageSource = System.Windows.Application.Current.Resources["Warning_Toast48"] as ImageSource });
                }
                else
                {
                    MessageBox.Show(exc.Message, Properties.Resources.Exception_Caption_ValidateNetworkTopology, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        #endregion
    }
}
