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

    /// <summary>
    /// Takes over the other property's settings (alias, nullability, editability, default
    /// visibility and value); the field and geometry types are left to the caller.
    /// </summary>
    public void MergePropertySettings(TypePropertyInfo other)
    {
      if (other == null)
        return;
      AliasName = other.AliasName;
      IsNullable = other.IsNullable;
      Editable = other.Editable;
      DefaultVisibility = other.DefaultVisibility;
      DefaultValue = other.DefaultValue;
    }

    /// <summary>
    /// A copy of the property's data and state flags with the same reserved names and supported
    /// geometry types; the parent is left for the caller to set.
    /// </summary>
    public TypePropertyInfo Clone()
    {
      return new TypePropertyInfo(_systemReservedPropertyNames, _supportedGeometryTypes)
      {
        Name = this._name,
        AliasName = this._aliasName,
        FieldType = this._fieldType,
        GeometryType = this._geometryType,
        IsNullable = this._isNullable,
        Editable = this._editable,
        DefaultVisibility = this._defaultVisibility,
        DefaultValue = this._defaultValue,
        IsNew = this._isNew,
        IsDeleted = this._isDeleted,
        IsModified = this._isModified,
        IsSystemMaintained = this._isSystemMaintained
      };
    }
  }
}
