using System.Windows.Controls;
using System.Globalization;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Validation
{
  /// <summary>
  /// Validation rule that rejects every value, returning a failed result with no error content.
  /// </summary>
  public class DummyValidator : ValidationRule
  {
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      return new ValidationResult(false, null);
    }
  }
}
