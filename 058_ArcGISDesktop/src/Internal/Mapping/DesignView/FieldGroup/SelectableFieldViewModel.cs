using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.FieldGroup
{
  /// <summary>A field of the table in the field groups dialog's add list, ticked or not.</summary>
  internal class SelectableFieldViewModel : ViewModelBase
  {
    private bool _isSelected;

    public SelectableFieldViewModel(FieldViewModel fieldVM, bool isSelected)
    {
      FieldVM = fieldVM;
      _isSelected = isSelected;
    }

    public FieldViewModel FieldVM { get; }

    public bool IsSelected
    {
      get { return _isSelected; }
      set { SetProperty(ref _isSelected, value, () => IsSelected); }
    }
  }
}
