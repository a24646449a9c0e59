using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public partial class StandaloneTable
  {
    /// <summary>The table's definition queries, in the order of its filters.</summary>
    public IReadOnlyList<DefinitionQuery> DefinitionQueries => MappingHelpers.ToDefinitionQueryList(this);

    /// <summary>The definition query in force; null when there is none.</summary>
    public DefinitionQuery ActiveDefinitionQuery => ArcGIS.Desktop.Mapping.DefinitionQuery.FromCIMDefinitionFilter(MappingHelpers.GetDefinitionFilter(this));

    /// <summary>Makes the query of the name the one in force; an empty name leaves none in force.</summary>
    public void SetActiveDefinitionQuery(string queryName) => MappingHelpers.ActivateDefinitionFilterByName(this, queryName);

    /// <summary>Adds the query to the table's filters; makeActive makes it the active one.</summary>
    public void InsertDefinitionQuery(DefinitionQuery definitionQuery, bool makeActive = false) => MappingHelpers.InsertDefinitionQuery(this, definitionQuery, makeActive);

    /// <summary>Removes the table's filters of these names.</summary>
    public void RemoveDefinitionQueries(IEnumerable<string> queryNames) => MappingHelpers.RemoveDefinitionQueries(this, queryNames);
  }
}
