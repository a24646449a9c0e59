using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  // interface for loading unique values
  internal interface IQueryBuilderValuesLoader
  {
    /// <summary>
    /// Asynchronous, so callers must await it before reading the loaded values.
    /// </summary>
    Task LoadUniqueValuesAsync();
  }
}
