/*
 * Wraps a name/value row of a property page so the value can be locked against edits and compared
 * with the value it was loaded with. The constructor passes the display string to the base class
 * and keeps a tooltip, the raw original value and an editable flag. The PropertyValue setter
 * ignores writes when the row is not editable; otherwise it sets HasEdits before storing the new
 * text and raising the change notice.
 */
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using System;


namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.ParcelDataset
{
    // An extension of NameValuePairViewModel to provide more capabilities to specify and track editable values.
    internal class NameValuePairViewModelEx : NameValuePairViewModel
    {
        private string _propertyTooltip = string.Empty;
        private bool _valueEditable;
        private object _originalValue;

        public override string PropertyValue
        {
            get
            {
                return _propertyValue;
            }
            set
            {
                if (ValueEditable)
                {
                    // A case-insensitive match with the current text counts as no change, so
                    // neither HasEdits nor the stored text moves.
                    if (!_propertyValue.Equals(value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // For an integer original, edits are judged by number: text that does not
                        // parse is dropped without being stored, and typing "007" over an original
                        // of 7 parses to 7, so HasEdits goes back to false.
                        if ((_originalValue is int) && !string.IsNullOrEmpty(value))
                        {
                            int parsedValue;
                            if (!int.TryParse(value, out parsedValue))
                            {
                                return;
                            }
                            this.HasEdits = parsedValue != (int)_originalValue;
                        }
                        else if (!this.HasEdits)
                        {
                            // Any other original type, or empty text, marks the row edited; this
                            // branch never clears the flag, even if the original text is typed
                            // back.
                            this.HasEdits = true;
                        }
                        SetProperty(ref _propertyValue, value, () => this.PropertyValue);
                    }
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
                SetProperty(ref _propertyTooltip, value, () => this.PropertyTooltip);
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
            get
            {
                return _originalValue;
            }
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
