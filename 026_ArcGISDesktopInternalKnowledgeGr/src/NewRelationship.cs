using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A relationship that a merge adds, passed to the knowledge graph editing service and handed back
  /// for those it could not add. No file reads or sets its fields.
  /// </summary>
  [ComVisible(true)]
  public struct NewRelationship
  {
  }
}
