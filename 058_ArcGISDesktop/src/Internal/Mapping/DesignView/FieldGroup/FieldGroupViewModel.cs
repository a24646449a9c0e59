using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.FieldGroup
{
  /// <summary>
  /// One field group of the field groups dialog over its model (name, fields, restrictive editing),
  /// with its edit state and validation text.
  /// </summary>
  internal class FieldGroupViewModel : ViewModelBase
  {
    private readonly FieldGroupModel _model;
    private DesignViewEditState _editState = DesignViewEditState.Unchanged;
    private bool _isNameInvalid;
    private bool _isReadOnly;
    private string _validationError = string.Empty;

    /// <summary>A new group under the default name, with no fields.</summary>
    public FieldGroupViewModel()
      : this(new FieldGroupModel(DesignViewRes.DefaultFieldGroupName, new ObservableCollection<FieldGroupsFieldViewModel>()))
    {
    }

    /// <summary>A group read from the schema.</summary>
    public FieldGroupViewModel(FieldGroupModel model)
    {
      _model = model;
      if (_model.Fields == null)
        _model.Fields = new ObservableCollection<FieldGroupsFieldViewModel>();
    }

    public FieldGroupModel Model => _model;

    public string Name
    {
      get { return _model.Name; }
      set
      {
        if (_model.Name == value)
          return;
        _model.Name = value;
        NotifyPropertyChanged(() => Name);
        if (EditState == DesignViewEditState.Unchanged)
          EditState = DesignViewEditState.Modified;
      }
    }

    public bool IsEditingRestrictive
    {
      get { return _model.IsEditingRestrictive; }
      set
      {
        if (_model.IsEditingRestrictive == value)
          return;
        _model.IsEditingRestrictive = value;
        NotifyPropertyChanged(() => IsEditingRestrictive);
        if (EditState == DesignViewEditState.Unchanged)
          EditState = DesignViewEditState.Modified;
      }
    }

    /// <summary>The group's fields in their order.</summary>
    public ObservableCollection<FieldGroupsFieldViewModel> SelectedFields => _model.Fields;

    public DesignViewEditState EditState
    {
      get { return _editState; }
      set { SetProperty(ref _editState, value, () => EditState); }
    }

    public bool IsNameInvalid
    {
      get { return _isNameInvalid; }
      set { SetProperty(ref _isNameInvalid, value, () => IsNameInvalid); }
    }

    public bool IsReadOnly
    {
      get { return _isReadOnly; }
      set { SetProperty(ref _isReadOnly, value, () => IsReadOnly); }
    }

    public string ValidationError
    {
      get { return _validationError; }
      set
      {
        if (SetProperty(ref _validationError, value, () => ValidationError))
          NotifyPropertyChanged(() => HasValidationError);
      }
    }

    public bool HasValidationError => !string.IsNullOrEmpty(_validationError);

    /// <summary>
    /// Adds a field the group does not hold yet as a new entry; a field removed earlier (still
    /// listed as deleted) comes back instead.
    /// </summary>
    public void AddField(FieldViewModel field)
    {
      if (field == null)
        return;
      var existing = SelectedFields.FirstOrDefault(f => f.FieldVM == field);
      if (existing != null)
      {
        if (existing.EditState == DesignViewEditState.Deleted)
        {
          existing.RestoreDeleted();
          MarkModified();
        }
        return;
      }
      SelectedFields.Add(new FieldGroupsFieldViewModel(field) { EditState = DesignViewEditState.New });
      MarkModified();
    }

    /// <summary>
    /// Removes a field: a field added since the group was read goes at once, another stays listed as
    /// deleted until the edits are saved.
    /// </summary>
    public void RemoveField(FieldGroupsFieldViewModel field)
    {
      if (field == null || !SelectedFields.Contains(field))
        return;
      if (field.EditState == DesignViewEditState.New)
        SelectedFields.Remove(field);
      else
        field.EditState = DesignViewEditState.Deleted;
      MarkModified();
    }

    /// <summary>Takes back the deletion of the group.</summary>
    public void RestoreDeleted()
    {
      if (EditState != DesignViewEditState.Deleted)
        return;
      EditState = (Name != _model.OriginalName || SelectedFields.Any(f => f.EditState != DesignViewEditState.Unchanged))
        ? DesignViewEditState.Modified : DesignViewEditState.Unchanged;
    }

    private void MarkModified()
    {
      if (EditState == DesignViewEditState.Unchanged)
        EditState = DesignViewEditState.Modified;
    }

    /// <summary>
    /// The base name if no group holds it, else the base name followed by the first number from 1
    /// that gives a name no group holds.
    /// </summary>
    public static string GenerateNewUniqueFieldGroupName(List<FieldGroupViewModel> fieldGroups, string baseName)
    {
      var names = new HashSet<string>((fieldGroups ?? new List<FieldGroupViewModel>()).Select(fg => fg.Name));
      if (!names.Contains(baseName))
        return baseName;
      int i = 1;
      while (names.Contains(baseName + i))
        i++;
      return baseName + i;
    }
  }
}
