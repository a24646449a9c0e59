/*
 * Extends the base name/value row with an editable flag, a tooltip and the value as first loaded,
 * so the PropertyValue setter can judge edits against it and set the inherited HasEdits flag.
 */
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;

namespace ArcGIS.Desktop.Catalog.Geodatabase.ParcelDataset
{
  class NameValuePairViewModelEx : NameValuePairViewModel
  {
    private bool _valueEditable;
    object _originalValue;

    private string _propertyTooltip = string.Empty;

    public override string PropertyValue
    {
      get
      {
        return _propertyValue;
      }
      set
      {
        // Edits are ignored when not editable or when only letter case changes. For an int
        // original, text that fails to parse is dropped and HasEdits follows numeric equality,
        // e.g. original 5 and input "05" stores "05" with HasEdits false; any other accepted
        // change, including clearing an int, sets HasEdits true and it stays true.
        if (ValueEditable && !_propertyValue.Equals(value, System.StringComparison.CurrentCultureIgnoreCase))
        {
          if ((_originalValue is int) && !string.IsNullOrEmpty(value))
          {
            int intValue;
            bool success = int.TryParse(value, out intValue);
            if (!success)
              return;
            this.HasEdits = intValue != (int)_originalValue;
          }
          else
          {
            if (!this.HasEdits)
              this.HasEdits = true;
          }
          SetProperty(ref _propertyValue, value, () => PropertyValue);
        }
      }
    }

    public string PropertyTooltip
    {
      get
      {
        return _propertyTooltip;
      }
      set
      {
        SetProperty(ref _propertyTooltip, value, () => PropertyTooltip);
      }
    }

    public bool ValueEditable
    {
      get
      {
        return _valueEditable;
      }
      set
      {
        _valueEditable = value;
      }
    }

    public object OriginalValue
    {
      get { return _originalValue; }
    }

    public NameValuePairViewModelEx(string name, string valueStr, string tooltip, object value, bool valueEditable)
      : base(name, valueStr, true)
    {
      _propertyTooltip = tooltip;
      _valueEditable = valueEditable;
      _originalValue = value;
    }
  }
}
