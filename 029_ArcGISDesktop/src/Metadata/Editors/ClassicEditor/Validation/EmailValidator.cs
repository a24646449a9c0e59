/*
 * Binding validation rule that checks a value against an e-mail pattern and allows empty input
 * unless IsRequired is set.
 */
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Validation
{
  public class EmailValidator : ValidationRule
  {
    public bool IsRequired
    {
      get { return _required; }
      set { _required = value; }
    }
    private bool _required;
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      string emailPattern = @"^[a-zA-Z][\w\.-]*[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$";

      // When the value is required, an empty string falls through and fails the pattern.
      if (value == null || value.ToString().Length == 0)
      {
        if (!_required)
          return new ValidationResult(true, null);
      }

      if (value == null || !Regex.IsMatch(value.ToString(), emailPattern))
        return new ValidationResult(false, "The value is not a valid e-mail address");

      return new ValidationResult(true, null);
    }
  }
}
