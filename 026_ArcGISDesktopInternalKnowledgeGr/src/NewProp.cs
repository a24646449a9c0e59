using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A property as the knowledge graph editing service takes it for a new type, a new property of
  /// types or a changed definition: name, alias, field type (a geometry with its type and spatial
  /// reference), default value (passed as a VARIANT) and its flags.
  /// </summary>
  [ComVisible(true)]
  public struct NewProp
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string propName;

    [MarshalAs(UnmanagedType.BStr)]
    public string aliasName;

    public quaraRel.esriFieldType propType;

    public ArcGIS.Core.CIM.mitaDorType geomType;

    [MarshalAs(UnmanagedType.BStr)]
    public string geomSpatRefWkt;

    [MarshalAs(UnmanagedType.Struct)]
    public object defaultValue;

    [MarshalAs(UnmanagedType.I1)]
    public bool notNullable;

    [MarshalAs(UnmanagedType.I1)]
    public bool notEditable;

    [MarshalAs(UnmanagedType.I1)]
    public bool notDefaultVisibility;
  }
}
