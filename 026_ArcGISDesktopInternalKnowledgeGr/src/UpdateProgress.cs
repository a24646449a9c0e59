using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The progress of an update of the knowledge graph's data: the error messages it collected.
  /// </summary>
  internal struct UpdateProgress
  {
    public List<string> errorStringList;
  }
}
