using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal static class FieldListExtensions
  {
    /// <summary>The field of the list with this name, the case ignored (as field names are); null if none.</summary>
    internal static Field FindFieldByName(this IReadOnlyList<Field> fields, string name) =>
      fields?.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
  }
}
