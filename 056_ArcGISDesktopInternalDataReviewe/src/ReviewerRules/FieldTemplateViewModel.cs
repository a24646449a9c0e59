/*
 * One checkable entry in a layer's field list, with a label, a check state and an enabled state.
 * Each setter raises change notification through SetProperty, so BaseLRSLayerViewModel reacts to
 * check changes. A disabled entry is one the layer forces checked, such as the route ID field.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class FieldTemplateViewModel : ViewModelBase
  {
    public FieldTemplateViewModel(string label)
    {
      Label = label;
    }
    private bool _isChecked = false;
    /// <summary>
    /// Display name of the field.
    /// </summary>
    public string Label
    {
      get
      {
        return _label;
      }

      set
      {
        SetProperty(ref _label, value, () => Label);
      }
    }

    private string _label = "";

    /// <summary>
    /// boolean indicates if the field should be checked.
    /// </summary>
    public bool IsChecked
    {
      get
      {
        return _isChecked;
      }

      set
      {
        SetProperty(ref _isChecked, value, () => IsChecked);
      }
    }

    /// <summary>
    /// Enabled by default. The lock step disables an entry once it is forced checked.
    /// </summary>
    private bool _isEnabled = true;
    public bool IsEnabled
    {
      get
      {
        return _isEnabled;
      }

      set
      {
        SetProperty(ref _isEnabled, value, () => IsEnabled);
      }
    }
  }
}
