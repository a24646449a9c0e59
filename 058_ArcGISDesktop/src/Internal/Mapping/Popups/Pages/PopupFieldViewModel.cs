namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
  /// <summary>
  /// One row of a pop-up element's fields table: a field or expression name, whether the element
  /// shows it, and the parent list that hears of a change of selection.
  /// </summary>
  internal class PopupFieldViewModel : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
  {
    private readonly IPopupFieldParent _parent;
    private bool _isSelected;

    public PopupFieldViewModel(IPopupFieldParent parent, string fieldName, string displayName, bool isSelected)
    {
      _parent = parent;
      FieldName = fieldName;
      DisplayName = string.IsNullOrEmpty(displayName) ? fieldName : displayName;
      _isSelected = isSelected;
    }

    public string FieldName { get; set; }

    public string DisplayName { get; set; }

    public bool IsSelected
    {
      get { return _isSelected; }
      set
      {
        if (SetProperty(ref _isSelected, value, () => IsSelected))
          _parent?.OnFieldSelected(this, value);
      }
    }
  }
}
