using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.VariableList.Common
{
  internal static partial class VariableListFactory
  {
    /// <summary>
    /// The source's variables that a stored string names (their full ids, separated by semicolons
    /// or commas), in its order; none for an empty string.
    /// </summary>
    public static Task<IEnumerable<IResultItem>> GetRestoredVariablesFromString(IDataCollectionService dataCollectionService, string variables, IDataSourceSettings dsSettings)
    {
      if (string.IsNullOrWhiteSpace(variables))
        return Task.FromResult(Enumerable.Empty<IResultItem>());
      var names = variables.Split(new[] { ';', ',' }, System.StringSplitOptions.RemoveEmptyEntries).Select(name => name.Trim());
      return GetRestoredVariables(names.Select(name => new CIMBAVariableListVariable { Names = new[] { name } }).ToList(), dsSettings);
    }
  }
}
