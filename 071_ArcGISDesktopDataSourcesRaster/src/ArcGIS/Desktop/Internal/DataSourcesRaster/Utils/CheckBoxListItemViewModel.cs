using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Utils
{
  /// <summary>
  /// One row of a check box list: the label shown (Key), the value it stands for, whether it is
  /// checked and whether the row is selected. Each change of IsChecked goes to the owner's handler
  /// (row, new state, whether the row is selected so the state applies to all selected rows); the
  /// handler may set other rows, and stops once no row changes.
  /// </summary>
  internal class CheckBoxListItemViewModel : ViewModelBase
  {
    private readonly Action<CheckBoxListItemViewModel, bool, bool> _onCheckedHandler;
    private bool _isChecked;
    private bool _isSelected;

    public CheckBoxListItemViewModel(string key, string value, Action<CheckBoxListItemViewModel, bool, bool> onCheckedHandler = null)
    {
      Key = key;
      Value = value;
      _onCheckedHandler = onCheckedHandler;
    }

    public string Key { get; }

    public string Value { get; }

    public bool IsChecked
    {
      get { return _isChecked; }
      set
      {
        if (SetProperty(ref _isChecked, value, () => IsChecked))
          _onCheckedHandler?.Invoke(this, value, IsSelected);
      }
    }

    public bool IsSelected
    {
      get { return _isSelected; }
      set { SetProperty(ref _isSelected, value, () => IsSelected); }
    }
  }
}
