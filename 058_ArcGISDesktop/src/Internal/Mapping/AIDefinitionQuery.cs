/*
 * Copies a layer's definition query into a plain object the assistant can read, with each property
 * described.
 */
using System.ComponentModel;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  [Description("A definition query of a layer: its name and where clause.")]
  public class AIDefinitionQuery
  {
    [Description("Name of the definition query, unique among the layer's definition queries.")]
    public string Name { get; set; }

    [Description("The SQL where clause of the definition query.")]
    public string WhereClause { get; set; }

    /// <summary>
    /// A null query gives null, not an empty object; otherwise the name and where clause are copied
    /// as they are.
    /// </summary>
    public static AIDefinitionQuery From(DefinitionQuery query) =>
      query == null ? null : new AIDefinitionQuery { Name = query.Name, WhereClause = query.WhereClause };
  }
}
