/*
 * Binding validation rule that accepts a space-separated list of numbers, each parsed as a
 * floating-point value in a fixed English culture.
 */
using System;
using System.Windows.Controls;
using System.Globalization;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Validation
{
  public class DoubleListValidator : ValidationRule
  {
    public bool IsRequired
    {
      get { return _required; }
      set { _required = value; }
    }
    private bool _required;
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      // An empty value passes only when IsRequired is false; when it is required, the empty string
      // falls through and fails the next check.
      if (value == null || value.ToString().Length == 0)
      {
        if (!_required)
          return new ValidationResult(true, null);
      }

      // A non-string value gives null here and is rejected.
      string s = value as string;
      if (string.IsNullOrEmpty(s))
        return new ValidationResult(false, "The value is not a valid");

      var split = s.Split(' ');
      double d;
      foreach (string f in split)
      {
        if (!double.TryParse(f, NumberStyles.Float, culture_en, out d))
          return new ValidationResult(false, "The value is not a valid");
      }

      return new ValidationResult(true, null);
    }

    /// <summary>
    /// A fixed English culture makes '.' the decimal separator whatever the user's culture; with
    /// NumberStyles.Float "1.5 -2 3e4" passes but "1,5" fails, because thousands separators are not
    /// allowed.
    /// </summary>
    private static CultureInfo culture_en = CultureInfo.CreateSpecificCulture("en");

  }
}
