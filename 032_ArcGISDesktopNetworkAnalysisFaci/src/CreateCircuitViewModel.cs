/*
 * Backs a dockable pane that creates a circuit in a telecom domain network or modifies a saved
 * one, across Details, Sections, Subcircuits and Order tabs bound to the properties and commands
 * here. The pane is filled either by InitializeForCreate, reached through InitializeFromMap when
 * the pane shows or the active map changes, or by InitializeForModify, which loads a saved
 * circuit's properties and rebuilds its sections, subcircuits and section order. Edits go through
 * property setters that set PaneHasEdits and rerun UpdateCanApply, which gates the Apply command.
 * Apply sends the gathered state to the module's EditCircuit and then reloads the circuit in
 * modify mode. SaveState snapshots cloned state that Cancel restores.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows.Data;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json;
using ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// Dock pane view model that also implements IDisposable to release the map-closing subscription
  /// taken at construction.
  /// </summary>
  internal class CreateCircuitViewModel : DockPane, IDisposable
  {
    /// <summary>
    /// Circuit-level user attributes, which may span several networks; FilteredAttributes shows
    /// only those of the selected network, and Apply sends the same subset.
    /// </summary>
    private readonly ObservableCollection<CircuitAttribute> _attributes;
    /// <summary>
    /// Template attributes handed to each new CircuitSection, and the expected layout when saved
    /// section attribute JSON is read back.
    /// </summary>
    private readonly List<CircuitAttribute> _circuitSectionAttributes;
    /// <summary>
    /// Accepted sections in insertion order; the indices kept in _editedCircuitSectionAndIndexPair
    /// refer to this unsorted order.
    /// </summary>
    private readonly ObservableCollection<CircuitSection> _acceptedCircuitSections;
    private ICollectionView _sortedAcceptedCircuitSections;
    private readonly ObservableCollection<Subcircuit> _subcircuits;
    /// <summary>
    /// Template subcircuit attributes, passed to each new Subcircuit and used as the expected
    /// layout when saved subcircuit JSON is read.
    /// </summary>
    private readonly ObservableCollection<CircuitAttribute> _subcircuitUserAttributes;

    /// <summary>
    /// Tab indices match the order of PanelHeaders built in the constructor; HasMultipleSections
    /// indexes PanelHeaders with SectionsTabIndex to show or hide that tab.
    /// </summary>
    private const int DetailsTabIndex = 0;
    private const int SectionsTabIndex = 1;
    private const int SubcircuitTabIndex = 2;
    private const int OrderTabIndex = 3;
    /// <summary>
    /// Name of the map the pane was last initialized for; InitializeFromMap skips a map with this
    /// name, and OnMapClosing clears it so a reopened map initializes again.
    /// </summary>
    private string _lastMapName;
    private string _statusMessage;
    private bool _showStatusMessage;
    private MessageType _messageType;
    private bool _canApply;

    private string _circuitName;
    private bool _isCircuitNameEditable;
    /// <summary>
    /// Global ID of the circuit being modified; Apply reuses it in modify mode and generates a new
    /// one when creating.
    /// </summary>
    private Guid _circuitGlobalID;
    private string _selectedTelecomDomainNetworkName;
    private string _selectedCircuitType;
    /// <summary>
    /// Trace state of the circuit-level start/stop pair; UpdateCanApply blocks Apply on an
    /// unsectioned circuit whose locations are set but not successfully traced.
    /// </summary>
    private CircuitTraceStatus _circuitTraceStatus;
    private TracingMapFeature _circuitStartLocation;
    private TracingMapFeature _circuitStopLocation;

    private int _selectedTabIndex;
    private bool _hasMultipleSections;
    private bool _isSectionsTab;
    private bool _paneHasEdits;
    private bool _hasInvalidSubcircuits;
    private ICollectionView _filteredAttributes;
    private CircuitSection _unacceptedCircuitSection;
    /// <summary>
    /// Next candidate section ID; advanced through IncrementCircuitSectionCounter so new IDs skip
    /// ones already taken by loaded sections.
    /// </summary>
    private int _circuitSectionCounter;
    /// <summary>
    /// Highest section ID known, seeded from loaded sections and raised as new IDs are handed out.
    /// </summary>
    private int _maxCircuitSectionID;
    /// <summary>
    /// Maps each accepted section ID to the list of section IDs linked from it (FromSectionID to
    /// ToSectionID in UpdateSectionOrderHandler); keys are added when sections are accepted and
    /// removed with them.
    /// </summary>
    private readonly Dictionary<int, List<int>> _sectionOrder;
    /// <summary>
    /// Clone of a section taken when its edit starts, plus its former index; index -1 means no edit
    /// is in progress. CancelSection reinserts the clone at that index and AcceptSection inserts
    /// the edited result there.
    /// </summary>
    private ValueTuple<CircuitSection, int> _editedCircuitSectionAndIndexPair;
    private Subcircuit _selectedSubcircuit;
    /// <summary>
    /// Snapshot taken by SaveState after each initialization and successful Apply; Cancel restores
    /// from it.
    /// </summary>
    private CreateCircuitViewModelState _previousState;

    private RelayCommand _applyCmd;
    private RelayCommand _cancelCmd;
    private RelayCommand _sendCircuitLocationsToTracePaneCmd;
    private RelayCommand _sendSectionCircuitLocationsToTracePaneCmd;
    private RelayCommand _traceCircuitStartStopLocationsCmd;

    private RelayCommand _addSectionCmd;
    private RelayCommand _editSectionCmd;
    private RelayCommand _selectSectionInMapCmd;
    private RelayCommand _removeSectionCmd;
    private RelayCommand _loadCircuitsAndSubcircuitsCmd;

    private RelayCommand _addSubcircuitCmd;
    private RelayCommand _removeSubcircuitCmd;
    private RelayCommand _loadStartStopLocationsCmd;

    private RelayCommand _traceSectionCmd;
    private RelayCommand _acceptSectionCmd;
    private RelayCommand _cancelSectionCmd;

    private RelayCommand _reserveSubcircuitCmd;
    private RelayCommand _unreserveSubcircuitCmd;
    private RelayCommand _clearSectionOrderCmd;

    /// <summary>
    /// Sets defaults for a new physical circuit; Virtual is left out of CircuitSectionTypeOptions
    /// because the default circuit type is Physical. Lifetime events are subscribed last and
    /// released in Dispose.
    /// </summary>
    internal CreateCircuitViewModel()
    {
      ClearMessageLabel();
      _lastMapName = string.Empty;
      _selectedTabIndex = DetailsTabIndex;

      TelecomDomainNetworkNames = new ObservableCollection<string>();

      // details tab
      _isCircuitNameEditable = true;
      CircuitTypeOptions = new ObservableCollection<string> {GenericRes.Physical, GenericRes.Virtual};
      // Assigned to the field directly, so the setter's edit flagging and trace reset do not run
      // during construction.
      _selectedCircuitType = CircuitTypeOptions[0];
      CircuitSectionTypeOptions = new ObservableCollection<string> {GenericRes.Physical};

      CircuitStartLocation = new TracingMapFeature();
      CircuitStopLocation = new TracingMapFeature();
      _circuitTraceStatus = CircuitTraceStatus.NotTraced;

      PanelHeaders = new ObservableCollection<PanelHeader>
      {
        new PanelHeader {Text = GenericRes.Details},
        new PanelHeader {Text = GenericRes.Sections, IsVisible = false},
        new PanelHeader {Text = GenericRes.Subcircuits},
        new PanelHeader {Text = GenericRes.Order}
      };

      // sections tab
      HasMultipleSections = false;
      _attributes = new ObservableCollection<CircuitAttribute>();
      _circuitSectionAttributes = new List<CircuitAttribute>();
      _acceptedCircuitSections = new ObservableCollection<CircuitSection>();

      // A sorted view over the same collection; sorting affects display only, so the index-based
      // inserts in AcceptSection and CancelSection still work on insertion order.
      _sortedAcceptedCircuitSections = new CollectionViewSource {Source = AcceptedCircuitSections}.View;
      _sortedAcceptedCircuitSections.SortDescriptions.Add(new SortDescription("SectionID", ListSortDirection.Ascending));

      _sectionOrder = new Dictionary<int, List<int>>();

      // subcircuit tab
      _subcircuits = new ObservableCollection<Subcircuit>();
      // Adding or removing subcircuits marks the pane edited and revalidates subcircuit names.
      _subcircuits.CollectionChanged += Subcircuits_CollectionChanged;
      _subcircuitUserAttributes = new ObservableCollection<CircuitAttribute>();

      _selectedSubcircuit = default;
      _unacceptedCircuitSection = default;
      _circuitSectionCounter = 1;
      _maxCircuitSectionID = 0;
      // Index -1 marks that no accepted section is being edited.
      _editedCircuitSectionAndIndexPair = new ValueTuple<CircuitSection, int>(default, -1);

      PaneHasEdits = false;

      ManageLifetimeEvents(true);
    }

    #region Public Members

    /// <summary>
    /// Releases the map-closing subscription taken in the constructor.
    /// </summary>
    public void Dispose()
    {
      ManageLifetimeEvents(false);
    }

    public ObservableCollection<PanelHeader> PanelHeaders { get; }
    public ObservableCollection<string> TelecomDomainNetworkNames { get; }

    public string SelectedTelecomDomainNetworkName
    {
      get => _selectedTelecomDomainNetworkName;

      set
      {
        if (SetProperty(ref _selectedTelecomDomainNetworkName, value, () => SelectedTelecomDomainNetworkName))
        {
          // Replaces the attribute view's filter so only attributes of the newly selected network
          // show; a null selection matches only attributes whose network name is also null.
          FilteredAttributes.Filter = (obj) =>
          {
            var kvp = obj as CircuitAttribute;
            return kvp != null && string.Equals(kvp.TelecomDomainNetworkName, value);
          };
        }
      }
    }

    public bool CanApply
    {
      get => _canApply;
      set => SetProperty(ref _canApply, value, () => CanApply);
    }

    public string StatusMessage
    {
      get => _statusMessage;
      set => SetProperty(ref _statusMessage, value, () => StatusMessage);
    }

    public bool ShowStatusMessage
    {
      get => _showStatusMessage;
      set => SetProperty(ref _showStatusMessage, value, () => ShowStatusMessage);
    }

    public MessageType MessageType
    {
      get => _messageType;
      set => SetProperty(ref _messageType, value, () => MessageType);
    }

    public int SelectedTabIndex
    {
      get => _selectedTabIndex;

      set
      {
        // Leaving the Order tab clears the invalid-order warning, but only when that warning is
        // the message on display, so other messages survive the tab switch.
        if (_selectedTabIndex == OrderTabIndex && value != OrderTabIndex)
        {
          if (string.Equals(StatusMessage, GenericRes.InvalidSectionOrderMessage))
            ClearMessageLabel();
        }

        if (SetProperty(ref _selectedTabIndex, value, () => SelectedTabIndex))
        {
          IsSectionsTab = value == SectionsTabIndex;
          // Entering the Order tab shows the warning again while the loaded order is still flagged
          // invalid; ClearSectionOrder resets the flag.
          if (value == OrderTabIndex && HasInvalidSectionOrder)
            DisplayWarningMessage(GenericRes.InvalidSectionOrderMessage);
        }
      }
    }

    public bool IsSectionsTab
    {
      get => _isSectionsTab;
      set => SetProperty(ref _isSectionsTab, value, () => IsSectionsTab);
    }

    /// <summary>
    /// Each change reevaluates CanApply; assigning the same value does nothing, so callers that
    /// need a recheck while the pane is already edited call UpdateCanApply themselves.
    /// </summary>
    public bool PaneHasEdits
    {
      get => _paneHasEdits;

      set
      {
        if (SetProperty(ref _paneHasEdits, value, () => PaneHasEdits))
          UpdateCanApply();
      }
    }

    #region Details tab

    public string CircuitName
    {
      get => _circuitName;

      set
      {
        if (SetProperty(ref _circuitName, value, () => CircuitName))
        {
          PaneHasEdits = true;

          // PaneHasEdits reruns UpdateCanApply only when it flips, so once the pane is already
          // edited this recheck covers a name becoming empty or gaining its first character, which
          // flip the empty-name rule. Example: "" to "A" gives length 1 and can reenable Apply;
          // "AB" to "ABC" skips the check.
          if (_circuitName != null && _circuitName.Length <= 1)
            UpdateCanApply();
        }
      }
    }

    public bool IsCircuitNameEditable
    {
      get => _isCircuitNameEditable;
      set => SetProperty(ref _isCircuitNameEditable, value, () => IsCircuitNameEditable);
    }

    public ObservableCollection<string> CircuitTypeOptions { get; }

    public string SelectedCircuitType
    {
      get => _selectedCircuitType;

      set
      {
        if (SetProperty(ref _selectedCircuitType, value, () => SelectedCircuitType))
        {
          // The trace is run with a physical flag taken from the circuit type, so changing type
          // invalidates the earlier result.
          CircuitTraceStatus = CircuitTraceStatus.NotTraced;
          PaneHasEdits = true;

          // physical circuits can't have virtual sections
          if (value == GenericRes.Physical)
          {
            // Virtual is removed only if present; a pending section is then forced back to
            // Physical so it cannot keep an option that no longer exists.
            var i = CircuitSectionTypeOptions.IndexOf(GenericRes.Virtual);
            if (i > -1)
            {
              CircuitSectionTypeOptions.RemoveAt(i);

              if (UnacceptedCircuitSection != null)
                UnacceptedCircuitSection.SelectedCircuitSectionType = GenericRes.Physical;
            }
          }
          else if (CircuitSectionTypeOptions.IndexOf(GenericRes.Virtual) == -1)
            CircuitSectionTypeOptions.Insert(1, GenericRes.Virtual);

          UpdateCanApply();
        }
      }
    }

    public ObservableCollection<string> CircuitSectionTypeOptions { get; }

    #endregion

    #region Sections tab

    public bool HasMultipleSections
    {
      get => _hasMultipleSections;

      set
      {
        // Toggling sections shows or hides the Sections tab header; UpdateCanApply runs either way
        // because the rules differ between sectioned and unsectioned circuits.
        if (SetProperty(ref _hasMultipleSections, value, () => HasMultipleSections))
        {
          if (value)
            PanelHeaders[SectionsTabIndex].IsVisible = true;
          else
          {
            PanelHeaders[SectionsTabIndex].IsVisible = false;
          }

          UpdateCanApply();
          PaneHasEdits = true;
        }
      }
    }

    /// <summary>
    /// Created lazily over _attributes; the SelectedTelecomDomainNetworkName setter installs its
    /// filter on this view.
    /// </summary>
    public ICollectionView FilteredAttributes
    {
      get
      {
        if (_filteredAttributes == null)
          _filteredAttributes = new CollectionViewSource {Source = _attributes}.View;
        return _filteredAttributes;
      }
    }

    public TracingMapFeature CircuitStartLocation
    {
      get => _circuitStartLocation;
      set => SetProperty(ref _circuitStartLocation, value, () => CircuitStartLocation);
    }

    public TracingMapFeature CircuitStopLocation
    {
      get => _circuitStopLocation;
      set => SetProperty(ref _circuitStopLocation, value, () => CircuitStopLocation);
    }

    private CircuitTraceStatus CircuitTraceStatus
    {
      get => _circuitTraceStatus;
      set => SetProperty(ref _circuitTraceStatus, value, () => CircuitTraceStatus);
    }

    #endregion

    #region Circuit Sections

    public ObservableCollection<CircuitSection> AcceptedCircuitSections => _acceptedCircuitSections;
    public ICollectionView SortedAcceptedCircuitSections => _sortedAcceptedCircuitSections;

    public CircuitSection SelectedCircuitSection { get; set; }

    public CircuitSection UnacceptedCircuitSection
    {
      get => _unacceptedCircuitSection;
      set
      {
        if (SetProperty(ref _unacceptedCircuitSection, value, () => UnacceptedCircuitSection))
        {
          // ShowUnacceptedCircuitSection is derived, so it is notified by hand; a pending section
          // blocks Apply on sectioned circuits, hence the recheck.
          NotifyPropertyChanged(() => ShowUnacceptedCircuitSection);
          UpdateCanApply();
        }
      }
    }

    public bool ShowUnacceptedCircuitSection => UnacceptedCircuitSection != null;

    internal Dictionary<int, List<int>> SectionOrder => _sectionOrder;

    /// <summary>
    /// Set when saved section-order JSON fails to parse or names sections that were not loaded;
    /// drives the Order tab warning.
    /// </summary>
    internal bool HasInvalidSectionOrder { get; set; }

    /// <summary>
    /// Raised when a section order is restored, on modify or on Cancel, to pass that order to
    /// subscribers; ClearSectionOrderEvent is raised before the lists are emptied.
    /// </summary>
    internal event UpdatedSectionOrderForModify UpdatedSectionOrderForModifyEvent;
    internal event EventHandler ClearSectionOrderEvent;

    #endregion

    #region Subcircuits

    public ObservableCollection<Subcircuit> Subcircuits => _subcircuits;

    public Subcircuit SelectedSubcircuit
    {
      get => _selectedSubcircuit;
      set
      {
        if (SetProperty(ref _selectedSubcircuit, value, () => SelectedSubcircuit))
        {
          // These three commands read SelectedSubcircuit in their CanExecute, so they are told to
          // requery when it changes.
          _removeSubcircuitCmd?.RaiseCanExecuteChanged();
          _reserveSubcircuitCmd?.RaiseCanExecuteChanged();
          _unreserveSubcircuitCmd?.RaiseCanExecuteChanged();
        }
      }
    }

    public ObservableCollection<CircuitAttribute> SubcircuitUserAttributes => _subcircuitUserAttributes;

    #endregion

    #endregion

    #region Overrides

    /// <summary>
    /// The active-map-view subscription lives only while the pane is visible. On show the pane
    /// initializes from the current map, which InitializeFromMap skips when that map's name matches
    /// the last one used.
    /// </summary>
    protected override async void OnShow(bool isVisible)
    {
      base.OnShow(isVisible);
      if (isVisible)
      {
        ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);

        var mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
        await InitializeFromMap(mapView?.Map);
      }
      else
      {
        ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
      }
    }

    /// <summary>
    /// Hooks the view's section-link event so link edits made in the view reach _sectionOrder.
    /// </summary>
    protected override void OnSetContent()
    {
      if (Content is CreateCircuitView view)
      {
        view.UpdatedCircuitSectionsEvent += UpdateSectionOrderHandler;
      }
    }

    #endregion

    #region Commands

    #region Footer

    /// <summary>
    /// CanExecute reads CanApply, which UpdateCanApply maintains.
    /// </summary>
    public System.Windows.Input.ICommand ApplyCmd => _applyCmd ?? (_applyCmd = new RelayCommand(Apply, () => CanApply));

    /// <summary>
    /// Gathers the pane state, sends it to EditCircuit, then reloads the pane from the saved
    /// circuit through InitializeForModify, leaving it in modify mode with a new snapshot. The
    /// success message is set after that reload because the reload's ResetPane clears the message
    /// label.
    /// </summary>
    private async Task Apply()
    {
      ClearMessageLabel();
      if (!CanApply)
        return;

      try
      {
        // The name is editable only in create mode; InitializeForModify locks it, so this flag
        // tells create from modify.
        var isCreateOperation = IsCircuitNameEditable;

        // Circuit type is sent as 1 for Virtual and 0 otherwise, the same coding
        // InitializeForModify reads back.
        var circuitType = string.Equals(SelectedCircuitType, GenericRes.Virtual) ? 1 : 0;
        // Only attributes of the selected network are sent, matching what FilteredAttributes
        // shows.
        var userAttributes = _attributes.Where((CircuitAttribute a) => string.Equals(SelectedTelecomDomainNetworkName, a.TelecomDomainNetworkName)).ToList();
        // An unsectioned circuit sends an empty section list even if sections were accepted before
        // sectioning was turned off.
        var sections = HasMultipleSections ? AcceptedCircuitSections.ToList() : new List<CircuitSection>(0);
        var circuitGlobalID = isCreateOperation ? Guid.NewGuid() : _circuitGlobalID;

        await NetworkAnalysisFacilityModule.Singleton.EditCircuit(isCreateOperation, SelectedTelecomDomainNetworkName, CircuitName, circuitGlobalID, circuitType, HasMultipleSections, CircuitStartLocation, CircuitStopLocation,
                                                                  userAttributes, sections, Subcircuits, SectionOrder);
        // Published only once EditCircuit completes without throwing.
        CircuitEditedEvent.Publish(new CircuitEditedEventArgs());
        await InitializeForModify(CircuitName, circuitGlobalID, TelecomDomainNetworkNames, SelectedTelecomDomainNetworkName, _lastMapName);
        StatusMessage = isCreateOperation ? GenericRes.CircuitCreatedMessage : GenericRes.CircuitModifiedMessage;
        ShowStatusMessage = true;
        MessageType = MessageType.Success;
        SaveState();
        PaneHasEdits = false;
      }
      catch (Exception ex)
      {
        // One specific HResult from the edit is reported with the invalid-location message instead
        // of the exception text; any other failure shows its own message, and in both cases the
        // pane keeps its edits.
        if (ex.HResult == -2147208430)
        {
          DisplayErrorMessage(GenericRes.InvalidCircuitLocationErrorMessage);
          return;
        }

        DisplayErrorMessage(ex.Message);
      }
    }

    public System.Windows.Input.ICommand CancelCmd => _cancelCmd ?? (_cancelCmd = new RelayCommand(Cancel, () => PaneHasEdits));

    /// <summary>
    /// Restores the snapshot from SaveState. Collections are refilled with fresh clones so the
    /// snapshot itself stays untouched and can serve later cancels. Several setters used here mark
    /// the pane edited or reset the trace status, so trace status and PaneHasEdits are restored at
    /// the very end.
    /// </summary>
    private void Cancel()
    {
      CircuitName = _previousState.CircuitName;

      HasMultipleSections = _previousState.HasMultipleSections;
      // When sectioning is restored to off, a selection on the Sections or Order tab moves back to
      // Details.
      if (HasMultipleSections == false && (SelectedTabIndex == SectionsTabIndex || SelectedTabIndex == OrderTabIndex))
        SelectedTabIndex = DetailsTabIndex;

      CircuitStartLocation = _previousState.CircuitStartLocation;
      CircuitStopLocation = _previousState.CircuitStopLocation;

      _circuitSectionCounter = _previousState.CircuitSectionCounter;

      // Reapplies the attribute filter for the restored network.
      SelectedTelecomDomainNetworkName = _previousState.TelecomDomainNetworkName;

      UnacceptedCircuitSection = null;

      AcceptedCircuitSections.Clear();
      foreach (var section in _previousState.CircuitSections)
        AcceptedCircuitSections.Add(section.Clone() as CircuitSection);

      _sectionOrder.Clear();
      if (_previousState.SectionOrder.Count > 0)
      {
        foreach (var kvp in _previousState.SectionOrder)
          _sectionOrder.Add(kvp.Key, kvp.Value.ConvertAll(id => id));

        // Subscribers are told only when there is a saved order to restore.
        UpdatedSectionOrderForModifyEvent?.Invoke(this, new UpdatedSectionOrderForModifyEventArgs(_sectionOrder));
      }

      // Unhooks the current subcircuits before replacing them; each restored clone is hooked again
      // so its edits mark the pane.
      ClearSubcircuits();
      foreach (var subcircuit in _previousState.Subcircuits)
      {
        var subcircuitToAdd = subcircuit.Clone() as Subcircuit;
        SubscribeToSubcircuitEvents(ref subcircuitToAdd);
        Subcircuits.Add(subcircuitToAdd);
      }

      // Options are rebuilt from the restored sections: any virtual section leaves Virtual as the
      // only circuit type, otherwise both types are offered.
      CircuitTypeOptions.Clear();
      if (AcceptedCircuitSections.Any((CircuitSection section) => string.Equals(section.SelectedCircuitSectionType, GenericRes.Virtual)))
      {
        CircuitTypeOptions.Add(GenericRes.Virtual);
      }
      else
      {
        CircuitTypeOptions.AddRange(new[] {GenericRes.Physical, GenericRes.Virtual});
      }

      // Set after the options are rebuilt so the restored type is among them; this setter resets
      // the trace status, which is restored below.
      SelectedCircuitType = _previousState.CircuitType;

      // Attribute values are restored by position, and only when the counts match.
      if (_attributes.Count == _previousState.CircuitUserAttributes.Count)
      {
        for (var i = 0; i < _attributes.Count; ++i)
        {
          _attributes[i].Value = _previousState.CircuitUserAttributes[i].Value;
        }
      }

      ClearMessageLabel();
      CircuitTraceStatus = _previousState.CircuitTraceStatus;
      _editedCircuitSectionAndIndexPair = new ValueTuple<CircuitSection, int>(default, -1);
      _hasInvalidSubcircuits = false;
      PaneHasEdits = false;
    }

    #endregion

    #region Details tab

    public System.Windows.Input.ICommand LoadStartStopLocationsCmd => _loadStartStopLocationsCmd ?? (_loadStartStopLocationsCmd = new RelayCommand(LoadStartStopLocations, () => true));

    /// <summary>
    /// Reads the single start and stop flag placed on the map and applies them to the circuit on
    /// the Details tab or to the pending section on the Sections tab; on other tabs the locations
    /// are read but not applied.
    /// </summary>
    private async Task LoadStartStopLocations(object obj)
    {
      ClearMessageLabel();

      // On the Sections tab there must be a pending section to receive the locations.
      if (SelectedTabIndex == SectionsTabIndex && UnacceptedCircuitSection == null)
        return;

      try
      {
        var (startLocation, endLocation, errorMessage) = await GetStartStopFeature();
        if (!string.IsNullOrEmpty(errorMessage))
        {
          DisplayErrorMessage(errorMessage);
          return;
        }

        if (SelectedTabIndex == DetailsTabIndex)
        {
          CircuitStartLocation = startLocation;
          CircuitStopLocation = endLocation;
          CircuitTraceStatus = CircuitTraceStatus.NotTraced;
          // When the pane was already edited, the PaneHasEdits setter would not rerun
          // UpdateCanApply, so it is called directly; new untraced locations block Apply until
          // traced.
          if (!PaneHasEdits)
            PaneHasEdits = true;
          else
            UpdateCanApply();
        }
        else if (SelectedTabIndex == SectionsTabIndex)
        {
          UnacceptedCircuitSection.StartLocation = startLocation;
          UnacceptedCircuitSection.StopLocation = endLocation;
          UnacceptedCircuitSection.SectionTraceStatus = CircuitTraceStatus.NotTraced;
          // Inferred locations came from tracing the old start/stop pair, so they and the
          // inference flag are dropped.
          UnacceptedCircuitSection.InferredStartLocations.Clear();
          UnacceptedCircuitSection.InferredStopLocations.Clear();
          UnacceptedCircuitSection.InferConnectivity = false;
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("CreateCircuitViewModel.LoadStartStopLocations failed: " + ex.Message);
        DisplayErrorMessage(ex.Message);
      }
    }

    /// <summary>
    /// Counts flags across all layers and keeps the first, stopping once a second is seen. Example:
    /// one start flag in layer A and one in layer B gives a count of 2, so A's flag is returned
    /// along with the multiple-starts error. With no flags an empty TracingMapFeature is returned
    /// and the error text is empty.
    /// </summary>
    private async Task<(TracingMapFeature, TracingMapFeature, string)> GetStartStopFeature()
    {
      // returns the first feature in an existing Starting and Stopping Traces layer
      // or returns a default feature if either layer or feature does not exist
      var layerNameToStartLocations = await NetworkAnalysisFacilityModule.Singleton.GetExistingTracingMapFeaturesAsync(esriTracingFlagType.esriTFTStartingLocation);
      var layerNameToStopLocations = await NetworkAnalysisFacilityModule.Singleton.GetExistingTracingMapFeaturesAsync(esriTracingFlagType.esriTFTStoppingLocation);

      var sb = new StringBuilder();

      var startLocationCount = 0;
      var startLocation = new TracingMapFeature();
      foreach (var kvp in layerNameToStartLocations)
      {
        foreach (var location in kvp.Item2)
        {
          // Pre-increment: the second location lifts the count to 2 and exits before it can
          // overwrite the first.
          if (++startLocationCount > 1)
            break;
          startLocation = location;
        }

        if (startLocationCount > 1)
          break;
      }

      if (startLocationCount > 1)
        sb.Append(GenericRes.MultipleStartLocationsErrorMessage);

      var stopLocationCount = 0;
      var stopLocation = new TracingMapFeature();
      foreach (var kvp in layerNameToStopLocations)
      {
        foreach (var location in kvp.Item2)
        {
          if (++stopLocationCount > 1)
            break;
          stopLocation = location;
        }

        if (stopLocationCount > 1)
          break;
      }

      // The stop error is joined to any start error with a line break.
      if (stopLocationCount > 1)
      {
        if (sb.Length == 0)
          sb.Append(GenericRes.MultipleStopLocationsErrorMessage);
        else
          sb.Append($"\r\n{GenericRes.MultipleStopLocationsErrorMessage}");
      }

      return (startLocation, stopLocation, sb.ToString());
    }

    /// <summary>
    /// Enabled only when both circuit locations carry a global ID.
    /// </summary>
    public System.Windows.Input.ICommand SendCircuitLocationsToTracePaneCmd
      => _sendCircuitLocationsToTracePaneCmd ?? (_sendCircuitLocationsToTracePaneCmd = new RelayCommand(SendCircuitLocationsToTracePane, () => CircuitStartLocation.globalID != Guid.Empty && CircuitStopLocation.globalID != Guid.Empty));

    private async Task SendCircuitLocationsToTracePane()
    {
      ClearMessageLabel();
      try
      {
        await SendStartStopLocationsToTracePane(CircuitStartLocation, CircuitStopLocation);
      }
      catch (Exception ex)
      {
        DisplayErrorMessage(ex.Message);
      }
    }

    /// <summary>
    /// Tracing is offered only before a trace or after a failed one, and only with both locations
    /// set.
    /// </summary>
    public System.Windows.Input.ICommand TraceCircuitStartStopLocationsCmd
      => _traceCircuitStartStopLocationsCmd ?? (_traceCircuitStartStopLocationsCmd =
                                                  new RelayCommand(TraceCircuitStartStopLocations,
                                                                   () => (CircuitTraceStatus == CircuitTraceStatus.NotTraced || CircuitTraceStatus == CircuitTraceStatus.FailedTrace)
                                                                         && CircuitStartLocation.globalID != Guid.Empty && CircuitStopLocation.globalID != Guid.Empty));

    private async Task TraceCircuitStartStopLocations()
    {
      ClearMessageLabel();
      try
      {
        if (CircuitStartLocation.globalID == Guid.Empty || CircuitStopLocation.globalID == Guid.Empty)
          return;
        // The physical flag follows the circuit type; inference is not requested for the
        // circuit-level trace.
        await NetworkAnalysisFacilityModule.Singleton.TraceCircuitLocations(SelectedTelecomDomainNetworkName, CircuitStartLocation, CircuitStopLocation, string.Equals(SelectedCircuitType, GenericRes.Physical), false);
        CircuitTraceStatus = CircuitTraceStatus.SuccessfulTrace;
        // A successful trace can lift the untraced-locations block in UpdateCanApply.
        UpdateCanApply();
      }
      catch (Exception ex)
      {
        CircuitTraceStatus = CircuitTraceStatus.FailedTrace;
        DisplayErrorMessage(ex.Message);
      }
    }

    #endregion

    #region Sections tab

    public System.Windows.Input.ICommand AddSectionCmd => _addSectionCmd ?? (_addSectionCmd = new RelayCommand(AddSection, () => UnacceptedCircuitSection == null));

    /// <summary>
    /// Opens a new pending section with the next free ID; the post-increment hands out the current
    /// value and leaves the counter one past it.
    /// </summary>
    private void AddSection()
    {
      ClearMessageLabel();

      IncrementCircuitSectionCounter();
      UnacceptedCircuitSection = new CircuitSection(_circuitSectionCounter++, _circuitSectionAttributes);
    }

    /// <summary>
    /// Only one section can be pending, so editing is disabled while another is open.
    /// </summary>
    public System.Windows.Input.ICommand EditSectionCmd => _editSectionCmd ?? (_editSectionCmd = new RelayCommand(EditSection, () => SelectedCircuitSection != null && UnacceptedCircuitSection == null));

    /// <summary>
    /// Edits in place: the selected section becomes the pending one and leaves the accepted list,
    /// while a clone and its former index are kept so CancelSection can put the original back. Its
    /// _sectionOrder entry is left in place, so reaccepting it keeps its links.
    /// </summary>
    private void EditSection()
    {
      ClearMessageLabel();

      _editedCircuitSectionAndIndexPair = new ValueTuple<CircuitSection, int>(SelectedCircuitSection.Clone() as CircuitSection, AcceptedCircuitSections.IndexOf(SelectedCircuitSection));
      UnacceptedCircuitSection = SelectedCircuitSection;
      AcceptedCircuitSections.Remove(SelectedCircuitSection);
    }

    /// <summary>
    /// Enabled once any section is accepted; with none selected the command traces all of them.
    /// </summary>
    public System.Windows.Input.ICommand SelectSectionInMapCmd => _selectSectionInMapCmd ?? (_selectSectionInMapCmd = new RelayCommand(SelectSectionInMap, () => AcceptedCircuitSections.Count > 0));

    private async Task SelectSectionInMap()
    {
      ClearMessageLabel();
      try
      {
        if (SelectedCircuitSection != null)
        {
          // A traced virtual section is selected directly between its endpoints; any other
          // selected section is retraced through TraceCircuitSection.
          if (SelectedCircuitSection.IsUsingTrace && string.Equals(SelectedCircuitSection.SelectedCircuitSectionType, GenericRes.Virtual, StringComparison.OrdinalIgnoreCase))
            await NetworkAnalysisFacilityModule.Singleton.SelectVirtualCircuitSection(SelectedTelecomDomainNetworkName, SelectedCircuitSection.StartLocation, SelectedCircuitSection.StopLocation);
          else
            await TraceCircuitSection(SelectedCircuitSection);
        }
        else
          await NetworkAnalysisFacilityModule.Singleton.TraceCircuitSections(SelectedTelecomDomainNetworkName, AcceptedCircuitSections.ToList());
      }
      catch (Exception ex)
      {
        DisplayErrorMessage(ex.Message);
      }
    }

    public System.Windows.Input.ICommand RemoveSectionCmd => _removeSectionCmd ?? (_removeSectionCmd = new RelayCommand(RemoveSection, () => SelectedCircuitSection != null));

    private void RemoveSection()
    {
      ClearMessageLabel();

      // While an edit is in progress the edited section is out of the list, so removing an earlier
      // section shifts its saved slot down. Example: editing the section formerly at index 3 and
      // removing the one at index 1 moves the saved index to 2.
      if (_editedCircuitSectionAndIndexPair.Item2 != -1 && _editedCircuitSectionAndIndexPair.Item2 > AcceptedCircuitSections.IndexOf(SelectedCircuitSection))
        _editedCircuitSectionAndIndexPair.Item2--;

      var sectionID = SelectedCircuitSection.SectionID;
      var sectionType = SelectedCircuitSection.SelectedCircuitSectionType;
      AcceptedCircuitSections.Remove(SelectedCircuitSection);
      // Removing a virtual section may bring back the Physical circuit type.
      UpdateCircuitTypeDropdown(sectionType, false);
      PaneHasEdits = true;

      // The removed ID goes both as a key and from every other section's list; the reverse loop
      // keeps indices valid while removing.
      _sectionOrder.Remove(sectionID);

      foreach (var order in _sectionOrder)
      {
        for (var i = order.Value.Count - 1; i >= 0; --i)
        {
          if (order.Value[i] == sectionID)
            order.Value.RemoveAt(i);
        }
      }
    }

    /// <summary>
    /// Enabled only with a pending section whose start and stop both carry a global ID.
    /// </summary>
    public System.Windows.Input.ICommand SendSectionCircuitLocationsToTracePaneCmd
      => _sendSectionCircuitLocationsToTracePaneCmd ?? (_sendSectionCircuitLocationsToTracePaneCmd = new RelayCommand(SendSectionCircuitLocationsToTracePane, () => UnacceptedCircuitSection != null && UnacceptedCircuitSection.StartLocation.globalID != Guid.Empty
                                                                                                                                                                    && UnacceptedCircuitSection.StopLocation.globalID != Guid.Empty));

    private async Task SendSectionCircuitLocationsToTracePane()
    {
      ClearMessageLabel();
      try
      {
        await SendStartStopLocationsToTracePane(UnacceptedCircuitSection.StartLocation, UnacceptedCircuitSection.StopLocation);
      }
      catch (Exception ex)
      {
        DisplayErrorMessage(ex.Message);
      }
    }

    public System.Windows.Input.ICommand LoadCircuitsAndSubcircuitsCmd
      => _loadCircuitsAndSubcircuitsCmd ?? (_loadCircuitsAndSubcircuitsCmd = new RelayCommand(LoadCircuitsAndSubcircuits, () => UnacceptedCircuitSection != null));

    /// <summary>
    /// Takes the circuits listed in the Find Circuits pane, asks the module for their subcircuits,
    /// and offers the result to the pending section. A subcircuit already used by an accepted,
    /// non-traced section is left out, and a circuit left with none is dropped. Example: a result
    /// of C1 with [S1], where an accepted section uses C1/S1, gives an empty offer.
    /// </summary>
    private async Task LoadCircuitsAndSubcircuits()
    {
      ClearMessageLabel();
      // A missing pane, or one of another type, yields null and an error message.
      var findCircuitsPane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_FindCircuitsPane") as FindCircuitsViewModel;
      if (findCircuitsPane == null)
      {
        DisplayErrorMessage(GenericRes.NoFindCircuitsErrorMessage);
        return;
      }

      // set to empty dictionary
      if (findCircuitsPane.Circuits.Count == 0)
      {
        // With no circuits listed, the pending section's lists are emptied and a warning is shown.
        SetNoSubcircuitsFoundWarningMessage();
        UnacceptedCircuitSection.UpdateCircuitsAndSubcircuitsLists(new Dictionary<string, List<SubcircuitNameIDPair>>());
        return;
      }

      try
      {
        var circuitNames = new string[findCircuitsPane.Circuits.Count];
        var circuitIDs = new string[findCircuitsPane.Circuits.Count];
        for (var i = 0; i < findCircuitsPane.Circuits.Count; ++i)
        {
          circuitNames[i] = findCircuitsPane.Circuits[i].Name;
          circuitIDs[i] = findCircuitsPane.Circuits[i].GlobalID;
        }

        var result = await NetworkAnalysisFacilityModule.Singleton.GetCircuitAndSubcircuitPairings(SelectedTelecomDomainNetworkName, circuitNames, circuitIDs);

        // An empty result warns but still replaces the pending section's lists below.
        if (result.Count == 0)
          SetNoSubcircuitsFoundWarningMessage();
        else
        {
          foreach (var section in AcceptedCircuitSections)
          {
            if (section.IsUsingTrace == false)
            {
              if (result.TryGetValue(section.SelectedCircuitKeyValuePair.Key, out var nameIDPairs))
              {
                if (nameIDPairs.Remove(section.SelectedSubcircuit))
                {
                  if (nameIDPairs.Count == 0)
                    result.Remove(section.SelectedCircuitKeyValuePair.Key);
                }
              }
            }
          }
        }

        UnacceptedCircuitSection.UpdateCircuitsAndSubcircuitsLists(result);
      }
      catch (Exception ex)
      {
        DisplayErrorMessage(ex.Message);
      }
    }

    /// <summary>
    /// Only the pending section can be traced from this command, and only when it reports CanTrace.
    /// </summary>
    public System.Windows.Input.ICommand TraceSectionCmd => _traceSectionCmd ?? (_traceSectionCmd = new RelayCommand(TraceSection, () => UnacceptedCircuitSection != null && UnacceptedCircuitSection.CanTrace));

    private async Task TraceSection(object obj)
    {
      try
      {
        await TraceCircuitSection(UnacceptedCircuitSection);
        UnacceptedCircuitSection.SectionTraceStatus = CircuitTraceStatus.SuccessfulTrace;
      }
      catch (Exception ex)
      {
        UnacceptedCircuitSection.SectionTraceStatus = CircuitTraceStatus.FailedTrace;
        DisplayErrorMessage(ex.Message);
      }
    }

    /// <summary>
    /// Traced sections run a location trace between start and stop; other sections trace the
    /// circuit they reference by key on the active map. Inference is requested only as a retry
    /// after a failed trace with InferConnectivity on, and the previous inferred lists are cleared
    /// first so the retry does not append to old rows.
    /// </summary>
    private async Task TraceCircuitSection(CircuitSection circuitSection)
    {
      ClearMessageLabel();
      if (circuitSection.IsUsingTrace)
      {
        bool shouldTryToInferLocations;
        if (circuitSection.SectionTraceStatus == CircuitTraceStatus.FailedTrace)
        {
          shouldTryToInferLocations = circuitSection.InferConnectivity;
          circuitSection.InferredStartLocations.Clear();
          circuitSection.InferredStopLocations.Clear();
        }
        else
          shouldTryToInferLocations = false;

        var results = await NetworkAnalysisFacilityModule.Singleton.TraceCircuitLocations(SelectedTelecomDomainNetworkName, circuitSection.StartLocation, circuitSection.StopLocation,
                                                                                         string.Equals(circuitSection.SelectedCircuitSectionType, GenericRes.Physical), shouldTryToInferLocations);

        var inferredStartLocations = results.Item1;
        var inferredStopLocations = results.Item2;
        if (shouldTryToInferLocations)
        {
          // The results are 2D arrays with one row per inferred location, so rows equal total
          // elements divided by the column count. Example: with 8 columns, a 24-element array
          // holds 3 rows. Start and stop arrays are read with the same row index, so they pair row
          // by row.
          var count = inferredStartLocations.Length / Constants.NumberOfColumnsInCircuitLocationFeature;

          // if inferring connectivity succeeded, but one/some of the inferred locations is invalid
          var hasInvalidLocation = false;

          for (var i = 0; i < count; i++)
          {
            var startLocation = new CircuitLocationFeature
            {
              tracingMapFeature = new TracingMapFeature
              {
                globalID = Guid.Parse(inferredStartLocations[i, 0].ToString()),
                subtype = (int) inferredStartLocations[i, 1],
                assetType = (int) inferredStartLocations[i, 2],
                sourceID = (int) inferredStartLocations[i, 3],
                displayName = inferredStartLocations[i, 4].ToString(),
                firstUnit = (short) inferredStartLocations[i, 5],
                lastUnit = (short) inferredStartLocations[i, 6]
              },
              isValidCircuitLocation = (bool) inferredStartLocations[i, 7]
            };

            var stopLocation = new CircuitLocationFeature
            {
              tracingMapFeature = new TracingMapFeature
              {
                globalID = Guid.Parse(inferredStopLocations[i, 0].ToString()),
                subtype = (int) inferredStopLocations[i, 1],
                assetType = (int) inferredStopLocations[i, 2],
                sourceID = (int) inferredStopLocations[i, 3],
                displayName = inferredStopLocations[i, 4].ToString(),
                firstUnit = (short) inferredStopLocations[i, 5],
                lastUnit = (short) inferredStopLocations[i, 6]
              },
              isValidCircuitLocation = (bool) inferredStopLocations[i, 7]
            };

            // Once one pair is invalid the flag stays set; each pair is still added so
            // AcceptSection can mark its invalid endpoints.
            if (!hasInvalidLocation)
              hasInvalidLocation = !startLocation.isValidCircuitLocation || !stopLocation.isValidCircuitLocation;

            circuitSection.InferredStartLocations.Add(startLocation);
            circuitSection.InferredStopLocations.Add(stopLocation);
          }

          if (hasInvalidLocation)
            DisplayWarningMessage(GenericRes.InferredCircuitLocationWarningMessage);
        }
      }
      else
      {
        await NetworkAnalysisFacilityModule.Singleton.TraceCircuit(NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView?.Map, SelectedTelecomDomainNetworkName, circuitSection.SelectedCircuitKeyValuePair.Key);
      }
    }

    public System.Windows.Input.ICommand AcceptSectionCmd
      => _acceptSectionCmd ?? (_acceptSectionCmd = new RelayCommand(AcceptSection, () => UnacceptedCircuitSection != null && UnacceptedCircuitSection.CanAccept));

    /// <summary>
    /// Moves the pending section into the accepted list. When a trace inferred several location
    /// pairs, each pair becomes its own traced section instead. Editing reinserts at the saved
    /// index, while new sections are appended with an empty order list; the circuit type options
    /// are then adjusted to the section types.
    /// </summary>
    private void AcceptSection(object obj)
    {
      // Restores Physical as a circuit type once an edit leaves only physical sections; a count of
      // 1 means a virtual section removed Physical earlier.
      void AddPhysicalCircuitOptionIfApplicable()
      {
        if (CircuitTypeOptions.Count == 1 && string.Equals(UnacceptedCircuitSection.SelectedCircuitSectionType, GenericRes.Physical, StringComparison.OrdinalIgnoreCase) &&
            AcceptedCircuitSections.All((CircuitSection section) => string.Equals(section.SelectedCircuitSectionType, GenericRes.Physical)))
        {
          CircuitTypeOptions.Insert(0, GenericRes.Physical);
        }
      }

      ClearMessageLabel();

      // Inferred lists are used only when both are non-empty and of equal length, since they are
      // read pairwise.
      if (UnacceptedCircuitSection.IsUsingTrace && UnacceptedCircuitSection.InferredStartLocations.Count > 0 &&
          UnacceptedCircuitSection.InferredStartLocations.Count == UnacceptedCircuitSection.InferredStopLocations.Count)
      {
        var sectionID = UnacceptedCircuitSection.SectionID;
        var isSectionBeingEdited = _editedCircuitSectionAndIndexPair.Item2 != -1;

        // create circuit sections based on inferred connected locations 
        for (var i = 0; i < UnacceptedCircuitSection.InferredStartLocations.Count; ++i)
        {
          // The first pair keeps the pending section's ID and each later pair takes the next free
          // ID. Example: pending ID 5 with two pairs gives sections 5 and, with no clash, 6.
          if (i > 0)
          {
            IncrementCircuitSectionCounter();
            sectionID = _circuitSectionCounter++;
          }

          var circuitSection = new CircuitSection(sectionID, _circuitSectionAttributes)
          {
            IsUsingTrace = true,
            SectionTraceStatus = CircuitTraceStatus.SuccessfulTrace,
            SelectedCircuitSectionType = UnacceptedCircuitSection.SelectedCircuitSectionType,
            StartLocation = UnacceptedCircuitSection.InferredStartLocations[i].tracingMapFeature,
            HasInvalidInferredStartLocation = !UnacceptedCircuitSection.InferredStartLocations[i].isValidCircuitLocation,
            StopLocation = UnacceptedCircuitSection.InferredStopLocations[i].tracingMapFeature,
            HasInvalidInferredStopLocation = !UnacceptedCircuitSection.InferredStopLocations[i].isValidCircuitLocation
          };
          circuitSection.UpdateAcceptedValues();

          // Only the first new section takes the edited slot; the index is then reset, so later
          // pairs are appended. The first needs no new order entry because editing kept the
          // original ID's entry.
          if (_editedCircuitSectionAndIndexPair.Item2 != -1)
          {
            AcceptedCircuitSections.Insert(_editedCircuitSectionAndIndexPair.Item2, circuitSection);
            _editedCircuitSectionAndIndexPair = new ValueTuple<CircuitSection, int>(default, -1);
          }
          else
          {
            AcceptedCircuitSections.Add(circuitSection);
            _sectionOrder.Add(sectionID, new List<int>());
          }
        }

        if (isSectionBeingEdited)
          AddPhysicalCircuitOptionIfApplicable();
        else
          UpdateCircuitTypeDropdown(UnacceptedCircuitSection.SelectedCircuitSectionType, true);
      }
      else
      {
        // create circuit section based on inputs and where user drew the trace(s)
        UnacceptedCircuitSection.UpdateAcceptedValues();

        // An edited section goes back at its former index and keeps its existing _sectionOrder
        // entry.
        if (_editedCircuitSectionAndIndexPair.Item2 != -1)
        {
          AcceptedCircuitSections.Insert(_editedCircuitSectionAndIndexPair.Item2, UnacceptedCircuitSection);
          _editedCircuitSectionAndIndexPair = new ValueTuple<CircuitSection, int>(default, -1);

          AddPhysicalCircuitOptionIfApplicable();
        }
        else
        {
          AcceptedCircuitSections.Add(UnacceptedCircuitSection);
          
          _sectionOrder.Add(UnacceptedCircuitSection.SectionID, new List<int>());

          UpdateCircuitTypeDropdown(UnacceptedCircuitSection.SelectedCircuitSectionType, true);
        }
      }

      // Clearing the pending section reruns UpdateCanApply through its setter.
      UnacceptedCircuitSection = null;
      PaneHasEdits = true;
    }

    public System.Windows.Input.ICommand CancelSectionCmd => _cancelSectionCmd ?? (_cancelSectionCmd = new RelayCommand(CancelSection, () => UnacceptedCircuitSection != null));

    private void CancelSection(object obj)
    {
      ClearMessageLabel();
      // During an edit the pre-edit clone goes back at its old index, discarding changes made to
      // the pending object; a new section is simply dropped. The counter is not rolled back, so
      // that ID stays unused.
      if (_editedCircuitSectionAndIndexPair.Item2 != -1)
      {
        AcceptedCircuitSections.Insert(_editedCircuitSectionAndIndexPair.Item2, _editedCircuitSectionAndIndexPair.Item1);
        _editedCircuitSectionAndIndexPair = new ValueTuple<CircuitSection, int>(default, -1);
      }

      UnacceptedCircuitSection = null;
    }

    #endregion

    #region Subcircuits tab

    public System.Windows.Input.ICommand AddSubcircuitCmd => _addSubcircuitCmd ?? (_addSubcircuitCmd = new RelayCommand(AddSubcircuit, () => true));

    private void AddSubcircuit()
    {
      ClearMessageLabel();
      // The new subcircuit has an empty name, which UpdateHasInvalidSubcircuits treats as invalid,
      // so Apply stays disabled until it is named.
      var newSubcircuit = new Subcircuit(string.Empty, string.Empty, CircuitName, string.Empty, SubcircuitUserAttributes, true);
      SubscribeToSubcircuitEvents(ref newSubcircuit);
      Subcircuits.Add(newSubcircuit);
    }

    /// <summary>
    /// A subcircuit with a consumer cannot be removed.
    /// </summary>
    public System.Windows.Input.ICommand RemoveSubcircuitCmd
      => _removeSubcircuitCmd ?? (_removeSubcircuitCmd = new RelayCommand(RemoveSubcircuit, () => SelectedSubcircuit != null && string.IsNullOrEmpty(SelectedSubcircuit.Consumer)));

    private void RemoveSubcircuit()
    {
      ClearMessageLabel();
      if (SelectedSubcircuit == null)
        return;

      Subcircuits.Remove(SelectedSubcircuit);
    }

    public System.Windows.Input.ICommand ReserveSubcircuitCmd => _reserveSubcircuitCmd ?? (_reserveSubcircuitCmd = new RelayCommand(ReserveSubcircuit, () => SelectedSubcircuit != null && string.IsNullOrEmpty(SelectedSubcircuit.Consumer)));

    /// <summary>
    /// Shares ReserveSubcircuit with the reserve command; the command parameter picks the action.
    /// </summary>
    public System.Windows.Input.ICommand UnreserveSubcircuitCmd
      => _unreserveSubcircuitCmd ?? (_unreserveSubcircuitCmd = new RelayCommand(ReserveSubcircuit, () => SelectedSubcircuit != null && SelectedSubcircuit.IsReserved));

    /// <summary>
    /// A parameter of "1" reserves the subcircuit for this circuit by setting its consumer to the
    /// circuit name, and "0" clears the consumer; any other value, or a non-string parameter, does
    /// nothing.
    /// </summary>
    private void ReserveSubcircuit(object obj)
    {
      ClearMessageLabel();
      if (SelectedSubcircuit == null || !(obj is string v))
        return;

      switch (v)
      {
        case "1":
          SelectedSubcircuit.Consumer = CircuitName;
          break;
        case "0":
          SelectedSubcircuit.Consumer = string.Empty;
          break;
      }
    }

    #endregion

    #region Order tab

    public System.Windows.Input.ICommand ClearSectionOrderCmd => _clearSectionOrderCmd ?? (_clearSectionOrderCmd = new RelayCommand(ClearSectionOrder, () => true));

    /// <summary>
    /// The event fires before the lists are emptied. Keys are kept so each accepted section still
    /// has an entry and only the links go; clearing also lifts an invalid-order state.
    /// </summary>
    private void ClearSectionOrder()
    {
      ClearSectionOrderEvent?.Invoke(this, new EventArgs());

      foreach (var kvp in SectionOrder)
        kvp.Value.Clear();

      if (HasInvalidSectionOrder)
      {
        HasInvalidSectionOrder = false;
        ClearMessageLabel();
      }

      PaneHasEdits = true;
    }

    #endregion

    #endregion

    #region Events

    #region Class specific

    private async void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs obj)
    {
      // A null view or map makes InitializeFromMap return without change.
      await InitializeFromMap(obj?.IncomingView?.Map);
    }

    /// <summary>
    /// Forgetting the map name makes the next show or view change initialize again, even for a map
    /// with the same name.
    /// </summary>
    private async void OnMapClosing(ArcGISMapClosingEventArgs a)
    {
      _lastMapName = string.Empty;
    }

    private void CircuitAttribute_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      PaneHasEdits = true;
    }

    /// <summary>
    /// Any subcircuit property change marks the pane edited; only a name change can alter name
    /// validity.
    /// </summary>
    private void Subcircuit_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      PaneHasEdits = true;
      if (string.Equals(e.PropertyName, "Name"))
        UpdateHasInvalidSubcircuits();
    }

    /// <summary>
    /// Only Add and Remove are handled; Clear raises Reset, which is ignored, so ClearSubcircuits
    /// does not mark the pane edited.
    /// </summary>
    private void Subcircuits_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      switch (e.Action)
      {
        case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
        case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
          PaneHasEdits = true;
          UpdateHasInvalidSubcircuits();
          break;
      }
    }

    /// <summary>
    /// Applies a link edit from the view to the source section's list; unknown source IDs are
    /// ignored, and Remove drops the first matching target.
    /// </summary>
    private void UpdateSectionOrderHandler(object sender, UpdatedCircuitSectionsEventArgs args)
    {
      if (args == null)
        return;

      if (!_sectionOrder.TryGetValue(args.FromSectionID, out var toSectionIDs))
        return;

      if (args.Adding)
        toSectionIDs.Add(args.ToSectionID);
      else
        toSectionIDs.Remove(args.ToSectionID);

      PaneHasEdits = true;
    }

    #endregion

    #endregion

    #region Private Members

    #region Event handlers/helper methods

    /// <summary>
    /// Sets CanApply from the current state. Every circuit needs a name, pending edits and valid
    /// subcircuit names. An unsectioned circuit needs either no locations or both locations with a
    /// successful trace; a sectioned circuit needs no pending section.
    /// </summary>
    private void UpdateCanApply()
    {
      // general criteria
      if (string.IsNullOrEmpty(CircuitName) || !PaneHasEdits || _hasInvalidSubcircuits)
      {
        CanApply = false;
        return;
      }

      if (!HasMultipleSections)
      {
        // The XOR is true when exactly one location is set. Example: start set and stop empty
        // gives true ^ false = true, so Apply is blocked; both empty gives false and passes.
        if (CircuitStartLocation.globalID == Guid.Empty ^ CircuitStopLocation.globalID == Guid.Empty)
        {
          CanApply = false;
          return;
        }

        // With both set, the trace must have succeeded.
        if ((CircuitTraceStatus == CircuitTraceStatus.NotTraced || CircuitTraceStatus == CircuitTraceStatus.FailedTrace) && (CircuitStartLocation.globalID != Guid.Empty || CircuitStopLocation.globalID != Guid.Empty))
        {
          CanApply = false;
          return;
        }
      }
      else
      {
        if (UnacceptedCircuitSection != null)
        {
          CanApply = false;
          return;
        }
      }

      CanApply = true;
    }

    /// <summary>
    /// Flags the subcircuit list invalid when any name is empty or whitespace, or when two names
    /// match ignoring case, such as "Feed" and "feed". CanApply is rechecked only when the flag
    /// changes.
    /// </summary>
    private void UpdateHasInvalidSubcircuits()
    {
      // check for empty or duplicate names
      var invalid = false;
      for (var i = 0; i < Subcircuits.Count; ++i)
      {
        var name = Subcircuits[i].Name;
        if (string.IsNullOrWhiteSpace(name?.Trim()))
        {
          invalid = true;
          break;
        }

        for (var j = i + 1; j < Subcircuits.Count; ++j)
        {
          if (string.Equals(name, Subcircuits[j].Name, StringComparison.OrdinalIgnoreCase))
          {
            invalid = true;
            break;
          }
        }
      }

      if (invalid != _hasInvalidSubcircuits)
      {
        _hasInvalidSubcircuits = invalid;
        UpdateCanApply();
      }
    }

    #endregion

    #region Initialization

    /// <summary>
    /// Resets the pane and fills it for a new circuit from the info gathered for a map. Circuit
    /// attributes are hooked so value edits mark the pane, while section and subcircuit attributes
    /// are kept as templates. The final snapshot gives Cancel this state to return to.
    /// </summary>
    internal void InitializeForCreate(CreateCircuitInfo info)
    {
      ResetPane();

      Caption = TabText = GenericRes.CreateCircuit;

      if (info.telecomDomainNetworkNames != null)
      {
        foreach (var networkName in info.telecomDomainNetworkNames)
          TelecomDomainNetworkNames.Add(networkName);
        NotifyPropertyChanged(() => TelecomDomainNetworkNames);
        // Picks the first network, which installs the attribute filter.
        SelectedTelecomDomainNetworkName = info.telecomDomainNetworkNames[0];
      }

      if (info.circuitAttributes != null)
      {
        for (var i = 0; i < info.circuitAttributes.Length; ++i)
        {
          info.circuitAttributes[i].PropertyChanged += CircuitAttribute_PropertyChanged;
          _attributes.Add(info.circuitAttributes[i]);
        }
      }

      if (info.circuitSectionAttributes != null)
      {
        for (var i = 0; i < info.circuitSectionAttributes.Length; ++i)
        {
          _circuitSectionAttributes.Add(info.circuitSectionAttributes[i]);
        }
      }

      if (info.subcircuitAttributes != null)
      {
        for (var i = 0; i < info.subcircuitAttributes.Length; ++i)
          SubcircuitUserAttributes.Add(info.subcircuitAttributes[i]);
      }

      SaveState();
    }

    /// <summary>
    /// Loads the saved properties before resetting, so a failed load leaves the pane as it was.
    /// Templates and the selected network are set before subcircuits and sections are rebuilt,
    /// because their JSON is read against those templates and the new attributes take the selected
    /// network. Setters used here mark edits, so the snapshot and PaneHasEdits reset come last.
    /// </summary>
    internal async Task InitializeForModify(string circuitName, Guid circuitGlobalID, ObservableCollection<string> telecomDomainNetworkNames, string selectedTelecomDomainNetworkName, string mapName)
    {
      var props = await NetworkAnalysisFacilityModule.Singleton.GetCircuitPropertiesForModify(selectedTelecomDomainNetworkName, circuitName);

      ResetPane();
      Caption = TabText = GenericRes.ModifyCircuit;

      CircuitName = circuitName;
      _circuitGlobalID = circuitGlobalID;
      // Locking the name puts Apply into modify mode.
      IsCircuitNameEditable = false;

      SelectedCircuitType = props.circuitType == 1 ? GenericRes.Virtual : GenericRes.Physical;

      foreach (var networkName in telecomDomainNetworkNames)
        TelecomDomainNetworkNames.Add(networkName);
      NotifyPropertyChanged(() => TelecomDomainNetworkNames);
      SelectedTelecomDomainNetworkName = selectedTelecomDomainNetworkName;

      HasMultipleSections = props.isSectioned;
      CircuitStartLocation = props.circuitStartLocation;
      CircuitStopLocation = props.circuitStopLocation;
      // A saved circuit with both locations counts as already traced, so the trace rule in
      // UpdateCanApply does not block it.
      if (CircuitStartLocation.globalID != Guid.Empty && CircuitStopLocation.globalID != Guid.Empty)
        CircuitTraceStatus = CircuitTraceStatus.SuccessfulTrace;

      for (var i = 0; i < props.circuitAttributes.Length; ++i)
      {
        props.circuitAttributes[i].PropertyChanged += CircuitAttribute_PropertyChanged;
        _attributes.Add(props.circuitAttributes[i]);
      }

      for (var i = 0; i < props.circuitSectionAttributes.Length; ++i)
      {
        _circuitSectionAttributes.Add(props.circuitSectionAttributes[i]);
      }

      for (var i = 0; i < props.subcircuitAttributes.Length; ++i)
        SubcircuitUserAttributes.Add(props.subcircuitAttributes[i]);

      AddSubcircuitsForModify(props.subcircuitProperties);
      AddCircuitSectionsAndSetSectionOrderForModify(props.circuitSectionProperties, props.sectionOrderJSONString);

      _lastMapName = mapName;

      SaveState();
      PaneHasEdits = false;
    }

    /// <summary>
    /// Rebuilds accepted sections from a row-per-section array, then restores the saved section
    /// order if it is consistent with them. Column 0 is the global ID, 1 the section ID, 2 the type
    /// (1 for Virtual), 3 whether it uses a trace, and 36 its attribute JSON; columns 4 onward hold
    /// endpoints or the referenced circuit depending on column 3.
    /// </summary>
    private void AddCircuitSectionsAndSetSectionOrderForModify(object[,] circuitSectionProperties, string sectionOrderJSONString)
    {
      if (circuitSectionProperties == null)
        return;

      // Rows equal total elements divided by the column count.
      var count = circuitSectionProperties.Length / Constants.NumberOfColumnsInCircuitSectionInfo;
      for (var i = 0; i < count; ++i)
      {
        var globalID = circuitSectionProperties[i, 0]?.ToString();

        var sectionID = (int) circuitSectionProperties[i, 1];

        var circuitType = (short) circuitSectionProperties[i, 2];

        var userAttributesJsonString = circuitSectionProperties[i, 36]?.ToString();
        var userAttributes = new List<CircuitAttribute>();
        PopulateUserAttributesFromJson(userAttributesJsonString, _circuitSectionAttributes, ref userAttributes);

        var circuitSection = new CircuitSection(sectionID, userAttributes)
        {
          GlobalID = globalID,
          SelectedCircuitSectionType = circuitType == 1 ? GenericRes.Virtual : GenericRes.Physical,
          IsUsingTrace = (bool) circuitSectionProperties[i, 3],
          SectionTraceStatus = CircuitTraceStatus.SuccessfulTrace
        };

        if (circuitSection.IsUsingTrace)
        {
          // Columns 4 to 19 describe the start location and 20 to 35 the stop location, in the
          // same field order.
          var startSourceID = (int) circuitSectionProperties[i, 4];
          var startFeatureOID = (long) circuitSectionProperties[i, 5];
          // An unparsable global ID leaves Guid.Empty.
          Guid.TryParse(circuitSectionProperties[i, 6]?.ToString(), out var startGlobalID);
          var startSubtype = (int) circuitSectionProperties[i, 7];
          var startAssetType = (int) circuitSectionProperties[i, 8];
          var startTerminalID = (int) circuitSectionProperties[i, 9];
          var startFirstUnit = (short) circuitSectionProperties[i, 10];
          var startLastUnit = (short) circuitSectionProperties[i, 11];
          var startDisplayName = circuitSectionProperties[i, 12]?.ToString();
          var startLayerID = (int) circuitSectionProperties[i, 13];
          var startLayerName = circuitSectionProperties[i, 14]?.ToString();
          var startIsVisible = (bool) circuitSectionProperties[i, 15];
          var startDisplayX = (double) circuitSectionProperties[i, 16];
          var startDisplayY = (double) circuitSectionProperties[i, 17];
          var startDisplayZ = (double) circuitSectionProperties[i, 18];
          var startIsCircuitLocationCategory = (bool) circuitSectionProperties[i, 19];

          var stopSourceID = (int) circuitSectionProperties[i, 20];
          var stopFeatureOID = (long) circuitSectionProperties[i, 21];
          Guid.TryParse(circuitSectionProperties[i, 22]?.ToString(), out var stopGlobalID);
          var stopSubtype = (int) circuitSectionProperties[i, 23];
          var stopAssetType = (int) circuitSectionProperties[i, 24];
          var stopTerminalID = (int) circuitSectionProperties[i, 25];
          var stopFirstUnit = (short) circuitSectionProperties[i, 26];
          var stopLastUnit = (short) circuitSectionProperties[i, 27];
          var stopDisplayName = circuitSectionProperties[i, 28]?.ToString();
          var stopLayerID = (int) circuitSectionProperties[i, 29];
          var stopLayerName = circuitSectionProperties[i, 30]?.ToString();
          var stopIsVisible = (bool) circuitSectionProperties[i, 31];
          var stopDisplayX = (double) circuitSectionProperties[i, 32];
          var stopDisplayY = (double) circuitSectionProperties[i, 33];
          var stopDisplayZ = (double) circuitSectionProperties[i, 34];
          var stopIsCircuitCategory = (bool) circuitSectionProperties[i, 35];

          // A negative source ID means no saved location, and the section's location is left unset
          // here.
          if (startSourceID > -1)
          {
            circuitSection.StartLocation = new TracingMapFeature
            {
              sourceID = startSourceID,
              featureOID = startFeatureOID,
              globalID = startGlobalID,
              subtype = startSubtype,
              assetType = startAssetType,
              terminalID = startTerminalID,
              percentAlong = -1,
              firstUnit = startFirstUnit,
              lastUnit = startLastUnit,
              displayName = startDisplayName,
              layerID = startLayerID,
              layerName = startLayerName,
              isVisible = startIsVisible,
              displayX = startDisplayX,
              displayY = startDisplayY,
              displayZ = startDisplayZ,
              isCircuitLocationCategory = startIsCircuitLocationCategory,
              isFilterBarrier = false,
              isGroupedFeature = true,
              colorScheme = 0
            };
          }

          if (stopSourceID > -1)
          {
            circuitSection.StopLocation = new TracingMapFeature
            {
              sourceID = stopSourceID,
              featureOID = stopFeatureOID,
              globalID = stopGlobalID,
              subtype = stopSubtype,
              assetType = stopAssetType,
              percentAlong = -1,
              terminalID = stopTerminalID,
              firstUnit = stopFirstUnit,
              lastUnit = stopLastUnit,
              displayName = stopDisplayName,
              layerID = stopLayerID,
              layerName = stopLayerName,
              isVisible = stopIsVisible,
              displayX = stopDisplayX,
              displayY = stopDisplayY,
              displayZ = stopDisplayZ,
              isCircuitLocationCategory = stopIsCircuitCategory,
              isFilterBarrier = false,
              isGroupedFeature = true,
              colorScheme = 0
            };
          }
        }
        else
        {
          // A section referencing another circuit stores its name in column 4 and the subcircuit
          // name and ID in columns 5 and 6; its dictionary holds that one entry, which becomes the
          // selection.
          var providerName = circuitSectionProperties[i, 4]?.ToString();
          var subcircuitNameIDPair = new SubcircuitNameIDPair(circuitSectionProperties[i, 5]?.ToString(), circuitSectionProperties[i, 6]?.ToString());
          circuitSection.CircuitToSubcircuitsDictionary.Add(providerName, new ObservableCollection<SubcircuitNameIDPair> {subcircuitNameIDPair});
          circuitSection.SelectedCircuitKeyValuePair =
            circuitSection.CircuitToSubcircuitsDictionary.First((KeyValuePair<string, ObservableCollection<SubcircuitNameIDPair>> kvp) => string.Equals(kvp.Key, providerName));
        }

        circuitSection.UpdateAcceptedValues();
        AcceptedCircuitSections.Add(circuitSection);

        // Each loaded section starts with an empty order list so the JSON check below can test IDs
        // against the keys.
        _sectionOrder.Add(circuitSection.SectionID, new List<int>());

        // Tracks the highest loaded ID so IncrementCircuitSectionCounter skips past loaded IDs.
        if (sectionID > _maxCircuitSectionID)
          _maxCircuitSectionID = sectionID;
      }

      // Reset before parsing; stays false when no order JSON was saved.
      HasInvalidSectionOrder = false;
      if (!string.IsNullOrEmpty(sectionOrderJSONString))
      {
        try
        {
          var sectionOrder = JsonConvert.DeserializeObject<Dictionary<int, List<int>>>(sectionOrderJSONString);

          // Each key and each linked ID must be a loaded section and no list may be null; any
          // failure marks the order invalid and the empty lists stay. Example: with sections 1 and
          // 2, {"1":[2]} is accepted and {"1":[3]} is not.
          foreach (var kvp in sectionOrder)
          {
            if (!_sectionOrder.ContainsKey(kvp.Key))
            {
              HasInvalidSectionOrder = true;
              break;
            }

            if (kvp.Value == null)
            {
              HasInvalidSectionOrder = true;
              break;
            }

            if (kvp.Value.Count > 0)
            {
              foreach (var id in kvp.Value)
              {
                if (!_sectionOrder.ContainsKey(id))
                {
                  HasInvalidSectionOrder = true;
                  break;
                }
              }
            }
          }

          // A valid order replaces the map wholesale, so a loaded section not listed as a key in
          // the JSON ends up with no entry.
          if (!HasInvalidSectionOrder)
          {
            _sectionOrder.Clear();
            foreach (var kvp in sectionOrder)
              _sectionOrder.Add(kvp.Key, kvp.Value);

            UpdatedSectionOrderForModifyEvent?.Invoke(this, new UpdatedSectionOrderForModifyEventArgs(sectionOrder));
          }
        }
        catch
        {
          // Unparsable JSON is treated like an inconsistent order.
          Trace.WriteLine("Invalid section order");
          HasInvalidSectionOrder = true;
        }
      }

      // A virtual section rules out a physical circuit, so Physical is dropped and a physical
      // selection switched to Virtual.
      if (AcceptedCircuitSections.Any((CircuitSection section) => string.Equals(section.SelectedCircuitSectionType, GenericRes.Virtual)))
      {
        var isPhysical = string.Equals(SelectedCircuitType, GenericRes.Physical, StringComparison.OrdinalIgnoreCase);

        CircuitTypeOptions.Remove(GenericRes.Physical);
        if (isPhysical)
          SelectedCircuitType = GenericRes.Virtual;
      }
    }

    private void AddSubcircuitsForModify(object[,] subcircuitProperties)
    {
      if (subcircuitProperties == null)
        return;

      // Each row holds four values: global ID, name, circuit name and attribute JSON. Example:
      // three subcircuits give 12 elements and 3 rows. The pane's CircuitName is passed too, so it
      // must already be set.
      const int offset = 4;
      var count = subcircuitProperties.Length / offset;
      for (var i = 0; i < count; ++i)
      {
        var globalID = subcircuitProperties[i, 0]?.ToString();
        var name = subcircuitProperties[i, 1]?.ToString();
        var circuitName = subcircuitProperties[i, 2]?.ToString();
        var json = subcircuitProperties[i, 3]?.ToString();

        var userAttributes = new ObservableCollection<CircuitAttribute>();
        PopulateUserAttributesFromJson(json, SubcircuitUserAttributes, ref userAttributes);

        var subcircuit = new Subcircuit(globalID, name, CircuitName, circuitName, userAttributes, false);
        SubscribeToSubcircuitEvents(ref subcircuit);
        Subcircuits.Add(subcircuit);
      }
    }

    /// <summary>
    /// Builds attributes from a JSON array of Name/Value objects, using the template list for
    /// order, type and domain. Null, empty or non-array JSON leaves the output as passed in. The
    /// array must hold as many entries as the template or an exception is thrown; a duplicate name,
    /// or a template name absent from the JSON, also throws.
    /// </summary>
    private void PopulateUserAttributesFromJson<T>(string json, T defaultAttributes, ref T outputUserAttributes) where T : IList<CircuitAttribute>
    {
      if (string.IsNullOrEmpty(json))
        return;

      var jsonArray = JsonNode.Parse(json) as JsonArray;
      if (jsonArray == null)
        return;

      if (jsonArray.Count != defaultAttributes.Count)
        throw new Exception(GenericRes.ErrorWithUserAttributes);

      // without linq, round about way of dealing with JSON that's not alphabetically ordered by subtype field name
      var nameToValueDict = new Dictionary<string, JsonNode>();
      // Values are looked up by name, since the JSON order need not match the template order.
      for (var i = 0; i < jsonArray.Count; ++i)
        nameToValueDict.Add(jsonArray[i]["Name"].GetValue<string>(), jsonArray[i]["Value"]);

      for (var i = 0; i < defaultAttributes.Count; ++i)
      {
        var defaultAttribute = defaultAttributes[i];
        var valueNode = nameToValueDict[defaultAttribute.Name];
        // JSON null becomes null; strings and numbers are read as string and double, other kinds
        // as object, and the result is converted to the template's field type.
        var value = valueNode == null ? null : NAFacilityUtil.GetConvertedValue(valueNode.GetValueKind() switch
        {
          JsonValueKind.String => valueNode.GetValue<string>(),
          JsonValueKind.Number => valueNode.GetValue<double>(),
          _ => valueNode.GetValue<object>()
        }, defaultAttribute.FieldType);

        CircuitAttribute attribute;
        // A domain with coded values gives a coded-value attribute, a domain without them gives a
        // range attribute, and no domain gives a plain one; each is tagged with the selected
        // network.
        if (defaultAttribute.HasDomain)
        {
          if (defaultAttribute.DomainCodedValues != null)
            attribute = CircuitAttribute.CreateCodedValueCircuitAttribute(SelectedTelecomDomainNetworkName, defaultAttribute.Name, defaultAttribute.Alias, defaultAttribute.FieldType, value, defaultAttribute.DomainCodedValues);
          else
            attribute = CircuitAttribute.CreateRangeCircuitAttribute(SelectedTelecomDomainNetworkName, defaultAttribute.Name, defaultAttribute.Alias, defaultAttribute.FieldType, value, defaultAttribute.MinValue, defaultAttribute.MaxValue);
        }
        else
          attribute = CircuitAttribute.CreateCircuitAttribute(SelectedTelecomDomainNetworkName, defaultAttribute.Name, defaultAttribute.Alias, defaultAttribute.FieldType, value);

        outputUserAttributes.Add(attribute);
      }
    }

    #endregion

    #region Commands

    /// <summary>
    /// Sets the tracing points to this start and stop location, passing the flags already placed on
    /// the map, gathered from every layer. A warning follows when either location has no layer
    /// name.
    /// </summary>
    private async Task SendStartStopLocationsToTracePane(TracingMapFeature startLocation, TracingMapFeature stopLocation)
    {
      var existingStartLocations = new List<TracingMapFeature>();
      var layerNameToExistingStartLocations = await NetworkAnalysisFacilityModule.Singleton.GetExistingTracingMapFeaturesAsync(esriTracingFlagType.esriTFTStartingLocation);
      foreach (var kvp in layerNameToExistingStartLocations)
        existingStartLocations.AddRange(kvp.Item2);

      var existingStopLocations = new List<TracingMapFeature>();
      var layerNameToExistingStopLocations = await NetworkAnalysisFacilityModule.Singleton.GetExistingTracingMapFeaturesAsync(esriTracingFlagType.esriTFTStoppingLocation);
      foreach (var kvp in layerNameToExistingStopLocations)
        existingStopLocations.AddRange(kvp.Item2);

      await NetworkAnalysisFacilityModule.Singleton.SetTracingPointsAsync(new List<TracingMapFeature> {startLocation}, existingStartLocations,
                                                                          new Tuple<List<TracingMapFeature>, List<TracingMapFeature>>(new List<TracingMapFeature>(), new List<TracingMapFeature>()),
                                                                          esriTracingFlagType.esriTFTStartingLocation);
      await NetworkAnalysisFacilityModule.Singleton.SetTracingPointsAsync(new List<TracingMapFeature> {stopLocation}, existingStopLocations,
                                                                          new Tuple<List<TracingMapFeature>, List<TracingMapFeature>>(new List<TracingMapFeature>(), new List<TracingMapFeature>()),
                                                                          esriTracingFlagType.esriTFTStoppingLocation);

      if (string.IsNullOrEmpty(startLocation.layerName) || string.IsNullOrEmpty(stopLocation.layerName))
        DisplayWarningMessage(GenericRes.TableNotInMapMessage);
    }

    /// <summary>
    /// Keeps circuit type options consistent with virtual sections; other section types change
    /// nothing. Adding a virtual section removes Physical unless only one option is left. Removing
    /// one puts Physical back at the front once no virtual section remains and fewer than two
    /// options exist. Example: options [Virtual] with the last virtual section removed give
    /// [Physical, Virtual].
    /// </summary>
    private void UpdateCircuitTypeDropdown(string sectionType, bool addedSection)
    {
      if (!string.Equals(sectionType, GenericRes.Virtual, StringComparison.OrdinalIgnoreCase))
        return;
      
      if (addedSection)
      {
        if (CircuitTypeOptions.Count == 1)
          return;
        CircuitTypeOptions.Remove(GenericRes.Physical);
      }
      else
      {
        if (CircuitTypeOptions.Count >= 2 || AcceptedCircuitSections.Any((CircuitSection section) => string.Equals(section.SelectedCircuitSectionType, GenericRes.Virtual, StringComparison.OrdinalIgnoreCase)))
          return;

        CircuitTypeOptions.Insert(0, GenericRes.Physical);
      }
    }

    /// <summary>
    /// Skips IDs already taken by accepted sections, then raises the maximum when the counter
    /// passes it. Example: after loading sections 1 to 3 the counter is 1 and the maximum 3; the
    /// loop moves the counter to 4, the maximum becomes 4, and AddSection uses ID 4. Callers
    /// post-increment the counter after taking the ID.
    /// </summary>
    private void IncrementCircuitSectionCounter()
    {
      if (_circuitSectionCounter <= _maxCircuitSectionID)
      {
        while (AcceptedCircuitSections.Any((CircuitSection cs) => cs.SectionID == _circuitSectionCounter))
          _circuitSectionCounter++;
      }

      if (_circuitSectionCounter > _maxCircuitSectionID)
        _maxCircuitSectionID++;
    }

    /// <summary>
    /// Hooks the subcircuit and its attributes so edits mark the pane; ClearSubcircuits undoes
    /// both.
    /// </summary>
    private void SubscribeToSubcircuitEvents(ref Subcircuit subcircuit)
    {
      subcircuit.PropertyChanged += Subcircuit_PropertyChanged;
      foreach (var attribute in subcircuit.UserAttributes)
        attribute.PropertyChanged += CircuitAttribute_PropertyChanged;
    }

    /// <summary>
    /// Snapshots current state for Cancel; sections, subcircuits and attributes are cloned and
    /// order lists copied, so later edits to those collections do not alter the snapshot.
    /// </summary>
    private void SaveState()
    {
      _previousState = new CreateCircuitViewModelState
      {
        CircuitName = CircuitName,
        CircuitType = SelectedCircuitType,
        HasMultipleSections = HasMultipleSections,
        CircuitTraceStatus = CircuitTraceStatus,
        CircuitStartLocation = CircuitStartLocation,
        CircuitStopLocation = CircuitStopLocation,
        CircuitSectionCounter = _circuitSectionCounter,
        TelecomDomainNetworkName = SelectedTelecomDomainNetworkName,
        CircuitSections = new List<CircuitSection>(),
        Subcircuits = new List<Subcircuit>(),
        SectionOrder = new Dictionary<int, List<int>>(),
        CircuitUserAttributes = new List<CircuitAttribute>()
      };
      foreach (var circuitSection in AcceptedCircuitSections)
        _previousState.CircuitSections.Add(circuitSection.Clone() as CircuitSection);

      foreach (var subcircuit in Subcircuits)
        _previousState.Subcircuits.Add(subcircuit.Clone() as Subcircuit);

      foreach (var kvp in SectionOrder)
        _previousState.SectionOrder.Add(kvp.Key, kvp.Value.ConvertAll(id => id));

      foreach (var attribute in _attributes)
        _previousState.CircuitUserAttributes.Add(attribute.Clone() as CircuitAttribute);
    }

    #endregion

    #region Misc

    /// <summary>
    /// Returns the pane to an empty create state. Type options are rebuilt before a type is
    /// selected, handlers are removed before their collections are cleared, and PaneHasEdits is
    /// cleared last because setters above mark edits.
    /// </summary>
    internal void ResetPane()
    {
      ClearMessageLabel();
      SelectedTabIndex = DetailsTabIndex;
      CircuitName = string.Empty;
      _circuitGlobalID = Guid.Empty;
      CircuitTypeOptions.Clear();
      CircuitTypeOptions.AddRange(new[] {GenericRes.Physical, GenericRes.Virtual});
      SelectedCircuitType = CircuitTypeOptions[0];
      IsCircuitNameEditable = true;
      HasMultipleSections = false;
      CircuitStartLocation = new TracingMapFeature();
      CircuitStopLocation = new TracingMapFeature();
      CircuitTraceStatus = CircuitTraceStatus.NotTraced;
      UnacceptedCircuitSection = null;
      _circuitSectionCounter = 1;
      _maxCircuitSectionID = 0;
      _editedCircuitSectionAndIndexPair = new ValueTuple<CircuitSection, int>(default, -1);
      _hasInvalidSubcircuits = false;

      TelecomDomainNetworkNames.Clear();

      ClearCircuitAttributes();

      _circuitSectionAttributes.Clear();
      ClearSubcircuits();

      SubcircuitUserAttributes.Clear();
      AcceptedCircuitSections.Clear();
      _sectionOrder.Clear();
      PaneHasEdits = false;
    }

    /// <summary>
    /// Skips a null map or the map last initialized. Circuit properties are read inside
    /// QueuedTask.Run, and InitializeForCreate, which updates bound collections, is handed to
    /// NAFacilityUtil.ExecuteUIThread. Any current edits are replaced by a fresh create state.
    /// </summary>
    private async Task InitializeFromMap(Map map)
    {
      if (map == null || string.Equals(map.Name, _lastMapName))
        return;

      // run on MCT with QueuedTask
      await QueuedTask.Run(() =>
      {
        var info = NetworkAnalysisFacilityModule.Singleton.GetCircuitPropertiesForCreate(map);

        NAFacilityUtil.ExecuteUIThread(() => { InitializeForCreate(info); });
      });

      // Recorded after initialization, so a repeat for the same map is skipped.
      _lastMapName = map.Name;
    }

    private void ClearMessageLabel()
    {
      ShowStatusMessage = false;
      StatusMessage = string.Empty;
      MessageType = MessageType.None;
    }

    private void DisplayErrorMessage(string errorMessage)
    {
      StatusMessage = errorMessage;
      ShowStatusMessage = true;
      MessageType = MessageType.Error;
    }

    private void DisplayWarningMessage(string warningMessage)
    {
      StatusMessage = warningMessage;
      ShowStatusMessage = true;
      MessageType = MessageType.Warning;
    }

    private void ClearCircuitAttributes()
    {
      foreach (CircuitAttribute attr in _attributes)
      {
        attr.PropertyChanged -= CircuitAttribute_PropertyChanged;
      }

      _attributes.Clear();
    }

    private void ClearSubcircuits()
    {
      foreach (var subcircuit in Subcircuits)
      {
        subcircuit.PropertyChanged -= Subcircuit_PropertyChanged;
        foreach (var attribute in subcircuit.UserAttributes)
          attribute.PropertyChanged -= CircuitAttribute_PropertyChanged;
      }

      Subcircuits.Clear();
    }

    /// <summary>
    /// The map-closing subscription spans construction to Dispose, independent of pane visibility.
    /// </summary>
    private void ManageLifetimeEvents(bool subscribe)
    {
      // Subscribe/Unsubscribe to events
      if (subscribe)
        ArcGISMapClosingEvents.Subscribe(OnMapClosing);
      else
        ArcGISMapClosingEvents.Unsubscribe(OnMapClosing);
    }

    private void SetNoSubcircuitsFoundWarningMessage()
    {
      StatusMessage = GenericRes.NoSubcircuitsFoundWarningMessage;
      ShowStatusMessage = true;
      MessageType = MessageType.Warning;
    }
    #endregion

    #endregion
  }
}
