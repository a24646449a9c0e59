using System;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Data.Knowledge;
namespace ArcGIS.Core.Data.Knowledge
{
  /// <summary>
  /// Internal class for accessing KnowledgeGraph types. This class should be used when a path type is stored in 
  /// the framework
  /// </summary>
  /// <remarks>Graph Path GDB Object</remarks>
  public class KnowledgeGraphPathValue : KnowledgeGraphValue
  {
    internal KnowledgeGraphPathValue(IntPtr valueHandle, SpatialReference spatialReference)
      : base(valueHandle, KnowledgeGraphValueType.Path, spatialReference)
    {
    }

    /// <summary>
    /// The count of entities in this path
    /// </summary>
    /// <returns>Number of entities</returns>
    /// <exception cref="GeodatabaseException">Failure returns a geodatabase exception</exception>
    public UInt64 GetEntityCount()
    {
      ValidateCall();

      try
      {
        // The entity and relationship counts are reported separately. Use each one as the bound
        // for GetEntity and GetRelationship.
        return ArcGIS.Core.Internal.Interop.KnowledgeGraphValue.KnowledgeGraphValue_PathGetEntityCount(Handle);
      }
      catch (COMException ce)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ce);
      }
    }

    /// <summary>
    /// The count of relationships in this path
    /// </summary>
    /// <returns>Number of relationships</returns>
    /// <exception cref="GeodatabaseException">Failure returns a geodatabase exception</exception>
    public UInt64 GetRelationshipCount()
    {
      ValidateCall();

      try
      {
        return ArcGIS.Core.Internal.Interop.KnowledgeGraphValue.KnowledgeGraphValue_PathGetRelationshipCount(Handle);
      }
      catch (COMException ce)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ce);
      }
    }

    /// <summary>
    /// Gets an entity that is part of this path.
    /// </summary>
    /// <param name="index">The index of the entity in this path</param>
    /// <returns>An entity that is part of this path. Index is zero-based</returns>
    /// <exception cref="GeodatabaseException">Failure returns a geodatabase exception</exception>
    public KnowledgeGraphEntityValue GetEntity(UInt64 index)
    {
      ValidateCall();

      try
      {
        // Each call wraps a new native handle, so calling twice with the same index gives two
        // separate wrapper objects.
        return new KnowledgeGraphEntityValue(Interop.KnowledgeGraphValue.KnowledgeGraphValue_PathGetEntity(Handle, index), _spatialReference);
      }
      catch (COMException ce)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ce);
      }
    }

    /// <summary>
    /// Gets a relationship that is part of this path.
    /// </summary>
    /// <param name="index">The index of the relationship in this path</param>
    /// <returns>A relationship that is part of this path. Index is zero-based</returns>
    /// <exception cref="GeodatabaseException">Failure returns a geodatabase exception</exception>
    public KnowledgeGraphRelationshipValue GetRelationship(UInt64 index)
    {
      ValidateCall();

      try
      {
        return new KnowledgeGraphRelationshipValue(Interop.KnowledgeGraphValue.KnowledgeGraphValue_PathGetRelationship(Handle, index), _spatialReference);
      }
      catch (COMException ce)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ce);
      }
    }
  }
}
