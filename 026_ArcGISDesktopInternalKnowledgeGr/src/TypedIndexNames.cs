/*
 * COM-visible pairing of a type name, marshalled as a BSTR, with its index names.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  [ComVisible(true)]
  public struct TypedIndexNames
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string typeName;

    public string[] indexNames;
  }
}
