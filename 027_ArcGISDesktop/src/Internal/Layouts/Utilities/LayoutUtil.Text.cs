using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  internal static partial class LayoutUtil
  {
    /// <summary>
    /// Writes the text sketch's attributes into a text graphic: each attribute named as a writable property of the
    /// graphic (Text, Placement, ...) sets it; the others (IsEmpty, ...) are left (call on the CIM thread).
    /// </summary>
    internal static void ParseText(CIMTextGraphicBase textGraphic, INativePropertySet attributes)
    {
      if (textGraphic == null || attributes == null)
        return;
      for (int i = 0, n = attributes.Count(); i < n; i++)
      {
        attributes.GetKeyValue(i, out string key, out object value);
        var property = string.IsNullOrEmpty(key) ? null : textGraphic.GetType().GetProperty(key);
        if (property == null || !property.CanWrite || value == null)
          continue;
        var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
        if (type.IsInstanceOfType(value))
          property.SetValue(textGraphic, value);
        else if (type.IsEnum)
          property.SetValue(textGraphic, Enum.Parse(type, value.ToString(), true));
        else if (value is IConvertible)
          property.SetValue(textGraphic, Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture));
      }
    }
  }
}
