using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A new index of a type for the knowledge graph editing service: its name, the properties it
  /// covers, whether it is unique and ascending.
  /// </summary>
  [ComVisible(true)]
  public struct NewIndex
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string typeName;

    [MarshalAs(UnmanagedType.BStr)]
    public string indexName;

    public string[] propertyNames;

    [MarshalAs(UnmanagedType.I1)]
    public bool isUnique;

    [MarshalAs(UnmanagedType.I1)]
    public bool isAscending;
  }
}
