using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
  public partial class EntityTypeInfo
  {
    /// <summary>The entity type's id, as the graph behaviour matches a node's type by it.</summary>
    public Guid EntityTypeId => Id;

    /// <summary>
    /// Keeps the same Id; names, colors, state flags and diagram position are copied, the
    /// properties and indexes are not (the caller adds them), nor the selection.
    /// </summary>
    public EntityTypeInfo Clone()
    {
      return new EntityTypeInfo()
      {
        Id = this._id,
        Name = this._name,
        ItemColor = this._itemColor,
        TextColor = this._textColor,
        DefaultItemColor = this._defaultItemColor,
        DefaultTextColor = this._defaultTextColor,
        UseCustomColors = this._useCustomColors,
        IsNew = this._isNew,
        IsDeleted = this._isDeleted,
        IsModified = this._isModified,
        IsSystemMaintained = this._isSystemMaintained,
        IsDataModelOnly = this._isDataModelOnly,
        HasInstances = this._hasInstances,
        _xDiagramPosition = this._xDiagramPosition,
        _yDiagramPosition = this._yDiagramPosition
      };
    }
  }
}
