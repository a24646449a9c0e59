/*
 * COM-visible pairing of a type name, marshalled as a BSTR, with an array of long OIDs.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  [ComVisible(true)]
  public partial struct TypedOIDs
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string typeName;

    public long[] OIDs;
  }
}
