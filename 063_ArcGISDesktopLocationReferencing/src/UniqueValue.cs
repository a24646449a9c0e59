/*
 * Bindable list item for one unique value: Value holds the stored text and Name the label shown.
 * Each change raises PropertyChanged, so a checked list can track selection and error state.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// UI model for unique values.
  /// </summary>
  internal class UniqueValue : PropertyChangedBase
  {
    private bool _isChecked;

    private bool _hasError = false;

    private string _value = string.Empty;
    private string _name = string.Empty;

    /// <summary>
    /// The constructor writes the backing fields directly, so no change notice fires at creation;
    /// IsChecked and HasError start false.
    /// </summary>
    internal UniqueValue(string value, string name)
    {
      _value = value;
      _name = name;
    }

    public bool IsChecked
    {
      get { return _isChecked; }
      set { SetProperty(ref _isChecked, value, nameof(IsChecked)); }
    }

    public string Value
    {
      get { return _value; }
      set { SetProperty(ref _value, value, nameof(Value)); }
    }

    public string Name
    {
      get { return _name; }
      set { SetProperty(ref _name, value, nameof(Name)); }
    }

    public bool HasError
    {
      get { return _hasError; }
      set { SetProperty(ref _hasError, value, nameof(HasError)); }
    }
  }
}
