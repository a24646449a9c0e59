/*
 * Binding validation rule that accepts text parsing as an int and allows empty input unless
 * IsRequired is set.
 */
using System.Windows.Controls;
using System.Globalization;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Validation
{
  public class IntegerValidator : ValidationRule
  {
    public bool IsRequired
    {
      get { return _required; }
      set { _required = value; }
    }
    private bool _required;
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      if (value == null || value.ToString().Length == 0)
      {
        if (!_required)
          return new ValidationResult(true, null);
      }

      int point;
      // A non-string value becomes null and fails. "5.0", and values outside the int range such as
      // "2147483648", also fail.
      if (value == null || !int.TryParse(value as string, out point))
        return new ValidationResult(false, "The value is not a valid");

      return new ValidationResult(true, null);
    }
  }
}
