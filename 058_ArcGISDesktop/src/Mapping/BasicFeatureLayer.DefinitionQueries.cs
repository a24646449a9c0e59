using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class BasicFeatureLayer
  {
    /// <summary>The layer's definition queries, in the order of its filters.</summary>
    public IReadOnlyList<DefinitionQuery> DefinitionQueries => MappingHelpers.ToDefinitionQueryList(this);

    /// <summary>The definition query in force; null when there is none.</summary>
    public DefinitionQuery ActiveDefinitionQuery => ArcGIS.Desktop.Mapping.DefinitionQuery.FromCIMDefinitionFilter(MappingHelpers.GetDefinitionFilter(this));

    /// <summary>
    /// Gives the query in force the where clause (a new query is made the one in force when there
    /// is none); an empty clause leaves none in force. Returns the query in force.
    /// </summary>
    public DefinitionQuery SetDefinitionQuery(string whereClause)
    {
      MappingHelpers.SetDefinitionFilter(this, whereClause);
      return ActiveDefinitionQuery;
    }

    /// <summary>Makes the query of the name the one in force; an empty name leaves none in force.</summary>
    public void SetActiveDefinitionQuery(string queryName) => MappingHelpers.ActivateDefinitionFilterByName(this, queryName);

    /// <summary>Adds the query to the layer's filters; makeActive makes it the active one.</summary>
    public void InsertDefinitionQuery(DefinitionQuery definitionQuery, bool makeActive = false) => MappingHelpers.InsertDefinitionQuery(this, definitionQuery, makeActive);

    /// <summary>Removes the layer's filters of these names.</summary>
    public void RemoveDefinitionQueries(IEnumerable<string> queryNames) => MappingHelpers.RemoveDefinitionQueries(this, queryNames);

    /// <summary>Removes the query in force from the layer's filters.</summary>
    public void RemoveActiveDefinitionQuery() => RemoveDefinitionQueries(new[] { ActiveDefinitionQuery?.Name });
  }
}
