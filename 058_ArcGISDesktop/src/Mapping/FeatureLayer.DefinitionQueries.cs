using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public partial class FeatureLayer
  {
    /// <summary>The layer's definition queries, in the order of its filters.</summary>
    public IReadOnlyList<DefinitionQuery> DefinitionQueries => MappingHelpers.ToDefinitionQueryList(this);

    /// <summary>Adds the query to the layer's filters; makeActive makes it the active one.</summary>
    public void InsertDefinitionQuery(DefinitionQuery definitionQuery, bool makeActive = false) => MappingHelpers.InsertDefinitionQuery(this, definitionQuery, makeActive);

    /// <summary>Removes the layer's filters of these names.</summary>
    public void RemoveDefinitionQueries(IEnumerable<string> queryNames) => MappingHelpers.RemoveDefinitionQueries(this, queryNames);
  }
}
