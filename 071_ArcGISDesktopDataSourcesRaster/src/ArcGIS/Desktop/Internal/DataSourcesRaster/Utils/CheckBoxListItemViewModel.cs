using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Utils
{
  /// <summary>
  /// One row of a check box list: the label shown (Key), the value it stands for, whether it is
  /// checked and whether the row is selected. A click on the row's check box goes to the owner's
  /// handler (row, requested state, whether to apply it to all selected rows), which sets IsChecked.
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
      set { SetProperty(ref _isChecked, value, () => IsChecked); }
    }

    public bool IsSelected
    {
      get { return _isSelected; }
      set { SetProperty(ref _isSelected, value, () => IsSelected); }
    }

    /// <summary>
    /// Called by the row's check box; without a handler the row takes the state itself.
    /// </summary>
    public void OnCheckBoxClicked(bool check, bool useSelection)
    {
      if (_onCheckedHandler != null)
        _onCheckedHandler(this, check, useSelection);
      else
        IsChecked = check;
    }
  }
}
