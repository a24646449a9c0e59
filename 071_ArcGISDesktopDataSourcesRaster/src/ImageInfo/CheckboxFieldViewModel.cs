/*
 * Holds one checkbox row: a string value and its checked flag, which it reports to an optional
 * parent whenever the flag is set through IsChecked.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Data.Common;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageInfo
{
  class CheckboxFieldViewModel : ViewModelBase
  {
    private bool _isChecked;

    public CheckboxFieldViewModel(ICheckboxFieldParent parentField, string value, bool isChecked)
    {
      _parent = parentField;
      Value = value;
      _isChecked = isChecked;
    }

    private ICheckboxFieldParent _parent;

    public string Value { get; set; }

    public bool IsChecked
    {
      get
      {
        return _isChecked;
      }
      set
      {
        this.SetProperty(ref _isChecked, value, () => IsChecked);
        if (_parent != null)
        {
          // Lets the parent update its all-selected state after each user toggle.
          _parent.CheckIfAllSelected();
        }
      }
    }

    /// <summary>
    /// Changes the flag without calling the parent, for bulk updates that the parent itself drives.
    /// </summary>
    public void SetIsChecked(bool isChecked)
    {
      _isChecked = isChecked;
      NotifyPropertyChanged("IsChecked");
    }
  }
}
