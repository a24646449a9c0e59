using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
  public partial class TypePropertyInfo
  {
    /// <summary>
    /// True when the other property holds the same data as this one (as HasSameData compares them)
    /// but for its field type or geometry type, at least one of which differs.
    /// </summary>
    public bool DiffersOnlyByGeometryOrFieldType(TypePropertyInfo other)
    {
      return other != null &&
             String.Equals(_name, other.Name, StringComparison.CurrentCultureIgnoreCase) &&
             _aliasName == other.AliasName &&
             _isNullable == other.IsNullable &&
             _editable == other.Editable &&
             _defaultVisibility == other.DefaultVisibility &&
             Equals(_defaultValue, other.DefaultValue) &&
             (_fieldType != other.FieldType || _geometryType != other.GeometryType);
    }
  }
}
