/*
 * WPF validation rule that accepts input only when it parses, under the binding culture, to a
 * number above zero. Text that is not numeric, and values at or below zero, fail with separate
 * resource messages.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.Control
{
  internal class PositiveNumberRule : ValidationRule
  {
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      var parsedInput = Double.NaN;

      try
      {
        parsedInput = Double.Parse(value.ToString(), cultureInfo);
      }
      catch (FormatException)
      {
        return new ValidationResult(false, Resources.RequiresNumericInput);
      }

      return parsedInput <= 0
                 ? new ValidationResult(false, Resources.RequiresPositiveNumericInput)
                 : ValidationResult.ValidResult;
    }
  }
}
