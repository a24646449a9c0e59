/*
 * Holds one pick from a fixed list of values for a connection dialog field: the constructor copies
 * the label, the list and the default from a ComboBoxPropertyInfo, and HasValue tells whether the
 * pick meets the field's requirement.
 */
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>A choice among fixed values of the connection dialog (for example the connection type).</summary>
  internal class ComboBoxProperty : ConnectionPropertyBase
  {
    private bool _isEnabled = true;
    private string _comboBoxLabel = string.Empty;
    private string _comboBoxVal = string.Empty;
    private ObservableCollection<string> _comboBoxValues = new ObservableCollection<string>();

    public ComboBoxProperty(ComboBoxPropertyInfo c, bool isEnabled = true)
    {
      // With a null info, the label, value and list all stay empty.
      if (c != null)
      {
        ComboBoxLabel = c.Key;
        // The same collection instance as the info's, so a change to either shows in both.
        _comboBoxValues = c.ComboBoxValues;
        ComboBoxVal = c.DefaultValue;
      }
      IsEnabled = isEnabled;
    }

    public override bool HasValue
    {
      // A required field with an empty default, for example, reads false until a value is picked.
      get { return !IsRequired || !string.IsNullOrEmpty(_comboBoxVal); }
    }

    public override bool IsEnabled
    {
      get { return _isEnabled; }
      set
      {
        if (_isEnabled == value) return;
        _isEnabled = value;
        NotifyPropertyChanged(() => IsEnabled);
      }
    }

    public string ComboBoxLabel
    {
      get { return _comboBoxLabel; }
      private set { SetProperty(ref _comboBoxLabel, value ?? string.Empty, () => ComboBoxLabel); }
    }

    public ObservableCollection<string> ComboBoxValues
    {
      get { return _comboBoxValues; }
    }

    public string ComboBoxVal
    {
      get { return _comboBoxVal; }
      // Null is stored as empty, so HasValue need only test for empty.
      set { SetProperty(ref _comboBoxVal, value ?? string.Empty, () => ComboBoxVal); }
    }
  }
}
