/*
 * Connects project and map events to shared state for the intelligence configuration module.
 * Initialize subscribes the handlers. Opening a project queues style loading, reads this module's
 * stored project settings and converts timelines. Saving writes the settings back, and closing
 * clears the per-project caches and collections. A field-description cache keyed by layer URI
 * serves alias lookups and drops entries when map member properties change. Timeline helpers add,
 * find, open and name timelines on the active map, and selection and view events switch an
 * application state flag.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Licensing;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Common.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Configuration.Services;
using ArcGIS.Desktop.Intelligence.Configuration.ViewModels;
using ArcGIS.Desktop.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

using Newtonsoft.Json;
using static ArcGIS.Core.Internal.Interop;
using Timeline = ArcGIS.Desktop.Internal.Mapping.Timeline;
using ProDiagnosticsEventLogger = ArcGIS.Desktop.Intelligence.Models.ProDiagnosticsEventLogger;
using ProHelper = ArcGIS.Desktop.Intelligence.Configuration.Helpers.ProHelper;


namespace ArcGIS.Desktop.Intelligence.Configuration
{
  // ReSharper disable InconsistentNaming
  internal class ModuleICAP : Module
  {
    /// <summary>
    /// Filled lazily by Instance through FrameworkApplication.FindModule. If the lookup yields
    /// null, it stays null and the lookup repeats on the next access.
    /// </summary>
    private static ModuleICAP _this = null;
    /// <summary>
    /// Maps a layer URI to that layer's field descriptions. GetAliasName fills it,
    /// ResetLayerFieldDescriptionCacheForUri removes entries, and OnProjectClosed empties it.
    /// </summary>
    private readonly ConcurrentDictionary<string, List<FieldDescription>> _layerUri2FieldDescriptions =
      new ConcurrentDictionary<string, List<FieldDescription>>();

    internal static bool _dontRemindMeAboutTheTimelineThreshold;
    /// <summary>
    /// Marks that Initialize has run on the current settings object, so that neither accessor calls
    /// it twice.
    /// </summary>
    private bool _projectSettingsInitialized;
    /// <summary>
    /// Set only after settings were read from the open project. OnProjectClosed resets it so the
    /// next project is read again.
    /// </summary>
    private bool _projectSettingsHydrated;

    internal TimelineMapPaneViewModel LastActiveTimelineMapPane;

    private ArcGIS.Core.CIM.CIMColor _defaultColor;

    internal IEventLogger EventLogger { get; set; }

    public ICAPProjectSettings ProjectSettings
    {
      get
      {
        // Initialization is deferred until a project exists. Before any project opens, the getter
        // returns the object uninitialized.
        if (!_projectSettingsInitialized && (Project.Current is not null))
        {
          _projectSettings?.Initialize();
          _projectSettingsInitialized = true;
        }

        return _projectSettings;
      }

      set
      {
        // The new object is stored and change-notified first, then initialized at once, so the
        // getter won't initialize it again.
        SetProperty(ref _projectSettings, value);
        _projectSettings.Initialize();   
        _projectSettingsInitialized = true;
      }
    }

    public static ModuleICAP Instance => _this ?? (_this =
      (ModuleICAP)FrameworkApplication.FindModule("ICAPConfiguration_Module"));

    internal static IInternalCoreModule InternalCoreModule => FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;

    internal static IInternalMappingModule InternalMappingModule => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

    public ArcGIS.Core.CIM.CIMColor DefaultColor
    {
      // Reads SelectionEnvironment.DefaultColor once and keeps it. Later changes to that setting
      // are not seen.
      get { return _defaultColor ?? (_defaultColor = SelectionEnvironment.DefaultColor); }
    }

    public AlertingSettings AlertingSettings { get; } = new AlertingSettings();

    /// <summary>
    /// Starts as an empty settings object, so ProjectSettings is non-null before any project is
    /// loaded. It is replaced only when hydration succeeds.
    /// </summary>
    private ICAPProjectSettings _projectSettings = new ICAPProjectSettings();
    internal ModuleICAP()
    {
    }

    protected override bool CanUnload()
    {
      return true;
    }

    protected override bool Initialize()
    {
      // If base initialization fails, no handlers are subscribed and the module reports failure.
      if (!base.Initialize()) { return false; }

      EventLogger = ProDiagnosticsEventLogger.Instance;

      ProjectOpenedEvent.Subscribe(OnProjectOpenedEvent);
      ProjectSavingEvent.Subscribe(OnProjectSavingEvent);
      ProjectSavedEvent.Subscribe(OnProjectSavedEvent);

      ProjectClosedEvent.Subscribe(OnProjectClosed);
      LayersRemovingEvent.Subscribe(OnLayersRemovingEvent);
      TOCSelectionChangedEvent.Subscribe(OnTOCSelectionChangedEvent);
      ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChangedEvent);
      MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChangedEvent);
      MapViewInitializedEvent.Subscribe(OnMapViewInitEvent);

      JsonConvert.DeserializeObject("[\r\n" +
                                    "                                              'Small',\r\n" +
                                    "                                              'Medium',\r\n" +
                                    "                                              'Large'\r\n" +
                                    "                                            ]");

      // A project that is already open raised its opened event before the subscription above, so
      // the handler is called directly to load its styles and settings.
      if (Project.Current is not null)
      {
        OnProjectOpenedEvent(new ProjectEventArgs(Project.Current));
      }

      // Loads alert settings, then sets the LocateXT license condition from the current checkout
      // state.
      AlertingSettings?.Load();
      UpdateLocateXTLicenseState();

      return true;
    }

    protected override void Uninitialize()
    {
      // Unsubscribes the same handlers that Initialize subscribed.
      ProjectOpenedEvent.Unsubscribe(OnProjectOpenedEvent);
      ProjectSavingEvent.Unsubscribe(OnProjectSavingEvent);
      ProjectSavedEvent.Unsubscribe(OnProjectSavedEvent);

      ProjectClosedEvent.Unsubscribe(OnProjectClosed);
      LayersRemovingEvent.Unsubscribe(OnLayersRemovingEvent);
      TOCSelectionChangedEvent.Unsubscribe(OnTOCSelectionChangedEvent);
      MapViewInitializedEvent.Unsubscribe(OnMapViewInitEvent);
      ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChangedEvent);
      MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertiesChangedEvent);
    }

    private async void OnProjectOpenedEvent(ProjectEventArgs obj)
    {
      // Style loading is only queued for idle time here and is not awaited, so the settings
      // hydration and timeline conversion below can start before the styles are loaded.
      ArcGIS.Desktop.Internal.Framework.FrameworkApplication.QueueIdleAction(async () =>
      {
        using (var prgDlg = new ProgressDialog(Properties.Resources.MsgLoadingItelResources, false))
        using (var prgSrc = new ProgressorSource(prgDlg))
        {
          var progressor = prgSrc.Progressor;

          // Loads from the style file, then from the core styles, with both steps reporting
          // through the same progressor and dialog.
          await ConfigService.LoadIntelStyleFileIntoCurrentProjectAsync(progressor, prgDlg);

          await ConfigService.LoadIntelStyleFromCoreStylesIntoCurrentProjectAsync(progressor, prgDlg);
        }
      });

      await InitializeProjectSettingsFromModuleSettings();
      await TimelineService.ConvertLegacyTimelinesToCIMTimelines();
    }

    private static void OnMapViewInitEvent(MapViewEventArgs obj)
    {
      // Starts the map export without awaiting it. The same happens after each project save.
      ProHelper.NonAwaitCall(ConfigService.ExportMap);
    }

    private static void OnProjectSavedEvent(ProjectEventArgs obj)
    {
      ProHelper.NonAwaitCall(ConfigService.ExportMap);
    }

    /// <summary>
    /// Wraps the settings JSON in a dictionary under "ICAPProjectSettings" and stores the
    /// serialized dictionary as this module's project settings. For settings JSON {"A":1}, the
    /// stored text is {"ICAPProjectSettings":"{\"A\":1}"}, with the inner JSON kept as an escaped
    /// string.
    /// </summary>
    private Task OnProjectSavingEvent(ProjectEventArgs obj)
    {
      IInternalProject project = Project.Current;
      if (project is null)
      {
        return Task.CompletedTask;
      }

      Dictionary<string, string> internalModuleSettings = new();

      var projectSettingsJson = GetProjectSettingsJson();

      // Empty settings JSON is left out. An empty dictionary still serializes to "{}", which is
      // stored rather than removed, and on load it yields no entries.
      if (!string.IsNullOrWhiteSpace(projectSettingsJson))
      {
        internalModuleSettings.Add("ICAPProjectSettings", projectSettingsJson);
      }


      string settings = string.Empty;

      try
      {
        settings = JsonConvert.SerializeObject(internalModuleSettings);
      }
      catch (Exception)
      {
        // couldn't serialize
      }

      // Reached only when serializing the dictionary threw. In that case the module's entry is
      // removed from the project.
      if (string.IsNullOrWhiteSpace(settings))
      {
        return project.RemoveModuleSettingsAsync("esri_intel_configuration_module");
      }

      return project.PutModuleSettingsAsync("esri_intel_configuration_module", settings);
    }

    private void OnProjectClosed(ProjectEventArgs obj)
    {
      // Clears only per-project state. The ProjectSettings object itself is kept, with its
      // collections and errors emptied.
      _layerUri2FieldDescriptions.Clear();
      _projectSettingsHydrated = false;
      ProjectSettings?.ConditionsCollection?.Clear();
      ProjectSettings?.ScheduleCollection?.Clear();

      TimelineService.Clear();
      ProjectSettings?.RemoveAllErrors();
      CIMColorCache.ClearCaches();
    }

    private static void OnTOCSelectionChangedEvent(MapViewEventArgs obj)
    {
      ProHelper.NonAwaitCall(SetLayerIsTimeEnabledState(obj?.MapView));
    }

    private static void OnActiveMapViewChangedEvent(ActiveMapViewChangedEventArgs obj)
    {
      // Acts only when the change carries the Refresh flag. Otherwise the time-enabled state is
      // left as it was.
      if (obj == null 
        || !obj.Refresh)
      {
        return;
      }

      ProHelper.NonAwaitCall(SetLayerIsTimeEnabledState(obj.IncomingView));
    }

    private static Task OnLayersRemovingEvent(LayersRemovingEventArgs arg)
    {
      // Removal is handled synchronously, and a completed task is returned.
      ConfigService.HandleOnLayerRemovingEvent(arg);

      return Task.CompletedTask;
    }

    private static void OnMapMemberPropertiesChangedEvent(MapMemberPropertiesChangedEventArgs args)
    {
      // The state is recomputed from the active view, not from the event arguments. The callback
      // drops cached field descriptions for the changed members, so the next alias lookup reloads
      // them.
      var mapView = MapView.Active;
      if (mapView is null)
      {
        return;
      }

      ProHelper.NonAwaitCall(SetLayerIsTimeEnabledState(mapView),
        () => Instance.ResetLayerFieldDescriptionCacheForUri(args.MapMembers));
    }

    private void ResetLayerFieldDescriptionCacheForUri(IEnumerable<MapMember> mapMembers)
    {
      // URIs that are not cached are skipped. The lookup is lazy, so the members are enumerated
      // once, inside the loop.
      var layerUris = mapMembers?.Select((MapMember mm) => mm.URI);
      if (layerUris is null)
      {
        return;
      }

      foreach (var layerUri in layerUris)
      {
        if (_layerUri2FieldDescriptions.ContainsKey(layerUri))
        {
          _layerUri2FieldDescriptions.TryRemove(layerUri, out _);
        }
      }
    }

    public static bool CanToggleFieldAlias()
    {
      return true;
    }

    /// <summary>
    /// Flips and persists the alias setting. The change event is published only outside test mode.
    /// </summary>
    public void ToggleFieldAlias()
    {
      if (!CanToggleFieldAlias())
      {
        return;
      }

      AlertingSettings.ShowFieldAlias = !AlertingSettings.ShowFieldAlias;
      AlertingSettings.Save();

      if (FrameworkApplication.TestMode)
      {
        return;
      }

      ShowFieldAliasChangedEvent.Publish(new ShowFieldAliasChangedEventArgs(AlertingSettings.ShowFieldAlias));
    }

    /// <summary>
    /// Returns an empty string when serialization throws, and the save handler then omits the
    /// settings key.
    /// </summary>
    private string GetProjectSettingsJson()
    {
      string settings = string.Empty;

      try
      {
        settings = JsonConvert.SerializeObject(_projectSettings);
      }
      catch (Exception e)
      {
        EventLogger?.EventLogException(e);
      }

      return settings;
    }

    /// <summary>
    /// Must run on the QueuedTask thread. The first call for a URI loads and caches its
    /// descriptions. If no feature layer is found, it returns "" and caches nothing, so later calls
    /// retry. Field names match with case-sensitive ordinal equality, and a missing field or a null
    /// alias gives "".
    /// </summary>
    internal string GetAliasName(string layerUri, string fieldName)
    {
      ThrowOnWrongThread();

      if (!_layerUri2FieldDescriptions.ContainsKey((layerUri)))
      {
        var featureLayer = layerUri.GetFeatureLayerFromURI();
        if (featureLayer == null)
        {
          return "";
        }

        var layerFieldDescriptions = featureLayer.GetFieldDescriptions();

        _layerUri2FieldDescriptions[layerUri] = layerFieldDescriptions;
      }

      var fields = _layerUri2FieldDescriptions[layerUri];

      var aliasName = fields?.FirstOrDefault(p => p.Name.Equals(fieldName))?.Alias;

      return aliasName ?? "";
    }

    private static void UpdateLocateXTLicenseState()
    {
      // Keeps the license condition in step with the checkout. It is activated when LocateXT is
      // checked out and deactivated otherwise.
      if (LicenseInformation.IsCheckedOut(LicenseCodes.LocateXT))
      {
        FrameworkApplication.State.Activate("esri_intel_LocateXT_licenseCondition");
        return;
      }

      FrameworkApplication.State.Deactivate("esri_intel_LocateXT_licenseCondition");
    }

    private static async Task SetLayerIsTimeEnabledState(MapView mapView)
    {
      // The state flag is deactivated for a null view, for no selection, or when the helper
      // reports false. It is activated only on a true result.
      var activeIsTimeEnabled = false;

      var selectedLayers = mapView?.GetSelectedLayers();
      if (selectedLayers != null)
      {
        activeIsTimeEnabled =  await selectedLayers.IsSingleLayerSelectedAndTimeEnabledAsync();
      }

      if (activeIsTimeEnabled)
      {
        FrameworkApplication.State.Activate("esri_intel_mapping_timeEnabledLayerSelectedState");
        return;
      }

      FrameworkApplication.State.Deactivate("esri_intel_mapping_timeEnabledLayerSelectedState");
    }

    internal async Task InitializeProjectSettingsFromModuleSettings()
    {
      // Hydration runs once per open project. The flag is set only after a successful
      // deserialize, so an empty or unreadable project leaves it false and a later open tries
      // again.
      if (_projectSettingsHydrated)
      {
        return;
      }

      var project = Project.Current;

      if (project is IInternalProject internalProject)
      {
        // Settings stored under the older module id are used only when the current id has no
        // settings.
        var oldModuleSettingsJson = await internalProject.GetModuleSettingsAsync("ICAPTools_Module");
        var moduleSettingsJson = await internalProject.GetModuleSettingsAsync("esri_intel_configuration_module");

        if (!string.IsNullOrWhiteSpace(oldModuleSettingsJson) && string.IsNullOrWhiteSpace(moduleSettingsJson))
        {
          moduleSettingsJson = oldModuleSettingsJson;
        }

        Dictionary<string, string> internalModuleSettings = null;

        try
        {
          internalModuleSettings = JsonConvert.DeserializeObject<Dictionary<string, string>>(moduleSettingsJson);
        }
        catch (Exception)
        {
          // couldn't deserialize
        }

        // A null or empty dictionary, including one whose deserialize threw, ends here. The
        // hydrated flag stays false in that case.
        if (!internalModuleSettings?.Any() ?? true)
        {
          return;
        }

        var projectSettingsJson = internalModuleSettings["ICAPProjectSettings"];

        if (string.IsNullOrWhiteSpace(projectSettingsJson))
        {
          return;
        }

        try
        {
          // Assigning through the property initializes the new object. The flag and the Load event
          // follow only if deserializing succeeds.
          ProjectSettings = JsonConvert.DeserializeObject<ICAPProjectSettings>(projectSettingsJson);
          _projectSettingsHydrated = true;

          ProjectSettingsEvent.Publish(new ProjectSettingsEventArgs(ProjectSettingsEventType.Load));
        }
        catch (Exception e)
        {
          EventLogger?.EventLogException(e);
        }
      }
    }

    internal Task<Timeline> AddTimelineToMapAsync(Map map, TimelineProperties timelineProperties)
    {
      // Runs AddTimelineToMap on the QueuedTask thread, which that method requires.
      return QueuedTask.Run(() =>
      {
        return AddTimelineToMap(map, timelineProperties);
      });
    }

    internal Timeline AddTimelineToMap(Map map, TimelineProperties timelineProperties)
    {
      ThrowOnWrongThread();

      if(map is null)
      {
        return null;
      }

      if (timelineProperties is null)
      {
        return null;
      }

      IInternalMap internalMap = map;

      // Builds the CIM timeline for this map's URI, adds it, then looks it up by the URI that the
      // add returns. A null map or null properties return null.
      CIMTimeline cimTimeline = timelineProperties.GetCIMTimeline(map.URI, true);

      var timelineUri = internalMap.AddTimeline(map.URI, cimTimeline);

      return internalMap.FindTimeline(timelineUri);
    }

    internal void OpenSelectedTimelineButton()
    {
      // Each selected timeline is opened without awaiting. A missing module, table of contents or
      // selection does nothing.
      var selectedTimelines = InternalMappingModule?.ActiveTOC?.SelectedTimelines?.ToList();

      if (selectedTimelines == null) { return; }

      for (int idx = 0; idx < selectedTimelines.Count; idx++)
      {
        Timeline timeline = selectedTimelines[idx];
        ProHelper.NonAwaitCall(OpenTimeline(timeline));
      }
    }

    internal async Task<TimelineMapPaneViewModel> OpenTimeline(Timeline internalTimeline)
    {
      // Reuses an open pane already showing a timeline with the same URI and activates it.
      // Otherwise a new pane is created on the active map, or null is returned when no map is
      // active.
      var tlPane = FrameworkApplication.Panes
        ?.Find("ICAPTools_TimelineMapPaneView").FirstOrDefault(p => p is TimelineMapPaneViewModel tmpvm && !string.IsNullOrWhiteSpace(tmpvm.TimelineUri) && tmpvm.TimelineUri.Equals(internalTimeline.URI)) as TimelineMapPaneViewModel;

      if (tlPane != null)
      {
        tlPane.Activate();

        return tlPane;
      }

      var map = MapView.Active?.Map;
      if (map == null)
      {
        return null;
      }

      return await TimelineService.Create(map, internalTimeline);
    }

    internal Timeline FindTimelineInternal(string timelineUri)
    {
      // Uses the active map. With no active view, or with a blank URI, the overload returns null.
      return FindTimelineInternal(MapView.Active?.Map, timelineUri);
    }

    internal Timeline FindTimelineInternal(Map map, string timelineUri)
    {
      if (map is null)
      {
        return null;
      }

      if (string.IsNullOrWhiteSpace(timelineUri))
      {
        return null;
      }

      return ((IInternalMap)map).FindTimeline(timelineUri);
    }

    internal string GetTimelineUniqueName()
    {
      // Tries the name format with an empty suffix, then " 1", " 2" and so on, until no timeline
      // on the active map has that name. If the format were "Timeline{0}" and "Timeline" and
      // "Timeline 1" existed, it returns "Timeline 2". Without an active map, the base name is
      // returned unchecked.
      int i = 0;

      string name = string.Format(LocalResources.TimelineRes.TimelineNameFormat, string.Empty);

      if (MapView.Active?.Map is IInternalMap map)
      {
        while (map.FindTimelines(name).Count > 0)
        {
          name = string.Format(LocalResources.TimelineRes.TimelineNameFormat, $" {++i}");
        }
      }

      return name;
    }
  }
  // ReSharper restore InconsistentNaming
}
