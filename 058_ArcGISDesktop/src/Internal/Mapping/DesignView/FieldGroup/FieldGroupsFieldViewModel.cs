using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.FieldGroup
{
  /// <summary>One field of a field group, with its edit state in the group.</summary>
  internal class FieldGroupsFieldViewModel : ViewModelBase
  {
    private DesignViewEditState _editState = DesignViewEditState.Unchanged;
    private DesignViewEditState _stateBeforeDelete = DesignViewEditState.Unchanged;

    public FieldGroupsFieldViewModel(FieldViewModel fieldVM)
    {
      FieldVM = fieldVM;
    }

    public FieldViewModel FieldVM { get; }

    public string Name => FieldVM?.Name?.ToString();

    public DesignViewEditState EditState
    {
      get { return _editState; }
      set
      {
        if (value == DesignViewEditState.Deleted && _editState != DesignViewEditState.Deleted)
          _stateBeforeDelete = _editState;
        SetProperty(ref _editState, value, () => EditState);
      }
    }

    /// <summary>Takes back the removal of the field from its group.</summary>
    public void RestoreDeleted()
    {
      if (EditState == DesignViewEditState.Deleted)
        EditState = _stateBeforeDelete;
    }
  }
}
