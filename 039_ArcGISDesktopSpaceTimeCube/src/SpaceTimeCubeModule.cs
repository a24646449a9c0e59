/*
 * Keeps one module instance that caches a space-time cube view model per map layer, and clears
 * that cache as layers are removed and projects close. Other code looks a view model up with
 * FindCachedSpaceTimeCubeVM and stores one with CacheSpaceTimeCubeVM. Both use the layer URI plus
 * a fixed suffix as the key. Initialize subscribes the project and layer event handlers and
 * Uninitialize drops the same set. Before a save, each cached view model's non-null metadata is
 * copied into its cube layer's template parameters, so it is stored in the project. On close, the
 * cache is emptied and the temp_*.html popup files are deleted.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.SpaceTimeCube.LocalResources;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    internal class SpaceTimeCubeModule : Module
    {
        /// <summary>
        /// Set by the constructor and cleared in Uninitialize, so GetModule can return the live
        /// instance without a framework lookup.
        /// </summary>
        private static SpaceTimeCubeModule _this = null;
        internal static RibbonInformation RibbonInformation = new RibbonInformation();
        internal static IDataEngineeringModuleService DataEngineeringModuleService = null;
        internal static IChartsModuleService _IChartServiceModule;
        /// <summary>
        /// Maps the layer URI plus _lyr_sfx to that layer's view model; it is concurrent because
        /// popup code reads and adds entries from a QueuedTask while event handlers remove them.
        /// </summary>
        private ConcurrentDictionary<string, SpaceTimeCubeViewModel> _dictSpaceTimeCubeViewModelel = new ConcurrentDictionary<string, SpaceTimeCubeViewModel>();

        private INetCDFService _netcdfService;
        private static Commands _DAML_commands;
        /// <summary>
        /// Appended to every layer URI before it is used as a cache key, so add, find, update and
        /// remove must all build keys the same way.
        /// </summary>
        private static string _lyr_sfx = "stcЖ";
        /// <summary>
        /// Counts subscribe and unsubscribe calls on the selected-layers collection and is written
        /// to the trace output, so a trace shows whether the handler ended up attached more than
        /// once.
        /// </summary>
        private long countSelectedLayerSubscription;
        internal SpaceTimeCubeModule()
        {
            _this = this;
          
        }

        /// <summary>
        /// Returns the instance captured by the constructor; if it has been cleared, it asks the
        /// framework for the module with id esri_spacetimecube and throws when that is missing or
        /// of another type.
        /// </summary>
        internal static SpaceTimeCubeModule GetModule()
        {
            if (_this != null) return _this;

            var module = FrameworkApplication.FindModule("esri_spacetimecube") as SpaceTimeCubeModule;
            if (module == null) throw new Exception(Resources.Error_UnableToLoadModule);

            return module;
        }

        /// <summary>
        /// Uses the static field when it is set; otherwise it looks the service up through
        /// ServiceManager and returns the result without storing it, and it throws if nothing is
        /// found.
        /// </summary>
        internal static IDataEngineeringModuleService GetDEModule()
        {
            if (DataEngineeringModuleService != null) return DataEngineeringModuleService;

            var moduleService = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<IDataEngineeringModuleService>();
            if (moduleService == null)
                throw new Exception(Resources.Error_UnableToLoadModule);

            return moduleService;
        }

        /// <summary>
        /// Each subscription made here is undone in Uninitialize; adding a handler here without
        /// removing it there would leave it attached after the module shuts down.
        /// </summary>
        protected override bool Initialize()
        {
            ProjectClosedEvent.Subscribe(OnProjectClosedEvent, false);
            ProjectSavingEvent.Subscribe(OnProjectSavingEvent, false);
            LayerFieldDescriptionChangedEvents.Subscribe(OnLayerFieldDescriptionChanged, false);
            StandaloneTableFieldDescriptionChangedEvents.Subscribe(OnTableFieldDescriptionChanged, false);
            LayersRemovedEvent.Subscribe(OnRemoveLayers, false);
            SubscribeSelectedLayer();

            return base.Initialize();
        }

        protected override void Uninitialize()
        {
            base.Uninitialize();
            ProjectClosedEvent.Unsubscribe(OnProjectClosedEvent);
            ProjectSavingEvent.Unsubscribe(OnProjectSavingEvent);
            LayerFieldDescriptionChangedEvents.Unsubscribe(OnLayerFieldDescriptionChanged);
            StandaloneTableFieldDescriptionChangedEvents.Unsubscribe(OnTableFieldDescriptionChanged);
            LayersRemovedEvent.Unsubscribe(OnRemoveLayers);
            UnSubscribeSelectedLayer();
            // Clearing the static instance makes a later GetModule call go back to
            // FrameworkApplication.FindModule.
            _this = null;
        }

        /// <summary>
        /// Attaches to the selected-layers collection of the active table of contents found through
        /// the mapping module.
        /// </summary>
        private void SubscribeSelectedLayer()
        {
            MappingInternal.ActiveTOC.SelectedLayers.CollectionChanged += SelectedLayersChanged;
            countSelectedLayerSubscription++;
            System.Diagnostics.Trace.WriteLine($"Count sub {countSelectedLayerSubscription}");
        }
        private void UnSubscribeSelectedLayer()
        {
            MappingInternal.ActiveTOC.SelectedLayers.CollectionChanged -= SelectedLayersChanged;
            countSelectedLayerSubscription--;
            System.Diagnostics.Trace.WriteLine($"Count unsub {countSelectedLayerSubscription}");
        }

        private void SelectedLayersChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            _ = MappingInternal.ActiveTOC.MostRecentlySelectedLayer as FeatureLayer;
        }

        /// <summary>
        /// looks up the view model based on the layerURI.  If not present returns null
        /// </summary>
        /// <param name="layerURI"></param>
        /// <returns></returns>
        public SpaceTimeCubeViewModel FindCachedSpaceTimeCubeVM(string layerURI)
        {
            // Succeeds only for the exact key CacheSpaceTimeCubeVM built for the same URI; for
            // example, URI "L1" is looked up as "L1" followed by the suffix.
            SpaceTimeCubeViewModel stcVM;
            //has this layer already been stored?
            if (_dictSpaceTimeCubeViewModelel.TryGetValue(layerURI + _lyr_sfx, out  stcVM))
            {
                return stcVM;
            }
            else
                return null;
        }

        /// <summary>
        /// Only call this if FindCachedSpaceTimeCubeVM() is null (i.e. cache doesn't hold one)
        /// </summary>
        /// <param name="layerURI"></param>
        /// <param name="outStatVM"></param>
        public void CacheSpaceTimeCubeVM(string layerURI, SpaceTimeCubeViewModel outStatVM)
        {
            // TryAdd leaves an existing entry in place and returns false, so caching a second view
            // model for the same URI has no effect; UpdateCachedSpaceTimeCubeVM replaces an entry.
            _dictSpaceTimeCubeViewModelel.TryAdd(layerURI + _lyr_sfx, outStatVM);
        }

        public void RemoveCachedSpaceTimeCubeVM(string layerURI)
        {
            // Matches every key that begins with the URI plus the suffix, which includes the exact
            // key for that URI; the query runs lazily while the loop below removes entries, which
            // a ConcurrentDictionary allows.
            var values = _dictSpaceTimeCubeViewModelel.Keys.Where(key => key.StartsWith(layerURI + _lyr_sfx));
            SpaceTimeCubeViewModel vm;
            foreach (var val in values)
                _dictSpaceTimeCubeViewModelel.TryRemove(val, out vm);
        }

        public void UpdateCachedSpaceTimeCubeVM(string layerURI, SpaceTimeCubeViewModel newSTCVM)
        {
            // Only replaces an entry that already exists, so it never adds a view model for a
            // layer that was never cached.
            if (_dictSpaceTimeCubeViewModelel.ContainsKey(layerURI + _lyr_sfx))
                _dictSpaceTimeCubeViewModelel[layerURI + _lyr_sfx] = newSTCVM;
        }

        /// <summary>
        /// Each property access repeats the lookup for the esri_mapping module and returns null if
        /// that module does not implement the internal interface.
        /// </summary>
        internal static IInternalMappingModule MappingInternal
        {
            get
            {
                return FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
            }
        }
        internal static Module Mapping
        {
            get
            {
                return FrameworkApplication.FindModule("esri_mapping");
            }
        }
        internal static IInternalDataSourcesRasterModule DataSourceRasterInternal
        {
            get
            {
                return FrameworkApplication.FindModule("esri_datasourcesraster") as IInternalDataSourcesRasterModule;
            }
        }
        /// <summary>
        /// Stores the chart service after the first lookup that finds one; while the lookup returns
        /// null, every call searches again.
        /// </summary>
        internal static IChartsModuleService GetChartServiceModule()
        {
            if (_IChartServiceModule == null)
            {
                _IChartServiceModule = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<IChartsModuleService>();
            }
            return _IChartServiceModule;

        }
        internal INetCDFService NetCDFService
        {
            get
            {
                if (_netcdfService == null)
                {
                    // The service is told about this module only on the first successful
                    // assignment, so Advise runs once per module instance.
                    _netcdfService = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<INetCDFService>();
                    (_netcdfService as ArcGIS.Desktop.Internal.Framework.Utilities.IDesktopServiceRegisterSync).Advise(this);
                }

                return _netcdfService;
            }
        }
     
        internal static Commands Commands
        {
            get
            {
                if (_DAML_commands == null)
                    _DAML_commands = new Commands();
                return _DAML_commands;
            }
        }

        /// <summary>
        /// clear the cached view models and delete the temporary html popup files
        /// </summary>
        /// <param name="obj"></param>
        private void OnProjectClosedEvent(ProjectEventArgs obj)
        {
            //clear the cache and delete the temporary popup files on disk.
            _dictSpaceTimeCubeViewModelel.Clear();
            // Matches only file names such as temp_Cube_12.html, which is the name format the
            // popup tool writes into the temp folder.
            Regex regex = new Regex(@"^temp_.*\.html$");
            // Only the last path segment is tested, so the folder part of the temp path cannot
            // affect the match.
            var files = Directory.EnumerateFiles(Path.GetTempPath()).Where(x => { return regex.IsMatch(x.Split(Path.DirectorySeparatorChar).Last()); });
            foreach (var f in files)
            {
                // A file that is still in use throws IOException and is left in place without
                // stopping the loop; other exception types are not caught here.
                try
                {
                    File.Delete(f);
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// Saving makes no change to a layer unless it has a cached view model and its layer
        /// template id is spacetimecubelayer.
        /// </summary>
        private async Task OnProjectSavingEvent(ProjectEventArgs obj)
        {
            //Store the cube metadata in the layer template parameters of the cube layers
            foreach (var map in MappingInternal.Maps)
            {
                //get the layers from the layer hierarchy... don't use the flattened GetLayersAsFlattenedList method as that gets feature
                //layers from grouped layers too (which isn't going to be our use case)
                foreach (var l in map.Layers)
                {
                    // Only top-level layers are checked, so a cube layer nested inside a group
                    // layer has no metadata written.
                    if (l is FeatureLayer)
                    {
                        var vm = GetModule().FindCachedSpaceTimeCubeVM(l.URI);
                        if (vm != null)
                        {
                            var definition = await QueuedTask.Run<CIMBaseLayer>(() => { return l.GetDefinition(); });
                            // Reading and writing a layer definition must happen on the QueuedTask
                            // thread, so the definition is fetched there and set there after being
                            // changed.
                            if (definition?.LayerTemplate != null && definition.LayerTemplate.LayerTemplateId == "spacetimecubelayer")
                            {
                                // Replaces all the template parameters with the view model's
                                // metadata; entries with a null value are dropped.
                                definition.LayerTemplate.Parameters = vm.Metadata.Where(x => x.Value != null).ToDictionary(k => k.Key, v => (object)v.Value);
                                await QueuedTask.Run(() => { l.SetDefinition(definition); });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removing a layer drops its cached view model, so a later popup query for a new layer
        /// with the same URI builds a fresh view model.
        /// </summary>
        private void OnRemoveLayers(LayerEventsArgs obj)
        {
            foreach (var l in obj.Layers)
                RemoveCachedSpaceTimeCubeVM(l.URI);
        }

        private void OnTableFieldDescriptionChanged(StandaloneTableFieldDescriptionChangedEventsArgs obj)
        {
            OnFieldDescriptorChanged(obj.Table);
        }

        private void OnLayerFieldDescriptionChanged(LayerFieldDescriptionChangedEventsArgs obj)
        {
            OnFieldDescriptorChanged(obj.ParentLayer);
        }
        private void OnFieldDescriptorChanged(MapMember mapMember)
        { 
        }

        private void SetActiveChartPaneVM(Pane pane)
        {
        }

        protected override void OnPaneActivated(Pane incomingPane)
        {
            base.OnPaneActivated(incomingPane);
        }
    }

}
