using System;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class StandaloneTableFactory
  {
    /// <summary>Makes the standalone table of the table at the URI at the index of the container (a map or group layer); null when none was made.</summary>
    public StandaloneTable CreateStandaloneTable(Uri tableUri, IStandaloneTableContainerEdit container, int index = 0, string tableName = "") =>
      new StandaloneTableCreationParams(tableUri).CreateStandaloneTablesFromURIs(container, index, tableName)?.FirstOrDefault();
  }
}
