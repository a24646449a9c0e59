using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.VariableList.Common
{
  /// <summary>
  /// Finds a variable list's variables in a data source.
  /// </summary>
  internal static partial class VariableListFactory
  {
    /// <summary>
    /// The data source's variable of each list entry (the first of its names that the source
    /// holds), in the list's order; entries that the source lacks are left out.
    /// </summary>
    public static Task<IEnumerable<IResultItem>> GetRestoredVariables(IEnumerable<CIMBAVariableListVariable> variables, IDataSourceSettings dsSettings)
    {
      return QueuedTask.Run(() =>
      {
        var byId = DataBrowserApi.GetModel(dsSettings, ItemType.Variable).DataProvider.GetAllVariables()
          .SelectMany(group => group)
          .Where(item => item.ID?.FullId != null)
          .GroupBy(item => item.ID.FullId)
          .ToDictionary(group => group.Key, group => group.First());
        return (IEnumerable<IResultItem>)variables
          .Select(variable => (variable.Names ?? new string[0]).FirstOrDefault(name => name != null && byId.ContainsKey(name)))
          .Where(name => name != null)
          .Select(name => (IResultItem)new ResultItem(byId[name]))
          .ToList();
      });
    }
  }
}
