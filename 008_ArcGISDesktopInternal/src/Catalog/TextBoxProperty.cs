/*
 * Holds one labelled text value of the connection dialog, seeded from its info object, which also
 * says whether the field is required. Values are trimmed and null is stored as empty.
 */
namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>A free text field of the connection dialog (instance, data source, role ...).</summary>
  internal class TextBoxProperty : ConnectionPropertyBase
  {
    private bool _isEnabled = true;
    private string _textBoxLabel = string.Empty;
    private string _textBoxVal = string.Empty;

    public TextBoxProperty(TextBoxPropertyInfo t, bool isEnabled = true)
    {
      if (t != null)
      {
        TextBoxLabel = t.Key;
        TextBoxVal = t.DefaultValue;
        IsRequired = t.IsRequired;
      }
      IsEnabled = isEnabled;
    }

    public override bool HasValue
    {
      // When IsRequired is false the field always counts as filled; otherwise it needs a non-empty
      // trimmed value, so "  " fails.
      get { return !IsRequired || !string.IsNullOrEmpty(_textBoxVal); }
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

    public string TextBoxLabel
    {
      get { return _textBoxLabel; }
      private set
      {
        _textBoxLabel = value ?? string.Empty;
        NotifyPropertyChanged(() => TextBoxLabel);
      }
    }

    public string TextBoxVal
    {
      get { return _textBoxVal; }
      set
      {
        // Notifies on every assignment, even of the same text.
        _textBoxVal = value?.Trim() ?? string.Empty;
        NotifyPropertyChanged(() => TextBoxVal);
      }
    }
  }
}
