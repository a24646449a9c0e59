/*
 * A map tool's view model for flagging a missing feature at a clicked map point against the one
 * layer selected in the Contents pane, and writing that record to the reviewer workspace. Contents
 * selection, session and active-view changes each clear the cursor text and call
 * SetFlagMissingFeaturesToolState. That method loads the error types when the workspace path
 * changes, checks the workspace, session and selection, fills the static SelectedItem, and
 * activates or deactivates the tool's state. ScreenTipDisabledText and OnUpdate keep the tooltip
 * and checked look in line with that state. CommitMissingFeature later combines SelectedItem, the
 * form fields and the helper's last clicked point.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.ComponentModel;
using ArcGIS.Desktop.Editing;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Internal.Data;
using ServiceContracts;
using ArcGIS.Desktop.Internal.DataReviewer.Events;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
  /// <summary>
  /// IDisposable exists only to detach the three event subscriptions made in the constructor; the
  /// finalizer calls Dispose if it has not already run.
  /// </summary>
  internal sealed class FlagMissingFeaturesSplitViewModel : CustomControl, IDisposable
  {
    private bool _disposed = false;
    /// <summary>
    /// Lets _listErrorTypes be refilled under its lock off the UI thread while ErrorTypes is bound
    /// to the UI.
    /// </summary>
    private CollectionBinding _collectionBinding = new CollectionBinding();
    private ObservableCollection<string> _listErrorTypes = new ObservableCollection<string>();
    private string _strSelectedErrorType;
    private bool _blnDescriptionIsReadOnly;
    private string _strDescription;
    private string _strNotes;
    private ReadOnlyObservableCollection<int> _rolistSeverity;
    /// <summary>
    /// Starts at 3, the middle value of the 1–5 list that Severity offers.
    /// </summary>
    private int? _selectedSeverity = 3;
    private bool _buttonChecked;
    private string _selectedSourceName;
    /// <summary>
    /// Static, so every instance shares it. SetFlagMissingFeaturesToolState replaces it on each
    /// evaluation, and CommitMissingFeature and UpdateSelectedSourceName read it.
    /// </summary>
    internal static TOCSelecteItem SelectedItem { get; set; }
    /// <summary>
    /// The workspace path the error types were last loaded for; the empty start value forces the
    /// first load.
    /// </summary>
    private string _revWorkspacePath = "";
    /// <summary>
    /// Tooltip used when none of the specific reasons in ScreenTipDisabledText applies.
    /// </summary>
    private string _screenTipDisabledText = FlagMissingFeaturesRes.FlagMissingDisableTooltipNoSupportedLayer;
    /// <summary>
    /// Result of the latest 64-bit object ID check, written both by the state evaluation and by a
    /// commit, and read by the tooltip.
    /// </summary>
    private bool _reviewerWorkspaceIs64Bit;
    /// <summary>
    /// False until error types have been loaded once, so the first evaluation loads them even if
    /// the path matches.
    /// </summary>
    private bool _flagMissingInitilized = false;
    public FlagMissingFeaturesSplitViewModel()
    {
      // Must run before anything reads ErrorTypes, since that getter asks the same binding for the
      // read-only wrapper.
      _collectionBinding.EnableSynchronization(ref _listErrorTypes);

      TOCSelectionChangedEvent.Subscribe(TOCSelectionChanged);
      CurrentSessionChangedEvent.Subscribe(CurrentSessionChanged);

      ActiveMapViewChangedEvent.Subscribe(ActiveMapViewChanged);
      // Publishes this instance through the helper's static property; a later instance replaces
      // it.
      FlagMissingFeaturesHelper.FlagMissingViewModel = this;
    }

    ~FlagMissingFeaturesSplitViewModel()
    {
      if (!_disposed)
      {
        // Runs on the finalizer thread and only unsubscribes, so it touches no UI state.
        Dispose();
      }
    }
    public void Dispose()
    {
      ActiveMapViewChangedEvent.Unsubscribe(ActiveMapViewChanged);
      CurrentSessionChangedEvent.Unsubscribe(CurrentSessionChanged);
      TOCSelectionChangedEvent.Unsubscribe(TOCSelectionChanged);
      // Setting the flag stops the finalizer from unsubscribing a second time after an explicit
      // Dispose.
      _disposed = true;
    }
    #region "EventHandler"
    private async void CurrentSessionChanged(CurrentSessionChangedEventArgs obj)
    {
      await SetFlagMissingFeaturesToolState();
    }
    private async void TOCSelectionChanged(ArcGIS.Desktop.Mapping.Events.MapViewEventArgs obj)
    {
      // RemoveDisplayTextInCursor calls ThrowOnWrongThread, so it has to run inside QueuedTask.Run
      // rather than on the event thread.
      await QueuedTask.Run(() =>
      {
        RemoveDisplayTextInCursor();
      });
      // Re-evaluated after every selection change, because the enabled state and SelectedItem both
      // depend on what is selected.
      await SetFlagMissingFeaturesToolState();
    }

    private async void ActiveMapViewChanged(ArcGIS.Desktop.Mapping.Events.ActiveMapViewChangedEventArgs obj)
    {
      await QueuedTask.Run(() =>
      {
        RemoveDisplayTextInCursor();
      });
      // Same two steps as the selection handler: switching views can change both the map and its
      // selection.
      await SetFlagMissingFeaturesToolState();
    }

    #endregion "EventHandler"

    /// <summary>
    /// Text for the button
    /// </summary>
    public string ScreenLabel
    {
      get { return FlagMissingFeaturesRes.FlagMissingFeaturesOptionsTitle; }
    }

    /// <summary>
    /// Text for the button tooltip heading
    /// </summary>
    public string ScreenTipHeader
    {
      get { return FlagMissingFeaturesRes.FlagMissingFeaturesToolTipHeader; }
    }

    /// <summary>
    /// Text for the button tooltip description
    /// </summary>
    public string ScreenTipDescription
    {
      get { return FlagMissingFeaturesRes.FlagMissingFeaturesToolTipDescription; }
    }
    /// <summary>
    /// Text for the button tooltip statuses
    /// </summary>
    public string ScreenTipDisabledText
    {
      // The getter has side effects. When the tool state is inactive it unchecks the button and,
      // unless the error inspector is active, switches from the evaluation tool to the explore
      // tool. The reasons are then checked in a fixed order and the first match wins: 64-bit
      // workspace, no map, no session, multiple selection, then the stored fallback.
      get
      {
        if (!FrameworkApplication.State.Contains("esri_datareviewer_FlagMissingFeaturesState"))
        {
          ButtonChecked = false;
          if (!FlagMissingFeaturesHelper.IsFlagMissingFeaturesErrorInspectorActive && FrameworkApplication.CurrentTool == "esri_dataReviewer_evalfeaturesmapcoord")
          {
            FrameworkApplication.CurrentTool = "esri_mapping_exploreTool";
          }
        }
        if (_reviewerWorkspaceIs64Bit)
          return FlagMissingFeaturesRes.FlagMissingDisableTooltip64BitReviewerWorkspace;
        if (MapView.Active == null)
          return FlagMissingFeaturesRes.FlagMissingDisableTooltipNoMap;
        if (ReviewerUtils.GetCurrentSession() == null)
          return FlagMissingFeaturesRes.FlagMissingDisableTooltipNoSession;
        // One layer plus one standalone table gives 1 + 1 = 2, which is more than 1, so the
        // multi-layer text is shown; two legend classes also trigger it on their own.
        if (MapView.Active.GetSelectedLayers().Count + MapView.Active.GetSelectedStandaloneTables().Count() > 1 || MapView.Active.GetSelectedLegendClasses().Count() > 1)
          return FlagMissingFeaturesRes.FlagMissingDisableTooltipMultiLayer;
        return _screenTipDisabledText;
      }
    }
    /// <summary>
    /// Whether the button is shown as checked
    /// </summary>
    public bool ButtonChecked
    {
      get
      {
        return _buttonChecked;
      }
      set
      {
        _buttonChecked = value;
        NotifyPropertyChanged("ButtonChecked");
      }
    }
    /// <summary>
    /// Checked only while the evaluation tool is current and the error inspector is not active.
    /// Each branch assigns only when the value differs, so repeated updates do not raise repeated
    /// change notifications.
    /// </summary>
    protected override void
    OnUpdate()
    {
      if (!FlagMissingFeaturesHelper.IsFlagMissingFeaturesErrorInspectorActive && FrameworkApplication.CurrentTool != null && string.Compare("esri_dataReviewer_evalfeaturesmapcoord", FrameworkApplication.CurrentTool, false) == 0)
      {
        if (ButtonChecked == false)
          ButtonChecked = true;
      }
      else
      {
        if (ButtonChecked == true)
          ButtonChecked = false;
      }
    }
    /// <summary>
    /// The comboBox ValidationItem Types
    /// </summary>
    public ReadOnlyObservableCollection<string> ErrorTypes
    {
      // Returns the binding's read-only wrapper, so callers cannot change the list;
      // InitilizeControl fills it.
      get { return _collectionBinding.GetReadOnlyCollection(ref _listErrorTypes) as ReadOnlyObservableCollection<string>; }
    }

    /// <summary>
    /// The selected Validation Error Type's text
    /// </summary>
    public string SelectedErrorType
    {
      get { return _strSelectedErrorType; }
      // Derives Description and its lock from the chosen type. Empty or the custom entry
      // (case-insensitive) gives an editable blank description. "Add" gives the locked
      // MissingFeature resource text. Any other type, say "Duplicate road", becomes the locked
      // description "Duplicate road".
      set
      {
        // The stored value is updated first, so the branches below test the new selection.
        SetProperty(ref _strSelectedErrorType, value, () => SelectedErrorType);

        if (string.IsNullOrEmpty(_strSelectedErrorType))
        {
          DescriptionReadOnly = false;
          Description = "";
        }
        else
        {
          if (string.Equals(EvaluateFeaturesViewRes.CustomErrorType, _strSelectedErrorType,
              StringComparison.OrdinalIgnoreCase))
          {
            DescriptionReadOnly = false;
            Description = "";
          }
          else
          {
            DescriptionReadOnly = true;
            // The exact string "Add" is compared case-sensitively, unlike the custom-entry
            // comparison above.
            if (_strSelectedErrorType == "Add")
            {
              Description = FlagMissingFeaturesRes.MissingFeature;
            }
            else
            {
              Description = _strSelectedErrorType;
            }
          }
        }
      }
    }

    public bool DescriptionReadOnly
    {
      get { return _blnDescriptionIsReadOnly; }
      set { SetProperty(ref _blnDescriptionIsReadOnly, value, () => DescriptionReadOnly); }
    }

    /// <summary>
    /// The Description
    /// </summary>
    public string Description
    {
      get { return _strDescription; }
      set { SetProperty(ref _strDescription, value, () => Description); }
    }

    /// <summary>
    /// The Notes
    /// </summary>
    public string Notes
    {
      get { return _strNotes; }
      set { SetProperty(ref _strNotes, value, () => Notes); }
    }

    /// <summary>
    /// Built lazily on first read and then reused; the values are fixed at 1 to 5.
    /// </summary>
    public ReadOnlyObservableCollection<int> Severity
    {
      get
      {
        if (_rolistSeverity == null)
        {
          ObservableCollection<int> list = new ObservableCollection<int>()
          {
            1,
            2,
            3,
            4,
            5
          };
          // Wrapping the list makes the severity choices unchangeable through this property.
          _rolistSeverity = new ReadOnlyObservableCollection<int>(list);
        }

        return _rolistSeverity;
      }
    }

    public int? SelectedSeverity
    {
      get { return _selectedSeverity; }
      // Uses a string property name where the other setters use a lambda; both name the bound
      // property.
      set { SetProperty(ref _selectedSeverity, value, "SelectedSeverity"); }
    }

    /// <summary>
    /// Label shown for the selected layer; UpdateSelectedSourceName sets it.
    /// </summary>
    public string SelectedSourceName
    {
      get { return _selectedSourceName; }
      set { SetProperty(ref _selectedSourceName, value, () => SelectedSourceName); }
    }

    /// <summary>
    /// Reloads the error-type list. A null result leaves the existing list untouched. An empty
    /// result, as from the error path of GetFlagMissingFeaturesErrorTypes, still clears the list
    /// and leaves only the custom entry.
    /// </summary>
    internal async Task InitilizeControl()
    {
      var errorTypes = await GetFlagMissingFeaturesErrorTypes();
      if (errorTypes != null)
      {
        // Holding the binding's lock while clearing and refilling stops a bound view from reading
        // a half-built list.
        lock (_collectionBinding.GetLock(ref _listErrorTypes))
        {
          // Sorted before the custom entry is appended, so that entry always stays last.
          errorTypes.Sort();
          _listErrorTypes.Clear();
          foreach (var item in errorTypes)
          {
            _listErrorTypes.Add(item);
          }
          _listErrorTypes.Add(EvaluateFeaturesViewRes.CustomErrorType);
        }
      }
#pragma warning disable all
      // Selects the first entry. After an empty fetch that entry is the custom type, which leaves
      // Description editable.
      if (!String.IsNullOrEmpty(_listErrorTypes?.FirstOrDefault()))
      {
        SelectedErrorType = _listErrorTypes?.FirstOrDefault();
      }
#pragma warning restore
    }

    /// <summary>
    /// Fetches the flag-missing descriptions from the current reviewer workspace on the QueuedTask
    /// thread. Any exception is written to the event log if logging is enabled and turned into an
    /// empty list. A null result still passes through unchanged.
    /// </summary>
    internal async Task<List<string>> GetFlagMissingFeaturesErrorTypes()
    {
      try
      {
        var types = await QueuedTask.Run(async () =>
        {
          List<string> errorTypes = await DataReviewerModule.ReviewerWorkspaceManager.GetAdminDescriptions(DataReviewerModule.GetWorkspacePath(), reviewerDescriptionType.reviewerDTFlagMissingFeatures);
          return errorTypes;
        });
        return types;
      }
      catch (Exception ex)
      {
        if (ArcGIS.Desktop.Framework.Utilities.EventLog.IsEnabled)
        {
          ArcGIS.Desktop.Framework.Utilities.EventLog.Write(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Error,
                          string.Format("{0}{1}{2}",
              ex.Message,
              Environment.NewLine,
              ex.StackTrace));
        }
        return new List<string>();
      }
    }

    /// <summary>
    /// Checks run in this order, and each failure stops the commit: a description that is not
    /// blank, a clicked point, a workspace without 64-bit IDs, then a compatible spatial reference.
    /// Only after that are the session, severity and layer URI read, and then the record is
    /// written.
    /// </summary>
    internal async Task CommitMissingFeature()
    {
      // Trailing whitespace is trimmed only for the blank test; the untrimmed Description is what
      // gets committed.
      var strDescription = (string.IsNullOrEmpty(this.Description)) ? "" : this.Description.TrimEnd();
      if (string.IsNullOrEmpty(strDescription))
      {
        ErrorHandlingUtilities.ShowError(DataReviewerRes.DataReviewer, FlagMissingFeaturesRes.NoDescriptionProperty, MessageType.Error);
        return;
      }
      var mapPoint = FlagMissingFeaturesHelper.LastPointClicked;
      // No message is shown when no point has been clicked.
      if (mapPoint == null)
        return;
      string strReviewerPath = DataReviewerModule.GetWorkspacePath();
      using (var progSource = new ProgressorSource())
      {
        // Refreshes the cached 64-bit flag, so the tooltip reflects the result of this check.
        _reviewerWorkspaceIs64Bit = await DataReviewerModule.ReviewerWorkspaceManager.ReviewerWorkspaceHas64BitOIDAsync(strReviewerPath, progSource.Progressor);
        if (_reviewerWorkspaceIs64Bit)
        {
          ErrorHandlingUtilities.ShowError(DataReviewerRes.DataReviewer, FlagMissingFeaturesRes.FlagMissingDisableTooltip64BitReviewerWorkspace, MessageType.Error);
          return;
        }
        // The point is sent as XML along with the project ID and workspace path for the
        // compatibility check.
        bool bCompatible = await DataReviewerModule.ReviewerWorkspaceManager.SpatialReferenceIsCompatible(MapUtilities.GetID(Project.Current), strReviewerPath, mapPoint.ToXml());
        if (!bCompatible)
        {
          ErrorHandlingUtilities.ShowError(DataReviewerRes.DataReviewer, FlagMissingFeaturesRes.IncompatibleSR, MessageType.Error);
          return;
        }
      }
      // Uses .Value on the current session, so a session must exist by this point.
      var sessId = (int)ReviewerUtils.GetCurrentSession().Value.ID;
      // SelectedSeverity must not be null here; it starts at 3.
      var intSev = this.SelectedSeverity.Value;
      var strSubTypeDesc = SelectedItem.SourceSubtypeDescription;
      var strURI = SelectedItem.LayerURI;
      // An empty URI means the last evaluation captured no supported layer; the method returns
      // without a message.
      if (string.IsNullOrEmpty(strURI))
        return;

      // Sends the project ID, layer URI, workspace path, session ID, subtype description,
      // untrimmed description, notes, point XML and severity in a single call.
      bool bResult = await DataReviewerModule.ReviewerWorkspaceManager.CommitMissingFeature(MapUtilities.GetID(Project.Current), strURI, strReviewerPath, sessId, strSubTypeDesc, Description, Notes, mapPoint.ToXml(), intSev);
      if (!bResult)
      {
        // A false result shows the same spatial-reference message as the compatibility check
        // above.
        ErrorHandlingUtilities.ShowError(DataReviewerRes.DataReviewer, FlagMissingFeaturesRes.IncompatibleSR, MessageType.Error);
        return;
      }
      // Results are refreshed only after a successful commit.
      await DataReviewerModule.CurrentModule.RefreshResults();
    }

    /// <summary>
    /// Builds "layer - subtype" when a subtype label exists, for example "Roads" and "Highway" give
    /// "Roads - Highway", otherwise just the layer label.
    /// </summary>
    internal void UpdateSelectedSourceName()
    {
      SelectedSourceName = SelectedItem.SourceLayerLabel;
      if (!string.IsNullOrEmpty(SelectedItem.SubtypeLabel))
      {
        SelectedSourceName = SelectedSourceName + " - " + SelectedItem.SubtypeLabel;
      }
      // Raised explicitly after the two assignments, so bindings get a final notification with the
      // combined value.
      NotifyPropertyChanged(() => SelectedSourceName);
    }
    internal void RemoveDisplayTextInCursor()
    {
      // Must be called on the QueuedTask thread; the check throws otherwise.
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      IMapMemberDataSourceService showProgress = DataReviewerModule.MapMemberDataSourceService;
      showProgress.RemoveDisplayTextInCursor();
    }

    // Determine which FLag missing feature tool sould be enabled
    internal async Task SetFlagMissingFeaturesToolState()
    {

      bool bActived = false;
      try
      {
        // Without the reviewer resources item or its path, the method returns and the finally
        // block deactivates the tool.
        var defaultGdb = DataReviewerModule.CurrentModule.GetInternalReviewerProjectItem("DataReviewerResources");
        if (defaultGdb != null && !String.IsNullOrEmpty(defaultGdb.DataPath))
        {
          // Reloads the error types when the path differs, ignoring case, or when they have never
          // been loaded.
          if (String.IsNullOrEmpty(_revWorkspacePath) || String.Compare(_revWorkspacePath, defaultGdb.DataPath, true) != 0 || !_flagMissingInitilized)
          {
            _revWorkspacePath = defaultGdb.DataPath;
            await InitilizeControl();
            _flagMissingInitilized = true;
          }
        }
        else
          return;
        using (var progSource = new ProgressorSource())
        {
          // A workspace with 64-bit object IDs keeps the tool disabled; the tooltip reads the same
          // flag.
          _reviewerWorkspaceIs64Bit = await DataReviewerModule.ReviewerWorkspaceManager.ReviewerWorkspaceHas64BitOIDAsync(_revWorkspacePath, progSource.Progressor);
          if (_reviewerWorkspaceIs64Bit)
          {
            return;
          }
        }

        // Continues only if there is a current session or, failing that, a project default
        // session.
        if (DataReviewerModule.CurrentSession == null)
        {
          if (ReviewerUtils.GetProjectDefaultSession() == null)
            return;
        }
        // A blank item is assigned before any selection checks, so an early return leaves
        // SelectedItem empty rather than pointing at the previous layer.
        var selectedItemInToc = new TOCSelecteItem();
        selectedItemInToc.SourceDatasetName = "";
        selectedItemInToc.SourceSubtypeDescription = "";
        selectedItemInToc.LayerURI = "";
        selectedItemInToc.SourceLayerLabel = "";
        SelectedItem = selectedItemInToc;

        var mapView = MapView.Active;
        if (mapView != null)
        {
          // Together these checks allow exactly one selected layer, no standalone table, and at
          // most one selected legend class.
          var selectedLayer = mapView.GetSelectedLayers();
          if (selectedLayer.Count > 1)
            return;
          var selectedLegends = mapView.GetSelectedLegendClasses();
          if (selectedLegends.Count > 1)
            return;
          var selectedTables = mapView.GetSelectedStandaloneTables();
          if (selectedTables.Count > 1)
            return;
          if (selectedLayer.Count + selectedTables.Count > 1)
            return;
          if (selectedLayer.Count == 0)
            return;
          // A return inside this lambda only leaves the lambda, so execution still reaches the
          // assignment after it.
          await QueuedTask.Run(async () =>
          {

            // The layer types are tried in the order feature, subtype group, annotation,
            // dimension, and only the first one that matches is handled.
            if (selectedLayer.Count == 1)
            {
              var featLayer = selectedLayer[0] as FeatureLayer;
              var annoLayer = selectedLayer[0] as AnnotationLayer;
              var dimLayer = selectedLayer[0] as DimensionLayer;
              var subtypeLayer = selectedLayer[0] as SubtypeGroupLayer;
              if (featLayer != null)
              {
                if (featLayer.Parent != null)
                {
                  // Feature layers nested in topology or mosaic layers are rejected.
                  if (featLayer.Parent is TopologyLayer || featLayer.Parent is MosaicLayer)
                    return;
                }
                // The geometry test runs only after the data connection passes, and both must
                // succeed.
                var bSupportedType = await SelectedItemIsSupported(featLayer);
                if (bSupportedType)
                  bSupportedType = await GeometryIsSupported(featLayer);
                if (bSupportedType)
                {
                  var connectionInfo = featLayer.GetDataConnection();
                  selectedItemInToc.SourceDatasetName = GetSourceDatasetName(connectionInfo);


                  selectedItemInToc.SourceLayerLabel = featLayer.Name;
                  // For a layer inside a subtype group, the group name is the source label, the
                  // layer name is the subtype label, and the CIM definition's Description is the
                  // subtype description.
                  if (featLayer.Parent != null && featLayer.Parent is SubtypeGroupLayer)
                  {
                    selectedItemInToc.SourceLayerLabel = (featLayer.Parent as SubtypeGroupLayer).Name;
                    selectedItemInToc.SubtypeLabel = featLayer.Name;
                    if ((featLayer.GetDefinition() as CIMFeatureLayer) is CIMFeatureLayer cimFeatLyr)
                    {
                      selectedItemInToc.SourceSubtypeDescription = cimFeatLyr.Description;
                    }
                  }
                  else
                  {
                    // Otherwise the subtype comes from the single selected legend class, if there
                    // is one.
                    selectedItemInToc.SourceSubtypeDescription = GetSubTypeDescription(featLayer);
                    if (mapView.GetSelectedLegendClasses() != null && mapView.GetSelectedLegendClasses().Count == 1)
                      selectedItemInToc.SubtypeLabel = mapView.GetSelectedLegendClasses()[0].Label;
                  }

                  selectedItemInToc.LayerURI = featLayer.URI;
                  // Setting bActived stops the finally block from deactivating the state just
                  // turned on.
                  FrameworkApplication.State.Activate("esri_datareviewer_FlagMissingFeaturesState");
                  bActived = true;
                  return;
                }
              }
              else if (subtypeLayer != null)
              {
                var bSupportedType = await SelectedItemIsSupported(subtypeLayer);
                if (bSupportedType)
                {
                  var connectionInfo = subtypeLayer.GetDataConnection();
                  selectedItemInToc.SourceDatasetName = GetSourceDatasetName(connectionInfo);
                  selectedItemInToc.SourceSubtypeDescription = "";
                  selectedItemInToc.LayerURI = subtypeLayer.URI;
                  selectedItemInToc.SourceLayerLabel = subtypeLayer.Name;

                  FrameworkApplication.State.Activate("esri_datareviewer_FlagMissingFeaturesState");
                  bActived = true;
                  return;
                }
              }
              else if (annoLayer != null)
              {
                var bSupportedType = await SelectedItemIsSupported(annoLayer);
                if (bSupportedType)
                {
                  var connectionInfo = annoLayer.GetDataConnection();
                  selectedItemInToc.SourceDatasetName = GetSourceDatasetName(connectionInfo);
                  selectedItemInToc.SourceSubtypeDescription = "";
                  selectedItemInToc.LayerURI = annoLayer.URI;
                  selectedItemInToc.SourceLayerLabel = annoLayer.Name;

                  FrameworkApplication.State.Activate("esri_datareviewer_FlagMissingFeaturesState");
                  bActived = true;
                  return;
                }
              }
              else if (dimLayer != null)
              {
                var bSupportedType = await SelectedItemIsSupported(dimLayer);
                if (bSupportedType)
                {
                  var connectionInfo = dimLayer.GetDataConnection();
                  selectedItemInToc.SourceDatasetName = GetSourceDatasetName(connectionInfo);
                  selectedItemInToc.SourceSubtypeDescription = "";
                  selectedItemInToc.LayerURI = dimLayer.URI;
                  selectedItemInToc.SourceLayerLabel = dimLayer.Name;

                  FrameworkApplication.State.Activate("esri_datareviewer_FlagMissingFeaturesState");
                  bActived = true;
                  return;
                }
              }

            }
          });
        }
        // Reassigns the same item, which the lambda has filled in when a layer was accepted.
        SelectedItem = selectedItemInToc;
      }
      catch (Exception ex)
      {
        throw ex;
      }
      finally
      {
        // Runs after success, early return or exception alike.
        if (!bActived)
          FrameworkApplication.State.Deactivate("esri_datareviewer_FlagMissingFeaturesState");
        if (SelectedItem != null)
          UpdateSelectedSourceName();
        NotifyPropertyChanged(() => ScreenTipDisabledText);
      }
    }

    /// <summary>
    /// Multipatch and unknown geometry are rejected; every other shape type is accepted.
    /// </summary>
    internal async Task<bool> GeometryIsSupported(FeatureLayer selectedLayer)
    {
      if (selectedLayer == null)
        return false;
      GeometryType geoType = GeometryType.Unknown;
      await QueuedTask.Run(() =>
      {
        geoType = ReviewerUtils.GetShapeTypeFromObject(selectedLayer);
      });
      if (geoType != GeometryType.Multipatch && geoType != GeometryType.Unknown)
        return true;
      return false;
    }

    /// <summary>
    /// Reads the layer's data connection on the QueuedTask thread and applies
    /// CIMDataConnectionIsSupported; a null layer gives false.
    /// </summary>
    internal async Task<bool> SelectedItemIsSupported(ArcGIS.Desktop.Mapping.MapMember selectedLayer)
    {
      if (selectedLayer == null)
        return false;
      bool bResult = await QueuedTask.Run(() =>
      {
        var connectionInfo = selectedLayer.GetDataConnection();
        return CIMDataConnectionIsSupported(connectionInfo);
      });
      return bResult;
    }
    /// <summary>
    /// Accepts file geodatabase, shapefile, SDE and feature service sources. These can be a
    /// standard connection, a feature dataset connection, or the source table of a relationship
    /// query table, and only one level of that source table is checked. Must run on the QueuedTask
    /// thread.
    /// </summary>
    internal bool CIMDataConnectionIsSupported(CIMDataConnection cimConnection)
    {
      if (cimConnection == null)
        return false;
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      // Always true here, because null returned above.
      if (cimConnection != null)
      {
        var standaloneDataConn = cimConnection as CIMStandardDataConnection;
        var featdsDataConn = cimConnection as CIMFeatureDatasetDataConnection;
        var relQueryDataConn = cimConnection as CIMRelQueryTableDataConnection;
        if (standaloneDataConn != null)
        {
          if ((standaloneDataConn.WorkspaceFactory == WorkspaceFactory.FileGDB) ||
              (standaloneDataConn.WorkspaceFactory == WorkspaceFactory.Shapefile) ||
              (standaloneDataConn.WorkspaceFactory == WorkspaceFactory.SDE) ||
              (standaloneDataConn.WorkspaceFactory == WorkspaceFactory.FeatureService))
            return true;
        }
        if (featdsDataConn != null)
        {
          if ((featdsDataConn.WorkspaceFactory == WorkspaceFactory.FileGDB) ||
              (featdsDataConn.WorkspaceFactory == WorkspaceFactory.Shapefile) ||
              (featdsDataConn.WorkspaceFactory == WorkspaceFactory.SDE) ||
              (featdsDataConn.WorkspaceFactory == WorkspaceFactory.FeatureService))
            return true;
        }
        if (relQueryDataConn != null && relQueryDataConn.SourceTable != null)
        {
          var standaloneDataConn1 = relQueryDataConn.SourceTable as CIMStandardDataConnection;
          var featdsDataConn1 = relQueryDataConn.SourceTable as CIMFeatureDatasetDataConnection;
          if (standaloneDataConn1 != null)
          {
            if ((standaloneDataConn1.WorkspaceFactory == WorkspaceFactory.FileGDB) ||
                (standaloneDataConn1.WorkspaceFactory == WorkspaceFactory.Shapefile) ||
                (standaloneDataConn1.WorkspaceFactory == WorkspaceFactory.SDE) ||
                (standaloneDataConn1.WorkspaceFactory == WorkspaceFactory.FeatureService))
              return true;
          }
          if (featdsDataConn1 != null)
          {
            if ((featdsDataConn1.WorkspaceFactory == WorkspaceFactory.FileGDB) ||
                (featdsDataConn1.WorkspaceFactory == WorkspaceFactory.Shapefile) ||
                (featdsDataConn1.WorkspaceFactory == WorkspaceFactory.SDE) ||
                (featdsDataConn1.WorkspaceFactory == WorkspaceFactory.FeatureService))
              return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Mirrors the support check but leaves out feature services, so a supported feature service
    /// layer gets an empty dataset name. For example, a standard file geodatabase connection
    /// returns its Dataset value.
    /// </summary>
    internal string GetSourceDatasetName(CIMDataConnection cimConnection)
    {
      if (cimConnection == null)
        return "";
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (cimConnection != null)
      {
        var standaloneDataConn = cimConnection as CIMStandardDataConnection;
        var featdsDataConn = cimConnection as CIMFeatureDatasetDataConnection;
        var relQueryDataConn = cimConnection as CIMRelQueryTableDataConnection;
        if (standaloneDataConn != null)
        {
          if ((standaloneDataConn.WorkspaceFactory == WorkspaceFactory.FileGDB) ||
              (standaloneDataConn.WorkspaceFactory == WorkspaceFactory.Shapefile) ||
              (standaloneDataConn.WorkspaceFactory == WorkspaceFactory.SDE))
            return standaloneDataConn.Dataset;
        }
        if (featdsDataConn != null)
        {
          if ((featdsDataConn.WorkspaceFactory == WorkspaceFactory.FileGDB) ||
              (featdsDataConn.WorkspaceFactory == WorkspaceFactory.Shapefile) ||
              (featdsDataConn.WorkspaceFactory == WorkspaceFactory.SDE))
            return featdsDataConn.Dataset;
        }
        if (relQueryDataConn != null && relQueryDataConn.SourceTable != null)
        {
          var standaloneDataConn1 = relQueryDataConn.SourceTable as CIMStandardDataConnection;
          var featdsDataConn1 = relQueryDataConn.SourceTable as CIMFeatureDatasetDataConnection;
          if (standaloneDataConn1 != null)
          {
            if ((standaloneDataConn1.WorkspaceFactory == WorkspaceFactory.FileGDB) ||
                (standaloneDataConn1.WorkspaceFactory == WorkspaceFactory.Shapefile) ||
                (standaloneDataConn1.WorkspaceFactory == WorkspaceFactory.SDE))
              return standaloneDataConn1.Dataset;
          }
          if (featdsDataConn1 != null)
          {
            if ((featdsDataConn1.WorkspaceFactory == WorkspaceFactory.FileGDB) ||
                (featdsDataConn1.WorkspaceFactory == WorkspaceFactory.Shapefile) ||
                (featdsDataConn1.WorkspaceFactory == WorkspaceFactory.SDE))
              return featdsDataConn1.Dataset;
          }
        }
      }
      return "";
    }
    /// <summary>
    /// Returns a subtype name only when exactly one legend class is selected, the table has
    /// subtypes, and the renderer is a unique value renderer on a single field matching the subtype
    /// field, ignoring case. Every other case gives an empty string. Must run on the QueuedTask
    /// thread.
    /// </summary>
    internal string GetSubTypeDescription(FeatureLayer featLayer)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (featLayer == null)
        return "";
      string strSubTypeCode = "";
      var mapView = MapView.Active;
      // Uses the active map view's legend selection, not a view passed in by the caller.
      var selectedLegends = mapView.GetSelectedLegendClasses();
      if (selectedLegends.Count > 1)
        return "";
      if (selectedLegends.Count == 1)
      {
        var table = featLayer.GetTable();
        var tableDef = table.GetDefinition();
        var subtypes = tableDef.GetSubtypes().ToList();
        if (subtypes != null && subtypes.Count > 0)
        {
          var subtypeField = tableDef.GetSubtypeField();
          var lyrRenderer = featLayer.GetRenderer();
          if (lyrRenderer is CIMUniqueValueRenderer)
          {
            var uniqueValueRenderer = lyrRenderer as CIMUniqueValueRenderer;
            if (uniqueValueRenderer.Fields != null && uniqueValueRenderer.Fields.Count() == 1 && string.Compare(uniqueValueRenderer.Fields[0], subtypeField, true) == 0)
            {
              var legend = selectedLegends[0];
              var classIndex = legend.ClassIndex;
              var groupIndex = legend.GroupIndex;
              // Each level is bounds-checked against the legend's group and class indexes, and the
              // class must hold exactly one value with exactly one field value.
              if (uniqueValueRenderer.Groups.Count() >= groupIndex + 1)
                if (uniqueValueRenderer.Groups[groupIndex].Classes != null && uniqueValueRenderer.Groups[groupIndex].Classes.Count() >= classIndex + 1)
                  if (uniqueValueRenderer.Groups[groupIndex].Classes[classIndex].Values != null && 1 == uniqueValueRenderer.Groups[groupIndex].Classes[classIndex].Values.Count())
                    if (uniqueValueRenderer.Groups[groupIndex].Classes[classIndex].Values[0].FieldValues != null && 1 == uniqueValueRenderer.Groups[groupIndex].Classes[classIndex].Values[0].FieldValues.Count())
                    {
                      strSubTypeCode = uniqueValueRenderer.Groups[groupIndex].Classes[classIndex].Values[0].FieldValues[0];

                      int iSubtypeName;
                      // If the value is not an integer, or no subtype code matches, the raw value
                      // is returned. For example, "2" with subtype code 2 named "Paved" gives
                      // "Paved", while "abc" gives "abc".
                      bool bParse = Int32.TryParse(strSubTypeCode, out iSubtypeName);
                      if (bParse)
                      {
                        foreach (var subType in subtypes)
                        {
                          var subTypeCode = subType.GetCode();
                          if (subTypeCode == iSubtypeName)
                          {
                            strSubTypeCode = subType.GetName();
                            break;
                          }
                        }
                      }
                    }
            }
          }
        }
      }
      return strSubTypeCode;
    }
  }

}
