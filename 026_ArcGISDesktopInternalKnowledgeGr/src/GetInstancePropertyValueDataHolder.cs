using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The instances of one type (by ID) whose values of the given properties a query reads.
  /// </summary>
  internal class GetInstancePropertyValueDataHolder
  {
    public string TypeName { get; set; }
    public HashSet<object> Ids { get; set; }
    public HashSet<string> Properties { get; set; }
  }
}
