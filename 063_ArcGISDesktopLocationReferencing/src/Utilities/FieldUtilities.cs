using System;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.LocationReferencing.Utilities
{
  internal static partial class FieldUtilities
  {
    /// <summary>
    /// Whether a number or date typed for a field lies within the field's range domain (no value does);
    /// if not, and asked to, tells the user under the given title.
    /// </summary>
    internal static bool IsFieldValueValidRange(RangeDomain domain, FieldType type, string fieldName, object value, bool showMessage, string title)
    {
      if (domain == null || value == null)
        return true;
      bool valid;
      try
      {
        double Number(object v) => v is DateTime date ? date.ToOADate() : Convert.ToDouble(v);
        double number = Number(value);
        valid = number >= Number(domain.GetMinValue()) && number <= Number(domain.GetMaxValue());
      }
      catch (Exception)
      {
        valid = false;
      }
      if (!valid && showMessage)
        MessageBox.Show($"{fieldName}: {EditRouteViewRes.RangeDomainValidationError}", title);
      return valid;
    }
  }
}
