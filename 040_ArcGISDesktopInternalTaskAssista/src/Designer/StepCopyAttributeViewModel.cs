/*
 * View model for the designer page of a copy-attribute step action, which can be pre, exec or
 * post. It splits a TaskAssistantCopyAttribute into three editable parts: the selection set to
 * copy from, the map member table, and a list of attributes. PopulateActionItemFromUI writes those
 * parts into a new object. OnItemSet resets state and gathers map members from the step's active
 * map. ParseActionItem matches stored names against the InputSets and MapItems entries, so those
 * lists must be filled before it runs. Adding or editing an attribute opens a popup backed by
 * GetAttributeSetViewModel, and that popup's DialogResult change commits the attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Timers;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.TaskAssistant;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.TaskAssistant;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  internal class StepCopyAttributeViewModel : BaseActionDesignerItemViewModel
  {
    #region Private Properties

    /// <summary>
    /// One-shot timer that clears PopupStaysOpen 500 ms after an edit opens the popup.
    /// </summary>
    private System.Timers.Timer _popupTimer;
    /// <summary>
    /// While true, the InputTable setter ignores every assignment, so a table change during parsing
    /// or reset cannot clear the attribute list or mark the page dirty.
    /// </summary>
    private bool _ignore = false;
    private ComboBoxItem _inputSelection = null;
    private ObservableCollection<ComboBoxItem> _inputSets = null;
    private ComboBoxItem _inputTable = null;
    private List<ComboBoxItem> _mapItems = null;
    private List<TaskAssistantAttribute> _attributes = null;

    private RelayCommand _addAttributeCmd = null;
    private RelayCommand _editCmd = null;
    private RelayCommand _deleteCmd = null;
    private GetAttributeSetViewModel _attributeSetVM = null;
    private bool _attributeSetIsOpen = false;
    private bool _popupStaysOpen = false;

    #endregion

    #region Constructor

    internal StepCopyAttributeViewModel()
    {
      _awaitable = new Awaitable(@"StepCopyAttributeViewModel", true);
      // The popup close delay prevents the popup from opening and closing at the same time on edit
      _popupTimer = new System.Timers.Timer(500); // this is in msec
      // AutoReset is off, so each Start yields exactly one Elapsed callback.
      _popupTimer.AutoReset = false;
      _popupTimer.Elapsed += _popupTimer_Elapsed;
    }

    /// <summary>
    /// Typed view of the base _actionItem; it is null after ResetCopyAttribute or when the item is
    /// not a copy-attribute action.
    /// </summary>
    private TaskAssistantCopyAttribute _copyAttribute { get { return _actionItem as TaskAssistantCopyAttribute; } }

    #endregion

    #region Overrides

    /// <summary>
    /// Picks the page title from the action type; any other action type gets an empty title.
    /// </summary>
    public override string GetControlName()
    {
      switch (_actionType)
      {
        case StepActionType.PreCopyAttribute:
          return LocalResources.StepCopyAttributeViewRes.TitlePre;
        case StepActionType.ExecCopyAttribute:
          return LocalResources.StepCopyAttributeViewRes.TitleExec;
        case StepActionType.PostCopyAttribute:
          return LocalResources.StepCopyAttributeViewRes.TitlePost;
        default:
          return @"";
      }
    }

    /// <summary>
    /// Disconnects each lazily created command and clears its field, so a later read of the command
    /// property would create a fresh one.
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();
      if (_addAttributeCmd != null)
        _addAttributeCmd.Disconnect();
      _addAttributeCmd = null;
      if (_editCmd != null)
        _editCmd.Disconnect();
      _editCmd = null;
      if (_deleteCmd != null)
        _deleteCmd.Disconnect();
      _deleteCmd = null;
    }

    /// <summary>
    /// Resets the cached selections first and then rebuilds MapItems from the step's active map, so
    /// later lookups see the current map.
    /// </summary>
    protected override void OnItemSet()
    {
      this.NotifyPropertyChanged(@"Step");
      ResetCopyAttribute();
      Map map = TaskUtil.GetActiveMapFromStep(Step);
      CollectItemsFromMap(map);
    }

    protected override string SaveChangesMessage { get { return LocalResources.StepCopyAttributeViewRes.ApplyChangesMsg; } }
    protected override string SaveChangesTitle { get { return LocalResources.StepCopyAttributeViewRes.Title; } }

    /// <summary>
    /// Besides resetting, drops both cached lists and clears the dirty flag, so the page starts
    /// clean for the next item.
    /// </summary>
    protected override void Cleanup()
    {
      ResetCopyAttribute();
      if (_inputSets != null)
      {
        _inputSets.Clear();
        _inputSets = null;
      }
      if (_mapItems != null)
      {
        _mapItems.Clear();
        _mapItems = null;
      }
      _isDirty = false;
    }

    /// <summary>
    /// Both lookups match by ComboBoxItem Tag. SelectionName is compared with InputSets tags.
    /// MapMemberKey is resolved through the current symbol table to a parameter whose Path is
    /// compared with MapItems tags. An unknown key leaves the table unselected. Fields are assigned
    /// directly and _ignore is held, so nothing here marks the page dirty.
    /// </summary>
    protected override Task ParseActionItem()
    {
      _ignore = true;
      if (!String.IsNullOrEmpty(_copyAttribute.SelectionName))
      {
        this._inputSelection = InputSets.FirstOrDefault(item => item.Tag.ToString() == _copyAttribute.SelectionName);
      }
      if (!String.IsNullOrEmpty(_copyAttribute.MapMemberKey))
      {
        string key = _copyAttribute.MapMemberKey;
        if (TaskAssistantSymbolTable.CurrentSymbols.ContainsKey(key))
        {
          TaskAssistantParameter parameter = TaskAssistantSymbolTable.CurrentSymbols[key];
          this._inputTable = MapItems.FirstOrDefault(item => item.Tag.ToString() == parameter.Path);
        }
      }
      // ToList copies the action's attributes into a working list, so adds and deletes on this
      // page change only that list until the item is rebuilt.
      _attributes = _copyAttribute.Attributes.ToList();
      _ignore = false;
      _isDirty = false;
      return Task.FromResult(0);
    }

    /// <summary>
    /// Builds a fresh copy-attribute object from the current UI state. The table's tag path is
    /// turned into the key form stored in MapMemberKey, and the working attribute list is appended
    /// in order.
    /// </summary>
    protected override TaskAssistantXMLObject PopulateActionItemFromUI()
    {
      TaskAssistantCopyAttribute copyAttribute = new TaskAssistantCopyAttribute();
      if (null != InputSelection)
        copyAttribute.SelectionName = InputSelection.Tag.ToString();
      if (null != InputTable)
      {
        string mapMember = TaskUtil.TranslateURIToKey(InputTable.Tag.ToString());
        copyAttribute.MapMemberKey = mapMember;
      }
      foreach (TaskAssistantAttribute attribute in Attributes)
        copyAttribute.Attributes.Add(attribute);
      return copyAttribute;
    }

    #endregion

    #region Data Bound Properties

    /// <summary>
    /// Every assignment marks the page dirty, even one that repeats the current value.
    /// </summary>
    public ComboBoxItem InputSelection
    {
      get { return _inputSelection; }
      set
      {
        SetProperty(ref _inputSelection, value, () => InputSelection);
        _isDirty = true;
      }
    }

    /// <summary>
    /// Built lazily on first read and rebuilt after ResetCopyAttribute clears it. "all" is always
    /// left out, and "createdInStep" and "modifiedInStep" appear only for post actions. Named
    /// selection sets follow the predefined ones. Example: a pre action lists every predefined
    /// singular selection except those three, then every named set.
    /// </summary>
    public ObservableCollection<ComboBoxItem> InputSets
    {
      get
      {
        if (_inputSets == null)
        {
          // attribute sets that are close or pre/exec
          _inputSets = new ObservableCollection<ComboBoxItem>();
          foreach (KeyValuePair<string, string> entry in SelectionSets.PreDefinedSingularSelections)
          {
            bool include = true;
            if ((entry.Key == @"createdInStep") && (_actionType != StepActionType.PostCopyAttribute))
              include = false;
            if ((entry.Key == @"modifiedInStep") && (_actionType != StepActionType.PostCopyAttribute))
              include = false;
            if (entry.Key == @"all")
              include = false; // all doesn't apply here...
            if (include)
              _inputSets.Add(new ComboBoxItem { Content = entry.Value, Tag = entry.Key });
          }
          // other sets are named attribute sets
          foreach (string entry in SelectionSets.NamedSelectionSets)
            _inputSets.Add(new ComboBoxItem { Content = entry, Tag = entry });
        }
        return _inputSets;
      }
    }

    /// <summary>
    /// Re-selecting the same table does nothing. Switching from one table to another empties the
    /// attribute list, while the first choice made from no table keeps it. CanAddAttribute is
    /// re-announced because it depends on this field.
    /// </summary>
    public ComboBoxItem InputTable
    {
      get { return _inputTable; }
      set
      {
        if (_ignore)
          return;
        if (value == _inputTable)
          return;
        if (null != _inputTable)
        {
          _attributes.Clear();
          this.NotifyPropertyChanged(@"Attributes");
        }
        SetProperty(ref _inputTable, value, () => InputTable);
        _isDirty = true;
        this.NotifyPropertyChanged(@"CanAddAttribute");
      }
    }

    /// <summary>
    /// Both lists are exposed through ToObservableCollection rather than directly. The UI is
    /// refreshed by explicit MapItems and Attributes change notifications after each change to the
    /// backing lists.
    /// </summary>
    public ObservableCollection<ComboBoxItem> MapItems { get { return _mapItems.ToObservableCollection<ComboBoxItem>(); } }

    public ObservableCollection<TaskAssistantAttribute> Attributes { get { return _attributes.ToObservableCollection<TaskAssistantAttribute>(); } }

    #endregion

    #region Commands

    /// <summary>
    /// Created on first read; it can execute only while a table is chosen.
    /// </summary>
    public ICommand AddAttributeCommand
    {
      get
      {
        if (_addAttributeCmd == null)
          _addAttributeCmd = new RelayCommand(() => AddAttribute(), () => CanAddAttribute);
        return _addAttributeCmd;
      }
    }

    internal bool CanAddAttribute { get { return (null != _inputTable); } }

    /// <summary>
    /// Always executable; the command parameter is the attribute row to edit.
    /// </summary>
    public ICommand EditCommand
    {
      get
      {
        if (_editCmd == null)
          _editCmd = new RelayCommand((param) => EditAttribute(param), () => { return true; });
        return _editCmd;
      }
    }

    /// <summary>
    /// Always executable; the command parameter is the attribute row to remove.
    /// </summary>
    public ICommand DeleteCommand
    {
      get
      {
        if (_deleteCmd == null)
          _deleteCmd = new RelayCommand((param) => DeleteAttribute(param), () => { return true; });
        return _deleteCmd;
      }
    }

    #endregion

    #region Popup

    public GetAttributeSetViewModel AttributeSetVM
    {
      get { return _attributeSetVM; }
      set { SetProperty(ref _attributeSetVM, value, () => AttributeSetVM); }
    }

    public bool AttributeSetIsOpen
    {
      get { return _attributeSetIsOpen; }
      set { SetProperty(ref _attributeSetIsOpen, value, () => AttributeSetIsOpen); }
    }

    public bool PopupStaysOpen
    {
      get { return _popupStaysOpen; }
      set { SetProperty(ref _popupStaysOpen, value, () => PopupStaysOpen); }
    }

    /// <summary>
    /// Unhooks the handler so a discarded popup view model can no longer commit attributes, then
    /// stops the timer and clears the stay-open flag.
    /// </summary>
    internal void CleanupPopupControl()
    {
      if (null != AttributeSetVM)
        AttributeSetVM.PropertyChanged -= attributeSetVM_PropertyChanged;
      AttributeSetVM = null;
      _popupTimer.Stop();
      PopupStaysOpen = false;
    }

    private void _popupTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      PopupStaysOpen = false;
      _popupTimer.Stop();
    }

    /// <summary>
    /// Opens the popup for a new attribute by passing null as the attribute. Nothing happens when
    /// no table is chosen or its map member cannot be found in the step's active map.
    /// </summary>
    internal void AddAttribute()
    {
      if (null == _inputTable)
        return;
      MapMember memberInfo = TaskUtil.GetMapMemberFromActiveMapInStep(Step, _inputTable.Tag.ToString());
      if (null == memberInfo)
        return; // safety - should never be null
      // set up the popup page
      GetAttributeSetViewModel attributeVM = new GetAttributeSetViewModel(memberInfo, null);
      attributeVM.PropertyChanged += attributeSetVM_PropertyChanged;
      AttributeSetVM = attributeVM;
      AttributeSetIsOpen = true;
      PopupStaysOpen = false;
    }

    /// <summary>
    /// Only DialogResult changes matter, and only true commits. A new attribute is appended to the
    /// working list. In editing mode nothing is appended and only a refresh and the dirty flag
    /// follow. Any other result just closes the popup.
    /// </summary>
    private void attributeSetVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == @"DialogResult")
      {
        bool? result = AttributeSetVM.DialogResult;
        if (result.HasValue && result.Value)
        {
          TaskAssistantAttribute attribute = AttributeSetVM.Attribute;
          AttributeSetIsOpen = false;

          if (!AttributeSetVM.IsEditing)
            _attributes.Add(attribute);
          
          this.NotifyPropertyChanged(@"Attributes");
          _isDirty = true;
        }
        else
          AttributeSetIsOpen = false;
      }
    }

    /// <summary>
    /// PopupStaysOpen is raised before the popup opens, and the timer started in EditAttributeImpl
    /// lowers it again after 500 ms.
    /// </summary>
    internal void EditAttribute(object param)
    {
      PopupStaysOpen = true;
      EditAttributeImpl(param);
    }
    internal void EditAttributeImpl(object param)
    {
      if (null == _inputTable)
        return;
      MapMember memberInfo = TaskUtil.GetMapMemberFromActiveMapInStep(Step, _inputTable.Tag.ToString());
      if (null == memberInfo)
        return; // safety - should never be null
      // When the parameter is not an attribute, the cast yields null and the popup opens as if
      // adding a new attribute.
      TaskAssistantAttribute attribute = param as TaskAssistantAttribute;

      // set up the popup page
      GetAttributeSetViewModel attributeVM = new GetAttributeSetViewModel(memberInfo, attribute);
      attributeVM.PropertyChanged += attributeSetVM_PropertyChanged;
      AttributeSetVM = attributeVM;
      AttributeSetIsOpen = true;
      _popupTimer.Start();
    }

    /// <summary>
    /// List.Remove drops only the first equal entry and does nothing when the parameter is missing
    /// or not an attribute, yet the page is still marked dirty.
    /// </summary>
    internal void DeleteAttribute(object param)
    {
      TaskAssistantAttribute attribute = param as TaskAssistantAttribute;
      _attributes.Remove(attribute);
      _isDirty = true;
      this.NotifyPropertyChanged(@"Attributes");
    }

    #endregion

    #region Utility Functions

    /// <summary>
    /// Holds _ignore while clearing the action item, the cached selection sets and both choices;
    /// the attribute list and map items are left as they are.
    /// </summary>
    private void ResetCopyAttribute()
    {
      _ignore = true;
      _actionItem = null;
      if (_inputSets != null)
      {
        _inputSets.Clear();
        _inputSets = null;
      }
      _inputSelection = null;
      _inputTable = null;
      _ignore = false;
    }

    /// <summary>
    /// Always leaves a list in place, even when there is no map, so reads of MapItems do not meet a
    /// null list. It notifies once for the emptied list and again after filling it. Each entry uses
    /// the dictionary key as Tag, which ParseActionItem matches against parameter paths, and the
    /// value as the shown text.
    /// </summary>
    private void CollectItemsFromMap(ArcGIS.Desktop.Mapping.Map map)
    {
      if (_mapItems != null)
      {
        _mapItems.Clear();
        _mapItems = null;
      }
      _mapItems = new List<ComboBoxItem>();
      this.NotifyPropertyChanged(@"MapItems");
      if (map != null)
      {
        foreach (var entry in TaskUtil.CollectMapMemberDictionaryFromMap(map, true, true))
          _mapItems.Add(new ComboBoxItem { Content = entry.Value, Tag = entry.Key });
        this.NotifyPropertyChanged(@"MapItems");
      }
    }

    #endregion
  }
}
