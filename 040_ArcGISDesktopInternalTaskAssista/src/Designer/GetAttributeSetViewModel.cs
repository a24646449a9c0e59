/*
 * Backs a dialog that creates or edits a TaskAssistantAttribute linking a map member field to an
 * attribute set name. In map-member mode the fields come from the given member. In map mode the
 * user picks a feature layer or standalone table, and the member key, tooltip and initial value
 * are saved as well. Fields load asynchronously from an Inspector schema; once a load ends, an
 * existing attribute's values are pushed into the bound properties on the UI thread. Commit writes
 * the choices back and sets DialogResult true, Cancel sets it false. Choosing a new map member
 * queues a field reload that callers can wait for through Await.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using ComboBoxItem = ArcGIS.Desktop.Framework.Contracts.ComboBoxItem;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  class GetAttributeSetViewModel : ViewModelBase
  {
    private ArcGIS.Desktop.Framework.RelayCommand _cancelCmd;
    #region Private Variables
    private bool _isEditing;
    private TaskAssistantAttribute _attribute;
    private bool _isUserAttribute;
    private bool? _dr;
    private ObservableCollection<ArcGIS.Desktop.Mapping.MapMember> _mapMembers;
    private ArcGIS.Desktop.Mapping.MapMember _mapMember;
    private List<ComboBoxItem> _fields;
    private ComboBoxItem _field;
    private string _attributeSetName;
    private string _initialValue;
    private string _tooltip;
    private ArcGIS.Desktop.Framework.RelayCommand _commitCmd;
    #endregion
    /// <summary>
    /// Collects queued background work such as field reloads so callers can await it through Await.
    /// </summary>
    private readonly Awaitable _awaitable;

    private GetAttributeSetViewModel() : base()
    {
      _awaitable = new Awaitable("GetAttributeSetViewModel", true);
      this._cancelCmd = new ArcGIS.Desktop.Framework.RelayCommand(() => { DialogResult = false; }, true);
    }
    internal GetAttributeSetViewModel(ArcGIS.Desktop.Mapping.MapMember mapMember, TaskAssistantAttribute attribute)
      : this()
    {
      _isUserAttribute = false;
      _isEditing = attribute != null;
      _attribute = attribute;
      // ContinueWith runs after the load ends whether it faulted or not; ParseAttribute must
      // follow the load so the stored field name can be matched against the loaded Fields.
      GetFieldsFromMapMember(mapMember).ContinueWith((task) =>
      {
        ParseAttribute(attribute);
      });
    }
    internal GetAttributeSetViewModel(ArcGIS.Desktop.Mapping.Map map, TaskAssistantAttribute attribute)
      : this()
    {
      _isUserAttribute = true;
      _isEditing = attribute != null;
      _attribute = attribute;
      // Only feature layers and standalone tables are offered as sources.
      _mapMembers = TaskUtil.ToObservableCollection<ArcGIS.Desktop.Mapping.MapMember>(TaskUtil.CollectMapMembersFromMap(map, true).Where(mm => mm is BasicFeatureLayer || mm is StandaloneTable));
      if (_attribute != null && //attribute exists
        !String.IsNullOrEmpty(_attribute.MapMemberKey)) //it has a key
      {
        // The member is preselected by looking up the key in the symbol table and matching its
        // Path to a member's URI string; with no entry or no match, _mapMember stays null and no
        // fields load.
        var key = _attribute.MapMemberKey;
        if (TaskAssistantSymbolTable.CurrentSymbols.ContainsKey(key))
        {
          var param = TaskAssistantSymbolTable.CurrentSymbols[key];
          _mapMember = MapMembers.FirstOrDefault(item => item.URI.ToString() == param.Path);
        }
      }
      GetFieldsFromMapMember(_mapMember).ContinueWith((task) =>
      {
        ParseAttribute(_attribute);
      });
    }
    #region UI Bound Properties
    public bool IsEditing { get { return _isEditing; } }
    internal TaskAssistantAttribute Attribute
    {
      get { return _attribute; }
      set
      {
        _attribute = value;
      }
    }
    public bool IsUserAttribute { get { return _isUserAttribute; } }
    public bool? DialogResult { get { return _dr; } set { SetProperty(ref _dr, value, nameof(DialogResult)); } }
    public ObservableCollection<ArcGIS.Desktop.Mapping.MapMember> MapMembers
    {
      get { return _mapMembers; }
    }
    public ArcGIS.Desktop.Mapping.MapMember MapMember
    {
      get { return _mapMember; }
      set
      {
        SetProperty(ref _mapMember, value, nameof(MapMember));
        // Old fields are dropped before the reload so the previous member's fields are not offered
        // while the new schema loads.
        _fields = null;
        Queue(GetFieldsFromMapMember(_mapMember));
        NotifyPropertyChanged(nameof(CanCommit));
      }
    }
    public ObservableCollection<ComboBoxItem> Fields
    {
      get
      {
        // A new collection is built on each read, so the view only sees changes after the Fields
        // change notification.
        return TaskUtil.ToObservableCollection<ComboBoxItem>(_fields);
      }
    }
    public ComboBoxItem Field
    {
      get { return _field; }
      set
      {
        SetProperty(ref _field, value, nameof(Field));
        NotifyPropertyChanged(nameof(CanCommit));
      }
    }
    public string AttributeSetName
    {
      get { return _attributeSetName; }
      set
      {
        SetProperty(ref _attributeSetName, value, nameof(AttributeSetName));
        NotifyPropertyChanged(nameof(CanCommit));
      }
    }
    public string InitialValue
    {
      get { return _initialValue; }
      set
      {
        SetProperty(ref _initialValue, value, nameof(InitialValue));
      }
    }
    public string Tooltip
    {
      get { return _tooltip; }
      set
      {
        SetProperty(ref _tooltip, value, nameof(Tooltip));
      }
    }
    /// <summary>
    /// In map mode a map member, a field and a set name are all required; otherwise only field and
    /// name. Tooltip and initial value are always optional.
    /// </summary>
    internal bool CanCommit
    {
      get
      {
        if (_isUserAttribute)
        {
          return _mapMember != null && _field != null && !String.IsNullOrEmpty(_attributeSetName);
        }
        return _field != null && !String.IsNullOrEmpty(_attributeSetName);
      }
    }
    #endregion
    #region UI Commands
    public ICommand CommitCommand
    {
      get
      {
        if (_commitCmd == null)
          _commitCmd = new ArcGIS.Desktop.Framework.RelayCommand(() => { CommitAttribute(); }, () => CanCommit, true);
        return _commitCmd;
      }
    }
    public ICommand CancelCommand
    {
      get { return _cancelCmd; }
    }
    #endregion
    #region Overrides
    public string CommitLabel
    {
      get
      {
        if (_attribute != null)
          return GetAttributeSetViewRes.UpdateLabel;
        return GetAttributeSetViewRes.AddLabel;
      }
    }
    #endregion

    #region Private Methods
    private async Task GetFieldsFromMapMember(ArcGIS.Desktop.Mapping.MapMember mapMember)
    {
      if (mapMember != null)
      {
        _fields = new List<ComboBoxItem>();
        var insp = new ArcGIS.Desktop.Editing.Attributes.Inspector();
        await insp.LoadSchemaAsync(mapMember);
        // Every schema attribute is tested, and blob, raster and geometry fields are left out of
        // the list.
        foreach (var attr in insp.Safe())
        {
          //Blobs, rasters and geometry cannot be assigned to.
          bool isSettable =
            (attr.FieldType != FieldType.Blob) &&
            (attr.FieldType != FieldType.Raster) &&
            (attr.FieldType != FieldType.Geometry);
          if (isSettable)
            _fields.Add(new ComboBoxItem() { Content = attr.FieldAlias, Tag = attr.FieldName });
        }
        // The inspector is cleared before Fields is announced, so bindings refresh only once the
        // list is complete.
        await insp.ClearAsync();
        NotifyPropertyChanged(nameof(Fields));
      }
    }
    private void ParseAttribute(TaskAssistantAttribute attribute)
    {
      if (attribute == null)
        return;

      TaskUtil.RunOnUIThread(() =>
      {
        if (!String.IsNullOrEmpty(attribute.FieldName))
        {
          // Match is case-insensitive on the field name; if that field is no longer in the schema,
          // Field becomes null and CanCommit is false.
          Field = Fields.FirstOrDefault(f => String.Compare(f.Tag.ToString(), attribute.FieldName, true) == 0);
        }
        if (!String.IsNullOrEmpty(attribute.Tooltip))
        {
          Tooltip = attribute.Tooltip;
        }
        if (!String.IsNullOrEmpty(attribute.InitialValue))
        {
          InitialValue = attribute.InitialValue;
        }
        if (!String.IsNullOrEmpty(attribute.AttributeSetName))
        {
          AttributeSetName = attribute.AttributeSetName;
        }
      });
    }
    /// <summary>
    /// Relies on CanCommit having ensured Field and, in map mode, MapMember are set. A new
    /// attribute is created when adding. In map-member mode the key, tooltip and initial value are
    /// left as they were.
    /// </summary>
    private void CommitAttribute()
    {
      if (_attribute == null)
        _attribute = new TaskAssistantAttribute();
      if (IsUserAttribute)
      {
        var key = TaskUtil.TranslateURIToKey(MapMember.URI.ToString());
        _attribute.MapMemberKey = key;
        _attribute.Tooltip = Tooltip;
        _attribute.InitialValue = InitialValue;
      }
      _attribute.FieldName = (string)Field.Tag;
      _attribute.FieldAlias = (string)Field.Content;
      _attribute.AttributeSetName = AttributeSetName;
      Attribute = _attribute; //for push.
      DialogResult = true;
    }
    #endregion

    #region Awaitable Operation
    /// <summary>
    /// Adds a task to the awaitable so a later Await call also waits for it.
    /// </summary>
    internal void Queue(Task t)
    {
      _awaitable.Queue(t);
    }

    internal Task Await()
    {
      return _awaitable.Await();
    }
    #endregion
  }
}
