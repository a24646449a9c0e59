using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  /// <summary>
  /// One value of a custom label scheme in the scheme dialog's list; the empty last row shows the add icon.
  /// </summary>
  internal class SchemeRow : PropertyChangedBase
  {
    private string _itemValue;
    private bool _isSelected;
    private Visibility _addVisibility = Visibility.Collapsed;

    public string ItemValue { get => _itemValue; set => SetProperty(ref _itemValue, value, () => ItemValue); }
    public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value, () => IsSelected); }
    public Visibility AddVisibility { get => _addVisibility; set => SetProperty(ref _addVisibility, value, () => AddVisibility); }
  }
}
