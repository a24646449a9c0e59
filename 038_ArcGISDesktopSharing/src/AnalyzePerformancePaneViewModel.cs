/*
 * Backs a dockable pane that analyzes drawing performance of the active map view and shows its
 * drawing metrics. Per-view state lives in a cache of MapAnalyzeInfo objects, keyed by a SHA-256
 * hex digest of viewer ID and map URI and guarded by a lock, and ActiveMapAnalyzeInfo points at
 * the entry for the current view. Pane and map-view events switch that entry, the unsupported-view
 * message and the support flag. When an incoming map pane has no map yet,
 * _processMapViewChangeEvent hands the decision to the map-view-changed handler. The commands run
 * only when the active entry matches the active map and the matching tab is selected, and teardown
 * detaches handlers, disconnects commands and uninitializes every cached entry.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Sharing.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Sharing
{
  internal class AnalyzePerformancePaneViewModel : DockPane
  {
    /// <summary>
    /// Tab indexes compared with SelectedIndex: the Analyze command runs only on tab 0, and the
    /// refresh and learn-more commands only on tab 1.
    /// </summary>
    public static readonly int AnalyzeTabIndex = 0;
    public static readonly int DrawMetricsTabIndex = 1;

    /// <summary>
    /// Monitor object taken around every read or write of the cache dictionary below.
    /// </summary>
    private object _dictionaryLock;
    /// <summary>
    /// Cache of per-view analysis state, keyed by GenerateMapViewerHash(mapURI, viewerID), so the
    /// same map open in two views gets two separate entries.
    /// </summary>
    private Dictionary<string, MapAnalyzeInfo> _mapURIViewerIDHash2AnalyzeVMsDict;
    /// <summary>
    /// True while ActivePane_PropertyChanged is attached to the active pane, so the changing and
    /// uninitialize handlers detach it only when it was attached.
    /// </summary>
    private bool _subscribedToActivePanePropertyChanged;
    /// <summary>
    /// Set only when an incoming map pane has no view or map yet; only then does
    /// OnActiveMapViewChanged do more than refresh the title.
    /// </summary>
    private bool _processMapViewChangeEvent;
    private string _unsupportedViewMessage;
    private MapAnalyzeInfo _activeMapAnalyzeInfo;
    private bool _doesActiveViewSupportAnalysis;
    private ObservableCollection<PanelHeader> _panelHeader;

    private RelayCommand _analyzeMapCmd;
    private RelayCommand _refreshDrawMetricsCmd;
    private RelayCommand _drawMetricsLearnMoreCmd;

    /// <summary>
    /// Title reads the active pane's FullCaption, so a caption change on that pane must be relayed
    /// as a Title change.
    /// </summary>
    private void ActivePane_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Active Pane is notifying that it's caption has changed
      if (e.PropertyName == "FullCaption" || e.PropertyName == "Caption")
        NotifyPropertyChanged("Title");
    }

    /// <summary>
    /// The IsVisible check avoids a redundant set before CloseDockPane hides the pane.
    /// </summary>
    private void OnProjectClosed(ProjectEventArgs args)
    {
      if (IsVisible)
        IsVisible = false;

      CloseDockPane();
    }

    /// <summary>
    /// The flag is set even when no pane is active; the null check in the changing handler then
    /// covers that case.
    /// </summary>
    private void OnActivePaneChangedEvent(PaneEventArgs args)
    {
      var p = FrameworkApplication.Panes.ActivePane;
      if (p is not null)
        p.PropertyChanged += ActivePane_PropertyChanged;
      _subscribedToActivePanePropertyChanged = true;
    }

    /// <summary>
    /// Runs before the switch, so ActivePane is still the outgoing pane and the caption listener
    /// can be detached from it before the state for the incoming pane is chosen.
    /// </summary>
    private void OnActivePaneChangingEvent(PaneEventArgs args)
    {
      if (_subscribedToActivePanePropertyChanged)
      {
        var ap = FrameworkApplication.Panes.ActivePane;
        if (ap is not null)
          ap.PropertyChanged -= ActivePane_PropertyChanged;
        _subscribedToActivePanePropertyChanged = false;
      }

      // Three outcomes: a map pane with a loaded map (drawing maps rejected), a map pane still
      // loading (deferred to OnActiveMapViewChanged), or a non-map pane, which asks the user to
      // choose a map view.
      var mapPane = args.IncomingPane as IMapPane;
      if (mapPane != null)
      {
        // This handles the case where the map IS NULL
        if ((mapPane.MapView != null) && (mapPane.MapView.Map != null))
        {
          //check whether it is a drawing map
          if (mapPane.MapView.Map.DefaultViewingMode == MapViewingMode.DrawingMap)
          {
            // Clearing the flag keeps the following map view changed event from overriding the
            // drawing-map rejection set here.
            _processMapViewChangeEvent = false; // ignore the map view changed event for now
            ActiveMapAnalyzeInfo = null;
            UnsupportedViewMessage = SharingPaneViewRes.UnsupportedMapTypeDrawMetrics;
            DoesActiveViewSupportAnalysis = false;
            return;
          }

          // Event fires even when opening/closing maps to include the default map created on open
          // we need to track the map if it is a map view/pane
          _processMapViewChangeEvent = false; // ignore the map view changed event for now
          DoesActiveViewSupportAnalysis = true;
          // ViewerID comes from the internal view interface; together with the map URI it selects
          // the existing cache entry or creates one.
          ActiveMapAnalyzeInfo = GetOrCreateMapAnalyzeInfo(((IMapViewInternal)mapPane.MapView).ViewerID, mapPane.MapView.Map.URI);
        }
        else
        {
          // Temporarily set this flag so that the refresh can be handled in `OnActiveMapViewChanged`
          _processMapViewChangeEvent = true;
        }
      }
      else
      {
        // Select the right view based on the active pane
        _processMapViewChangeEvent = false;
        ActiveMapAnalyzeInfo = null;
        UnsupportedViewMessage = SharingPaneViewRes.ChooseMapView;
        DoesActiveViewSupportAnalysis = false;
      }
    }

    /// <summary>
    /// Title is refreshed on every view change, but the rest runs only when the pane-changing
    /// handler deferred the decision.
    /// </summary>
    private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args)
    {
      NotifyPropertyChanged("Title");
      if (!_processMapViewChangeEvent)
        return;

      var mv = args.IncomingView as IMapViewInternal;
      if (mv is null || args.IncomingView.Map is null)
      {
        // The view or its map is not yet available, so the pane shows a loading
        // message instead of results.
        UnsupportedViewMessage = SharingPaneViewRes.Loading;
        DoesActiveViewSupportAnalysis = false;
        return;
      }

      // Same drawing-map rejection as in OnActivePaneChangingEvent; the active entry is cleared so
      // results of the previous view are not shown.
      if (args.IncomingView.Map.DefaultViewingMode == MapViewingMode.DrawingMap)
      {
        ActiveMapAnalyzeInfo = null;
        UnsupportedViewMessage = SharingPaneViewRes.UnsupportedMapTypeDrawMetrics;
        DoesActiveViewSupportAnalysis = false;
        return;
      }

      DoesActiveViewSupportAnalysis = true;
      ActiveMapAnalyzeInfo = GetOrCreateMapAnalyzeInfo(mv.ViewerID, args.IncomingView.Map.URI);

    }

    /// <summary>
    /// Only a name change matters here, since it can change the active pane's caption that Title
    /// shows.
    /// </summary>
    private void OnMapPropertyChanged(MapPropertyChangedEventArgs args)
    {
      if (args.EventHints.Contains(MapEventHint.Name))
        NotifyPropertyChanged("Title");
    }

    /// <summary>
    /// Called when the pane is initialized.
    /// </summary>
    /// <returns></returns>
    protected override async Task InitializeAsync()
    {
      // if starting a new view load as empty
      var activeMapURI = GetActiveMapURI();
      // Without an active map URI, or with a negative viewer ID (-1 means no active view), the
      // pane starts empty and no cache entry is created.
      if (string.IsNullOrEmpty(activeMapURI))
      {
        ActiveMapAnalyzeInfo = null;
        return;
      }

      var mapViewerID = GetActiveMapViewerID();
      if (mapViewerID < 0)
      {
        ActiveMapAnalyzeInfo = null;
        return;
      }

      ActiveMapAnalyzeInfo = GetOrCreateMapAnalyzeInfo(mapViewerID, activeMapURI);
    }

    /// <summary>
    /// Every event handler is detached first so none fires during cleanup; then the caption
    /// listener is detached, the commands are disconnected and all cached entries are
    /// uninitialized.
    /// </summary>
    protected override Task UninitializeAsync()
    {
      MapClosedEvent.Unsubscribe(OnMapClosed);
      MapPropertyChangedEvent.Unsubscribe(OnMapPropertyChanged);
      ActivePaneChangingEvent.Unsubscribe(OnActivePaneChangingEvent);
      ActivePaneChangedEvent.Unsubscribe(OnActivePaneChangedEvent);
      ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
      ProjectClosedEvent.Unsubscribe(OnProjectClosed);

      if (_subscribedToActivePanePropertyChanged)
      {
        var p = FrameworkApplication.Panes.ActivePane;
        if (p is not null)
          p.PropertyChanged -= ActivePane_PropertyChanged;
      }

      _analyzeMapCmd?.Disconnect();
      _refreshDrawMetricsCmd?.Disconnect();
      _drawMetricsLearnMoreCmd?.Disconnect();

      _subscribedToActivePanePropertyChanged = false;

      // Entries are uninitialized here but stay in the dictionary.
      UninitializeMapAnalyzeInfos();

      return base.UninitializeAsync();
    }

    protected override void OnHidden()
    {
      base.OnHidden();
      CloseDockPane();
    }

    public string UnsupportedViewMessage
    {
      get => _unsupportedViewMessage;
      set => SetProperty(ref _unsupportedViewMessage, value, () => UnsupportedViewMessage);
    }

    /// <summary>
    /// Null when the active view cannot be analyzed or no map is active; CanAnalyzeMap and
    /// CanRefreshDrawMetrics then both return false.
    /// </summary>
    public MapAnalyzeInfo ActiveMapAnalyzeInfo
    {
      get => _activeMapAnalyzeInfo;
      set => SetProperty(ref _activeMapAnalyzeInfo, value, () => ActiveMapAnalyzeInfo);
    }

    public bool DoesActiveViewSupportAnalysis
    {
      get => _doesActiveViewSupportAnalysis;
      set => SetProperty(ref _doesActiveViewSupportAnalysis, value, () => DoesActiveViewSupportAnalysis);
    }

    /// <summary>
    /// Has no backing field, so the handlers above raise its change notification whenever the
    /// active pane, its caption or the map name changes; returns empty when no pane is active.
    /// </summary>
    public string Title
    {
      get
      {
        if (FrameworkApplication.Panes.ActivePane == null)
          return string.Empty;

        return FrameworkApplication.Panes.ActivePane.FullCaption;
      }
    }

    /// <summary>
    /// Plain auto-property with no change notification; the commands read it in their can-execute
    /// checks.
    /// </summary>
    public int SelectedIndex { get; set; }
    public ObservableCollection<PanelHeader> AnalyzePanelHeader => _panelHeader;

    #region Commands

    public ICommand AnalyzeMapCmd
    {
      get
      {
        // Created on first access and reused afterwards; UninitializeAsync disconnects it only if
        // it was created.
        _analyzeMapCmd ??= new RelayCommand(async () =>
        {
          await AnalyzeMap();
        }, () =>
        {
          return CanAnalyzeMap();
        });
        return _analyzeMapCmd;
      }
    }

    public ICommand RefreshDrawMetricsCmd
    {
      get
      {
        _refreshDrawMetricsCmd ??= new RelayCommand(async () =>
        {
          await RefreshDrawingMetrics();
        }, () =>
        {
          return CanRefreshDrawMetrics();
        });
        return _refreshDrawMetricsCmd;
      }
    }

    public ICommand DrawMetricsLearnMoreCmd
    {
      get
      {
        _drawMetricsLearnMoreCmd ??= new RelayCommand(() =>
        {
          FrameworkApplication.ShowHelpTopic("dtpz5ZAplH");
        }, () =>
        {
          // user is currently on the "Drawing Metrics" tab
          return SelectedIndex == DrawMetricsTabIndex;
        });
        return _drawMetricsLearnMoreCmd;
      }
    }

    #endregion

    /// <summary>
    /// Results for a view with no cache entry are dropped; this lookup never creates an entry.
    /// </summary>
    public void AddPerformanceRecord(int viewerID, string mapURI, AnalyzeResult result)
    {
      var mi = FindMapAnalyzeInfo(viewerID, mapURI);
      if (mi == null)
        return;

      mi.AnalyzerResults.PerformanceAnalyzerSession.PerformanceAnalyzerResultsCollection.Add(result);
    }

    /// <summary>
    /// Event triggered by the user clicking on the analyze ribbon button
    /// </summary>
    public void OnAnalyzeRibbonButtonClicked()
    {
      // if starting a new view load as empty
      var activeMapURI = GetActiveMapURI();
      if (string.IsNullOrEmpty(activeMapURI))
      {
        ActiveMapAnalyzeInfo = null;
        return;
      }

      var mapViewerID = GetActiveMapViewerID();
      if (mapViewerID < 0)
      {
        ActiveMapAnalyzeInfo = null;
        return;
      }

      ActiveMapAnalyzeInfo = GetOrCreateMapAnalyzeInfo(mapViewerID, GetActiveMapURI());
      NotifyPropertyChanged("Title");
      // The pane is brought forward only after the active entry and the title are updated.
      Activate();
    }

    /// <summary>
    /// Clears earlier results and updates the session, then runs the analysis for the active
    /// project and map behind a progress dialog whose source is published on
    /// SharingModule.ActiveProgressSource.
    /// </summary>
    private async Task AnalyzeMap()
    {
      if (!CanAnalyzeMap())
        return;

      if (ActiveMapAnalyzeInfo.AnalyzerResults.PerformanceAnalyzerSession.PerformanceAnalyzerResultsCollection.Count > 0)
        ActiveMapAnalyzeInfo.AnalyzerResults.PerformanceAnalyzerSession.PerformanceAnalyzerResultsCollection.Clear();

      ActiveMapAnalyzeInfo.AnalyzerResults.UpdateAnalyzeSession();

      var progressDialog = new ProgressDialog(Resources.AnalyzingProgress, false);
      var progressorSource = new ProgressorSource(progressDialog);
      SharingModule.ActiveProgressSource = progressorSource;
      progressDialog.Show();

      // Captured before the await, so the finally block resets IsAnalyzing on the same results
      // object even if ActiveMapAnalyzeInfo changes during the run.
      var analyzerResults = ActiveMapAnalyzeInfo.AnalyzerResults;
      try
      {
        ActiveMapAnalyzeInfo.AnalyzerResults.IsAnalyzing = true;
        int activeProject = Project.Current.GetID();
        await ActiveMapAnalyzeInfo.AnalyzerResults.PerformanceAnalyzerSession.StartAnalysisDrawingPerformance(activeProject, ActiveMapAnalyzeInfo.MapURI, progressorSource.Progressor);
        // IsAnalyzing is reset when the run ends, whether it completes or fails.
      }
      catch (Exception ex)
      {
        // Failures are shown to the user instead of propagating out of the command's async
        // delegate.
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
      }
      finally
      {
        analyzerResults.IsAnalyzing = false;
        progressDialog.Hide();
        progressDialog.Dispose();
        // Clears the shared source only if it still belongs to this run, so a source published by
        // a newer run is kept.
        if (SharingModule.ActiveProgressSource == progressorSource)
          SharingModule.ActiveProgressSource = null;
      }
    }

    /// <summary>
    /// Requires the active entry to belong to the current active map, the Analyze tab to be
    /// selected, and a results object with a session; AnalyzeMap dereferences each of these.
    /// </summary>
    private bool CanAnalyzeMap()
    {
      if (ActiveMapAnalyzeInfo == null || ActiveMapAnalyzeInfo.MapURI != GetActiveMapURI())
        return false;

      if (SelectedIndex != AnalyzeTabIndex)
        return false;

      if (ActiveMapAnalyzeInfo.AnalyzerResults == null)
        return false;

      if (ActiveMapAnalyzeInfo.AnalyzerResults.PerformanceAnalyzerSession == null)
        return false;

      return true;
    }

    /// <summary>
    /// Same map-match and tab checks as CanAnalyzeMap, plus the live active view must have a map
    /// with at least one layer and drawing must not be paused.
    /// </summary>
    private bool CanRefreshDrawMetrics()
    {
      if (ActiveMapAnalyzeInfo == null || ActiveMapAnalyzeInfo.MapURI != GetActiveMapURI())
        return false;

      if (SelectedIndex != DrawMetricsTabIndex)
        return false;

      if (ActiveMapAnalyzeInfo.DrawingMetrics == null)
        return false;

      if (SharingModule.MappingInternal.ActiveMapView == null)
        return false;

      if (SharingModule.MappingInternal.ActiveMapView.Map == null)
        return false;

      // hasn't loaded any layers
      if (SharingModule.MappingInternal.ActiveMapView.Map.Layers == null || SharingModule.MappingInternal.ActiveMapView.Map.Layers.Count == 0)
        return false;

      if (SharingModule.MappingInternal.ActiveMapView.PauseDrawing)
        return false;

      return true;
    }

    /// <summary>
    /// Reads the viewer ID, map URI and scene flag from the live active view; the using declaration
    /// disposes the progressor source when the method exits.
    /// </summary>
    private async Task RefreshDrawingMetrics()
    {
      if (!CanRefreshDrawMetrics())
        return;

      var mv = SharingModule.MappingInternal.ActiveMapView;
      using var metricProgressorSource = new CancelableProgressorSource(Resources.GenerateDrawMetricsHeader, string.Empty, false);
      try
      {
        await ActiveMapAnalyzeInfo.DrawingMetrics.RefreshDrawingMetrics(mv.ViewerID, mv.Map.URI, mv.Map.IsScene, metricProgressorSource.Progressor);
      }
      catch
      {
      }
    }

    /// <summary>
    /// If the closed view is the active entry, that entry is cleared first so the pane stops
    /// showing it; the view's cache entry is then uninitialized and removed in either case.
    /// </summary>
    private void OnMapClosed(MapClosedEventArgs e)
    {
      if (e.MapPane?.MapView != null && e.MapPane.MapView.Map != null)
      {
        var mpc = e.MapPane?.MapView as IMapViewInternal;
        if (mpc is not null)
        {
          var mapURI = e.MapPane.MapView.Map.URI;
          var mapViewID = mpc.ViewerID;
          if (ActiveMapAnalyzeInfo != null && ActiveMapAnalyzeInfo.MapURI == mapURI && ActiveMapAnalyzeInfo.ViewerID == mapViewID)
            ActiveMapAnalyzeInfo = null;

          RemoveMapAnalyzeInfo(mpc.ViewerID, e.MapPane.MapView.Map.URI);
        }
      }
    }

    private void CloseDockPane()
    {
      Hide();
    }

    /// <summary>
    /// Null when there is no active view or the view has no map.
    /// </summary>
    private static string GetActiveMapURI()
    {
      return SharingModule.MappingInternal.ActiveMapView?.Map?.URI;
    }

    /// <summary>
    /// Returns -1 when no view is active; callers treat any negative ID as invalid.
    /// </summary>
    private static int GetActiveMapViewerID()
    {
      return SharingModule.MappingInternal.ActiveMapView?.ViewerID ?? -1;
    }

    /// <summary>
    /// Invalid input or an unknown key is ignored; for a known key, both parts of the entry are
    /// uninitialized before it is removed.
    /// </summary>
    private void RemoveMapAnalyzeInfo(int viewerID, string mapURI)
    {
      if (string.IsNullOrEmpty(mapURI) || viewerID < 0)
        return;

      lock (_dictionaryLock)
      {
        var mapHash = GenerateMapViewerHash(mapURI, viewerID);
        if (_mapURIViewerIDHash2AnalyzeVMsDict.TryGetValue(mapHash, out MapAnalyzeInfo mapInfo))
        {
          mapInfo.DrawingMetrics?.UnInitialize();
          mapInfo.AnalyzerResults?.UnInitialize();

          _mapURIViewerIDHash2AnalyzeVMsDict.Remove(mapHash);
        }
      }
    }

    /// <summary>
    /// Lookup only: returns null for invalid input or an unknown key and never creates an entry.
    /// </summary>
    private MapAnalyzeInfo FindMapAnalyzeInfo(int viewerID, string mapURI)
    {
      if (string.IsNullOrEmpty(mapURI) || viewerID < 0)
        return null;

      lock (_dictionaryLock)
      {
        var mapHash = GenerateMapViewerHash(mapURI, viewerID);
        if (_mapURIViewerIDHash2AnalyzeVMsDict.TryGetValue(mapHash, out MapAnalyzeInfo mapInfo))
          return mapInfo;

        return null;
      }
    }

    /// <summary>
    /// The hash depends only on the arguments, so it is computed outside the lock; lookup and
    /// insert share one lock, so two callers cannot create separate entries for the same key.
    /// </summary>
    private MapAnalyzeInfo GetOrCreateMapAnalyzeInfo(int viewerID, string mapURI)
    {
      if (string.IsNullOrEmpty(mapURI) || viewerID < 0)
        return null;

      var mapHash = GenerateMapViewerHash(mapURI, viewerID);

      lock (_dictionaryLock)
      {
        if (_mapURIViewerIDHash2AnalyzeVMsDict.TryGetValue(mapHash, out MapAnalyzeInfo mapInfo))
        {
          return mapInfo;
        }

        mapInfo = new MapAnalyzeInfo();
        mapInfo.Init(viewerID, mapURI);

        _mapURIViewerIDHash2AnalyzeVMsDict[mapHash] = mapInfo;

        return mapInfo;
      }
    }

    private void UninitializeMapAnalyzeInfos()
    {
      lock (_dictionaryLock)
      {
        foreach (var mapInfo in _mapURIViewerIDHash2AnalyzeVMsDict)
        {
          mapInfo.Value.DrawingMetrics?.UnInitialize();
          mapInfo.Value.AnalyzerResults?.UnInitialize();
        }
      }
    }

    /// <summary>
    /// The key is the SHA-256 of the UTF-8 text "viewerID|mapURI" as 64 lowercase hex characters;
    /// for example, viewer 3 with URI "CIMPATH=map.xml" hashes "3|CIMPATH=map.xml". The separator
    /// keeps viewer 1 with URI "2x" ("1|2x") distinct from viewer 12 with URI "x" ("12|x").
    /// </summary>
    private static string GenerateMapViewerHash(string mapURI, int viewerID)
    {
      var combined = $"{viewerID}|{mapURI ?? string.Empty}";
      var bytes = Encoding.UTF8.GetBytes(combined);
      var hash = SHA256.HashData(bytes);
      return Convert.ToHexString(hash).ToLowerInvariant();
    }
  }
}
