/*
 * Holds the editable state of one utility-network feature in an association editor, either as the
 * top-level feature (built without a parent) or as one associated child of it. The constructor
 * copies an AssociatedMapFeature into fields, works out the terminal on the parent side and, for
 * telco unit data, seeds the from/to unit ranges; Association() turns the edited state back into
 * an AssociatedMapFeature. A parent files children with AddAssociationChild into AllAssociations
 * plus one list per association type, keeps their keys in per-type sets to refuse duplicates, and
 * listens to each child's PropertyChanged. Property changes move EditState from Unchanged to
 * Modified and rerun ValidateUnitIds, which sets or clears ValidationError. Map actions such as
 * flash, zoom, select and promote are handed to the owning ModifyAssociationsViewModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  // ReSharper disable once InconsistentNaming
  internal class AssociationFeatureViewModel : ViewModelBase
  {
    #region Properties
    /// <summary>
    /// Owning pane; map commands and the removal of new rows go through it, and its HasEdits blocks
    /// CanPromote.
    /// </summary>
    private readonly ModifyAssociationsViewModel _parentPane;
    /// <summary>
    /// Feature as received at construction and never reassigned, so JJIsFrom and the baseline unit
    /// range in ValidateUnitIds keep reading the unedited values.
    /// </summary>
    private AssociatedMapFeature _originalFeature;
    /// <summary>
    /// Visibility at construction, kept for CanResolve even if IsVisible is changed later.
    /// </summary>
    private bool _originalIsVisible;
    private int _assetType = -1;
    private bool _isVisible;
    private bool _isSelected;
    private bool _isParent;
    private bool _isContainerType;
    private bool _isFromAssociation;
    /// <summary>
    /// Set only for junction-edge types, where it records whether the association started as a From
    /// edge before any to/from switch.
    /// </summary>
    private bool _originalIsFromAssociation;
    private bool _isToAssociation;
    private bool _isJunction;
    private bool _isJunctionObject;
    private bool _isEdgeObject;
    private bool _isDirty;
    private bool _isJunctionUnitContainer;
    private bool _isEdgeUnitContainer;
    private bool _isConnectorJunction;
    private bool _isUnitIdentifiable;
    private long _oid;
    private int _subtype;
    private int _networkSourceID;
    private int _fromNetworkSourceID;
    private int _toNetworkSourceID;
    private int _layerID;
    private long _errorCode;
    /// <summary>
    /// Marks an unset terminal; Association() also writes it into unit fields whose value is not
    /// positive.
    /// </summary>
    private const int _defaultTerminalValue = -1;
    private int _terminalID = _defaultTerminalValue;
    private int _fromTerminalID = _defaultTerminalValue;
    private int _toTerminalID = _defaultTerminalValue;
    /// <summary>
    /// Terminal on the parent's side of this association, worked out in the constructor;
    /// IsMatchingTerminalConnection compares it with the parent's SelectedTerminal, and it is part
    /// of the duplicate key for junction-junction children.
    /// </summary>
    private int _parentConnectedTerminalID = _defaultTerminalValue;
    private bool _isTelco;
    private int _firstUnit;
    private int _lastUnit;
    private int _toFirstUnit;
    private int _toLastUnit;
    private int _fromFirstUnit;
    private int _fromLastUnit;
    private int _nextUnit;
    /// <summary>
    /// Cleared only in the constructor, for new telco edge children that start without usable
    /// from-unit IDs.
    /// </summary>
    private bool _canEditUnits = true;
    private int _recordType = -1;
    private string _layerName;
    private string _displayName;
    /// <summary>
    /// Relative position along a line; the constructor turns a stored 0 into 0.5 and the
    /// PercentAlong setter moves exact 0 and 1 inward.
    /// </summary>
    private double _percentAlong = 0.5;
    private string _commitError;
    private string _errorMessage;
    private string _validationError;
    private string _validationWarningMessage;
    private Guid _globalID;
    private Guid _fromGlobalID;
    private Guid _toGlobalID;
    private Guid _associationRecordID = Guid.Empty;
    private esriUtilityNetworkAssociationType _associationType;
    private MapMember _mapMember;
    private EditState _editState;
    /// <summary>
    /// EditState held just before the row was marked Deleted, so a second OnDelete can put it back.
    /// </summary>
    private EditState _beforeDeleteEditState;
    private ToFromItemViewModel _toFromAssociationSelection;
    private TerminalViewModel _selectedTerminal;
    private AssociationFeatureViewModel _parentFeature;
    private ObservableCollection<AssociationFeatureViewModel> _allAssociations;
    private ObservableCollection<AssociationFeatureViewModel> _containsAssociations;
    private ObservableCollection<AssociationFeatureViewModel> _containedInAssociations;
    private ObservableCollection<AssociationFeatureViewModel> _junctionJunctionAssociations;
    private ObservableCollection<AssociationFeatureViewModel> _junctionEdgeAssociations;
    private ObservableCollection<AssociationFeatureViewModel> _junctionEdgeMidspanAssociations;
    private ObservableCollection<AssociationFeatureViewModel> _attachedAssociations;
    private ObservableCollection<AssociationFeatureViewModel> _attachedToAssociations;
    private ICollectionView _junctionJunctionView;
    private ICollectionView _junctionEdgeView;
    private ObservableCollection<TerminalViewModel> _terminals;
    /// <summary>
    /// Per association type, the keys of children already added, used by AddAssociationChild to
    /// refuse duplicates. To-edge children are filed under the From-edge key, so both edge
    /// directions share one set; junction-junction keys are (GlobalID, parent terminal, selected
    /// terminal) tuples, while other types use the GlobalID alone.
    /// </summary>
    private Dictionary<esriUtilityNetworkAssociationType, HashSet<object>> _allAssocationGuids;

    #endregion Properties
    public AssociationFeatureViewModel(ModifyAssociationsViewModel parentPane, MapMember mapMember,
      AssociatedMapFeature feature, AssociationFeatureViewModel parentFeature = null, bool isNew = false)
    {
      _mapMember = mapMember;
      // Without a map member the feature's table name serves as the layer name; SetMapMember can
      // replace it later.
      if (mapMember == null)
      {
        _layerName = feature.tableName;
      }
      else
      {
        _layerName = mapMember.GenerateMapMemberDisplayName();
      }
      _originalFeature = feature;
      _parentFeature = parentFeature;
      // A view model built without a parent is the top-level feature whose associations are
      // listed; children get that parent passed in.
      _isParent = _parentFeature == null;
      _layerID = feature.layerID;
      // FlashFeature acts only for a selected row, so this cannot reach the pane, which is
      // assigned on the next line.
      IsSelected = false;
      _parentPane = parentPane;
      _oid = feature.OID;
      _globalID = feature.globalID;
      _fromGlobalID = feature.fromGlobalID;
      _toGlobalID = feature.toGlobalID;
      _subtype = feature.subtype;
      _networkSourceID = feature.networkSourceID;
      _fromNetworkSourceID = feature.fromNetworkSourceID;
      _toNetworkSourceID = feature.toNetworkSourceID;
      _displayName = feature.displayName;
      _associationType = (esriUtilityNetworkAssociationType)feature.associationType;
      _terminalID = feature.terminalID;
      _fromTerminalID = feature.fromTerminalID;
      _toTerminalID = feature.toTerminalID;
      // New containment rows start hidden whatever the feature says; every other row takes the
      // feature's isVisible. The same value is kept as the original for CanResolve.
      _isVisible = _originalIsVisible = (!isNew || _associationType != esriUtilityNetworkAssociationType.esriUNATContainment) && feature.isVisible; // not visible by default
      _assetType = feature.assetType;
      _associationRecordID = feature.associationRecordID;
      _isContainerType = feature.isContainerType;
      // A percentAlong of 0 is taken as unset and replaced by the midpoint; the field is written
      // directly, so the 0.01 clamp in the PercentAlong setter does not apply here.
      _percentAlong = feature.percentAlong == 0 ? 0.5 : feature.percentAlong;
      _isJunction = feature.isJunction;
      _isDirty = feature.isDirty;
      _errorCode = feature.errorCode;
      // The trimmed server text is kept only when ErrorCode is negative; a code of 0 or more is
      // rebuilt from its bits just below.
      _errorMessage = feature.errorMessage.Trim();
      // Only junction or edge objects flagged as telco count here; IsTelco also takes in unit
      // containers.
      _isTelco = feature.isTelco && (feature.isJO || feature.isEO);
      _firstUnit = feature.firstUnit;
      _lastUnit = feature.lastUnit;
      _fromFirstUnit = feature.fromFirstUnit;
      _fromLastUnit = feature.fromLastUnit;
      _toFirstUnit = feature.toFirstUnit;
      _toLastUnit = feature.toLastUnit;
      _nextUnit = feature.nextUnit;
      _isJunctionObject = feature.isJO;
      _isEdgeObject = feature.isEO;
      _isJunctionUnitContainer = feature.isJunctionUnitContainer;
      _recordType = feature.recordType;
      _isConnectorJunction = feature.isConnectorJunction;
      _isUnitIdentifiable = feature.isUnitIdentifiable;
      // Any non-negative code is rebuilt from its set bits, so a code of 0 yields a null message
      // and HasErrorMessage becomes false.
      if (ErrorCode >= 0)
      {
        _errorMessage = BuildErrorMessage(_errorCode);
      }

      // For junction-edge rows the direction comes from the association type itself; for every
      // other type it comes from which end of the record this feature's GlobalID matches.
      if (_associationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity ||
          _associationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity)
      {
        _isFromAssociation =
          _associationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity;
        _isToAssociation =
          _associationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity;
        _originalIsFromAssociation = _isFromAssociation;
      }
      else
      {
        // Example: a containment record whose fromGlobalID equals this feature's globalID makes it
        // the from side, and AddAssociationChild then files it under ContainedInAssociations.
        _isFromAssociation = feature.fromGlobalID == feature.globalID;
        _isToAssociation = feature.toGlobalID == feature.globalID;
      }

      // New children of a telco parent get unit ranges seeded from the parent: one side spans the
      // parent's FirstUnit..LastUnit and the other is collapsed to this feature's first unit.
      if (_parentFeature?.IsTelco == true)
      {
        if (isNew)
        {
          if (_associationType == esriUtilityNetworkAssociationType.esriUNATJunctionJunctionConnectivity)
          {
            // Junction-junction: from side takes the parent's range, to side becomes the single
            // unit at this feature's FirstUnit. Example: parent 1..8 and child FirstUnit 3 give
            // from 1..8 and to 3..3.
            _fromFirstUnit = _parentFeature.FirstUnit;
            _fromLastUnit = _parentFeature.LastUnit;
            _toFirstUnit = _firstUnit;
            _toLastUnit = _firstUnit;
          }
          else if (_associationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity
                    || _associationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity)
          {
            // Junction-edge uses the mirror layout: the from side is the single unit at FirstUnit
            // and the to side is the parent's range.
            _fromFirstUnit = _firstUnit;
            _fromLastUnit = _firstUnit;
            _toFirstUnit = _parentFeature.FirstUnit;
            _toLastUnit = _parentFeature.LastUnit;
            // if we add a new unit container without unit IDs
            // we cannot allow the unit container to add any assets
            if ((_fromLastUnit < 1 || _fromFirstUnit < 1) && !IsJunctionUnitContainer &&
                  _parentFeature?.IsJunctionUnitContainer == false && !IsConnectionRecordType &&
                  _parentFeature?.IsConnectionRecordType == false)
            {
              _canEditUnits = false;
            }
          }
        }
        else if (_associationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity
                    || _associationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity)
        {
          // Existing telco edge rows keep the feature's own from range.
          _fromFirstUnit = feature.fromFirstUnit;
          _fromLastUnit = feature.fromLastUnit;
        }
      }

      // this should not be used when modifying a residual junction edge
      if (_associationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity
          || _associationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity)
      {
        // For junction-edge rows the parent-side terminal is the from terminal. A new row with no
        // terminal yet falls back to the parent's selected terminal ID, or -1 when the parent has
        // none.
        _parentConnectedTerminalID = isNew && _fromTerminalID == _defaultTerminalValue
          ? _parentFeature?.SelectedTerminal?.ID ?? _defaultTerminalValue
          : _fromTerminalID;
      }
      else if (_isFromAssociation)
      {
        // When this feature is the from end, the parent is the to end, so its terminal is the to
        // terminal; the same fallback for new rows applies.
        _parentConnectedTerminalID = isNew && _toTerminalID == _defaultTerminalValue
          ? _parentFeature?.SelectedTerminal?.ID ?? _defaultTerminalValue
          : _toTerminalID;
      }
      else if (_isToAssociation)
      {
        // When this feature is the to end, the parent-side terminal is the from terminal. Rows
        // that are neither from nor to keep -1.
        _parentConnectedTerminalID = isNew && _fromTerminalID == _defaultTerminalValue
          ? _parentFeature?.SelectedTerminal?.ID ?? _defaultTerminalValue
          : _fromTerminalID;
      }

      // EditState is set before OnPropertyChanged is attached below, so this and the other
      // constructor assignments do not turn the row into Modified.
      EditState = isNew ? EditState.New : EditState.Unchanged;
      _allAssociations = new ObservableCollection<AssociationFeatureViewModel>();
      _containsAssociations = new ObservableCollection<AssociationFeatureViewModel>();
      _containedInAssociations = new ObservableCollection<AssociationFeatureViewModel>();
      _junctionEdgeAssociations = new ObservableCollection<AssociationFeatureViewModel>();
      _junctionEdgeMidspanAssociations = new ObservableCollection<AssociationFeatureViewModel>();
      _junctionJunctionAssociations = new ObservableCollection<AssociationFeatureViewModel>();
      _attachedAssociations = new ObservableCollection<AssociationFeatureViewModel>();
      _attachedToAssociations = new ObservableCollection<AssociationFeatureViewModel>();
      // Starts empty; AddAssociationChild creates each per-type set the first time that type is
      // added.
      _allAssocationGuids = new Dictionary<esriUtilityNetworkAssociationType, HashSet<object>>();
      // The two choices offered for a junction-edge row's direction; for rows of any other type no
      // item matches, so the selection is null.
      ToFromAssociationTypes = new ObservableCollection<ToFromItemViewModel>(
        new[] { new ToFromItemViewModel(esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity),
          new ToFromItemViewModel(esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity)});
      _toFromAssociationSelection =
          ToFromAssociationTypes.FirstOrDefault(type => type.AssociationType == _associationType);
      // Subscribes added children to AssociationOnPropertyChanged and, on remove or replace,
      // unsubscribes them and drops their keys.
      _allAssociations.CollectionChanged += AllAssociationsOnCollectionChanged;
      // Default views over the junction-junction and junction-edge lists, re-sorted when the
      // parent's selected terminal changes.
      _junctionJunctionView = CollectionViewSource.GetDefaultView(_junctionJunctionAssociations);
      _junctionEdgeView = CollectionViewSource.GetDefaultView(_junctionEdgeAssociations);

      _terminals = new ObservableCollection<TerminalViewModel>();
      _terminals.CollectionChanged += TerminalsOnCollectionChanged;
      // Midspan rows get a single terminal with id 1, selected at once, so Association() reports
      // that id as terminalID.
      if (_associationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeMidspanConnectivity)
      {
        _terminals.Add(new TerminalViewModel(new TerminalInfo() { id = 1 }));
        SelectedTerminal = Terminals.FirstOrDefault();
      }

      // New telco rows are validated at once with isNew true, which makes a unit container mapping
      // conflict an error rather than a warning.
      if (isNew && IsTelco)
      {
        ValidateUnitIds(isNew);
      }
      // Attached last so later changes to any property, apart from those filtered in
      // OnPropertyChanged, mark the row Modified and may trigger validation.
      PropertyChanged += OnPropertyChanged;
      if (_parentFeature != null)
      {
        // Lets a child react when the parent's SelectedTerminal changes.
        _parentFeature.PropertyChanged += ParentFeatureOnPropertyChanged;
      }
    }

    #region Internal Properties

    /// <summary>
    /// Selecting a row flashes it on the map through the pane; deselecting does nothing further.
    /// </summary>
    public bool IsSelected
    {
      get { return _isSelected; }
      set
      {
        if (SetProperty(ref _isSelected, value))
        {
          FlashFeature();
        }
      }
    }

    public bool IsParent => _isParent;
    public bool IsContainerType => _isContainerType;
    /// <summary>
    /// Promotion to top level is allowed only for a child that is a container type while the pane
    /// has no pending edits.
    /// </summary>
    public bool CanPromote
    {
      get
      {
        if (_parentPane.HasEdits || IsParent)
        {
          return false;
        }
        if (!IsContainerType)
        {
          return false;
        }
        return true;
      }
    }
    public bool IsFromAssociation => _isFromAssociation;
    public bool IsToAssociation => _isToAssociation;
    public bool IsJunction => _isJunction;
    public bool IsJunctionObject => _isJunctionObject;
    public bool IsEdgeObject => _isEdgeObject;
    /// <summary>
    /// True for telco junction or edge objects and for unit containers; the telco branches of
    /// ValidateUnitIds, AddAssociationChild and AreUnitsAvailable depend on it.
    /// </summary>
    public bool IsTelco => _isTelco || _isJunctionUnitContainer || _isEdgeUnitContainer;
    public bool IsJunctionUnitContainer => _isJunctionUnitContainer;
    public bool IsEdgeUnitContainer => _isEdgeUnitContainer;
    public bool IsConnectorJunction => _isConnectorJunction;
    public bool IsUnitIdentifiable => _isUnitIdentifiable;
    /// <summary>
    /// Compared against the raw record type value 2 only.
    /// </summary>
    public bool IsConnectionRecordType => _recordType == 2;
    public int ToFirstUnit { get { return _toFirstUnit; } set { SetProperty(ref _toFirstUnit, value); } }
    public int ToLastUnit { get { return _toLastUnit; } set { SetProperty(ref _toLastUnit, value); } }
    public int FromFirstUnit { get { return _fromFirstUnit; } set { SetProperty(ref _fromFirstUnit, value); } }
    public int FromLastUnit { get { return _fromLastUnit; } set { SetProperty(ref _fromLastUnit, value); } }
    /// <summary>
    /// FirstUnit and LastUnit also raise ShowGroupingValues because that property is computed from
    /// both.
    /// </summary>
    public int FirstUnit { get { return _firstUnit; } set { if (SetProperty(ref _firstUnit, value)) NotifyPropertyChanged(nameof(ShowGroupingValues)); } }
    public int LastUnit { get { return _lastUnit; } set { if (SetProperty(ref _lastUnit, value)) NotifyPropertyChanged(nameof(ShowGroupingValues)); } }
    public int NextUnit => _nextUnit;
    private bool _notifyJEUnits = true;
    /// <summary>
    /// Alias for the from unit range as used by junction-edge rows. The setter writes the backing
    /// field directly and raises only the JE name, which OnPropertyChanged routes to
    /// ValidateUnitIds; no FromFirstUnit notification is sent.
    /// </summary>
    public int JEFirstUnit
    {
      get { return FromFirstUnit; }
      set
      {
        _fromFirstUnit = value;
        if (_notifyJEUnits)
        {
          NotifyPropertyChanged(nameof(JEFirstUnit));
        }
      }
    }
    public int JELastUnit
    {
      get { return FromLastUnit; }
      set
      {
        _fromLastUnit = value;
        if (_notifyJEUnits)
        {
          NotifyPropertyChanged(nameof(JELastUnit));
        }
      }
    }
    public bool CanEditUnits => _canEditUnits;
    /// <summary>
    /// Label for the other end of a junction-junction row: when this feature is the from end it
    /// reads To, otherwise From; the top-level row shows nothing.
    /// </summary>
    public string JJFromToDisplay
    {
      get
      {
        if (IsParent)
        {
          return string.Empty;
        }
        return JJIsFrom ? ModifyAssociationsRes.To : ModifyAssociationsRes.From;
      }
    }

    /// <summary>
    /// Read from the original feature, so editing units or direction does not change it;
    /// ValidateUnitIds notes that new rows have it false.
    /// </summary>
    public bool JJIsFrom => _originalFeature.globalID == _originalFeature.fromGlobalID;
    /// <summary>
    /// Grouping values show only when both ends of the unit range are positive; for example 0..4
    /// hides them and 1..4 shows them.
    /// </summary>
    public bool ShowGroupingValues => FirstUnit > 0 && LastUnit > 0;

    /// <summary>
    /// returns true when the Map Member is a <see cref="FeatureLayer"/> with a geometry type of <see cref="mitaDorType.mitaDorLine"/> or
    /// <see cref="mitaDorType.mitaDorPolyline"/>
    /// </summary>
    public bool IsSpatialLine => MapMember is FeatureLayer fl &&
                                  (fl.ShapeType == mitaDorType.mitaDorLine || fl.ShapeType == mitaDorType.mitaDorPolyline);
    /// <summary>
    /// Return true if this AssociationViewModel is modfied from
    /// whatever we got back from the server and is in need of saving.
    /// </summary>
    public bool IsDirty => _isDirty;
    public bool OriginalIsFrom => _originalIsFromAssociation;
    /// <summary>
    /// True once any child is New, Modified or Deleted; AssociationOnPropertyChanged raises it
    /// again whenever a child's EditState changes.
    /// </summary>
    public bool HasEdits => AllAssociations.Any(a => a.EditState != EditState.Unchanged);
    /// <summary>
    /// A row with no terminals counts as single-terminal; otherwise every terminal must report
    /// single-terminal.
    /// </summary>
    public bool IsSingleTerminal
    {
      get
      {
        if (Terminals.Count == 0)
        {
          return true;
        }
        return Terminals.All(t => t.IsSingleTerminal);
      }
    }

    /// <summary>
    /// For a child, true when the parent is not a multi-terminal junction or when the parent's
    /// selected terminal is this row's parent-side terminal. Example: parent terminals 1 and 2 with
    /// 2 selected, and this row recorded on 1, gives false. The top-level row always gets false.
    /// </summary>
    public bool IsMatchingTerminalConnection
    {
      get
      {
        if (_parentFeature != null)
        {
          if (_parentFeature.IsJunction && !_parentFeature.IsSingleTerminal)
          {
            return _parentFeature.SelectedTerminal?.ID == _parentConnectedTerminalID;
          }
          else
          {
            return true;
          }
        }
        return false;
      }
    }

    public bool IsVisible { get { return _isVisible; } set { SetProperty(ref _isVisible, value); } }

    public bool HasError => _errorCode != 0;
    public bool HasErrorMessage => !string.IsNullOrWhiteSpace(_errorMessage);
    public bool HasCommitError => !string.IsNullOrWhiteSpace(_commitError);
    public bool HasValidationError => !string.IsNullOrWhiteSpace(_validationError);
    public bool HasValidationWarning => !string.IsNullOrWhiteSpace(_validationWarningMessage);
    /// <summary>
    /// Rows that carry a server error are read-only unless they are new.
    /// </summary>
    public bool IsEditable => !HasError || EditState == EditState.New;

    /// <summary>
    /// This is the feature clicked in the map.
    /// </summary>
    public long OID => _oid;
    public int AssetType => _assetType;
    public int Subtype => _subtype;
    public int NetworkSourceId => _networkSourceID;
    public int FromNetworkSourceID => _fromNetworkSourceID;
    public int ToNetworkSourceID => _toNetworkSourceID;
    public int LayerID => _layerID;
    public long ErrorCode => _errorCode;
    /// <summary>
    /// Exact endpoints are moved inward by 0.01, so 1 becomes 0.99 and 0 becomes 0.01; every other
    /// value, including ones outside 0..1, is stored unchanged.
    /// </summary>
    public double PercentAlong
    {
      get { return _percentAlong; }
      set
      {
        if (value == 1)
        {
          value = 0.99;
        }
        else if (value == 0)
        {
          value = 0.01;
        }

        SetProperty(ref _percentAlong, value);
      }
    }

    public string LayerName { get { return _layerName; } set { SetProperty(ref _layerName, value); } }

    public string DisplayName { get { return _displayName; } set { SetProperty(ref _displayName, value); } }

    /// <summary>
    /// This property is for errors during the edit and save process.
    /// </summary>
    public string CommitError { get { return _commitError; } set { if (SetProperty(ref _commitError, value)) NotifyPropertyChanged(nameof(HasCommitError)); } }

    /// <summary>
    /// This property is for errors solved through the Resolve Association Error Tool. It is primarily used for display.
    /// </summary>
    public string ErrorMessage => _errorMessage;

    /// <summary>
    /// A new value also raises HasValidationError; OnPropertyChanged ignores this name so
    /// validation results do not mark a row Modified.
    /// </summary>
    public string ValidationError { get { return _validationError; } set { if (SetProperty(ref _validationError, value)) NotifyPropertyChanged(nameof(HasValidationError)); } }

    public string ValidationWarningMessage
    {
      get { return _validationWarningMessage; }
      set { if (SetProperty(ref _validationWarningMessage, value)) NotifyPropertyChanged(nameof(HasValidationWarning)); }
    }

    /// <summary>
    /// This is the globalID of the feature clicked.
    /// </summary>
    public Guid GlobalID => _globalID;
    public Guid AssociationRecordID => _associationRecordID;
    public esriUtilityNetworkAssociationType AssociationType { get { return _associationType; } set { SetProperty(ref _associationType, value); } }
    public MapMember MapMember => _mapMember;
    /// <summary>
    /// On a move to Deleted, the state in effect just before is saved in _beforeDeleteEditState; if
    /// SetProperty reports no change, as when the row is already Deleted, the saved state is left
    /// as it was.
    /// </summary>
    public EditState EditState
    {
      get { return _editState; }
      set
      {
        var beforeDeleteEditState = EditState.Unchanged;
        if (value == EditState.Deleted)
        {
          beforeDeleteEditState = _editState;
        }
        if (SetProperty(ref _editState, value))
        {
          if (value == EditState.Deleted)
          {
            _beforeDeleteEditState = beforeDeleteEditState;
          }
        }
      }
    }

    public TerminalViewModel SelectedTerminal { get { return _selectedTerminal; } set { SetProperty(ref _selectedTerminal, value); } }
    public ObservableCollection<TerminalViewModel> Terminals { get { return _terminals; } set { SetProperty(ref _terminals, value); } }
    public ObservableCollection<AssociationFeatureViewModel> AllAssociations => _allAssociations;
    public ObservableCollection<AssociationFeatureViewModel> ContainsAssociations => _containsAssociations;
    public ObservableCollection<AssociationFeatureViewModel> ContainedInAssociations => _containedInAssociations;
    public ObservableCollection<AssociationFeatureViewModel> JunctionJunctionAssociations => _junctionJunctionAssociations;
    public ICollectionView JunctionJunctionAssociationsView => _junctionJunctionView;
    public ObservableCollection<AssociationFeatureViewModel> JunctionEdgeAssociations => _junctionEdgeAssociations;
    public ICollectionView JunctionEdgeAssociationsView => _junctionEdgeView;
    public ObservableCollection<AssociationFeatureViewModel> JunctionEdgeMidspanAssociations => _junctionEdgeMidspanAssociations;
    public ObservableCollection<AssociationFeatureViewModel> AttachedAssociations => _attachedAssociations;
    public ObservableCollection<AssociationFeatureViewModel> AttachedToAssociations => _attachedToAssociations;
    public ObservableCollection<ToFromItemViewModel> ToFromAssociationTypes { get; }
    /// <summary>
    /// Choosing a direction also rewrites AssociationType through its field and raises that
    /// notification by hand.
    /// </summary>
    public ToFromItemViewModel ToFromAssociationSelection
    {
      get { return _toFromAssociationSelection; }
      set
      {
        if (SetProperty(ref _toFromAssociationSelection, value))
        {
          _associationType = _toFromAssociationSelection.AssociationType;
          NotifyPropertyChanged(nameof(AssociationType));
        }
      }
    }
    public AssociatedMapFeature OriginalAssociation => _originalFeature;
    #endregion

    #region Commands
    /// <summary>
    /// Cycles deletion: a new row is removed from the pane outright, a deleted row goes back to the
    /// state it had before, and any other row is marked Deleted.
    /// </summary>
    public void OnDelete()
    {
      if (EditState == EditState.New)
      {
        _parentPane.RemoveAssociation(this);
      }
      else if (EditState == EditState.Deleted)
      {
        EditState = _beforeDeleteEditState;
      }
      else
      {
        EditState = EditState.Deleted;
      }
    }

    public void OnFlash()
    {
      _parentPane.FlashFeature(this);
    }

    public void OnZoomTo()
    {
      _parentPane.PanToFeature(this, true);
    }

    public void OnPanTo()
    {
      _parentPane.PanToFeature(this, false);
    }

    public void OnPopUp()
    {
      _parentPane.PopUpFeature(this);
    }

    public void OnMapSelect()
    {
      NAFacilityUtil.NonAwaitCall(() => _parentPane.MapSelectFeature(this, true));
    }

    public void OnMapUnselect()
    {
      NAFacilityUtil.NonAwaitCall(() => _parentPane.MapSelectFeature(this, false));
    }

    public void OnOpenTable()
    {
      _parentPane.OpenTableForFeature(this);
    }

    /// <summary>
    /// The parent link is cut before promotion, so afterwards IsMatchingTerminalConnection reports
    /// false and ValidateUnitIds returns without checking.
    /// </summary>
    public void OnModifyAssociations()
    {
      _parentFeature = null;
      NAFacilityUtil.NonAwaitCall(() => _parentPane.PromoteSelection(this));
    }

    #endregion Commands

    #region private Event Handlers

    /// <summary>
    /// Runs for this row's own property changes. Derived and state properties are filtered out
    /// first so they cannot mark the row Modified by themselves.
    /// </summary>
    private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // dont change the edit state from these PropertyChanged events because they are caused by a change in another property
      if (e.PropertyName == ModifyAssociationsViewModel.GetPropertyName(() => EditState)
          || e.PropertyName == ModifyAssociationsViewModel.GetPropertyName(() => IsSingleTerminal)
          || e.PropertyName == ModifyAssociationsViewModel.GetPropertyName(() => HasEdits)
          || e.PropertyName == ModifyAssociationsViewModel.GetPropertyName(() => IsMatchingTerminalConnection)
          || e.PropertyName == ModifyAssociationsViewModel.GetPropertyName(() => ValidationError))
      {
        return;
      }

      // none of these properties applied to new features
      if (EditState == EditState.Unchanged)
      {
        // Only the first real change moves Unchanged to Modified; New, Modified and Deleted rows
        // keep their state.
        EditState = EditState.Modified;
      }

      // A change to any unit range, under either the From/To names or the JE names, reruns unit
      // validation.
      switch (e.PropertyName)
      {
        case nameof(FromFirstUnit):
        case nameof(ToFirstUnit):
        case nameof(FromLastUnit):
        case nameof(ToLastUnit):
        case nameof(JEFirstUnit):
        case nameof(JELastUnit):
          ValidateUnitIds();
          break;
      }
    }

    /// <summary>
    /// Child-side handler: when the parent's selected terminal changes,
    /// IsMatchingTerminalConnection is raised again and this row's junction-junction and
    /// junction-edge views are re-sorted descending on that flag, so matching rows come first.
    /// </summary>
    private void ParentFeatureOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == ModifyAssociationsViewModel.GetPropertyName(() => SelectedTerminal))
      {
        NotifyPropertyChanged(nameof(IsMatchingTerminalConnection));
        _junctionJunctionView.SortDescriptions.Clear();
        _junctionJunctionView.SortDescriptions.Add(new SortDescription(nameof(IsMatchingTerminalConnection), ListSortDirection.Descending));
        _junctionEdgeView.SortDescriptions.Clear();
        _junctionEdgeView.SortDescriptions.Add(new SortDescription(nameof(IsMatchingTerminalConnection), ListSortDirection.Descending));
        _junctionJunctionView.Refresh();
        _junctionEdgeView.Refresh();
      }
    }

    /// <summary>
    /// Adding or removing terminals can flip IsSingleTerminal.
    /// </summary>
    private void TerminalsOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      NotifyPropertyChanged(nameof(IsSingleTerminal));
    }

    /// <summary>
    /// Only Add, Remove and Replace are handled; a Reset, as raised by Clear, carries no items,
    /// which is why ClearChildren unsubscribes children itself.
    /// </summary>
    private void AllAssociationsOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        foreach (var newItem in e.NewItems!.OfType<AssociationFeatureViewModel>())
        {
          newItem.PropertyChanged += AssociationOnPropertyChanged;
        }
      }
      else if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace)
      {
        foreach (var oldItem in e.OldItems!.OfType<AssociationFeatureViewModel>())
        {
          oldItem.PropertyChanged -= AssociationOnPropertyChanged;
          // Both edge directions are filed under the From-edge key, as in AddAssociationChild. For
          // junction-junction rows the plain GlobalID is removed here, while the tuple key is
          // removed in RemoveAssociationChild.
          if (oldItem.AssociationType is
            esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity or
            esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity)
          {
            _allAssocationGuids[esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity].Remove(oldItem.GlobalID);
          }
          else
          {
            _allAssocationGuids[oldItem.AssociationType].Remove(oldItem.GlobalID);
          }
        }
      }
    }

    /// <summary>
    /// Parent-side handler for every child in AllAssociations.
    /// </summary>
    private void AssociationOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // don't change the edit state from these PropertyChanged events because they are caused by a change in another property
      if (e.PropertyName == ModifyAssociationsViewModel.GetPropertyName(() => ValidationError))
      {
        return;
      }

      if (e.PropertyName == ModifyAssociationsViewModel.GetPropertyName(() => EditState))
      {
        NotifyPropertyChanged(nameof(HasEdits));
      }

      // A direction switch syncs the child's AssociationType, revalidates telco units for the
      // child and every edge sibling, and under an edge-object parent allows at most one From edge
      // and one To edge.
      if (e.PropertyName == ModifyAssociationsViewModel.GetPropertyName(() => ToFromAssociationSelection))
      {
        // when the association is of type ToEdge / FromEdge, we check whether we
        // already have a feature with the opposite edge type.
        // if so, we change the type of the newly created feature to the opposite of
        // the pre-existing one.
        if (sender is AssociationFeatureViewModel assoc)
        {
          assoc.AssociationType = assoc.ToFromAssociationSelection.AssociationType;
          if (assoc.IsTelco)
          {
            assoc.ValidateUnitIds();
            foreach (var assocEdge in JunctionEdgeAssociations)
            {
              // changing to from / to should re-validate all from / to edge features
              assocEdge.ValidateUnitIds();
            }
          }

          if (IsEdgeObject)
          {
            // Example: edge children From, From and To give fromCount 2, so every edge child gets
            // the error; with one From and one To both counts are 1 and only that specific message
            // is cleared, leaving other validation errors in place.
            int fromCount = 0;
            int toCount = 0;
            foreach (var edgeAssoc in JunctionEdgeAssociations)
            {
              if (edgeAssoc.AssociationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity)
              {
                fromCount++;
              }
              else if (edgeAssoc.AssociationType ==
                       esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity)
              {
                toCount++;
              }
            }

            foreach (var edgeAssoc in JunctionEdgeAssociations)
            {
              if (fromCount > 1 || toCount > 1)
              {
                edgeAssoc.ValidationError = ModifyAssociationsRes.SingleToFromAllowedErrorMessage;
              }
              else if (edgeAssoc.ValidationError?.Contains(ModifyAssociationsRes.SingleToFromAllowedErrorMessage) == true)
              {
                edgeAssoc.ValidationError = null;
              }
            }
          }
        }
      }
    }

    #endregion private Event Handlers

    #region private Methods
    /// <summary>
    /// Rows must be selected, and rows whose OID is -1 are never flashed.
    /// </summary>
    private void FlashFeature()
    {
      if (IsSelected && _oid != -1)
      {
        _parentPane.FlashFeature(this);
      }
    }

    /// <summary>
    /// When NA returns an error flag, it is the sum of <see cref="AssociationErrorCodes"/>.
    /// Build a string based on which codes are set.
    /// </summary>
    /// <param name="errorCode"></param>
    /// <returns></returns>
    private string BuildErrorMessage(long errorCode)
    {
      // Walks all 64 bits of the code, lowest first: the mask starts at 1 and is shifted left
      // until it overflows to 0. Each set bit adds a line with the bit index and its message.
      // Example: code 5 has bits 0 and 2, giving lines for BET_invalid_data_type and
      // BET_subtype_fail.
      long testErrorCode = 1;
      int bitPowerLevel = 0;
      string errorMessage = null;

      do
      {
        if ((errorCode & testErrorCode) > 0)
        {
          // A bit with no enum member, such as 12, gets its index followed by an empty message.
          errorMessage += $"{bitPowerLevel}: {GetErrorMessageFromCode(bitPowerLevel)}\n";
        }

        // Move to the next power of 2.
        bitPowerLevel += 1;
        testErrorCode <<= 1;
      } while (testErrorCode != 0L);

      // Null when no bit is set; otherwise the trailing newline is trimmed.
      return errorMessage?.Trim();
    }

    /// <summary>
    /// Maps a bit index to its resource text by enum member; indices with no member fall to default
    /// and return null.
    /// </summary>
    private string GetErrorMessageFromCode(int code)
    {
      try
      {
        switch ((AssociationErrorCodes)code)
        {
          case AssociationErrorCodes.BET_invalid_data_type:
            return ModifyAssociationsRes.AssociationError_InvalidDataType;
          case AssociationErrorCodes.BET_empty_geometry:
            return ModifyAssociationsRes.AssociationError_EmptyGeometry;
          case AssociationErrorCodes.BET_subtype_fail:
            return ModifyAssociationsRes.AssociationError_SubtypeFail;
          case AssociationErrorCodes.BET_discriminator_fail:
            return ModifyAssociationsRes.AssociationError_DiscriminatorFail;
          case AssociationErrorCodes.BET_line_vertices:
            return ModifyAssociationsRes.AssociationError_LineVertices;
          case AssociationErrorCodes.BET_line_within_tolerance:
            return ModifyAssociationsRes.AssociationError_LineWithinTolerance;
          case AssociationErrorCodes.BET_geometry_error:
            return ModifyAssociationsRes.AssociationError_GeometryError;
          case AssociationErrorCodes.BET_standalone_junction:
            return ModifyAssociationsRes.AssociationError_StandaloneJunction;
          case AssociationErrorCodes.BET_no_junction_edge_rule:
            return ModifyAssociationsRes.AssociationError_NoJunctionEdgeRule;
          case AssociationErrorCodes.BET_many_junction_edge_rules:
            return ModifyAssociationsRes.AssociationError_ManyJunctionEdgeRules;
          case AssociationErrorCodes.BET_edge_different_subtypes:
            return ModifyAssociationsRes.AssociationError_EdgeDifferentSubtypes;
          case AssociationErrorCodes.BET_missing_junction:
            return ModifyAssociationsRes.AssociationError_MissingJunction;
          case AssociationErrorCodes.BET_midspan_connectivity:
            return ModifyAssociationsRes.AssociationError_MidspanConnectivity;
          case AssociationErrorCodes.BET_no_containment_rule:
            return ModifyAssociationsRes.AssociationError_NoContainmentRule;
          case AssociationErrorCodes.BET_no_structural_attachment_rule:
            return ModifyAssociationsRes.AssociationError_NoStructuralAttachmentRule;
          case AssociationErrorCodes.BET_multipart_line:
            return ModifyAssociationsRes.AssociationError_MultipartLine;
          case AssociationErrorCodes.BET_self_intersecting_line:
            return ModifyAssociationsRes.AssociationError_SelfIntersectingLine;
          case AssociationErrorCodes.BET_duplicate_vertices:
            return ModifyAssociationsRes.AssociationError_DuplicateVertices;
          case AssociationErrorCodes.BET_subtype_discriminator_out_of_range:
            return ModifyAssociationsRes.AssociationError_SubtypeDiscriminatorOutOfRange;
          case AssociationErrorCodes.BET_invalid_line_feature_discovered:
            return ModifyAssociationsRes.AssociationError_InvalidLineFeatureDiscovered;
          case AssociationErrorCodes.BET_stacked_point_features:
            return ModifyAssociationsRes.AssociationError_StackedPointFeatures;
          case AssociationErrorCodes.BET_invalid_device_feature_discovered:
            return ModifyAssociationsRes.AssociationError_InvalidDeviceFeatureDiscovered;
          case AssociationErrorCodes.BET_invalid_parent_subnetwork:
            return ModifyAssociationsRes.AssociationError_InvalidParentSubnetwork;
          case AssociationErrorCodes.BET_disjoint_subnetwork:
            return ModifyAssociationsRes.AssociationError_DisjointSubnetwork;
          case AssociationErrorCodes.BET_inconsistent_subnetwork_name:
            return ModifyAssociationsRes.AssociationError_InconsistentSubnetworkName;
          case AssociationErrorCodes.BET_inconsistent_parent_subnetwork_name:
            return ModifyAssociationsRes.AssociationError_InconsistentParentSubnetworkName;
          case AssociationErrorCodes.BET_association_missing_endpoints:
            return ModifyAssociationsRes.AssociationError_AssociationMissingEndpoints;
          case AssociationErrorCodes.BET_error_setting_weight_values:
            return ModifyAssociationsRes.AssociationError_ErrorSettingWeightValues;
          case AssociationErrorCodes.BET_inconsistent_controller_assetgroup_assettype:
            return ModifyAssociationsRes.AssociationError_InconsistentControllerAssetGroupAssetType;
          case AssociationErrorCodes.BET_containment_error:
            return ModifyAssociationsRes.AssociationError_ErrorWithContainment;
          case AssociationErrorCodes.BET_structural_attachment_error:
            return ModifyAssociationsRes.AssociationError_ErrorWithStructuralAttachment;
          case AssociationErrorCodes.BET_invalid_line_terminal:
            return ModifyAssociationsRes.AssociationError_InvalidLineTerminal;
          case AssociationErrorCodes.BET_midspan_tap_connectivity:
            return ModifyAssociationsRes.AssociationError_ErrorMidspanTap;
          case AssociationErrorCodes.BET_midspan_terminal_connectivity:
            return ModifyAssociationsRes.AssociationError_ErrorMidspanTerminal;
          case AssociationErrorCodes.BET_invalid_terminal_configuration:
            return ModifyAssociationsRes.AssociationError_ErrorInvalidTerminalConfig;
          case AssociationErrorCodes.BET_invalid_junction_feature_discovered:
            return ModifyAssociationsRes.AssociationError_InvalidJunctionFeatureDiscovered;
          case AssociationErrorCodes.BET_invalid_junction_object_discovered:
            return ModifyAssociationsRes.AssociationError_InvalidJunctionObjectDiscovered;
          case AssociationErrorCodes.BET_invalid_edge_object_discovered:
            return ModifyAssociationsRes.AssociationError_InvalidEdgeObjectDiscovered;
          case AssociationErrorCodes.BET_self_intersecting_edge_object:
            return ModifyAssociationsRes.AssociationError_SelfIntersectingEdgeObject;
          case AssociationErrorCodes.BET_stacked_junction_objects:
            return ModifyAssociationsRes.AssociationError_StackedJunctionObjects;
          default:
            return null;
        }
      }
      catch (InvalidCastException)
      {
        return null;
      }
    }

    //keep this method aligned with the back end implementation, which is in NAFacilityDatasetInfo::ValidateUnitIdProperties
    private void ValidateUnitIds(bool isNew = false)
    {
      // make sure this is telco data first
      if (!IsTelco || _parentFeature?.IsTelco != true)
      {
        // Non-telco rows and rows without a telco parent, including the top-level row, return here
        // and keep any earlier ValidationError.
        return;
      }

      // Each total counts units inclusively and is 0 when either end is 0; for example 3..6 gives
      // 4 and 0..6 gives 0. The checks below compare this row's edited ranges with its original
      // range and with the parent's range.
      int assetTotal = _lastUnit == 0 || _firstUnit == 0 ? 0 : _lastUnit - _firstUnit + 1;
      int originalAssetTotal = _originalFeature.lastUnit == 0 || _originalFeature.firstUnit == 0 ? 0 : _originalFeature.lastUnit - _originalFeature.firstUnit + 1;
      int toTotal = _toLastUnit == 0 || _toFirstUnit == 0 ? 0 : _toLastUnit - _toFirstUnit + 1;
      int fromTotal = _fromLastUnit == 0 || _fromFirstUnit == 0 ? 0 : _fromLastUnit - _fromFirstUnit + 1;
      int JETotal = JELastUnit == 0 || JEFirstUnit == 0 ? 0 : JELastUnit - JEFirstUnit + 1;
      int parentAssetTotal = _parentFeature.LastUnit == 0 || _parentFeature.FirstUnit == 0 ? 0 : _parentFeature.LastUnit - _parentFeature.FirstUnit + 1;

      // if parent is a unit container and child is a new feature
      if (IsJunctionUnitContainer || _parentFeature.IsJunctionUnitContainer)
      {
        // Unit-container branch. For junction-junction rows each last unit must be at or past this
        // row's FirstUnit and at or past its own first unit.
        if (AssociationType == esriUtilityNetworkAssociationType.esriUNATJunctionJunctionConnectivity)
        {
          if (FromLastUnit < FirstUnit || FromLastUnit < FromFirstUnit
          || ToLastUnit < FirstUnit || ToLastUnit < ToFirstUnit)
          {
            ValidationError = ModifyAssociationsRes.UnitIdConflictMessage;
            return;
          }

          // from next unit cannot be greater than next unit if the jj is a unit container
          if (IsJunctionUnitContainer)
          {
            // When this row is the container, the side it owns must end before its NextUnit.
            // Example: NextUnit 10 and from 7..10 give 7 + 4 = 11, which is rejected; from 6..9
            // gives 10 and passes.
            if (JJIsFrom && FromFirstUnit + fromTotal > NextUnit)
            {
              ValidationError = ModifyAssociationsRes.UnitIdsMustBeLessThanNextUnitMessage;
              return;
            }
            else if (!JJIsFrom && ToFirstUnit + toTotal > NextUnit)
            {
              ValidationError
                = ModifyAssociationsRes.UnitIdsMustBeLessThanNextUnitMessage;
              return;
            }
          }

          // from next unit cannot be greater than next unit if the jj parent is a unit container
          if (_parentFeature.IsJunctionUnitContainer)
          {
            // When the parent is the container, the parent's side is checked against the parent's
            // NextUnit instead.
            if (JJIsFrom && ToFirstUnit + toTotal > _parentFeature.NextUnit)
            {
              ValidationError = ModifyAssociationsRes.UnitIdsMustBeLessThanNextUnitMessage;
              return;
            }
            else if (!JJIsFrom && FromFirstUnit + fromTotal > _parentFeature.NextUnit)
            {
              ValidationError = ModifyAssociationsRes.UnitIdsMustBeLessThanNextUnitMessage;
              return;
            };
          }
        }
        else if (IsJunctionUnitContainer)
        {
          if (AssociationType == esriUtilityNetworkAssociationType.esriUNATContainment)
          {
            // A containment child that is itself a unit container conflicts when the parent has a
            // first unit set and it lies below this row's NextUnit.
            if (_parentFeature.FirstUnit != -1 && _parentFeature.FirstUnit < NextUnit)
            {
              ValidationError = ModifyAssociationsRes.UnitIdConflictMessage;
              return;
            }
          }
          else if (AssociationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity
            || AssociationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity)
          {
            // next unit is set from the server in the preupdate method
            if (NextUnit <= 1 || JEFirstUnit + JETotal > NextUnit)
            {
              // A NextUnit of 1 or less is rejected outright; otherwise the JE range must end
              // before NextUnit. Example: JE 3..5 gives 3 + 3 = 6, which passes with NextUnit 6
              // and fails with NextUnit 5.
              ValidationError = ModifyAssociationsRes.UnitIdsMustBeLessThanNextUnitMessage;
              return;
            }
          }
        }
        else if (_parentFeature.IsJunctionUnitContainer)
        {
          if (AssociationType == esriUtilityNetworkAssociationType.esriUNATContainment)
          {
            // assets must belong to different unit containers
            // we just show a validation warning when changing the association type of an existing  association
            if (!_parentFeature.CheckUnitContainerMapping(this))
            {
              // The same mapping conflict is an error for a new row and only a warning for an
              // existing one; either way validation stops here.
              if (isNew)
              {
                ValidationError = ModifyAssociationsRes.UnitIdConflictMessage;
                return;
              }
              else
              {
                ValidationWarningMessage = ModifyAssociationsRes.UnitIdConflictMessage;
                return;
              }
            }
          }
          else if (AssociationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity
            || AssociationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity)
          {
            // next unit is set from the server in the preupdate method
            if (_parentFeature.NextUnit <= 1 || JEFirstUnit + JETotal > _parentFeature.NextUnit)
            {
              ValidationError = ModifyAssociationsRes.UnitIdsMustBeLessThanNextUnitMessage;
              return;
            }
          }
        }

        // if we got this far it should be valid
        ValidationError = null;
        // Reaching this point in the unit-container branch clears both messages, and the sibling
        // checks below are skipped.
        ValidationWarningMessage = null;
        return;
      }

      // all assoc types are siblings and need to be compared to parent and themselves when they are created or taken off of a unit container
      // now the terminal matters for JJs so that we actually restrict the user from making impossible edits
      if (_associationType == esriUtilityNetworkAssociationType.esriUNATJunctionJunctionConnectivity)
      {
        // Non-container junction-junction rows: when the row is new or not the original from end,
        // the from side is held against the parent and the to side against this row's original
        // range; the else branch checks the mirrored layout.
        if (EditState == EditState.New || !JJIsFrom) // new features will have JJIsFrom == false always
        {
          // cannot be less than parent and siblings first units
          if (FromLastUnit < _parentFeature.FirstUnit || FromLastUnit < FromFirstUnit
            || ToLastUnit < FirstUnit || ToLastUnit < ToFirstUnit)
          {
            ValidationError = ModifyAssociationsRes.UnitIdConflictMessage;
            return;
          }
          else if (_toFirstUnit < _originalFeature.firstUnit
            || _toFirstUnit > _originalFeature.firstUnit + originalAssetTotal)
          {
            ValidationError = ModifyAssociationsRes.ToSideAvailableUnitsError;
            return;
          }
          else if (_fromFirstUnit < _parentFeature.FirstUnit || _fromFirstUnit > _parentFeature.FirstUnit + parentAssetTotal)
          {
            ValidationError = ModifyAssociationsRes.FromSideAvailableUnitsError;
            return;
          }

          // Totals must fit as well. Example: parent 1..8, original 1..4, from 1..8 and to 3..6:
          // to has 4 units and 4 + 3 = 7 exceeds 1 + 4, so the to-side error is raised.
          if (toTotal > originalAssetTotal || toTotal + _toFirstUnit > _originalFeature.firstUnit + originalAssetTotal)
          {
            ValidationError = ModifyAssociationsRes.ToSideAvailableUnitsError;
            return;
          }
          // we allow this on port group jjs (connector junctions) and all new jj to ensure users can create connections between port groups
          else if (fromTotal > parentAssetTotal || fromTotal > originalAssetTotal && !IsConnectorJunction
            || fromTotal + _fromFirstUnit > _parentFeature.FirstUnit + parentAssetTotal)
          {
            // Because && binds tighter than ||, connector junctions are spared only the check
            // against the original total; the parent total and the end-of-range checks still
            // apply.
            ValidationError = ModifyAssociationsRes.FromSideAvailableUnitsError;
            return;
          }
        }
        else
        {
          // cannot be less than parent and siblings first units
          if (FromLastUnit < FirstUnit || FromLastUnit < FromFirstUnit
            || ToLastUnit < _parentFeature.FirstUnit || ToLastUnit < ToFirstUnit)
          {
            // Mirrored layout: the from side is checked against this row's original range and the
            // to side against the parent's, with the same two messages reused.
            ValidationError = ModifyAssociationsRes.UnitIdConflictMessage;
            return;
          }
          // ensure from in available range
          if (_fromFirstUnit < _originalFeature.firstUnit
            || _fromFirstUnit > _originalFeature.firstUnit + originalAssetTotal)
          {
            ValidationError = ModifyAssociationsRes.ToSideAvailableUnitsError;
            return;
          }
          // ensure to is in available range
          else if (_toFirstUnit < _parentFeature.FirstUnit || _toFirstUnit > _parentFeature.FirstUnit + parentAssetTotal)
          {
            ValidationError = ModifyAssociationsRes.FromSideAvailableUnitsError;
            return;
          }

          if (fromTotal > originalAssetTotal || fromTotal + _fromFirstUnit > _originalFeature.firstUnit + originalAssetTotal)
          {
            ValidationError = ModifyAssociationsRes.ToSideAvailableUnitsError;
            return;
          }
          else if (toTotal > parentAssetTotal || toTotal > originalAssetTotal && !IsConnectorJunction
            || toTotal + _toFirstUnit > _parentFeature.FirstUnit + parentAssetTotal)
          {
            ValidationError = ModifyAssociationsRes.FromSideAvailableUnitsError;
            return;
          }
        }
      }
      else if (_associationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity
        || _associationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity)
      {
        // Edge rows are checked only as children.
        if (IsParent)
        {
          return;
        }
        // parent is an edge object
        if (_parentFeature.IsEdgeObject)
        {
          // Under an edge-object parent the JE range must lie inside this row's own
          // FirstUnit..LastUnit. Example: own 5..8 and JE 6..7 pass; a JE first unit of 4 fails
          // the first check.
          if (FirstUnit > 0 && (JEFirstUnit < 1 || JEFirstUnit < FirstUnit || JEFirstUnit > FirstUnit + assetTotal - 1))
          {
            ValidationError = ModifyAssociationsRes.FirstUnitAvailableUnitsMessage;
            return;
          }
          else if (LastUnit > 0 && (JETotal < 1 || JETotal > assetTotal || JETotal + JEFirstUnit > assetTotal + FirstUnit)
            && !(IsConnectionRecordType && FirstUnit == 0 && assetTotal == 0))
          {
            // A connection record with no units of its own is exempt from this end-of-range check.
            ValidationError = ModifyAssociationsRes.LastUnitAvailableUnitsMessage;
            return;
          }
        }
        else
        {
          // Under any other parent the JE first unit must fall inside the parent's range, except
          // when the parent is a connection record with no units.
          if (JEFirstUnit < 1 || JEFirstUnit < _parentFeature.FirstUnit
            || JEFirstUnit > _parentFeature.FirstUnit + parentAssetTotal - 1)
          {
            if (!_parentFeature.IsConnectionRecordType || _parentFeature.FirstUnit != 0 || parentAssetTotal != 0)
            {
              ValidationError = ModifyAssociationsRes.FirstUnitAvailableUnitsMessage;
              return;
            }
          }
          // Example: parent 1..12 and own 1..4; JE 5..8 has 4 units and 4 + 5 = 9 stays within 13,
          // so it passes, while JE 10..13 reaches 14 and fails.
          if (JETotal < 1 || JETotal > assetTotal || JETotal > parentAssetTotal || JETotal + JEFirstUnit > parentAssetTotal + _parentFeature.FirstUnit)
          {
            ValidationError = ModifyAssociationsRes.LastUnitAvailableUnitsMessage;
            return;
          }
        }
      }

      //if it's not one of those two cases OR it passed all the checks above, clear out the validation error
      ValidationError = null;
      // Clearing here also clears messages for types with no checks, such as containment or
      // attachment outside the unit-container branch.
      ValidationWarningMessage = null;
    }

    /// <summary>
    /// CheckUnitContainerMapping enforces that one asset belongs to only one container.
    /// </summary>
    /// <param name="child"></param>
    /// <returns></returns>
    private bool CheckUnitContainerMapping(AssociationFeatureViewModel child)
    {
      // Called on the parent with a child row; true means no conflict and is also returned
      // whenever the check does not apply.
      if (child.FirstUnit <= 0)
      {
        return true; // can't apply to a unit container that has no unit Ids
      }
      // n+ containers can't apply to a unit container if the parent is not a unit container
      // always return true here to let that message show
      if (!IsJunctionUnitContainer || !child.IsUnitIdentifiable)
      {
        return true;
      }
      if (child.AssociationType != esriUtilityNetworkAssociationType.esriUNATContainment)
      {
        return true;
      }

      // Units already held by contained siblings that are not deleted and have a first unit of 1
      // or more.
      HashSet<int> containerUnits = new ();
      // Ends as the largest unit collected, or int.MinValue when no sibling contributed any; only
      // whether it is positive is used below.
      int smallestContainerFirstUnit = int.MinValue;

      // count all other containers
      foreach (var container in ContainsAssociations)
      {
        if (container.FirstUnit >= 1 && container.EditState != EditState.Deleted)
        {
          for (int i = container.FirstUnit; i <= container.LastUnit; i++)
          {
            containerUnits.Add(i);
            if (i > smallestContainerFirstUnit)
            {
              smallestContainerFirstUnit = i;
            }
          }
        }
      }

      // check if the child's units are already taken
      for (int i = child.FirstUnit; i <= child.LastUnit; i++)
      {
        // Example: a sibling holds 1..4 and the child asks for 3..5; unit 3 is taken, so the
        // mapping fails.
        if (containerUnits.Contains(i))
        {
          return false;
        }
      }

      // if other unit containers are assigned in this parent
      if (smallestContainerFirstUnit > 0)
      {
        return true;
      }

      // With no sibling containers the child must start at or after this parent's NextUnit:
      // NextUnit 5 with child first unit 3 fails, with 6 passes.
      if (child.FirstUnit < NextUnit)
      {
        return false;
      }
      return true;
    }
    #endregion private Methods

    #region Internal Methods

    public override string ToString()
    {
      return _layerName + " - " + _displayName;
    }

    /// <summary>
    /// A null map member is stored and returns at once, leaving LayerName and the CanOpenTable
    /// notification as they were.
    /// </summary>
    public void SetMapMember(MapMember mapMember)
    {
      _mapMember = mapMember;
      if (_mapMember == null)
      {
        return;
      }
      NotifyPropertyChanged(nameof(CanOpenTable));
      if (mapMember != null)
      {
        LayerName = mapMember.Name;
      }
      // Layers inside a subtype group layer are named as group name, a colon, then layer name.
      if (mapMember is Layer layer && layer.Parent is SubtypeGroupLayer subLayer)
      {
        LayerName = subLayer.Name + @" : " + mapMember.Name;
      }
    }

    public bool CanZoomTo => MapMember != null && (MapMember is Layer);

    public bool CanOpenTable => MapMember != null;

    /// <summary>
    /// Only rows without a map member that were visible at load can be resolved.
    /// </summary>
    public bool CanResolve => MapMember == null && _originalIsVisible;

    /// <summary>
    /// Picks the terminal this row uses: the from terminal for edge types, otherwise the terminal
    /// on this feature's own end, falling back to the first terminal. EditState is put back
    /// afterwards because setting SelectedTerminal would otherwise mark an unchanged row Modified.
    /// </summary>
    public void SetMatchingTerminal()
    {
      var currentEditState = EditState;
      int thisTerminalId = _fromTerminalID;
      if (_associationType != esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity &&
          _associationType != esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity)
      {
        thisTerminalId = IsFromAssociation ? _fromTerminalID : _toTerminalID;
      }

      SelectedTerminal = Terminals.FirstOrDefault(t => t.ID == thisTerminalId) ?? Terminals.FirstOrDefault();
      EditState = currentEditState;
    }

    /// <summary>
    /// Builds the record sent back from the edited fields. Terminals still at -1 are filled in,
    /// from with the parent-side terminal and to with the selected terminal, and unit values of 0
    /// or less become -1. layerID comes from the current map member, not the value loaded at
    /// construction, and is -1 without one.
    /// </summary>
    public virtual AssociatedMapFeature Association()
    {
      var association = new AssociatedMapFeature
      {
        displayName = _displayName,
        globalID = _globalID,
        isVisible = _isVisible,
        OID = _oid,
        networkSourceID = _networkSourceID,
        fromNetworkSourceID = _fromNetworkSourceID,
        toNetworkSourceID = _toNetworkSourceID,
        subtype = _subtype,
        terminalID = SelectedTerminal?.ID ?? _defaultTerminalValue,
        tableName = _layerName,
        assetType = _assetType,
        associationRecordID = _associationRecordID,
        isContainerType = _isContainerType,
        percentAlong = _percentAlong,
        associationType = (int)_associationType,
        fromTerminalID = _fromTerminalID != _defaultTerminalValue ? _fromTerminalID : _parentConnectedTerminalID,
        toTerminalID = _toTerminalID != _defaultTerminalValue ? _toTerminalID : SelectedTerminal?.ID ?? _defaultTerminalValue,
        fromGlobalID = _fromGlobalID,
        toGlobalID = _toGlobalID,
        firstUnit = _firstUnit,
        lastUnit = _lastUnit,
        fromFirstUnit = _fromFirstUnit > 0 ? _fromFirstUnit : _defaultTerminalValue,
        fromLastUnit = _fromLastUnit > 0 ? _fromLastUnit : _defaultTerminalValue,
        toFirstUnit = _toFirstUnit > 0 ? _toFirstUnit : _defaultTerminalValue,
        toLastUnit = _toLastUnit > 0 ? _toLastUnit : _defaultTerminalValue
      };
      if (_mapMember != null)
      {
        association.layerID = ((IInternalMapMember)_mapMember).ID;
      }
      else
      {
        association.layerID = -1;
      }
      return association;
    }

    /// <summary>
    /// Return true if child added.  Using ready message to convey add status.
    /// </summary>
    /// <param name="child"></param>
    /// <returns></returns>
    public Tuple<bool, string> AddAssociationChild(AssociationFeatureViewModel child, bool isNewRecord = true)
    {
      // Files a child under this parent. Returns false with a message when refused, where a null
      // message means a silent refusal, and true with null when added; duplicate and limit checks
      // run only for new records.
      const esriUtilityNetworkAssociationType fromEdgeType =
          esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity;
      const esriUtilityNetworkAssociationType toEdgeType =
          esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity;
      const esriUtilityNetworkAssociationType jjType =
          esriUtilityNetworkAssociationType.esriUNATJunctionJunctionConnectivity;
      // To-edge children are treated as From-edge for keying and filing, so both directions share
      // one set and one list.
      var associationType = child.AssociationType == toEdgeType ? fromEdgeType : child.AssociationType;

      // A feature cannot be its own child unless this parent is telco.
      if (GlobalID == child.GlobalID && !IsTelco)
      {
        return new Tuple<bool, string>(false, null);
      }

      if (!_allAssocationGuids.ContainsKey(associationType))
      {
        _allAssocationGuids[associationType] = new HashSet<object>();
      }

      // check for duplicates
      if (isNewRecord)
      {
        // For a new junction-junction child the terminals are tried in order, written to the
        // backing field so no change event fires, until one gives a key not yet used; the child
        // keeps that terminal. A telco parent skips the search, while a non-telco parent refuses a
        // child with no terminals or with every key taken.
        if (associationType == jjType && child.EditState == EditState.New)
        {
          bool foundOK = IsTelco;
          foreach (var terminal in child.Terminals)
          {
            if (foundOK)
              break;
            child._selectedTerminal = terminal;
            if (!_allAssocationGuids[associationType].Contains((child.GlobalID, child._parentConnectedTerminalID,
             child.SelectedTerminal)))
            {
              foundOK = true;
              break;
            }
          }
          if (!foundOK)
            return new Tuple<bool, string>(false, null);
        }
        else if (!IsJunction && associationType == fromEdgeType && child.EditState == EditState.New)
        {
          // no new to/from edges allowed if there are 2 pre-existing edges - one to and one from
          if (JunctionEdgeAssociations.Count > 1)
          {
            // A non-junction parent takes at most two junction-edge children.
            return new Tuple<bool, string>(false, ModifyAssociationsRes.ToFromLimitError);
          }

          // if there is 1 pre-existing edge with the same to-from edge setting
          // then change the current edge to the opposite setting
          if (JunctionEdgeAssociations.Count == 1 && JunctionEdgeAssociations.First().ToFromAssociationSelection.AssociationType ==
              child.ToFromAssociationSelection.AssociationType)
          {
            // Example: the existing edge is To and the new child is also To, so the child is
            // switched to From. The child is not yet in AllAssociations, so this parent's handler
            // does not see the switch.
            child.ToFromAssociationSelection = child.ToFromAssociationTypes.First(t => t.AssociationType != child.ToFromAssociationSelection.AssociationType);
          }
        }
        else if (_isJunction && child._isJunction && associationType == esriUtilityNetworkAssociationType.esriUNATContainment)
        {
          // junction containers can't have more than one parent
          if (child.IsFromAssociation)
          {
            // A from-side junction containment child is refused when ContainedInAssociations
            // already holds a junction.
            foreach (var parent in ContainedInAssociations)
            {
              if (parent._isJunction)
              {
                return new Tuple<bool, string>(false, ModifyAssociationsRes.CommitError_JunctionContainer2Parents);
              }
            }
          }
        }
        else if (associationType == fromEdgeType && child.EditState == EditState.New && child.IsSpatialLine)
        {
          // Reached for a junction parent: a new edge child on a line layer is refused.
          return new Tuple<bool, string>(false, ModifyAssociationsRes.ToJunctionSelectionError);
        }
      }

      // The key is recorded before filing; for non-new records no duplicate check ran, and the
      // HashSet ignores a repeated key.
      if (associationType == jjType)
      {
        _allAssocationGuids[associationType].Add((child.GlobalID, child._parentConnectedTerminalID, child.SelectedTerminal));
      }
      else
      {
        _allAssocationGuids[associationType].Add(child.GlobalID);
      }

      AllAssociations.Add(child);
      // Filing uses the folded type, so To-edge children land in JunctionEdgeAssociations through
      // the From-edge case.
      switch (associationType)
      {
        case esriUtilityNetworkAssociationType.esriUNATJunctionJunctionConnectivity:
          JunctionJunctionAssociations.Add(child);
          break;
        case esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity:
        case esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity:
          JunctionEdgeAssociations.Add(child);
          break;
        case esriUtilityNetworkAssociationType.esriUNATJunctionEdgeMidspanConnectivity:
          JunctionEdgeMidspanAssociations.Add(child);
          break;
        case esriUtilityNetworkAssociationType.esriUNATAttachment:
          {
            // Attachment and containment rows go to one of two lists by which end the child is; a
            // child that is neither end stays only in AllAssociations.
            if (child.IsFromAssociation)
            {
              AttachedToAssociations.Add(child);
            }
            else if (child.IsToAssociation)
            {
              AttachedAssociations.Add(child);
            }
            break;
          }
        case esriUtilityNetworkAssociationType.esriUNATContainment:
          {
            if (child.IsFromAssociation)
            {
              ContainedInAssociations.Add(child);
            }
            else if (child.IsToAssociation)
            {
              ContainsAssociations.Add(child);
            }
            break;
          }
      }

      return new Tuple<bool, string>(true, null);
    }

    public void RemoveAssociationChild(AssociationFeatureViewModel child)
    {
      // Uses the child's current type; both edge directions share one list, so a to/from switch
      // after adding still finds the child.
      switch (child.AssociationType)
      {
        case esriUtilityNetworkAssociationType.esriUNATJunctionJunctionConnectivity:
          JunctionJunctionAssociations.Remove(child);
          break;
        case esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity:
        case esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity:
          JunctionEdgeAssociations.Remove(child);
          break;
        case esriUtilityNetworkAssociationType.esriUNATJunctionEdgeMidspanConnectivity:
          JunctionEdgeMidspanAssociations.Remove(child);
          break;
        case esriUtilityNetworkAssociationType.esriUNATAttachment:
          {
            if (child.IsFromAssociation)
            {
              if (AttachedToAssociations.Contains(child))
              {
                AttachedToAssociations.Remove(child);
              }
            }
            else if (child.IsToAssociation)
            {
              if (AttachedAssociations.Contains(child))
              {
                AttachedAssociations.Remove(child);
              }
            }
            break;
          }
        case esriUtilityNetworkAssociationType.esriUNATContainment:
          {
            if (child.IsFromAssociation)
            {
              ContainedInAssociations.Remove(child);
            }
            else if (child.IsToAssociation)
            {
              ContainsAssociations.Remove(child);
            }
            break;
          }
      }

      // Removing from AllAssociations fires AllAssociationsOnCollectionChanged, which unsubscribes
      // the child and removes its plain GlobalID; the lines below remove the key again, which for
      // junction-junction rows is the tuple.
      AllAssociations.Remove(child);
      const esriUtilityNetworkAssociationType fromEdgeType =
          esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity;
      const esriUtilityNetworkAssociationType toEdgeType =
          esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity;
      const esriUtilityNetworkAssociationType jjType =
          esriUtilityNetworkAssociationType.esriUNATJunctionJunctionConnectivity;
      if (child.AssociationType == fromEdgeType || child.AssociationType == toEdgeType)
      {
        _allAssocationGuids[fromEdgeType].Remove(child.GlobalID);
      }
      else if (child.AssociationType == jjType)
      {
        _allAssocationGuids[child.AssociationType].Remove((child.GlobalID, child._parentConnectedTerminalID, child.SelectedTerminal));
      }
      else
      {
        _allAssocationGuids[child.AssociationType].Remove(child.GlobalID);
      }
    }

    /// <summary>
    /// Empties each per-type key set that has a child in it, then every child list.
    /// </summary>
    public void ClearChildren()
    {
      // Unsubscribing here is needed because Clear raises a Reset event that
      // AllAssociationsOnCollectionChanged ignores.
      foreach (var child in AllAssociations)
      {
        child.PropertyChanged -= AssociationOnPropertyChanged;
        if (child.AssociationType is
            esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity or
            esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity)
        {
          _allAssocationGuids[esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity]?.Clear();
        }
        else
        {
          _allAssocationGuids[child.AssociationType]?.Clear();
        }
      }

      AllAssociations.Clear();
      AttachedAssociations.Clear();
      AttachedToAssociations.Clear();
      ContainedInAssociations.Clear();
      ContainsAssociations.Clear();
      JunctionJunctionAssociations.Clear();
      JunctionEdgeAssociations.Clear();
      JunctionEdgeMidspanAssociations.Clear();
    }

    /// <summary>
    /// Checks whether firstUnit..lastUnit is still free on this top-level telco feature for the
    /// given child, counting units used by the other junction-junction and junction-edge children.
    /// </summary>
    public bool AreUnitsAvailable(int firstUnit, int lastUnit, AssociationFeatureViewModel child)
    {
      if (!IsParent)
      {
        return false;
      }

      if (!IsTelco)
      {
        return false;
      }

      if (FirstUnit < 0 || LastUnit < 0)
      {
        return false;
      }

      // Connection records skip every range check.
      if (IsConnectionRecordType)
      {
        return true;
      }

      // Example: parent 1..8 has 8 units; a request for 1..10 has 10 and is refused, as is any
      // request whose last unit is below 1.
      int totalMissingUnits = lastUnit - firstUnit + 1;
      int totalParentUnits = LastUnit - FirstUnit + 1;

      if (lastUnit < 1 || totalMissingUnits > totalParentUnits)
      {
        return false;
      }

      // associated map features with FAMOIDs should not be checked
      // if the association type does not start with FaMO
      if (child.AssociationType != esriUtilityNetworkAssociationType.esriUNATJunctionJunctionConnectivity
        && child.AssociationType != esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity
        && child.AssociationType != esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity)
      {
        // Only junction-junction and junction-edge children can be checked; other types are
        // reported unavailable.
        return false;
      }

      // create availability arrays
      var assetTotal = LastUnit - FirstUnit + 1;

      // 0 is not an available unit, and the entire list should not be marked available initially
      var jjFromUnitAvailable = new bool[LastUnit + 1];
      // Each array is indexed by unit number up to the parent's LastUnit; index 0 and units below
      // FirstUnit stay false and the rest start free.
      jjFromUnitAvailable[0] = false;
      for (int i = Math.Max(FirstUnit, 1); i <= LastUnit; i++)
        jjFromUnitAvailable[i] = true;

      var jeFromUnitAvailable = new bool[LastUnit + 1];
      jeFromUnitAvailable[0] = false;
      for (int i = Math.Max(FirstUnit, 1); i <= LastUnit; i++)
        jeFromUnitAvailable[i] = true;

      var jeToUnitAvailable = new bool[LastUnit + 1];
      jeToUnitAvailable[0] = false;
      for (int i = Math.Max(FirstUnit, 1); i <= LastUnit; i++)
        jeToUnitAvailable[i] = true;

      // loop through all jj assoc, remove arrays that are not available
      foreach (var assoc in JunctionJunctionAssociations)
      {
        // Other junction-junction children block their from range, capped at LastUnit; the child
        // itself is skipped so its current range does not block itself.
        if (assoc != child && assoc.FromFirstUnit > 0)
        {
          // remove only from units if child is not in collection already
          for (int i = assoc.FromFirstUnit; i <= assoc.FromLastUnit; i++)
          {
            if (i > LastUnit)
            {
              // stop loop if past the parent's last unit
              break;
            }
            jjFromUnitAvailable[i] = false;
          }
        }
      }

      // loop through all je associations, remove unavailable arrays
      foreach (var assoc in JunctionEdgeAssociations)
      {
        if (assoc != child)
        {
          // Edge children block units in the from or the to array according to their direction.
          var isFrom = assoc.AssociationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity;
          for (var i = assoc.JEFirstUnit; i <= assoc.JELastUnit; i++)
          {
            // remove all units here
            if (isFrom)
              jeFromUnitAvailable[i] = false;
            else
              jeToUnitAvailable[i] = false;
          }
        }
      }

      // A firstUnit of 0 or less passes with no per-unit check. Example: parent 1..8 with a
      // sibling junction-junction holding 3..4; a junction-junction request for 4..5 fails at unit
      // 4, while 5..6 passes.
      if (firstUnit > 0)
      {
        if (child.AssociationType == esriUtilityNetworkAssociationType.esriUNATJunctionJunctionConnectivity)
        {
          for (var i = firstUnit; i <= lastUnit; i++)
          {
            if (!jjFromUnitAvailable[i])
            {
              return false;
            }
          }
        }
        else if (child.AssociationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity)
        {
          for (var i = firstUnit; i <= lastUnit; i++)
          {
            if (!jeFromUnitAvailable[i])
            {
              return false;
            }
          }
        }
        else if (child.AssociationType == esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity)
        {
          for (var i = firstUnit; i <= lastUnit; i++)
          {
            if (!jeToUnitAvailable[i])
            {
              return false;
            }
          }
        }
      }

      return true;
    }

    #endregion Internal Methods

    /// <summary>
    /// Bit positions read by BuildErrorMessage; members with no explicit value follow the previous
    /// one, so the first twelve take 0 to 11, and positions such as 12, 14 to 16 and 22 have no
    /// member.
    /// </summary>
    private enum AssociationErrorCodes
    {
      BET_invalid_data_type,
      BET_empty_geometry,
      BET_subtype_fail,
      BET_discriminator_fail,
      BET_line_vertices,
      BET_line_within_tolerance,
      BET_geometry_error,
      BET_standalone_junction,
      BET_no_junction_edge_rule,
      BET_many_junction_edge_rules,
      BET_edge_different_subtypes,
      BET_missing_junction,
      BET_midspan_connectivity = 13,
      BET_no_containment_rule = 17,
      BET_no_structural_attachment_rule,
      BET_multipart_line,
      BET_self_intersecting_line,
      BET_duplicate_vertices,
      BET_subtype_discriminator_out_of_range = 23,
      BET_invalid_line_feature_discovered = 24,
      BET_stacked_point_features = 25,
      BET_invalid_device_feature_discovered = 26,
      BET_invalid_parent_subnetwork = 27,
      BET_disjoint_subnetwork = 28,
      BET_inconsistent_subnetwork_name = 29,
      BET_inconsistent_parent_subnetwork_name = 30,
      BET_association_missing_endpoints = 31,
      BET_error_setting_weight_values = 32,
      BET_inconsistent_controller_assetgroup_assettype = 33,
      BET_containment_error = 34,
      BET_structural_attachment_error = 35,
      BET_invalid_line_terminal = 36,
      BET_midspan_tap_connectivity = 37,
      BET_midspan_terminal_connectivity = 38,
      BET_invalid_terminal_configuration = 39,
      BET_invalid_junction_feature_discovered = 40,
      BET_invalid_junction_object_discovered = 41,
      BET_invalid_edge_object_discovered = 42,
      BET_self_intersecting_edge_object = 43,
      BET_stacked_junction_objects = 44
    }
  }
}
