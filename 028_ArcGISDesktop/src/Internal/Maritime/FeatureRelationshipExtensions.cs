using System;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Geometry
{
  /// <summary>The relation under which two geometries are tested for being disjoint.</summary>
  internal enum BinaryRelationshipType
  {
    /// <summary>Geometries that only touch are not disjoint.</summary>
    Touches
  }
}

namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>A feature's definition as the relationship manager reads it: the S-57 GUID that relationship rows name it by.</summary>
  internal sealed class CIMFeature
  {
    private readonly Feature _feature;

    internal CIMFeature(Feature feature)
    {
      _feature = feature;
    }

    /// <summary>The feature's GlobalID.</summary>
    public S57FeatureGuid GetS57GUID() => new S57FeatureGuid(_feature?.GetGlobalID() ?? Guid.Empty);
  }

  /// <summary>An S-57 GUID, read as a Guid (a cache key) or as the braced upper-case text that relationship rows hold (null when empty).</summary>
  internal sealed class S57FeatureGuid
  {
    private readonly Guid _value;

    internal S57FeatureGuid(Guid value)
    {
      _value = value;
    }

    public static implicit operator Guid(S57FeatureGuid guid) => guid?._value ?? Guid.Empty;

    public static implicit operator string(S57FeatureGuid guid) =>
      guid == null || guid._value == Guid.Empty ? null : guid._value.ToString("B").ToUpperInvariant();
  }

  /// <summary>What the relationship manager calls on features, datastores and the geometry engine.</summary>
  internal static class FeatureRelationshipExtensions
  {
    public static CIMFeature GetDefinition(this Feature feature) => new CIMFeature(feature);

    /// <summary>The row's OID; false when it has none.</summary>
    public static bool TryGetOID(this Row row, out long oid)
    {
      oid = -1;
      if (row == null)
        return false;
      try
      {
        oid = row.GetObjectID();
      }
      catch (Exception)
      {
        return false;
      }
      return oid >= 0;
    }

    /// <summary>The datastore's path (its local path when it has one), else its connection string.</summary>
    public static string GetConnectionPath(this Datastore datastore)
    {
      if (datastore == null)
        return string.Empty;
      Uri path = datastore.GetPath();
      if (path != null)
        return path.IsFile ? path.LocalPath : path.ToString();
      return datastore.GetConnectionString() ?? string.Empty;
    }

    /// <summary>The selection's rows, read with a non-recycling cursor, as rows of the given kind.</summary>
    public static System.Collections.Generic.IEnumerable<T> Cast<T>(this Selection selection) where T : Row
    {
      if (selection == null)
        yield break;
      using (RowCursor cursor = selection.Search(null, false))
      {
        while (cursor.MoveNext())
          yield return (T)cursor.Current;
      }
    }

    /// <summary>Disjoint under the relation: under Touches, geometries that touch or overlap are not disjoint.</summary>
    public static bool Disjoint(this IGeometryEngine engine, ArcGIS.Core.Geometry.Geometry geometry1, ArcGIS.Core.Geometry.Geometry geometry2, BinaryRelationshipType relationshipType)
    {
      switch (relationshipType)
      {
        case BinaryRelationshipType.Touches:
          return engine.Disjoint(geometry1, geometry2) && !engine.Touches(geometry1, geometry2);
        default:
          return engine.Disjoint(geometry1, geometry2);
      }
    }
  }
}
