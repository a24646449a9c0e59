/*
 * Backs a workflow pane. It runs a job query, shows the result as grid columns and rows, and can
 * filter an optional map of job locations down to those same jobs. InitializeAsync sets things up
 * in a fixed order: connect, load the queries and the user, build the map, create the commands,
 * then build the TOC view model, which picks the first query. ExecuteQueryAsync and
 * PublishQueryResultsAsync then fill QueryColumns and QueryRows and store the raw query XML that
 * ExportCSV later transforms. The job commands all work on SelectedItems through the JobsManager
 * that WorkflowModule hands out for Path. They report full or partial failure by comparing the IDs
 * the manager returns with the IDs requested.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Workflow;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Workflow.Dialogs;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models.Exceptions;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Workflow.Models.Queries;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;
using System.Xml.Xsl;
using ArcGIS.Desktop.Internal.Framework.Controls;
using TextUtilities = ArcGIS.Desktop.Internal.Workflow.Utilities.TextUtilities;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using DialogHelper = ArcGIS.Desktop.Internal.Workflow.Dialogs.DialogHelper;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Workflow
{
  /// <summary>
  /// Implements IContentsProvider, so the Contents pane shows this pane's TOC view model. The view
  /// state stores only Path and PortalPath, which the constructor parses back out of a
  /// CIMGenericView.
  /// </summary>
  internal class WorkflowPaneViewModel : ViewStatePane, IContentsProvider, IWorkflowPaneViewModel
  {
    /// <summary>
    /// Set only after InitializeMapAsync subscribes to the map and pane events, so
    /// UninitializeAsync unsubscribes only handlers that were actually added.
    /// </summary>
    private bool bSubscribed;
    private string username;
    private string connectionInfo;
    private string path;
    private string queryName;
    /// <summary>
    /// Raw XML of the last successful query. ExportCSV needs it and does nothing while it is null.
    /// </summary>
    private string queryXML;
    private string searchText;
    /// <summary>
    /// Written by ExecuteQueryAsync through JobQueryID and read by QueryResults, which builds the
    /// online definition query for the layers from it.
    /// </summary>
    private int queryID;
    private ReadOnlyObservableCollection<DataGridColumn> queryColumns;
    private ReadOnlyObservableCollection<JobQueryRow> queryRows;
    private bool viewEnabled = true;
    /// <summary>
    /// Starts as an empty collection. The command predicates and actions read it directly, and
    /// OnMapClick replaces it.
    /// </summary>
    private ObservableCollection<JobQueryRow> selectedRows = new ObservableCollection<JobQueryRow>();
    private WorkflowPane.TOCViewModel tocViewModel;
    /// <summary>
    /// Map that holds the job location layers. It stays null when the map is not built and is
    /// cleared when that map is removed from the project, so map code checks it first.
    /// </summary>
    private Map LOIMap;
    /// <summary>
    /// Filled in ascending Value order at the end of InitializeAsync. PopualateDetails looks up
    /// priority names here, so it needs initialization to have finished.
    /// </summary>
    private IEnumerable<JobPriority> priorities;
    private MapViewInternal mapView;
    /// <summary>
    /// Replaced when ConfigurationManager raises UserUpdated for the same user name, compared
    /// without regard to case, so the full name in ConnectionInfo stays current.
    /// </summary>
    private UserDetails currentUser;
    public string Path
    {
      get => path;
      // The TOC view model is created later than Path is first set, so the new value is forwarded
      // only once that view model exists.
      set
      {
        path = value;
        if (tocViewModel == null)
          return;
        tocViewModel.Path = path;
      }
    }

    public string PortalPath { get; set; }

    public string ConnectionInfo
    {
      get => connectionInfo;
      private set
      {
        SetProperty(ref connectionInfo, value, () => ConnectionInfo);
      }
    }

    public string JobQueryName
    {
      get => queryName;
      private set
      {
        SetProperty(ref queryName, value, () => JobQueryName);
      }
    }

    public string SearchText
    {
      set
      {
        SetProperty(ref searchText, value, () => SearchText);
      }
      get => searchText;
    }

    public bool ViewEnabled
    {
      get => viewEnabled;
      set
      {
        SetProperty(ref viewEnabled, value, () => ViewEnabled);
      }
    }

    public int JobQueryID
    {
      get => queryID;
      private set
      {
        SetProperty(ref queryID, value, () => JobQueryID);
      }
    }

    public ReadOnlyObservableCollection<DataGridColumn> QueryColumns
    {
      get => queryColumns;
      private set
      {
        SetProperty(ref queryColumns, value, () => QueryColumns);
      }
    }

    public ReadOnlyObservableCollection<JobQueryRow> QueryRows
    {
      get => queryRows;
      private set
      {
        SetProperty(ref queryRows, value, () => QueryRows);
      }
    }

    public ObservableCollection<JobQueryRow> SelectedItems
    {
      get => selectedRows;
      private set
      {
        SetProperty(ref selectedRows, value, () => SelectedItems);
      }
    }

    public WorkflowPane.TOCViewModel TOCViewModel
    {
      get => tocViewModel;
      set
      {
        SetProperty(ref tocViewModel, value, () => TOCViewModel);
      }
    }
    
    public MapViewInternal MapView
    {
      get => mapView;
      private set
      {
        SetProperty(ref mapView, value, () => MapView);
      }
    }
    
    public RelayCommand RefreshQueryCommand
    {
      get => refreshQueryCommand;
      private set
      {
        SetProperty(ref refreshQueryCommand, value, () => RefreshQueryCommand);
      }
    }

    private RelayCommand refreshQueryCommand;
    
    public RelayCommand OpenJobCommand
    {
      get
    {
        return _openJobCommand;
      }
      private set
    {
        SetProperty(ref _openJobCommand, value, () => OpenJobCommand);
      }
    }
    private RelayCommand _openJobCommand = null;

    public RelayCommand OpenJobRowCommand
    {
      get
    {
        return _openJobRowCommand;
      }
      private set
    {
        SetProperty(ref _openJobRowCommand, value, () => OpenJobRowCommand);
      }
    }
    private RelayCommand _openJobRowCommand = null;
    
    public RelayCommand OpenJobPropertiesDockPaneCommand { get; internal set; }

    public RelayCommand TakeJobsOfflineCommand { get; internal set; }

    public RelayCommand BringJobsOnlineCommand { get; internal set; }

    public RelayCommand RecreateWorkflowCommand { get; internal set; }

    public RelayCommand CloseJobsCommand { get; internal set; }

    public RelayCommand ReopenJobsCommand { get; internal set; }

    public RelayCommand DeleteJobsCommand { get; internal set; }

    public RelayCommand DeleteVersionsCommand { get; internal set; }

    public RelayCommand DeleteMapsCommand { get; internal set; }
    
    public TableZoomControlViewModel ZoomVM
    {
      get => zoomVM;
      set
      {
        SetProperty(ref zoomVM, value, () => ZoomVM);
      }
    }

    private TableZoomControlViewModel zoomVM;

    private OperationManager _operationManager = new OperationManager();

    /// <summary>
    /// Any view that is not a CIMGenericView is rejected with an ArgumentException. The sign-on
    /// subscription made here is removed in OnClosed.
    /// </summary>
    public WorkflowPaneViewModel(CIMView view)
      : base(view)
    {
      if (!(view is CIMGenericView))
        throw new ArgumentException("Only CIMGenericView is supported by the WorkflowPaneViewModel");
      string workflowPath;
      CIMViewFactory.ParseWorkflowCIMView(view, out workflowPath, out var workflowPortalPath);
      Path = workflowPath;
      PortalPath = workflowPortalPath;
      ZoomVM = new TableZoomControlViewModel();
      AGOLSignOnEvent.Subscribe(OnSignOn);
    }

    /// <summary>
    /// Removes only the pane-change handler. The map handlers are removed in UninitializeAsync.
    /// </summary>
    internal void NotifyOfClosing()
    {
      ActivePaneChangedEvent.Unsubscribe(OnPaneChanged);
    }

    /// <summary>
    /// Each await can yield while the user closes the pane. That sets closed, and the method
    /// returns at several points once it sees it, so a closed pane is not filled in. Connection and
    /// permission failures close the pane and show the message, except a
    /// DuplicateConnectionException, which closes it without a dialog.
    /// </summary>
    protected async override Task InitializeAsync()
    {
      await base.InitializeAsync();
      
      var isMasterConnectionTask = false;
      try
      {
        // With no stored path, the module's current connection item supplies one. If there is no
        // item, the pane stays empty.
        if (string.IsNullOrEmpty(Path))
        {
            WorkflowConnectionItem item = WorkflowModule.GetConnectionItem();

            if (item == null)
            {
                Logger.Log(() => "Unable to initialize pane as the connection does not exist",
                    LogMessageType.INFO, "InitializeAsync");

                return;
            }

            Path = item.Path;
        }
        
        Logger.Log(() => "Initializing workflow pane", LogMessageType.INFO, "InitializeAsync");

        // Only the call that actually opens the connection gets true back. The offline warning
        // further down is shown only in that case, so a second pane on the same connection does
        // not warn again.
        bool connected = WorkflowModule.GetIsConnected(Path);

        if (!connected)
        {
            isMasterConnectionTask = await WorkflowModule.ConnectAsync(Path, PortalPath);
        }

        WorkflowModule.Current.WorkflowPaneCreated(this);

        // WorkflowPaneCreated can lead to this pane being closed, so this checks before any query
        // is loaded.
        if (closed)
        {
            //Connection closed as a result of opening a workflow window
            return;
        }

        // Load Query Definitions
        await WorkflowModule.GetManager<JobsManager>(Path).GetQueriesAsync();

        if (closed)
        {
            return;
        }

        // Load Default TOC Query Name
        await WorkflowModule.GetConnectionItem(Path)?.LoadDefaultQuery();

        if (closed)
        {
            return;
        }

        currentUser = WorkflowModule.GetUser(Path);

        //Query the name of the workflow connection from server or display file name
        string wcName;
        if (WorkflowModule.IsServerConnection)
        {
            wcName = await WorkflowModule.GetPortalName(Path, PortalPath);
        }
        else
        {
            wcName = System.IO.Path.GetFileNameWithoutExtension(Path);
        }

        if (closed)
        {
            return;
        }

        // Reads the active portal now so ViewEnabled is correct from the start. Later sign-ons
        // arrive through OnSignOn.
        SignOn signOn = (FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule).GetSignOn();
        string activePortal = await SignOn.GetActivePortalAsync();
        await UpdateLoginState(signOn, activePortal);

        Caption = wcName;

        try
        {
          // For server connections, and in test mode, no LOI map is built. LOIMap and MapView then
          // stay null and the map filtering in PublishQueryResultsAsync is skipped. A failure
          // while building the map is logged and does not stop the pane from initializing.
          if (WorkflowModule.IsServerConnection || FrameworkApplication.TestMode)
          {
            // Do not the initialize map when workflow pane is not owned
          }
          else
            await InitializeMapAsync();
        }
        catch (Exception ex)
        {
          Logger.Log(() => "Failed to initialize the map " + ex.ToString(), LogMessageType.INFO, "InitializeAsync");
        }

        // Cancel pane initialization if the pane has been closed.
        if (closed)
        {
          return;
        }

        // Commands are created before the TOC view model. SelectFirstQuery can run a query whose
        // results are then published against the commands and the map.
        InitializeCommands();

        TOCViewModel = new WorkflowPane.TOCViewModel(Path);

        TOCViewModel.SelectFirstQuery();

        // The handler keeps the user name from this moment and only reacts to updates for that
        // user. With no user, the name is an empty string, so no update matches.
        if (currentUser != null)
        {
            username = currentUser.UserName;
            WorkflowModule.GetManager<ConfigurationManager>(Path).UserUpdated += (s, e) =>
            {
                UserDetails user = e.User;
                if (user != null && user.UserName != null && user.UserName.Equals(username, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    currentUser = user;
                    ConnectionInfo = string.Format(
                        Resources.UserConnectedToRepository,
                        currentUser.FullName,
                        Caption, QueryRows.Count);
                }
            };
        }
        else
        {
            username = string.Empty;
        }

        // The message is rebuilt from Caption and the current row count. An unknown user falls
        // back to the UnknownUser text.
        WorkflowModule.GetManager<ConfigurationManager>(Path).RepositoryNameUpdated += (s, e) =>
            ConnectionInfo = string.Format(
                    Resources.UserConnectedToRepository,
                    currentUser?.FullName ?? Resources.UnknownUser,
                    Caption, QueryRows.Count);

        ActivePaneInitializedEvent.Publish(
          new ActivePaneInitializedEventArgs());

        if (isMasterConnectionTask)
        {
            // Check for offline mode after opening connection
            if (WorkflowModule.IsOffline)
            {
                DialogHelper.ShowDialog(
                    Resources.Warning,
                    Resources.OfflineWarning,
                    MessageType.OKOnly);
            }
        }

        // Fetch priorities
        var _priorities = await WorkflowModule.GetManager<ConfigurationManager>(Path).GetJobPrioritiesAsync();
        // Sorted by Value. A missing priority later gives an empty name in PopualateDetails.
        priorities = _priorities.OrderBy(i => i.Value).ToList();
      }
      catch (ConnectionException connE)
      {
        // The pane is closed before the dialog is shown, so the user never sees a pane that is
        // only half set up.
        FrameworkApplication.Panes.ClosePane(this.InstanceID);
        if (!(connE is DuplicateConnectionException))
          DialogHelper.ShowDialog(Resources.Error, connE.Message, MessageType.OK);
      }
      catch (NoPermissionsException noE)
      {
        FrameworkApplication.Panes.ClosePane(this.InstanceID);
        DialogHelper.ShowDialog(Resources.Error, noE.Message, MessageType.OK);
      }
      catch (ObjectDisposedException ode)
      {
        // A manager disposed while initialization was still running is only logged. The pane is
        // left as it is.
        Logger.Log(() => "Manager was already disposed: "+ode.ToString(), LogMessageType.INFO,"InitializeAsync");
      }
    }

    /// <summary>
    /// Tears down the LOI map view first, then removes the map event handlers if they were
    /// subscribed, then drops the references so the map and view can be collected.
    /// </summary>
    protected override async Task UninitializeAsync()
    {
      await base.UninitializeAsync();

      var view = MapView;
      if (view != null)
        await view.UninitializeView();

      if (bSubscribed)
      {
        MapRemovingEvent.Unsubscribe(OnMapRemovingAsync);
        MapRemovedEvent.Unsubscribe(OnMapRemoved);
        ActivePaneChangedEvent.Unsubscribe(OnPaneChanged);
      }

      MapView = null;
      LOIMap = null;
    }
    
    /// <summary>
    /// Runs only the base teardown, without touching the LOI map view or the event handlers.
    /// </summary>
    internal Task UninitializeInternalAsync()
    {
      return base.UninitializeAsync();
    }

    /// <summary>
    /// Builds the LOI map only when the user may view the UI element with this fixed ID. It prefers
    /// a project map named by the MAPVIEW_MAP_NAME setting. Otherwise it replaces any map called
    /// "Workflow Jobs LOI Map" with a new one. Then it adds the missing location layers and creates
    /// a fresh MapView over LOIMap.
    /// </summary>
    protected async Task InitializeMapAsync()
    {
      var cfg = WorkflowModule.GetManager<ConfigurationManager>(Path);
      ShowLOIMap = await cfg.CanUserViewUIElementAsync(WorkflowModule.GetUser(Path), "67d3b662-9d75-38d9-be72-ea04474dbb57");
      if (ShowLOIMap)
      {
        // Building or removing maps makes the project dirty. This flag lets the method clear that
        // again at the end, but only if the project was clean when it started.
        bool wasDirty = Project.Current.IsDirty; // we should really check all MapDocuments in this project (opened/created)
        //Helper to insert the new map added to display the LOI results on
        bool usedExisting = false;
        string mapName = await cfg.GetConfigurationPropertyAsync("MAPVIEW_MAP_NAME", "");
        if (!string.IsNullOrEmpty(mapName))
        {
          try
          {
            Logger.Log(() => "LOI results map defined: " + mapName, LogMessageType.INFO, "InitializeMapAsync");
            // Matches by name without regard to case, and only among maps in Map viewing mode. A
            // scene with the same name is ignored, which leads to a new standard map being
            // created.
            MapProjectItem mapItem = Project.Current.GetMaps()?.Where(pi => pi.Name.Equals(mapName, StringComparison.CurrentCultureIgnoreCase) && pi.ViewingMode == MapViewingMode.Map).FirstOrDefault();
            if (mapItem != null)
            {
              LOIMap = await WorkflowModule.MappingInternal.GetMapAsync(mapItem.Path);
              Logger.Log(() => "Loaded LOI results map: " + mapName, LogMessageType.INFO, "InitializeMapAsync");
              usedExisting = true;
            }
          }
          catch (Exception ex)
          {
            Logger.Log(() => "Error when trying to use existing map " + mapName + ": " + ex.Message, LogMessageType.INFO, "InitializeMapAsync");
          }
        }
        // Runs both when no map name is configured and when the named map was missing or failed to
        // load.
        if (!usedExisting == true)
        {
          Logger.Log(() => "Initializing standard LOI results map", LogMessageType.INFO, "InitializeMapAsync");
          var projMaps = Project.Current.GetMaps();
          if (projMaps != null)
          {
            foreach (var projItem in projMaps)
            {
              // Only the first map with this exact name is removed, so creating the new map does
              // not leave two LOI maps in the project.
              if (projItem.Name == "Workflow Jobs LOI Map")
              {
                Logger.Log(() => "LOI results map already exists", LogMessageType.INFO, "InitializeMapAsync");
                await WorkflowModule.MappingInternal.RemoveMapAsync(projItem.Path, Progressor.None);
                LOIMap = null;
                break;
              }
            }
          }
          await CreateLOIMap();
        }

        // Called for both existing and new maps. AddLocationToMap skips datasets the map already
        // shows, so an existing map only gets the missing layers.
        await AddLocationToMap();

        // A previous view, such as one from an earlier call, is uninitialized and disposed before
        // it is replaced.
        if (MapView != null)
        {
          Logger.Log(() => "Cleaing up old LOI results map", LogMessageType.INFO, "InitializeMapAsync");
          await MapView.UninitializeView();
          MapView.Dispose();
          Logger.Log(() => "Done cleaning up old LOI map", LogMessageType.INFO, "InitializeMapAsync");
        }

        Logger.Log(() => "Setting the LOI result MapView", LogMessageType.INFO, "InitializeMapAsync");
        var viewDef = new CIMMapView() { ViewingMode = MapViewingMode.Map };
        // The view is bound to the current project's ID and to LOIMap, in Map viewing mode.
        MapView = WorkflowModule.MappingInternal.CreateMapView(InternalProjectExtensions.GetID(Project.Current), LOIMap, viewDef);
        Logger.Log(() => "Done setting LOI results MapView", LogMessageType.INFO, "InitializeMapAsync");

        // These handlers guard and track removal of LOIMap and close popups when this pane loses
        // focus.
        MapRemovingEvent.Subscribe(OnMapRemovingAsync);
        MapRemovedEvent.Subscribe(OnMapRemoved);
        ActivePaneChangedEvent.Subscribe(OnPaneChanged);
        bSubscribed = true;

        // Example: a clean project that became dirty only through this method is set clean again.
        // A project that was already dirty stays dirty.
        if (!wasDirty && Project.Current.IsDirty)
          Project.Current.SetDirty(false);
      }
    }

    protected override void OnClosed()
    {
      base.OnClosed();

      // Read by InitializeAsync after each await to stop filling in a closed pane.
      closed = true;

      AGOLSignOnEvent.Unsubscribe(OnSignOn);
    }

    private async void OnSignOn(AGOLSignOnEventArgs e)
    {
      await UpdateLoginState(e.SignOn, e.PortalURL);
    }

    private async Task UpdateLoginState(SignOn signOn, string URL)
    {
      if (URL == null || PortalPath == null)
          return;

      // A URL that cannot be parsed as a Uri makes the constructor throw. Null URLs return before
      // reaching this point.
      Uri newUri = new Uri(URL.Replace("https://", "http://"));
      Uri portalUri = new Uri(PortalPath.Replace("https://", "http://"));
      if (!newUri.Equals(portalUri))
      {
          return;
      }

      if (!await signOn.GetIsSignedInAsync(URL, true) && WorkflowModule.IsServerConnection)
        ViewEnabled = false;
      else
        ViewEnabled = true;
    }
    /// <summary>
    /// Creates a new Map mode map. Setting its name has to run on the queued task thread, as
    /// QueuedTask.Run does here.
    /// </summary>
    private async Task CreateLOIMap()
    {
        Logger.Log(() => "Creating new LOI results map", LogMessageType.INFO, "CreateLOIMap");
        LOIMap = await WorkflowModule.MappingInternal.CreateNewMapAsync(Progressor.None, MapViewingMode.Map, MapType.Map);
        await QueuedTask.Run(() => {
            LOIMap.SetName("Workflow Jobs LOI Map");
        });
    }

    /// <summary>
    /// Adds one feature layer per configured location feature class whose dataset is not already in
    /// LOIMap. The geodatabase is disposed when the using block ends. Without a geodatabase or a
    /// map, nothing is added.
    /// </summary>
    private async Task AddLocationToMap()
    {
      using (var geodatabase = WorkflowModule.GetManager<WorkflowConnectionManager>(Path).GetGeodatabase())
      {
        if (geodatabase == null || LOIMap == null)
          return;

        Logger.Log(() => "Adding LOI layers to LOI results map", LogMessageType.INFO, "AddLocationToMap");
        // A two-column table: column 0 holds the feature class name and column 1 holds an integer
        // that is cast to GeometryType. Each row becomes one LOIFeatureClass.
        object[,] fcNameType = WorkflowModule.GetManager<WorkflowConnectionManager>(Path).GetLOIFCNameType();
        List<LOIFeatureClass>loiFCs = new List<LOIFeatureClass>();
        for (int aInx = 0, l = fcNameType.GetLength(0); aInx < l; aInx++)
        {
          LOIFeatureClass fc = new LOIFeatureClass();
          fc.LOIFeatureClassName = (string)fcNameType[aInx, 0];
          fc.LOIFeatureClassType = (GeometryType)(int)fcNameType[aInx, 1];
          loiFCs.Add(fc);
        }

        //get the existing map layers
        var mapLayers = await QueuedTask.Run(() =>
          new HashSet<string>(LOIMap.Layers.Select(l => GetDatasetName(l.GetDataConnection())).Where(x => x != null))
        );
        Logger.Log(() => "Existing layers in LOI results map: " + string.Join(", ", mapLayers), LogMessageType.INFO,
          "AddLocationToMap");

        // Dataset names come from GetDatasetName, which also looks inside relationship query
        // tables. This keeps the check from adding a second layer for a feature class that is
        // already present.
        foreach (var loifc in loiFCs)
        {
          //Only add the layer if not already in map
          if (mapLayers.Contains(loifc.LOIFeatureClassName))
            continue;

          Logger.Log(() => "Adding " + loifc.LOIFeatureClassName + " to LOI results map", LogMessageType.INFO,
            "AddLocationToMap");

          //doesn't exist...add it to the Map
          var dc = new CIMStandardDataConnection()
          {
            WorkspaceConnectionString = geodatabase.GetConnectionString(),
            Dataset = loifc.LOIFeatureClassName,
            DatasetType = esriDatasetType.esriDTFeatureClass
          };

          // The renderer depends only on the geometry type, so polygons and points get different
          // symbols from the same colour.
          var renderer = await GetRendererAsync(loifc.LOIFeatureClassType);

          FeatureLayer fl = await QueuedTask.Run(() =>
            LayerFactory.Instance.CreateFeatureLayer(dc, LOIMap, LayerPosition.AutoArrange, "", renderer));

          // A layer that could not be created is logged. The loop then goes on to the remaining
          // feature classes.
          if (fl == null)
          {
            Logger.Log(() => "No LOI layer was added.", LogMessageType.INFO, "AddLocationToMap");
          }
        }
      }
    }
    
    /// <summary>
    /// Polygons get a 2-wide outline in the red (199, 85, 46) drawn over the same colour with Alpha
    /// set to 50. Points and multipoints get a size-10 point symbol from SymbolFactory, built on
    /// the queued task thread.
    /// </summary>
    private async Task<RendererDefinition> GetRendererAsync(GeometryType geomType)
    {
      var red = new CIMRGBColor() { R = 199, G = 85, B = 46 };

      var fill = new CIMRGBColor() { R = 199, G = 85, B = 46 };
      fill.Alpha = 50;
      var fillLayer = new CIMSolidFill() { Enable = true, ColorLocked = false, Color = fill };
      var outlineLayer = new CIMSolidStroke()
      {
        Enable = true,
        ColorLocked = false,
        Color = red,
        Width = 2
      };

      CIMSymbol symbol = null;

      // The layer array lists the outline first and the fill second.
      if (geomType == GeometryType.Polygon)
      {
        symbol = new CIMPolygonSymbol() { SymbolLayers = new CIMSymbolLayer[] { outlineLayer, fillLayer } };
      }
      if (geomType == GeometryType.Point || geomType == GeometryType.Multipoint)
      {
        symbol = await QueuedTask.Run(() => SymbolFactory.Instance.ConstructPointSymbol(red, 10));
      }
      return new SimpleRendererDefinition() {SymbolTemplate = new CIMSymbolReference() {Symbol = symbol},};
    }

    /// <summary>
    /// Exposes the framework's InstanceID as a uint.
    /// </summary>
    uint IWorkflowPaneViewModel.InstanceID => (uint)InstanceID;

    private bool closed;

    public bool ShowLOIMap
    {
      get => showLOIMap;
      private set
      {
        SetProperty(ref showLOIMap, value, () => ShowLOIMap);
      }
   }
    private bool showLOIMap;

    #region commands
    /// <summary>
    /// Creates every command. Most actions run on SelectedItems as it is when they execute, and the
    /// predicates decide whether they are enabled. Refresh, open-by-row and the three delete
    /// commands are always enabled.
    /// </summary>
    protected void InitializeCommands()
    {
      RefreshQueryCommand = new RelayCommand(() =>
      {
        TOCViewModel.RefreshQuery();
      }, () => { return true; });

      OpenJobCommand = new RelayCommand(() =>
      {
        // Opens only the first selected job. CanOpenJob keeps this command disabled unless exactly
        // one row is selected.
        if (SelectedItems == null || SelectedItems.Count < 1)
          return;
        string jid = SelectedItems[0].JobID;
        OpenJobCommandHelper(jid);
      }, () => { return CanOpenJob(); });

      // The parameter is the job ID string. PopualateDetails adds this command to each row's
      // details, so a row can open its own job.
      OpenJobRowCommand = new RelayCommand((id) =>
      {
        string jid = (string)id;
        OpenJobCommandHelper(jid);
      }, () => { return true; });

      OpenJobPropertiesDockPaneCommand = new RelayCommand(() =>
      {
        Internal.Workflow.WorkflowPane.JobPropertiesDockPaneViewModel pane = FrameworkApplication.DockPaneManager.Find("esri_workflow_jobPropertiesDockPane") as Internal.Workflow.WorkflowPane.JobPropertiesDockPaneViewModel;
        pane?.Activate();
      }, () => { return HasSelectedItems(); });

      // TakeJobsOfflineAsync and the other async actions check the offline state and the row count
      // again, because the selection can change after the predicate has run.
      TakeJobsOfflineCommand = new RelayCommand(async () =>
      {
        await TakeJobsOfflineAsync(SelectedItems);
      }, () => { return CanTakeJobsOffline(); });

      BringJobsOnlineCommand = new RelayCommand(async () =>
      {
        await BringJobsOnlineAsync(SelectedItems);
      }, () => { return CanBringJobsOnline(); });

      RecreateWorkflowCommand = new RelayCommand(async() =>
      {
          await RecreateWorkflowAsync(SelectedItems);
      }, () => { return CanRecreateWorkflow(); });

      CloseJobsCommand = new RelayCommand(async () =>
      {
        // The user must answer Yes before the jobs are closed.
        if (!PromptUserCanClose())
          return;
        await CloseJobsAsync(SelectedItems);
      },
        () => { return CanCloseJobs(); });

      ReopenJobsCommand = new RelayCommand(async () =>
      {
        await ReopenJobsAsync(SelectedItems);
      }, () => { return CanReopenJobs(); });

      DeleteJobsCommand = new RelayCommand(async () =>
      {
        bool retVal;
        bool deleteVersion;
        UserDetails currentUser = WorkflowModule.GetUser(Path);

        using (var vm = new Internal.Workflow.Dialogs.ConfirmDeleteViewModel())
        {
          // The delete-version option is offered only to users with the DeleteVersion privilege.
          // The jobs are deleted only if the dialog result is true, and the version is deleted too
          // only when the option is checked.
          vm.DeleteVersionEnabled = currentUser.HasPrivilege("DeleteVersion");
          DialogManager.ShowDialog(vm);
          retVal = vm.DialogResult == true;
          deleteVersion = vm.DeleteVersion != null && vm.DeleteVersion.Value == true;
        }

        if (retVal)
          await DeleteJobsAsync(SelectedItems, deleteVersion);
      }, () => { return true; });

      DeleteVersionsCommand = new RelayCommand(async () =>
      {
        if (!PromptUserDeleteJobVersions())
          return;
        await DeleteVersionsAsync(SelectedItems);
      }, () => { return true; });

      DeleteMapsCommand = new RelayCommand(async () =>
      {
        if (!PromptUserDeleteJobMaps())
          return;
        await DeleteMapsAsync(SelectedItems);
      }, () => { return true; });
    }

    /// <summary>
    /// A null ID does nothing. A job that is already executing in this connection is not opened
    /// again, and a warning is shown instead.
    /// </summary>
    private void OpenJobCommandHelper(string jobID)
    {
      if (jobID == null)
      {
        return;
      }

      var currentJobIds = WorkflowModule.GetExecutingJobs(Path);

      // The executing-jobs dictionary holds job IDs as its values, so the ID is matched with
      // ContainsValue.
      if (currentJobIds == null || !currentJobIds.ContainsValue(jobID))
      {
          WorkflowModule.Current.OpenJobView(jobID, Path, PortalPath, null);
      }
      else
      {
        DialogHelper.ShowDialog(Resources.Warning, Resources.CurrentJobExecuting, MessageType.OKOnly);
      }
    }

    //Don't allow remove if linked to pane
    private async Task OnMapRemovingAsync(MapRemovingEventArgs args)
    {
      // Reacts only to removal of this pane's own LOI map. The warning is skipped in test mode,
      // and answering No cancels the removal.
      if (LOIMap != null && args.MapPath == LOIMap.URI)
      {
        Logger.Log(() => string.Format("Trying to remove map {0} associated with workflow pane that is still in use.", LOIMap.URI), LogMessageType.INFO, "OnMapRemovingAsync");
        if (!FrameworkApplication.TestMode && MessageBox.Show(Resources.DeleteMapWarning, Resources.Warning, MessageBoxButton.YesNo) == MessageBoxResult.No)
        {
          Logger.Log(() => "Cancelled by user", LogMessageType.INFO, "OnMapRemovingAsync");
          args.Cancel = true;
          return;
        }
      }
    }
    
    /// <summary>
    /// After the LOI map is removed, the map and the view are dropped. Map filtering and popups
    /// then do nothing until the map is rebuilt.
    /// </summary>
    private void OnMapRemoved(MapRemovedEventArgs args)
    {
      if (LOIMap != null && args.MapPath == LOIMap.URI)
      {
        LOIMap = null;
        MapView = null;
      }
    }

    /// <summary>
    /// Popups are closed only when the pane losing focus is a workflow pane.
    /// </summary>
    private void OnPaneChanged(PaneEventArgs args)
    {
      if ((args.OutgoingPane is WorkflowPaneViewModel) == false)
        return;

      //Close popups for the outgoing workflow pane
      CloseMapPopups();
    }

    /// <summary>
    /// Replaces the selection with every current row whose JobID matches one of the IDs clicked on
    /// the map. IDs with no matching row are ignored.
    /// </summary>
    internal void OnMapClick(IEnumerable<string> jobIDs)
    {
      IEnumerable<JobQueryRow> rows = queryRows.Where(row => jobIDs.Any(x => row.JobID == x));
      SelectedItems = new ObservableCollection<JobQueryRow>(rows);
    }

    private void CloseMapPopups()
    {
      if (MapView != null)
      {
        MapView.IdentifyWindowManager.ClosePopups();
      }
    }

    #endregion

    #region IContentsProvider

    public bool ContentsReady => true;

    /// <summary>
    /// Built once, on first access after TOCViewModel exists. Before that it returns null. The same
    /// view model is used as the data context of the TOC view.
    /// </summary>
    public virtual Contents Contents
    {
      get
      {
        if (_contents == null && TOCViewModel != null)
        {
          _contents = new Contents();
          _contents.ContentsViewModel = TOCViewModel;
          _contents.OperationManager = _operationManager;
          _contents.ContentsView = new WorkflowPane.TOC() { DataContext = TOCViewModel };
        }
        return _contents;
      }
    }

    private Contents _contents;
    #endregion

    /// <summary>
    /// Records the query ID before running the query so that QueryResults filters the layers by it.
    /// Any failure is shown in a dialog and the previous results stay on screen.
    /// </summary>
    internal async Task ExecuteQueryAsync(int queryID)
    {
      this.JobQueryID = queryID;

      CloseMapPopups();

      var _jobsMgr = WorkflowModule.GetManager<JobsManager>(Path);

      QueryResult queryResult;

      try
      {
        queryResult = await _jobsMgr.ExecuteQueryAsync(queryID);
        // Only the XML of a successful query replaces queryXML, so ExportCSV exports the last
        // results that were shown.
        queryXML = queryResult.queryResultXML;
      }
      catch (Exception ex)
      {
        DialogHelper.ShowDialog(Resources.Error, ex.Message, MessageType.OK);
        return;
      }
      await PublishQueryResultsAsync(queryResult, queryID);
    }

    /// <summary>
    /// Makes one text column per result field, bound to Values[field index]. It then swaps in the
    /// rows, clears the search filter, filters the two job layers down to the same jobs, and
    /// finally updates the status text with the row count.
    /// </summary>
    internal async Task PublishQueryResultsAsync(QueryResult queryResult, int queryID)
    {
      ObservableCollection<DataGridColumn> columns = new ObservableCollection<DataGridColumn>();

      for (int i = 0; i < queryResult.Fields.Count; i++)
      {
        QueryFieldInfo fieldinfo = queryResult.Fields[i];
        DataGridTextColumn column = new DataGridTextColumn();
        column.Header = fieldinfo.Alias;

        // Dates are shown with the culture's short date pattern, for example " M/d/yyyy" including
        // the leading space. They are sorted on Ticks, which keeps the ordering by time.
        if (fieldinfo.Type == FieldType.Date)
        {
          var binding = new Binding(String.Format("Values[{0}]", fieldinfo.Index));
          binding.StringFormat = DateTimeFormatInfo.CurrentInfo.ShortDatePattern;

          column.Binding = binding;
          // need to use the invariant representation otherwise the values will be invalid if they have
          // an AM/PM component
          column.SortMemberPath = String.Format("Values[{0}].Ticks", fieldinfo.Index);
          column.Binding.StringFormat = " " + column.Binding.StringFormat;
        }
        else
        {
          column.Binding = new Binding(String.Format("Values[{0}]", fieldinfo.Index));
          // Other fields use " {0}", which puts a single leading space before each value, the same
          // as the date columns.
          column.Binding.StringFormat = " {0}";
        }

        // Only the last column gets a star width, so it takes up whatever horizontal space is
        // left.
        if (i == queryResult.Fields.Count - 1)
        {
          column.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
        }

        columns.Add(column);
      }
      QueryColumns = new ReadOnlyObservableCollection<DataGridColumn>(columns);
      QueryRows = queryResult.Rows;
      // Clearing the text drops any filter that was typed for the previous results.
      SearchText = ""; //clear the log results map filter (if any)

      if (LOIMap != null && MapView != null)
      {
        if (!MapView.Busy)
          MapView.ClearMapSelection();
        try
        {
          // Layers are found by "JTX_JOBS_AOI" and "JTX_JOBS_POI" in their names. The two lookups
          // are tried separately, so a failure on one layer is logged and does not stop the other
          // from being filtered.
          if (LOIMap.Layers.FirstOrDefault(l => l.Name.Contains("JTX_JOBS_AOI")) is FeatureLayer fl)
          {
            await this.QueryResults(fl);
          }
        }
        catch (Exception ex)
        {
          Logger.Log(() => string.Format("Failed to query results from feaure layer {0}: {1}",
            "JTX_JOBS_AOI", ex.Message), LogMessageType.INFO, "PublishQueryResultsAsync");
        }

        try
        {
          if (LOIMap.Layers.FirstOrDefault(l => l.Name.Contains("JTX_JOBS_POI")) is FeatureLayer fl2)
          {
            await this.QueryResults(fl2);
          }
        }
        catch (Exception ex)
        {
          Logger.Log(() => string.Format("Failed to query results from feaure layer {0}: {1}",
            "JTX_JOBS_POI", ex.Message), LogMessageType.INFO, "PublishQueryResultsAsync");
        }
      }

      //Set Connection Info based on the query result count
      ConnectionInfo = string.Format(
          Resources.UserConnectedToRepository,
          currentUser?.FullName ?? Resources.UnknownUser,
          Caption, QueryRows.Count);
    }

    /// <summary>
    /// Sets a definition query on the layer so it shows only the jobs in the current results.
    /// Online, the manager builds the ID list from the stored query ID. Offline, the list is built
    /// from the rows. With no rows, the filter "JOB_ID &lt; 0" is used, which matches nothing as
    /// long as job IDs are not negative.
    /// </summary>
    private async Task QueryResults(FeatureLayer featureLayer)
    {
      string filter;
      if (QueryRows.Count > 0 && !WorkflowModule.IsOffline)
      {
        String jobIDs = await WorkflowModule.GetManager<JobsManager>(Path).ConstructDefQueryByJobQueryIDAsync(queryID);
        string lyrName = featureLayer.Name;
        string jobIdFldName = "JOB_ID";
        // When the layer name ends with one of the two job table names, the field is qualified
        // with the layer name. Example: a layer "X.JTX_JOBS_AOI" gets "X.JTX_JOBS_AOI.JOB_ID in
        // (...)".
        if (lyrName.EndsWith("JTX_JOBS_AOI", StringComparison.InvariantCultureIgnoreCase) || lyrName.EndsWith("JTX_JOBS_POI", StringComparison.InvariantCultureIgnoreCase))
        {
          jobIdFldName = featureLayer.Name + ".JOB_ID";
        }
        filter = jobIdFldName + " in (" + jobIDs + ")";
      }
      else if (QueryRows.Count > 0)
      {
        StringBuilder jobIDs = new StringBuilder(QueryRows.Count);
        foreach (JobQueryRow row in QueryRows)
        {
          jobIDs.Append(row.JobID + ",");
        }

        // The trailing comma is cut off. Example: rows 5 and 8 build "5,8,", which becomes "JOB_ID
        // in (5,8)".
        filter = "JOB_ID in (" + jobIDs.ToString(0, jobIDs.Length - 1) + ")";
      }
      else
        filter = "JOB_ID < 0";

      // The filter is applied as a definition-query update on that single layer.
      await ((IInternalMap)LOIMap).UpdateMapMemberAsync(new MapMember[]{featureLayer}, MapMemberEventHint.DefinitionQuery,new object[]{filter}, Progressor.None);
    }

    /// <summary>
    /// Fetches the job for the row and rewrites the row's Details in a fixed order: name, job type,
    /// creator, priority name, assignee, status, percent complete, and the open-row command. A view
    /// that reads Details by position depends on this order.
    /// </summary>
    internal async void PopualateDetails(object item)
    {
      var _jobsMgr = WorkflowModule.GetManager<JobsManager>(Path);
      JobQueryRow queryRow = item as JobQueryRow;
      var job = await _jobsMgr.GetJobAsync(queryRow.JobID);
      
      // Matches the job's priority value to a loaded priority. Example: priority 2 gives the name
      // of the entry whose Value is 2, or an empty string if there is none.
      string job_priority = priorities.FirstOrDefault(p=>p?.Value == job.Priority)?.Name ?? "";

      queryRow.Details.Clear();
      queryRow.Details.Add(job.Name);
      queryRow.Details.Add(job.JobTypeName);
      queryRow.Details.Add(job.CreatedBy);
      queryRow.Details.Add(job_priority);
      // An empty assignee is shown as the Unassigned text.
      queryRow.Details.Add(job.AssignedTo == "" ? Resources.AssignUnassigned : job.AssignedTo);
      queryRow.Details.Add(job.Status);
      queryRow.Details.Add(job.PercentageComplete.ToString() + " %");
      queryRow.Details.Add(OpenJobRowCommand);
    }

    private bool CanOpenJob()
    {
      return SelectedItems != null && SelectedItems.Count == 1;
    }

    /// <summary>
    /// With exactly one row selected, a job that is already closed deactivates the close-enabled
    /// state and disables the command. Otherwise the command needs at least one row and a user with
    /// the CloseJob privilege.
    /// </summary>
    private bool CanCloseJobs()
    {
      var mgr = WorkflowModule.GetManager<JobsManager>(Path);
      if (SelectedItems.Count == 1)
      {
        Job job = mgr.GetJobAsync(SelectedItems[0].JobID).Result;
        if (job.IsJobClosed())
        {
          FrameworkApplication.State.Deactivate("esri_workflow_CloseJobEnabledState");
          return false;
        }
      }

      UserDetails user = WorkflowModule.GetUser(Path);

      return SelectedItems != null && SelectedItems.Count > 0 && user != null &&
        user.HasPrivilege("CloseJob");
    }

    /// <summary>
    /// The mirror of CanCloseJobs. A single selected job that is still open deactivates the reopen
    /// state, and otherwise the CanReopenClosedJobs privilege is needed.
    /// </summary>
    private bool CanReopenJobs()
    {
      var mgr = WorkflowModule.GetManager<JobsManager>(Path);
      if (SelectedItems.Count == 1)
      {
        Job job = mgr.GetJobAsync(SelectedItems[0].JobID).Result;
        if (!job.IsJobClosed())
        {
          FrameworkApplication.State.Deactivate("esri_workflow_ReopenJobEnabledState");
          return false;
        }
      }

      UserDetails user = WorkflowModule.GetUser(Path);

      return SelectedItems != null && SelectedItems.Count > 0 && user != null &&
        user.HasPrivilege("CanReopenClosedJobs");
    }

    /// <summary>
    /// Returns true for any answer other than No.
    /// </summary>
    private bool PromptUserCanClose()
    {
      if (MessageBox.Show(Resources.CloseJobsMsg, Resources.CloseJobTitle, MessageBoxButton.YesNo) == MessageBoxResult.No)
        return false;

      return true;
    }

    /// <summary>
    /// Returns true only when the user answers Yes.
    /// </summary>
    private bool PromptUserDeleteJobVersions()
    {
      if (MessageBox.Show(Resources.ConfirmDeleteJobVersionsMsg, Resources.ConfirmDeleteJobVersionsTitle, MessageBoxButton.YesNo)
        == MessageBoxResult.Yes)
        return true;

      return false;
    }

    private bool PromptUserDeleteJobMaps()
    {
      if (MessageBox.Show(Resources.ConfirmDeleteJobMapsMsg, Resources.ConfirmDeleteJobMapsTitle, MessageBoxButton.YesNo)
        == MessageBoxResult.Yes)
        return true;

      return false;
    }

    private bool HasSelectedItems()
    {
      return SelectedItems != null && SelectedItems.Count > 0;
    }

    /// <summary>
    /// Needs a live connection that is not offline, at least one selected row, and a user with the
    /// CanTakeJobsOffline privilege.
    /// </summary>
    private bool CanTakeJobsOffline()
    {
      if (WorkflowModule.GetIsConnected(Path) &&
        !WorkflowModule.IsOffline &&
        SelectedItems != null && SelectedItems.Count > 0)
      {
        UserDetails user = WorkflowModule.GetUser(Path);

        return user != null &&
          user.HasPrivilege("CanTakeJobsOffline");
      }

      return false;
    }

    /// <summary>
    /// Sends all the selected IDs in one call and compares the length of the returned array with
    /// the request.
    /// </summary>
    private async Task CloseJobsAsync(IEnumerable<JobQueryRow> rows)
    {
      var mgr = WorkflowModule.GetManager<JobsManager>(Path);
      string[] jobIDs = rows.Select(item => item.JobID).ToArray();
      string[] closedIDs = await mgr.CloseJobsAsync(jobIDs);
      // An equal length shows the single-job or multi-job error. A shorter, non-empty array lists
      // its IDs, cut down to 150 characters by TruncateListMessage. An empty array shows nothing.
      if (closedIDs.Count() == jobIDs.Count())
      {
        //No jobs closed.
        if (jobIDs.Count() == 1)
          DialogHelper.ShowDialog(Resources.Error,
            Resources.ErrorClosingJob, MessageType.OK);
        else
          DialogHelper.ShowDialog(Resources.Error,
            Resources.ErrorClosingJobs, MessageType.OK);
      }
      else if (closedIDs.Count() < jobIDs.Count() &&
        closedIDs.Count() > 0)
      {
        //not all closed
        DialogHelper.ShowDialog(Resources.Error,
        TextUtilities.TruncateListMessage(closedIDs,
        Resources.ErrorClosingAllJobs, 150), MessageType.OK);
      }
    }

    private async Task ReopenJobsAsync(IEnumerable<JobQueryRow> rows)
    {
      var mgr = WorkflowModule.GetManager<JobsManager>(Path);
      string[] jobIDs = rows.Select(item => item.JobID).ToArray();
      string[] reopenedIDs = await mgr.ReopenJobsAsync(jobIDs);
      if (reopenedIDs.Count() == jobIDs.Count())
      {
        //No jobs reopened.
        if (jobIDs.Count() == 1)
          DialogHelper.ShowDialog(Resources.Error,
            Resources.ErrorReopeningJob, MessageType.OK);
        else
          DialogHelper.ShowDialog(Resources.Error,
            Resources.ErrorReopeningJobs, MessageType.OK);
      }
      else if (reopenedIDs.Count() < jobIDs.Count() &&
        reopenedIDs.Count() > 0)
      {
        //not all reopened
        DialogHelper.ShowDialog(Resources.Error,
        TextUtilities.TruncateListMessage(reopenedIDs,
        Resources.ErrorReopeningAllJobs, 150), MessageType.OK);
      }
    }

    //Delete with deleteVersion parameter
    private async Task DeleteJobsAsync(IEnumerable<JobQueryRow> rows, bool deleteVersion)
    {
      /* send selected to the server*/
      try
      {
        var mgr = WorkflowModule.GetManager<JobsManager>(Path);
        string[] jobIDs = rows.Select(item => item.JobID).ToArray();
        // Jobs that are executing right now are left out before the request is sent. They are
        // never deleted and end up counting as failures in the result checks below.
        Dictionary<string, string> currentJobIds = WorkflowModule.GetExecutingJobs(Path);

        /* Ignore jobs that are currently executing*/
        string[] jobsDeleted = await mgr.DeleteJobsAsync(
          jobIDs.Where(id => currentJobIds?.ContainsValue(id) != true).ToArray(), deleteVersion, true);

        var conn = WorkflowModule.GetConnectionItem(Path);

        // Works on a copy of the current rows. Rows are removed from the copy, which is then
        // wrapped in a new QueryRows, so the grid gets a new collection rather than being changed
        // in place.
        ObservableCollection<JobQueryRow> queryrows = new ObservableCollection<JobQueryRow>(queryRows);

        IEnumerable<JobQueryRow> toDelete = rows.Where(item => jobsDeleted.Contains(item.JobID));

        int rowCount = 0;

        // Any open job view for a deleted job is closed before its row is removed.
        foreach (JobQueryRow row in toDelete)
        {
          // The job view that gets closed is the one for this row's job.
          var view = WorkflowModule.Current.FindJobView(Path, row.JobID);
          if (view != null)
          {
            view.Close();
          }

          queryrows.Remove(row);
          rowCount++;
        }

        // Setting the text to empty and then back raises change notifications, so anything bound
        // to SearchText filters the new rows again with the same text.
        String tempText = SearchText;
        QueryRows = new ReadOnlyObservableCollection<JobQueryRow>(queryrows);
        SearchText = "";
        SearchText = tempText;
        ConnectionInfo = string.Format(
            Resources.UserConnectedToRepository,
            currentUser?.FullName ?? Resources.UnknownUser,
            Caption, QueryRows.Count);

        // Show Result
        if (jobsDeleted.Count() == 0)
        {
            // Nothing was deleted: the message depends on whether one job or several were
            // requested, and the method stops there.
            if (jobIDs.Count() == 1)
            {
                DialogHelper.ShowDialog(Resources.Error,
                    Resources.ErrorDeletingJob, MessageType.OK);
            }
            else
            {
                DialogHelper.ShowDialog(Resources.Error,
                    Resources.ErrorDeletingAllJobs, MessageType.OK);
            }
            return;
        }
    
        // Some jobs were deleted: a general error is shown if fewer came back than were requested,
        // executing ones included.
        if (jobsDeleted.Count() < jobIDs.Count())
        {
            DialogHelper.ShowDialog(Resources.Error,
                Resources.ErrorDeletingJobs, MessageType.OK);
        }
      }
      catch (COMException comE)
      {
      // A not-connected error is rethrown as NotConnectedException so the caller handles it. Other
      // COM errors and any other exceptions are shown as a version error.
      if (comE.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
        throw new NotConnectedException(comE.Message, comE);

      DialogHelper.ShowDialog(Resources.VersionError,
        comE.Message, MessageType.OK);
      }
      catch (Exception ex)
      {
        DialogHelper.ShowDialog(Resources.VersionError,
          ex.Message, MessageType.OK);
      }
    }

    /// <summary>
    /// After the versions are deleted, each open job view whose version went is refreshed without
    /// asking to save, so it does not keep showing the removed version.
    /// </summary>
    private async Task DeleteVersionsAsync(IEnumerable<JobQueryRow> rows)
    {
      /* send selected to the server*/
      try
      {
        var mgr = WorkflowModule.GetManager<JobsManager>(Path);
        string[] jobIDs = rows.Select(item => item.JobID).ToArray();

        
        string[] jobsDeleted = await mgr.DeleteVersionsAsync(jobIDs);

        for(int i=0; i<jobIDs.Length ; i++) {
          if(jobsDeleted.Contains(jobIDs[i])) {
            JobViewModel view = WorkflowModule.Current.FindJobView(Path, jobIDs[i]);
            view?.RefreshJob(promptUserToSave: false);
          }
        }
      }
      catch (COMException comE)
      {
      if (comE.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
        throw new NotConnectedException(comE.Message, comE);

      DialogHelper.ShowDialog(Resources.VersionError,
        comE.Message, MessageType.OK);
      }
      catch (Exception ex)
      {
        DialogHelper.ShowDialog(Resources.VersionError,
          ex.Message, MessageType.OK);
      }
    }

    /// <summary>
    /// Every requested ID that is missing from the manager's result is listed in one non-modal
    /// notification using the JobsOfflineMap text. A not-connected COM error is rethrown as
    /// NotConnectedException, and other COM errors are rethrown as a plain Exception.
    /// </summary>
    private async Task DeleteMapsAsync(IEnumerable<JobQueryRow> rows)
    {
      /* send selected to the server*/
      try
      {
        var mgr = WorkflowModule.GetManager<JobsManager>(Path);
        string[] jobIDs = rows.Select(item => item.JobID).ToArray();


        string[] unmappedJobIDs = await mgr.DeleteMapsAsync(jobIDs);

        //Show notification about failures
        if (unmappedJobIDs.Count() < jobIDs.Count())
        {
          // Only runs when the result is shorter than the request. Example: requesting 1, 2 and 3
          // and getting back 1 lists "2,3".
          IEnumerable<string> noMaps = jobIDs.Except(unmappedJobIDs);
          if (noMaps.Count() > 0)
          {
            string msg = string.Format(Resources.JobsOfflineMap, string.Join(",", noMaps));
            NotificationManager.AddNotification(new NotificationItem(
              Guid.NewGuid().ToString(), false, msg, NotificationType.Normal));
          }
        }
      }
      catch (COMException comE)
      {
        if (comE.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
          throw new NotConnectedException(comE.Message, comE);

        throw new Exception(comE.Message);
      }
    }

    /// <summary>
    /// Does nothing when already offline or when there are no rows. Any exception is shown as one
    /// formatted error dialog.
    /// </summary>
    private async Task TakeJobsOfflineAsync(IEnumerable<JobQueryRow> rows)
    {
      if (WorkflowModule.IsOffline || rows == null || rows.Count() < 1)
        return;

      var mgr = WorkflowModule.GetManager<JobsManager>(Path);


      try
      {
        String offlinePath = WorkflowModule.OfflinePath;
        string error = null;
        // An offline repository path has to be configured. Without one, the method stops with an
        // error before contacting the server.
        if (string.IsNullOrWhiteSpace(offlinePath))
        {
          error = string.Format(Resources.ErrorTakingJobsOfflineWithMessage, Resources.ErrorNoOfflineRepository);
          DialogHelper.ShowDialog(Resources.Error, error, MessageType.OK);
          return;
        }

        string[] jobIDs = rows.Select(item => item.JobID).ToArray();

        // special case if only 1 job selected.
        if (jobIDs.Count() == 1)
        {
            // A single job is checked first: it has to exist, must not already be unavailable, and
            // must not be executing in an open job view. Each failure gets its own message.
            var resultJobs = await mgr.RefreshJobIdentifiersAsync(new List<JobIdentifier>()
            {
                new JobIdentifier() {ID = jobIDs.First()}
            });

            if (resultJobs != null && resultJobs.Count == 1)
            {
                var job = resultJobs.First();

                if (job.IsUnavailable)
                {
                    DialogHelper.ShowDialog(Resources.Error,
                        Resources.JobAlreadyOffline, MessageType.OK);
                    return;
                }

                var view = WorkflowModule.Current.FindJobView(Path, job.ID);
                if (view != null && view.IsExecuting)
                {
                    DialogHelper.ShowDialog(Resources.Error,
                        Resources.ErrorTakingExecutingJobOffline, MessageType.OK);
                    return;
                }
            }
            else
            {
                DialogHelper.ShowDialog(Resources.Error,
                    Resources.ErrorTakingJobOffline, MessageType.OK);
                return;
            }
        }

        // need to remove jobs that are still executing
        IList<string> executingJobIDs = new List<string>();

        // With several jobs, the executing ones are dropped without a message. If all of them are
        // executing, the method stops with an error.
        foreach (String jobID in jobIDs)
        {
            JobViewModel jobViewModel = WorkflowModule.Current.FindJobView(Path, jobID);

            if (jobViewModel != null &&
                jobViewModel.IsExecuting) {
                executingJobIDs.Add(jobID);
            }
        }

        List<string> availableJobIDs = jobIDs.Where(x => !executingJobIDs.Contains(x)).ToList();

        if (availableJobIDs == null || availableJobIDs.Count == 0)
        {
            DialogHelper.ShowDialog(Resources.Error,
                Resources.ErrorTakingExecutingJobsOffline, MessageType.OK);
            return;
        }

        // Partial success is measured against all requested IDs, executing ones included. Example:
        // requesting 3 jobs where one is executing and 2 go offline still shows the not-all error.
        String[] offlineJobIDs = await mgr.TakeJobsOfflineAsync(availableJobIDs, offlinePath);
        if (offlineJobIDs == null || offlineJobIDs.Count() == 0)
        {
          DialogHelper.ShowDialog(Resources.Error,
              Resources.ErrorTakingJobsOffline, MessageType.OK);
          return;
        }
        else if (offlineJobIDs.Count() < jobIDs.Count())
        {
          //not all offline
          DialogHelper.ShowDialog(Resources.Error,
            Resources.ErrorTakingAllJobsOffline, MessageType.OK);
        }
      }
      catch (Exception ex)
      {
        string message = String.Format(Resources.ErrorTakingJobsOfflineWithMessage, ex.Message);
        DialogHelper.ShowDialog(Resources.Error, message, MessageType.OK);
        return;
      }
    }

    /// <summary>
    /// No privilege check is made here. The rows and the offline flag are all this predicate tests.
    /// </summary>
    private bool CanBringJobsOnline()
    {
        if (!WorkflowModule.IsOffline &&
            SelectedItems != null && 
            SelectedItems.Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same checks as TakeJobsOfflineAsync, but a single job has to be unavailable, meaning it is
    /// currently offline, before it can be brought online.
    /// </summary>
    private async Task BringJobsOnlineAsync(IEnumerable<JobQueryRow> rows)
    {
      if (WorkflowModule.IsOffline || rows == null || rows.Count() < 1)
      {
            return;
      }

      var mgr = WorkflowModule.GetManager<JobsManager>(Path);

      try
      {
        String offlinePath = WorkflowModule.OfflinePath;
        if (string.IsNullOrWhiteSpace(offlinePath))
        {
          string error = string.Format(Resources.ErrorBringingJobsOnlineWithMessage, Resources.ErrorNoOfflineRepository);
          DialogHelper.ShowDialog(Resources.Error, error, MessageType.OK);
          return;
        }

        string[] jobIDs = rows.Select(item => item.JobID).ToArray();
        // special case if only 1 job selected.
        if (jobIDs.Count() == 1)
        {
            var resultJobs = await mgr.RefreshJobIdentifiersAsync(new List<JobIdentifier>()
            {
                new JobIdentifier() {ID = jobIDs.First()}
            });

            if (resultJobs != null && resultJobs.Count == 1)
            {
                var job = resultJobs.First();

                // A single job that is not unavailable is reported as already online.
                if (!job.IsUnavailable)
                {
                    DialogHelper.ShowDialog(Resources.Error,
                        Resources.JobAlreadyOnline, MessageType.OK);
                    return;
                }

                var view = WorkflowModule.Current.FindJobView(Path, job.ID);
                if (view != null && view.IsExecuting)
                {
                    DialogHelper.ShowDialog(Resources.Error,
                        Resources.ErrorBringingExecutingJobOnline, MessageType.OK);
                    return;
                }
            }
            else
            {
                DialogHelper.ShowDialog(Resources.Error,
                    Resources.ErrorBringingJobOnline, MessageType.OK);
                return;
            }
        }

        // need to remove jobs that are still executing
        List<String> executingJobIDs = new List<string>();

        foreach (String jobID in jobIDs)
        {
            JobViewModel jobViewModel = WorkflowModule.Current.FindJobView(Path, jobID);

            if (jobViewModel != null &&
                jobViewModel.IsExecuting)
            {
                executingJobIDs.Add(jobID);
            }
        }

        List<string> availableJobIDs = jobIDs.Where(x => !executingJobIDs.Contains(x)).ToList();

        if (availableJobIDs == null || availableJobIDs.Count == 0)
        {
            DialogHelper.ShowDialog(Resources.Error,
                Resources.ErrorBringingExecutingJobsOnline, MessageType.OK);
            return;
        }

        IList<String> bringJobIDs = await mgr.BringJobsOnlineAsync(availableJobIDs, offlinePath);
        if (bringJobIDs == null || bringJobIDs.Count() == 0)
        {
            DialogHelper.ShowDialog(Resources.Error,
                Resources.ErrorBringingJobsOnline, MessageType.OK);
            return;
        }
        else if (bringJobIDs.Count() < jobIDs.Count())
        {
          //not all online
          DialogHelper.ShowDialog(Resources.Error,
            Resources.ErrorBringingAllJobsOnline, MessageType.OK);
        }
      }
      catch (Exception ex)
      {
        string message = String.Format(Resources.ErrorBringingJobsOnlineWithMessage, ex.Message);
        DialogHelper.ShowDialog(Resources.Error, message, MessageType.OK);
        return;
      }
    }

    /// <summary>
    /// Same rules as CanTakeJobsOffline, but with the CanRecreateWorkflow privilege. The result is
    /// also copied into RecreateWorkflowEnabled, so bindings can follow it.
    /// </summary>
    private bool CanRecreateWorkflow()
    {
      bool can = false;
      if (WorkflowModule.GetIsConnected(Path) &&
        !WorkflowModule.IsOffline &&
        SelectedItems != null && SelectedItems.Count > 0)
      {
        UserDetails user = WorkflowModule.GetUser(Path);

        can = user != null &&
          user.HasPrivilege("CanRecreateWorkflow");
      }

      RecreateWorkflowEnabled = can;

      return(can);    
    }

    /// <summary>
    /// The value is compared first, so re-evaluating the predicate raises no notification unless
    /// the value actually changes.
    /// </summary>
    public bool RecreateWorkflowEnabled
    {
      get => recreateWorkflowEnabled;
      set
      {
        if (value == recreateWorkflowEnabled)
          return;
        SetProperty(ref recreateWorkflowEnabled, value, () => RecreateWorkflowEnabled);
      }
    }

    private bool recreateWorkflowEnabled;

    /// <summary>
    /// A single job must be online, not executing, not closed, and assigned to the current user.
    /// With several jobs, only the executing ones are dropped. The user then has to confirm with
    /// Yes before the call is made, and the result is compared with the request count as in the
    /// other commands.
    /// </summary>
    internal async Task RecreateWorkflowAsync(IEnumerable<JobQueryRow> rows)
    {
        if (WorkflowModule.IsOffline || rows == null || rows.Count() < 1)
        {
            return;
        }

        var mgr = WorkflowModule.GetManager<JobsManager>(Path);

        try
        {
            string[] jobIDs = rows.Select(item => item.JobID).ToArray();

            // special case if only 1 job selected.
            if (jobIDs.Count() == 1)
            {
                var resultJobs = await mgr.RefreshJobIdentifiersAsync(new List<JobIdentifier>()
                {
                    new JobIdentifier() {ID = jobIDs.First()}
                });

                if (resultJobs != null &&
                    resultJobs.Count == 1)
                {
                    var job = resultJobs.First();

                    if (job.IsUnavailable)
                    {
                        DialogHelper.ShowDialog(Resources.Error,
                            Resources.ErrorRecreateWorkflowJobOffline, MessageType.OK);
                        return;
                    }

                    var view = WorkflowModule.Current.FindJobView(Path, job.ID);
                    if (view != null && view.IsExecuting)
                    {
                        DialogHelper.ShowDialog(Resources.Error,
                            Resources.ErrorRecreateWorkflowJobExecuting, MessageType.OK);
                        return;
                    }

                    var jobDetail = await mgr.GetJobAsync(job.ID);

                    if (jobDetail.IsJobClosed())
                    {
                        DialogHelper.ShowDialog(Resources.Error,
                            Resources.ErrorRecreateWorkflowJobClosed, MessageType.OK);
                        return;
                    }

                    // The job must be assigned directly to a user whose name matches the current
                    // user, compared without regard to case.
                    if (jobDetail.AssignedType != JobAssignmentType.AssignedToUser ||
                        !currentUser.UserName.Equals(jobDetail.AssignedTo, StringComparison.InvariantCultureIgnoreCase))
                    {
                        DialogHelper.ShowDialog(Resources.Error,
                            Resources.ErrorRecreateWorkflowJobNotAssignedToUser, MessageType.OK);
                        return;
                    }

                }
                else
                {
                    DialogHelper.ShowDialog(Resources.Error,
                        Resources.ErrorRecreateWorkflow, MessageType.OK);
                    return;
                }
            }

            // need to remove jobs that are still executing
            List<String> executingJobIDs = new List<string>();

            foreach (String jobID in jobIDs)
            {
                JobViewModel jobViewModel = WorkflowModule.Current.FindJobView(Path, jobID);

                if (jobViewModel != null &&
                    jobViewModel.IsExecuting)
                {
                    executingJobIDs.Add(jobID);
                }
            }

            List<string> availableJobIDs = jobIDs.Where(x => !executingJobIDs.Contains(x)).ToList();

            if (availableJobIDs == null || availableJobIDs.Count == 0)
            {
                DialogHelper.ShowDialog(Resources.Error,
                    Resources.ErrorRecreateWorkflowJobsExecuting, MessageType.OK);
                return;
            }

            // Prompt user to continue recreate
            if (MessageBox.Show(Resources.RecreateWorkflowPrompt,
                Resources.RecreateWorkflow,
                MessageBoxButton.YesNo, 
                MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            String[] recreateJobIDs = await mgr.RecreateWorkflowAsync(availableJobIDs);

            // No recreated IDs gives the full-failure message. A shorter list gives the partial
            // message. Both are formatted with the same reason text.
            if (recreateJobIDs == null || recreateJobIDs.Count() == 0)
            {
                var message = String.Format(Resources.ErrorRecreateWorkflowJobs, Resources.ErrorRecreateWorkflowReason);
                DialogHelper.ShowDialog(Resources.Error, message, MessageType.OK);
                return;
            }
            else if (recreateJobIDs.Count() < jobIDs.Count())
            {
                //not all recreated
                var message = String.Format(Resources.ErrorRecreateWorkflowAllJobs, Resources.ErrorRecreateWorkflowReason);
                DialogHelper.ShowDialog(Resources.Error, message, MessageType.OK);
            }
        }
        catch (Exception ex)
        {
            string message = String.Format(Resources.ErrorRecreateWorkflowWithMessage, ex.Message);
            DialogHelper.ShowDialog(Resources.Error, message, MessageType.OK);
            return;
        }
    }

    /// <summary>
    /// Asks for a target file. The file is written only if the user confirms and a query has
    /// already produced XML. Any failure shows an error and is logged.
    /// </summary>
    internal void ExportCSV()
    {
      try
      {
        SaveFileDialog saveFileDialog = new SaveFileDialog();
        saveFileDialog.RestoreDirectory = true;
        saveFileDialog.Filter = Resources.CSVFileFilter;
        saveFileDialog.OverwritePrompt = true;
        bool? fileNameResult = DialogManager.ShowFileDialog(saveFileDialog);

        if (fileNameResult.HasValue && fileNameResult.Value)
        {
          string filename = saveFileDialog.FileName;
          if (queryXML != null && ExportToCSV(queryXML, filename))
          {
            DialogHelper.ShowDialog(Resources.Complete,
              String.Format(Resources.ExportToCSVComplete, filename), MessageType.Information);
          }
        }
      }
      catch(Exception ex)
      {
        DialogHelper.ShowDialog(Resources.Error, Resources.ExportToCSVFailed, MessageType.OK);
        Logger.Log(()=>"CSV Transform error: "+ex.Message,LogMessageType.INFO,"ExportCSV");
      }
    }

    /// <summary>
    /// Transforms the query XML into the chosen file with the CSV stylesheet from resources,
    /// overwriting any existing file. It returns false after showing an error if reading the XML or
    /// running the transform fails, and true otherwise.
    /// </summary>
    private bool ExportToCSV(string xml, string strFilename)
    {
      try
      {
        using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
        {
          try
          {
            XslCompiledTransform xslt = new XslCompiledTransform();
            XmlDocument xdoc = new XmlDocument();
            xdoc.LoadXml(Resources.CSV_XSL);
            xslt.Load(xdoc);

            XsltArgumentList argsList = new XsltArgumentList();
            // Registers a new XsltHelper under a fixed namespace URI so the stylesheet can call
            // its methods while transforming.
            argsList.AddExtensionObject(@"http://ESRI.ElraVo.JTX",
              Activator.CreateInstance(typeof(ArcGIS.Desktop.Internal.Workflow.WorkflowPane.XsltHelper)));

            using (TextWriter writer = new StreamWriter(strFilename, false))
            {
              xslt.Transform(reader, argsList, writer);
              //Cleanup extension objects
              xslt.TemporaryFiles.Delete();
            }
          }
          catch (Exception ex)
          {
            DialogHelper.ShowDialog(Resources.Error, Resources.ExportToCSVFailed, MessageType.OK);
            Logger.Log(() => "CSV Transform error: " + ex.Message, LogMessageType.INFO, "ExportToCSV");
            return false;
          }
        }
      }
      catch (Exception ex)
      {
        DialogHelper.ShowDialog(Resources.Error, Resources.ExportToCSVFailed, MessageType.OK);
        Logger.Log(() => "CSV XML read error: " + ex.Message, LogMessageType.INFO, "ExportToCSV");
        return false;
      }
      return true;
    }

    /// <summary>
    /// Saves Path and PortalPath together with this pane's instance ID, which the constructor
    /// parses back when the view is restored.
    /// </summary>
    public override CIMView ViewState
    {
      get
      {
        var view = CIMViewFactory.CreateWorkflowCIMView(Path,PortalPath);
        view.InstanceID = (int)InstanceID;
        return view;
      }
    }

    /// <summary>
    /// Gives the same set of dataset names that AddLocationToMap builds on the queued task. Layers
    /// without a recognised data connection are left out.
    /// </summary>
    private HashSet<string> GetMapLayerDatasetNames() =>
      LOIMap.Layers.Select(l =>
      {
          var dc = l.GetDataConnection();
          return GetDatasetName(dc);
      }).Where(x => x != null).ToHashSet();

    /// <summary>
    /// Standard and table-query connections give their dataset name directly. A relationship query
    /// table is followed down to its source table, so a layer built on a join still reports the
    /// base feature class. Any other connection type gives null.
    /// </summary>
    private string GetDatasetName(CIMDataConnection dc)
      => dc switch
      {
        CIMStandardDataConnection sdc => sdc.Dataset,
        CIMRelQueryTableDataConnection dct => GetDatasetName(dct.SourceTable),
        CIMTableQueryNameDataConnection sqnd => sqnd.Dataset,
        _ => null
      };
  }
}
