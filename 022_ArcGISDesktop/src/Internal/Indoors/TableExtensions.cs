using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;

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

    /// <summary>The table of a layer that shows one (feature layers, standalone tables); null for others.</summary>
    internal static Task<Table> GetTable(this Layer layer) => Task.FromResult((layer as IDisplayTable)?.GetTable());
  }
}
