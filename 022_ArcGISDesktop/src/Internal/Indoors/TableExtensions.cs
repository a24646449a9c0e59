using System.Collections.Generic;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.Indoors
{
  internal static class TableExtensions
  {
    /// <summary>The fields of the table, as its definition lists them.</summary>
    internal static IReadOnlyList<Field> Fields(this Table table)
    {
      using (var definition = table.GetDefinition())
        return definition.GetFields();
    }
  }
}
