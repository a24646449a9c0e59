using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A new entity or relationship type for the knowledge graph editing service; its properties are
  /// the slice newPropsStartIndex .. newPropsStartIndex + newPropsCount - 1 of the call's property array.
  /// </summary>
  [ComVisible(true)]
  public struct NewType
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string typeName;

    [MarshalAs(UnmanagedType.I1)]
    public bool isEntity;

    public int newPropsStartIndex;

    public int newPropsCount;
  }
}
