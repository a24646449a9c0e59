using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// An interface that provides access to table based filtering for a layer
  /// </summary>
  public interface ITableDefinitionFilters
  {
    /// <summary>
    /// The active definition filter set
    /// </summary>
    CIMDefinitionFilter DefinitionFilter { get; }

    /// <summary>
    /// Set a new filter as active and make it the active filter
    /// </summary>
    /// <param name="activeFilter"></param>
    void SetDefinitionFilter(CIMDefinitionFilter activeFilter);

    /// <summary>
    /// Returns a collection of all the filters currently on a layer
    /// </summary>
    /// <returns></returns>
    IReadOnlyList<CIMDefinitionFilter> GetDefinitionFilters();

    /// <summary>
    /// Set a collection of filters as the layer filter collection
    /// </summary>
    /// <param name="filters"></param>
    /// <param name="activeFilterName"></param>
    void SetDefinitionFilters(IEnumerable<CIMDefinitionFilter> filters, string activeFilterName = null);

    /// <summary>
    /// Remove a definition based on the filter name
    /// </summary>
    /// <param name="filterName"></param>
    void RemoveDefinitionFilter(string filterName);

    /// <summary>
    /// Remove all filters and make filter inactive
    /// </summary>
    void RemoveAllDefinitionFilters();
  }
}
