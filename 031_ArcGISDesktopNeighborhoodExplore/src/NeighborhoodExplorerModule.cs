/*
 * Connects the neighborhood explorer to the desktop framework through a module singleton, a lazily
 * resolved service and event subscriptions. The service is advised with this module as its
 * callback. When a calculation ends, the layer URI and the result go to the main dock pane, or to
 * a status routine in a test environment. Subscriptions made in Initialize are removed in
 * Uninitialize, which also unadvises the service and clears the cached instances.
 */
using System;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using _ServiceManager = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager;
using ArcGIS.Desktop.Internal.DesktopService;


namespace ArcGIS.Desktop.NeighborhoodExplorer
{
  internal class NeighborhoodExplorerModule : Module, _INeighborhoodExplorerServiceCallback
  {
    private static NeighborhoodExplorerModule _this;
    INeighborhoodExplorerModuleService _service;
    /// <summary>
    /// Falls back to a framework lookup by module ID when the constructor has not yet stored the
    /// instance, and caches the result.
    /// </summary>
    public static NeighborhoodExplorerModule Current => _this ?? (_this = (NeighborhoodExplorerModule)FrameworkApplication.FindModule("esri_neighborhoodexplorer"));

    internal NeighborhoodExplorerModule()
    {
      _this = this;     
    }

    internal static NeighborhoodExplorerModule GetModule()
    {
      if (_this != null)
      {
        return _this;
      }

      var module = FrameworkApplication.FindModule("esri_neighborhoodexplorer") as NeighborhoodExplorerModule;
      // Unlike Current, a failed lookup here throws rather than yielding null.
      return module ?? throw new Exception("Unable to load Neighborhood Explorer module");
    }

    internal INeighborhoodExplorerModuleService Service
    {
      get
      {
        if (_service == null)
        {
          // Resolved on first access. Advise registers this module, which implements the callback
          // interface, whenever the service supports registration.
          _service = _ServiceManager.Find<INeighborhoodExplorerModuleService>();
          if (_service is IDesktopServiceRegisterSync service)
            service.Advise(this);
        }
        return _service;
      }
    }

    void _INeighborhoodExplorerServiceCallback.OnBeginExecution(int repositoryID, string layerURI) { }

    void _INeighborhoodExplorerServiceCallback.OnEndExecution(int repositoryID, string layerURI, int executed)
    {
      // In a test environment the result goes to the status routine and the dock pane is never
      // touched.
      if (NEUtilities.InTestEnvironment())
      {
        NEUtilities.Status(layerURI, executed);
        return;
      }
      NeighborhoodDockPaneViewModel neigh = NEUtilities.GetMainDockPanel();
      if (neigh != null)
        neigh.UpdateStateCalculation(layerURI, executed);
    }

    private void OnProjectClosedEvent(ProjectEventArgs obj)
    {
    }

    private void OnTableFieldDescriptionChanged(StandaloneTableFieldDescriptionChangedEventsArgs obj)
    {
    }

    //If a layer has a field changed, we need to check the cache and possibly remove the layer from the cache
    private void OnLayerFieldDescriptionChanged(LayerFieldDescriptionChangedEventsArgs obj)
    {
      NeighborhoodDockPaneViewModel neigh = NEUtilities.GetMainDockPanel();
      if (neigh is not null)
      {
        // Only feature layers are checked, by their URI; field changes reported for other parent
        // layer types are ignored here.
        if (obj.ParentLayer is FeatureLayer feat) neigh.HasFieldsChangedInCache(feat.URI);
      }
    }

    private void OnRemoveLayers(LayerEventsArgs obj)
    {
    }

    /// <summary>
    /// The Service getter is what performs the lookup and the Advise call, so reading it here
    /// registers the callbacks when the module loads.
    /// </summary>
    protected override bool Initialize()
    {
      //Make sure the service is active.
      var service = Service;

      //Add subscriptions to events
      ProjectClosedEvent.Subscribe(OnProjectClosedEvent);
      LayerFieldDescriptionChangedEvents.Subscribe(OnLayerFieldDescriptionChanged);
      StandaloneTableFieldDescriptionChangedEvents.Subscribe(OnTableFieldDescriptionChanged);
      LayersRemovedEvent.Subscribe(OnRemoveLayers);
      return base.Initialize();
    }


    protected override void Uninitialize()
    {
      base.Uninitialize();

      //Remove events subscribtions
      ProjectClosedEvent.Unsubscribe(OnProjectClosedEvent);
      LayerFieldDescriptionChangedEvents.Unsubscribe(OnLayerFieldDescriptionChanged);
      StandaloneTableFieldDescriptionChangedEvents.Unsubscribe(OnTableFieldDescriptionChanged);
      LayersRemovedEvent.Unsubscribe(OnRemoveLayers);

      // Unadvise matches the Advise made in the Service getter. Clearing _service and _this
      // afterwards makes a later access look both up again.
      if (_service is IDesktopServiceRegisterSync registered)
        registered.Unadvise();

      _service = null;
      _this = null;
    }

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

    private static Commands _DAML_commands;
    internal static Commands Commands
    {
      get
      {
        // Created on first use and then shared, so instance handlers such as
        // WeightsTable_DeleteNeighbor run on a single Commands object.
        if (_DAML_commands == null)
          _DAML_commands = new Commands();

        return _DAML_commands;
      }
    }
  }
}
