/*
 * COM-visible update record naming a type, an OID and an ID marshalled as a VARIANT, plus a start
 * index and a count into a list of property values.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  [ComVisible(true)]
  public struct UpdateProperties
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string typeName;

    public long OID;

    [MarshalAs(UnmanagedType.Struct)]
    public object ID;

    public int propValuesStartIndex;

    public int propValuesCount;
  }
}
