using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A property's name and its values as the knowledge graph editing service takes them for a new or
  /// changed entity or relationship (one entry a property; the values one a node the call edits).
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct PropValue
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string propName;

    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    public object[] propValues;
  }
}
