/*
 * View models for one row per network feature in an association-editing list, plus a WPF
 * converter. SelectedItemViewModel copies the fields of an AssociatedMapFeature, works out which
 * terminal the row reports, and hands most commands to its parent OldModifyAssociationsViewModel,
 * which it also tells about edits and selection. SelectedChildViewModel adds visibility tracking
 * for child rows. Association() rebuilds an AssociatedMapFeature from the stored fields. Assigning
 * TerminalInfo builds the terminal name list and picks the selected index.
 * MultiBooleanVisibilityConverter ANDs several bound booleans, each optionally negated, into a
 * Visibility.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ServiceContracts;
using System.Linq.Expressions;
using System.Windows.Input;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Core.Data;
using System.Windows.Data;
using Geometry = ArcGIS.Core.Geometry;
using System.Globalization;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// Row for one feature: identity fields are readonly and set once by a constructor, while
  /// selection, delete marking and terminal choice can change and are reported to the parent view
  /// model.
  /// </summary>
  internal class SelectedItemViewModel : ViewModelBase
  {
    /// <summary>
    /// Sentinel for "no terminal assigned"; it is also compared against FindIndex results, which
    /// likewise return -1 when nothing is found.
    /// </summary>
    protected const int defaultTerminalValue = -1;
    public List<ServiceContracts.TerminalInfo> FeatureTerminalInfo = new List<ServiceContracts.TerminalInfo>();
    protected readonly OldModifyAssociationsViewModel _parent;
    protected RelayCommand _removeCommand;
    protected bool _originalIsVisible;
    protected readonly int _oid;
    protected readonly System.Guid _globalID;
    protected readonly System.Guid _associationRecordID = System.Guid.Empty;
    protected readonly int _assetType = -1;
    protected FeatureLayer _layer;
    protected bool _isSelected;
    protected bool _isMarkedForDelete;
    protected bool _isContainerType;
    protected string _layerName;
    public string _originalDisplayName;
    protected string _displayName;
    protected readonly int _subtype;
    protected readonly int _sourceID;
    protected bool _isParent = true;
    /// <summary>
    /// Set from the feature only by the first constructor; the copy constructor leaves it at -1 and
    /// stores the source terminal in _promotedTerminalID instead.
    /// </summary>
    protected readonly int _terminalID = defaultTerminalValue;
    private ObservableCollection<string> _terminalsList = new ObservableCollection<string>();
    private System.Collections.Generic.List<TerminalInfo> _terminalInfo = new List<TerminalInfo>();
    private int _selectedTerminalIndex;
    /// <summary>
    /// Holds a terminal id that the next TerminalInfo assignment turns into a preselected index; it
    /// is reset to -1 once it has been found.
    /// </summary>
    private int _promotedTerminalID = -1;

    /// <summary>
    /// Layer may be null, in which case the name comes from the feature's table name. IsSelected is
    /// set before _parent is assigned; this is harmless because FlashFeature reads _parent only
    /// when IsSelected is true.
    /// </summary>
    public SelectedItemViewModel(OldModifyAssociationsViewModel parent, FeatureLayer layer, AssociatedMapFeature feature)
    {
      _layer = layer;
      if (layer == null)
      {
        _layerName = feature.tableName;
      }
      else
        _layerName = layer.Name;
      IsSelected = false;
      _parent = parent;
      _oid = (int)feature.OID;
      _globalID = feature.globalID;

      _subtype = feature.subtype;
      _sourceID = feature.networkSourceID;
      _terminalID = feature.terminalID;
      _originalIsVisible = feature.isVisible;
      _assetType = feature.assetType;
      _associationRecordID = feature.associationRecordID;
      _isContainerType = feature.isContainerType;
    }

    /// <summary>
    /// Copies an existing row but moves its terminal into _promotedTerminalID, so the copy lists
    /// every terminal and preselects the old one once TerminalInfo is assigned. _isParent keeps its
    /// default of true.
    /// </summary>
    public SelectedItemViewModel(SelectedItemViewModel feature)
    {
      _layer = feature._layer;
      _layerName = feature._layerName;
      IsSelected = false;
      _parent = feature._parent;
      _oid = feature._oid;
      _globalID = feature._globalID;
      _subtype = feature._subtype;
      _sourceID = feature._sourceID;
      _promotedTerminalID = feature._terminalID;
      _originalIsVisible = feature._originalIsVisible;
      _displayName = feature._displayName;
      _originalDisplayName = feature._originalDisplayName;
      _assetType = feature._assetType;
      _associationRecordID = feature._associationRecordID;
      _isContainerType = feature.IsContainerType;
    }

    #region Commands
    public ICommand RemoveCommand
    {
      get
      {
        // Created on first access and cached, so bindings reuse one command instance.
        return _removeCommand ?? (_removeCommand = new RelayCommand(() =>
        {
          this.RemoveFeature();
        }, true));
      }
    }
    /// <summary>
    /// The remaining commands return the parent's instances, so every row shares the same command
    /// objects.
    /// </summary>
    public ICommand FlashSelectedItemCommand
    {
      get
      {
        return this._parent.FlashSelectedItemCommand;
      }
    }
    public ICommand ZoomToSelectedItemCommand
    {
      get
      {
        return this._parent.ZoomToSelectedItemCommand;
      }
    }
    public ICommand PanToSelectedItemCommand
    {
      get
      {
        return this._parent.PanToSelectedItemCommand;
      }
    }
    public ICommand PopUpSelectedItemsCommand
    {
      get
      {
        return this._parent.PopUpSelectedItemsCommand;
      }
    }
    public ICommand MapSelectSelectedItemsCommand
    {
      get
      {
        return this._parent.MapSelectSelectedItemsCommand;
      }
    }
    public ICommand MapUnselectSelectedItemsCommand
    {
      get
      {
        return this._parent.MapUnselectSelectedItemsCommand;
      }
    }
    public ICommand RemoveSelectedItemsCommand
    {
      get
      {
        return this._parent.RemoveSelectedItemsCommand;
      }
    }
    public ICommand OpenTableSelectedItemCommand
    {
      get
      {
        return this._parent.OpenTableSelectedItemCommand;
      }
    }
    public ICommand ResolveLayerSelectedItemsCommand
    {
      get
      {
        return this._parent.ResolveLayerSelectedItemsCommand;
      }
    }
    public ICommand ModifyAssociationsSelectedItem
    {
      get
      {
        return this._parent.ModifyAssociationsSelectedItem;
      }
    }
    #endregion Commands

    #region Properties

    public int OID
    {
      get
      {
        return _oid; ;
      }
    }
    public System.Guid GlobalID
    {
      get
      {
        return _globalID;
      }
    }
    public System.Guid AssociationRecordID
    {
      get
      {
        return _associationRecordID;
      }
    }
    public int AssetType
    {
      get
      {
        return _assetType;
      }
    }
    public FeatureLayer Layer
    {
      get
      {
        return _layer; ;
      }
    }
    public bool IsSelected
    {
      get
      {
        return _isSelected;
      }
      set
      {
        // FlashFeature runs only when the value actually changes.
        if (SetProperty(ref _isSelected, value, () => IsSelected))
        {
          FlashFeature();
        }
      }
    }
    public bool IsMarkedForDelete
    {
      get
      {
        return _isMarkedForDelete;
      }
      set
      {
        SetProperty(ref _isMarkedForDelete, value, () => IsMarkedForDelete);
        // The parent is told about edits on every assignment, even when the value is unchanged.
        _parent.FlagHasEdits();
      }
    }
    public bool IsParent
    {
      get { return _isParent; }
    }
    public bool IsContainerType
    {
      get
      {
        return _isContainerType;
      }
    }

    /// <summary>
    /// Promotion is blocked while the attachments pane shows, while the parent has pending edits,
    /// and for the parent row itself. In the containment pane only container-type features can be
    /// promoted. Children clear _isParent, so only they can return true.
    /// </summary>
    public bool CanPromote
    {
      get
      {
        if (_parent.CanShowAttachmentsPane || _parent.HasEdits || IsParent)
        {
          return false;
        }
        if (_parent.CanShowContainmentPane && !IsContainerType)
        {
          return false;
        }
        return true;
      }
    }

    public string LayerName
    {
      get
      {
        return _layerName; ;
      }
      set
      {
        SetProperty(ref _layerName, value, () => LayerName);
      }
    }
    public string DisplayName
    {
      get
      {
        return _displayName; ;
      }
      set
      {
        SetProperty(ref _displayName, value, () => DisplayName);
      }
    }
    public int Subtype
    {
      get
      {
        return _subtype;
      }
    }
    public int SourceID
    {
      get
      {
        return _sourceID;
      }
    }

    /// <summary>
    /// Resolution order: an assigned terminal wins, then a lone terminal, then the selected index.
    /// Example: two terminals with ids 1 and 2, no assigned terminal, SelectedTerminalIndex 1, so
    /// the result is 2. Without terminal info the result is _terminalID, possibly -1.
    /// </summary>
    public int TerminalID
    {
      get
      {
        if (_terminalInfo.Count > 0)
        {
          if (_terminalID != defaultTerminalValue)
          {
            return _terminalID;
          }
          else if (_terminalInfo.Count == 1)
          {
            return _terminalInfo.First().id;
          }
          else if (SelectedTerminalIndex != defaultTerminalValue)
          {
            return _terminalInfo[SelectedTerminalIndex].id;
          }
        }
        return _terminalID;
      }
    }

    public ObservableCollection<string> TerminalsList
    {
      get
      {
        // Recreated if null, so bindings never receive null.
        if (_terminalsList == null)
        {
          _terminalsList = new ObservableCollection<string>();
        }

        return _terminalsList;
      }
    }

    /// <summary>
    /// Replaces the terminal data and rebuilds the name list. It raises both change notifications
    /// itself and writes _selectedTerminalIndex directly, so the SelectedTerminalIndex setter and
    /// its child reload do not run here.
    /// </summary>
    public System.Collections.Generic.List<TerminalInfo> TerminalInfo
    {
      get { return _terminalInfo; }
      set
      {
        _terminalInfo = value;
        _terminalsList = new ObservableCollection<string>();


        // If any entry is a single terminal, the list stays empty in both branches.
        if (_terminalID != defaultTerminalValue)
        {
          // For features with a terminal already set, list only that terminal
          if (!_terminalInfo.Exists((TerminalInfo item) => item.isSingleTerminal))
          {
            int index = _terminalInfo.FindIndex((TerminalInfo item) => item.id == _terminalID);

            // If the assigned id is not among the terminals, the list stays empty.
            if (index != -1)
            {
              _terminalsList.Add(_terminalInfo.ElementAt(index).name);
            }          
          }
        }
        // For junctions having edge terminal disallowed, only single terminal item is sent.
        else if (!_terminalInfo.Exists((TerminalInfo item) => item.isSingleTerminal))
        {
          foreach (TerminalInfo info in _terminalInfo)
            _terminalsList.Add(info.name);
        }

        NotifyPropertyChanged(() => TerminalsList);

        // Keeps the index in range. Example: a stored index of 3 with two names becomes 0, and an
        // empty list sets it to -1.
        if (_terminalsList.Count > 0)
        {
          if ((_selectedTerminalIndex < 0) || (_selectedTerminalIndex > (_terminalsList.Count - 1)))
          {
            // default is first item in list
            _selectedTerminalIndex = 0;
          }
        }
        else
          _selectedTerminalIndex = -1;

        // terminalID has changed
        if (_promotedTerminalID != defaultTerminalValue)
        {
          // If the promoted id is not found, it is kept so that a later assignment can still apply
          // it.
          int index = _terminalInfo.FindIndex((TerminalInfo item) => item.id == _promotedTerminalID);
          if (index != defaultTerminalValue)
          {
            _selectedTerminalIndex = index;
            _promotedTerminalID = defaultTerminalValue;
          }
        }
        NotifyPropertyChanged(() => SelectedTerminalIndex);
      }
    }

    /// <summary>
    /// For the parent row, any assignment, even an unchanged one, passes a
    /// FillExistingChildren(true) call to NAFacilityUtil.NonAwaitCall so the children are reloaded
    /// for the chosen terminal.
    /// </summary>
    public int SelectedTerminalIndex
    {
      get { return _selectedTerminalIndex; }
      set
      {
        SetProperty(ref _selectedTerminalIndex, value, () => SelectedTerminalIndex);
        if (IsParent)
        {
          // reload children with terminal restrictions
          NAFacilityUtil.NonAwaitCall(() => _parent.FillExistingChildren(true));
        }
      }
    }
    #endregion Properties

    #region Methods
    private void FlashFeature()
    {
      // Rows with an OID of -1 are never flashed.
      if (IsSelected && _oid != -1)
      {
        // flash the selected feature
        this._parent.FlashFeature(this.Association());
      }
    }
    /// <summary>
    /// Acts as a toggle: a row already marked for deletion is unmarked, otherwise the parent
    /// decides how to remove it.
    /// </summary>
    private void RemoveFeature()
    {
      if (IsMarkedForDelete)
      {
        IsMarkedForDelete = false;
      }
      else
      {
        this._parent.RemoveFeature(this);
      }
    }
    /// <summary>
    /// A null layer leaves the previous LayerName in place.
    /// </summary>
    public void SetLayer(FeatureLayer layer)
    {
      _layer = layer;

      NotifyPropertyChanged(() => CanOpenTable);

      if (layer != null)
        LayerName = layer.Name;
    }

    /// <summary>
    /// Builds a new contract object each call. It uses the original display name and visibility,
    /// resolves the terminal through TerminalID, and sends layerID -1 when there is no layer.
    /// </summary>
    internal virtual ServiceContracts.AssociatedMapFeature Association()
    {
      ServiceContracts.AssociatedMapFeature assoc = new ServiceContracts.AssociatedMapFeature();
      assoc.displayName = _originalDisplayName;

      assoc.globalID = _globalID;
      assoc.isVisible = _originalIsVisible;

      if (_layer != null)
        assoc.layerID = ((IInternalMapMember)_layer).ID;
      else
        assoc.layerID = -1;
      assoc.OID = _oid;
      assoc.networkSourceID = _sourceID;
      assoc.subtype = _subtype;
      assoc.terminalID = TerminalID;
      assoc.tableName = _layerName;
      assoc.assetType = _assetType;
      assoc.associationRecordID = _associationRecordID;
      assoc.isContainerType = _isContainerType;

      return assoc;
    }

    #endregion Methods

    #region External Commands calls
    public bool CanZoomTo
    {
      get
      {
        return (Layer == null ? false : true);
      }
    }
    public bool CanOpenTable
    {
      get
      {
        return (Layer == null ? false : true);
      }
    }

    /// <summary>
    /// True only for a row that has no layer but whose feature was visible, meaning a layer could
    /// be looked up for it.
    /// </summary>
    public bool CanResolve
    {
      get
      {
        return ((Layer == null) && _originalIsVisible) ? true : false;
      }
    }
    #endregion External Commands calls
  }
  /// <summary>
  /// Child row in the association list, adding a visibility flag that can be edited and compared
  /// against its original value.
  /// </summary>
  internal sealed class SelectedChildViewModel : SelectedItemViewModel
  {
    public SelectedChildViewModel(OldModifyAssociationsViewModel parent, FeatureLayer layer, AssociatedMapFeature feature, bool isNew, bool isContentType)
      : base(parent, layer, feature)
    {
      // Assigned first because the IsVisible setter reads IsNew to decide whether to flag edits.
      IsNew = isNew;
      _originalIsVisible = feature.isVisible;
      _isContent = feature.isContent;
      _isContainerType = feature.isContainerType;
      // Example: a new feature added as content (isContent false, isContentType true, isNew true)
      // starts hidden. Existing content keeps its original visibility.
      if (_isContent)
      {
        IsVisible = _originalIsVisible;
      }
      else if (isContentType & isNew)
      {
        // content features are visible by default
        // if something is added to a container as content, default to not visible when adding
        IsVisible = false;
      }
      else
        IsVisible = _originalIsVisible;

      _isContentType = isContentType;
      // Cleared after the base constructor, which is what allows CanPromote to return true for
      // children.
      _isParent = false;


      // Values will have changed after default initialization in base constructor.
      NotifyPropertyChanged(() => CanZoomTo);
      NotifyPropertyChanged(() => CanOpenTable);
      NotifyPropertyChanged(() => CanPromote);
    }
    public bool IsNew { get; set; }

    /// <summary>
    /// True only for an existing child whose current visibility differs from its original value;
    /// new children always report false.
    /// </summary>
    public bool VisibilityUpdated()
    {
      return ((IsNew == true) || (_originalIsVisible == IsVisible)) ? false : true;
    }

    #region Properties
    public bool IsVisible
    {
      get
      {
        return _isVisible;
      }
      set
      {
        // Changes to new children are not flagged as edits.
        SetProperty(ref _isVisible, value, () => IsVisible);
        if (!IsNew)
          _parent.FlagHasEdits();
      }
    }
    public bool IsContentType
    {
      get
      {
        return _isContentType;
      }
    }

    #endregion Properties

    #region Methods
    /// <summary>
    /// Replaces the original visibility written by the base class with the current one.
    /// </summary>
    internal override ServiceContracts.AssociatedMapFeature Association()
    {
      ServiceContracts.AssociatedMapFeature assoc = base.Association();
      assoc.isVisible = _isVisible;
      return assoc;
    }
    #endregion Methods
    #region Members
    private bool _isContent;
    private bool _isVisible;
    private bool _isContentType;
    #endregion Members
  }

  /// <summary>
  /// Returns Visible only when every bound value is true after optional per-value negation; any
  /// mismatch or non-boolean collapses the element.
  /// </summary>
  internal class MultiBooleanVisibilityConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
    {
      // With no bound values the element is collapsed.
      if (values.Length == 0)
      {
        return Visibility.Collapsed;
      }

      // The parameter is a comma list such as "false,true". Tokens that fail to parse are dropped,
      // which can make the count differ from the number of values.
      List<bool> parameterList = new List<bool>();
      if (parameter is string parameterString)
      {
        string[] categories = parameterString.Split(',');
        foreach (string category in categories)
        {
          if (bool.TryParse(category, out bool value))
          {
            parameterList.Add(value);
          }
        }
      }

      // When a parameter list is given, it must have exactly one entry per value; otherwise the
      // element is collapsed.
      if (parameterList.Count != 0 && parameterList.Count != values.Length)
      {
        return Visibility.Collapsed;
      }

      bool negateSpecific = parameterList.Count != 0;

      List<bool> booleanList = new List<bool>();
      for (int i = 0; i < values.Length; i++)
      {
        // An unset value always ends up false: with negation on it becomes true and is then
        // negated, and without negation it becomes false, so the element collapses.
        if (values[i] == DependencyProperty.UnsetValue)
        {
          values[i] = negateSpecific && parameterList[i];
        }

        if (values[i] is bool inputBoolean)
        {
          // Example: values {true, false} with parameter "false,true" give {true, true}, so the
          // result is Visible.
          booleanList.Add(negateSpecific && parameterList[i] ? !inputBoolean : inputBoolean);
        }
        else
        {
          return Visibility.Collapsed;
        }
      }

      return booleanList.All((bool b) => b) ? Visibility.Visible : Visibility.Collapsed;
    }

    public object[] ConvertBack(object value, Type[] targetTypes,
        object parameter, CultureInfo culture)
    {
      // Only one-way conversion is supported; converting back throws.
      throw new NotImplementedException();
    }
  }
}
