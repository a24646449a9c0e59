using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ElraVo
{
  /// <summary>
  /// Tells whether a table or feature class of the name stands in a geodatabase (e.g. before an output
  /// is written there). Holds the geodatabase open until disposed.
  /// </summary>
  internal sealed class DatabaseNameChecker : INameChecker
  {
    private readonly Geodatabase _geodatabase;

    public DatabaseNameChecker(Geodatabase geodatabase)
    {
      _geodatabase = geodatabase;
    }

    /// <summary>
    /// Names compare without regard to case, as the geodatabase keeps them.
    /// </summary>
    public Task<bool> NameExistsAsync(string name)
    {
      return QueuedTask.Run(() => _geodatabase.GetDefinitions<TableDefinition>().Cast<Definition>()
        .Concat(_geodatabase.GetDefinitions<FeatureClassDefinition>())
        .Any(definition => string.Equals(definition.GetName(), name, StringComparison.OrdinalIgnoreCase)));
    }

    public void Dispose()
    {
      _geodatabase.Dispose();
    }
  }
}
