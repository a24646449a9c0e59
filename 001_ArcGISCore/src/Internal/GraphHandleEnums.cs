using System;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Handle types.
  /// </summary>
  /// <summary xml:lang="ja">
  /// グラフハンドルタイプを表します。
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal enum GraphHandleType
  {
    /// <summary>
    /// Primitives.
    /// </summary>
    Primitive,

    /// <summary>
    /// Array.
    /// </summary>
    Array,

    /// <summary>
    /// Object.
    /// </summary>
    Object,

    /// <summary>
    /// Row.
    /// </summary>
    Row,

    /// <summary>
    /// Named Object Id.
    /// </summary>
    NamedObjectID,

    /// <summary>
    /// Relationship origin Id.
    /// </summary>
    RelationshipOriginID,

    /// <summary>
    /// Relationship destination Id.
    /// </summary>
    RelationshipDestinationID
  }

  /// <summary>
  /// Search target.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal enum GraphSearchTarget
  {
    /// <summary>
    /// Entities.
    /// </summary>
    Entities = 1,

    /// <summary>
    /// Relationships.
    /// </summary>
    Relationships = 2,

    /// <summary>
    /// Both entities and relationships.
    /// </summary>
    BothEntitiesRelationships = 4,

    /// <summary>
    /// Provenance.
    /// </summary>
    Provenance = 8
  }

  /// <summary>
  /// VarType.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal enum GraphVarTypeStatus
  {
    /// <summary>
    /// Primitive standard.
    /// </summary>
    PrimitiveStandard = 0,

    /// <summary>
    /// Primitive date only.
    /// </summary>
    PrimitiveDateOnly = 1,

    /// <summary>
    /// Primitive time only.
    /// </summary>
    PrimitiveTimeOnly = 2,

    /// <summary>
    /// Unknown primitive offset.
    /// </summary>
    PrimitiveUnknownTimestampOffset = 3,

    /// <summary>
    /// Unknown primitive geometry.
    /// </summary>
    PrimitiveUnknownGeometry = 4,

    /// <summary>
    /// Unknown primitive blob.
    /// </summary>
    PrimitiveUnknownBlob = 5,

    /// <summary>
    /// Any unknown value.
    /// </summary>
    AnyUnknownValue = 6
  }
}
