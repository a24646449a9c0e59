/*
 * Extension methods turn CIM field types, geometry definitions and spatial references into the
 * query-generation types that schemas in chat requests carry. ToEnterpriseGeometryDef is the entry
 * point for geometry: it maps the shape through ToEnterpriseGeometryType and the spatial reference
 * through ToEnterpriseSpatialReference, and copies the M and Z flags as they are. The two enum
 * mappings differ on values they don't list. A field type that isn't listed throws, while a
 * geometry type that isn't listed falls back to mitaDorAny.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using CimFieldType = ArcGIS.Core.CIM.esriFieldType;
using CimGeometryType = ArcGIS.Core.CIM.mitaDorType;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

public static class QueryGenerationTypeUtilities
{
    /// <summary>
    /// Each listed CIM field type maps to the member of the same name in the query-generation enum.
    /// Any other value, including an integer cast to the enum that matches no member, throws
    /// NotSupportedException with the value in its message. Converting a field of such a type
    /// therefore fails instead of being skipped.
    /// </summary>
    public static QueryGenerationTypes.esriFieldType ToEnterpriseType(this CimFieldType fieldType) => fieldType switch
    {
        CimFieldType.esriFieldTypeSmallInteger => QueryGenerationTypes.esriFieldType.esriFieldTypeSmallInteger,
        CimFieldType.esriFieldTypeInteger => QueryGenerationTypes.esriFieldType.esriFieldTypeInteger,
        CimFieldType.esriFieldTypeSingle => QueryGenerationTypes.esriFieldType.esriFieldTypeSingle,
        CimFieldType.esriFieldTypeDouble => QueryGenerationTypes.esriFieldType.esriFieldTypeDouble,
        CimFieldType.esriFieldTypeString => QueryGenerationTypes.esriFieldType.esriFieldTypeString,
        CimFieldType.esriFieldTypeDate => QueryGenerationTypes.esriFieldType.esriFieldTypeDate,
        CimFieldType.esriFieldTypeOID => QueryGenerationTypes.esriFieldType.esriFieldTypeOID,
        CimFieldType.esriFieldTypeGeometry => QueryGenerationTypes.esriFieldType.esriFieldTypeGeometry,
        CimFieldType.esriFieldTypeBlob => QueryGenerationTypes.esriFieldType.esriFieldTypeBlob,
        CimFieldType.esriFieldTypeRaster => QueryGenerationTypes.esriFieldType.esriFieldTypeRaster,
        CimFieldType.esriFieldTypeGUID => QueryGenerationTypes.esriFieldType.esriFieldTypeGUID,
        CimFieldType.esriFieldTypeGlobalID => QueryGenerationTypes.esriFieldType.esriFieldTypeGlobalID,
        CimFieldType.esriFieldTypeXML => QueryGenerationTypes.esriFieldType.esriFieldTypeXML,
        CimFieldType.esriFieldTypeBigInteger => QueryGenerationTypes.esriFieldType.esriFieldTypeBigInteger,
        CimFieldType.esriFieldTypeDateOnly => QueryGenerationTypes.esriFieldType.esriFieldTypeDateOnly,
        CimFieldType.esriFieldTypeTimeOnly => QueryGenerationTypes.esriFieldType.esriFieldTypeTimeOnly,
        CimFieldType.esriFieldTypeTimestampOffset => QueryGenerationTypes.esriFieldType.esriFieldTypeTimestampOffset,
        _ => throw new NotSupportedException($"Unsupported field type: {fieldType}")
    };

    /// <summary>
    /// A null input gives null, which suits the optional GeometryDef on Field. Otherwise a CIM
    /// envelope, for example, becomes mitaDorAny through ToEnterpriseGeometryType. The ! after
    /// ToEnterpriseSpatialReference only suppresses the nullable warning. If the source has no
    /// spatial reference, the result's SpatialReference is still null.
    /// </summary>
    public static QueryGenerationTypes.GeometryDef? ToEnterpriseGeometryDef(this ArcGIS.Core.Internal.CIM.GeometryDef geometryDef)
        => geometryDef is null
            ? null
            : new QueryGenerationTypes.GeometryDef
            {
                GeometryType = geometryDef.GeometryType.ToEnterpriseGeometryType(),
                HasM = geometryDef.HasM,
                HasZ = geometryDef.HasZ,
                SpatialReference = geometryDef.SpatialReference.ToEnterpriseSpatialReference()!
            };

    /// <summary>
    /// Only point, multipoint, polyline and polygon keep their own kind; every other geometry type,
    /// including envelopes, multipatches and unknown values, collapses to mitaDorAny rather
    /// than throwing.
    /// </summary>
    public static QueryGenerationTypes.mitaDorType ToEnterpriseGeometryType(this CimGeometryType geometryType) => geometryType switch
    {
        CimGeometryType.mitaDorPoint => QueryGenerationTypes.mitaDorType.mitaDorPoint,
        CimGeometryType.mitaDorMultipoint => QueryGenerationTypes.mitaDorType.mitaDorMultipoint,
        CimGeometryType.mitaDorPolyline => QueryGenerationTypes.mitaDorType.mitaDorPolyline,
        CimGeometryType.mitaDorPolygon => QueryGenerationTypes.mitaDorType.mitaDorPolygon,
        _ => QueryGenerationTypes.mitaDorType.mitaDorAny,
    };

    /// <summary>
    /// A null input gives null. Otherwise the four WKID values and the WKT are copied one by one,
    /// and Wkt2 is never set here, so it stays null.
    /// </summary>
    public static SpatialReference? ToEnterpriseSpatialReference(this ArcGIS.Core.Internal.CIM.SpatialReference? spatialReference)
        => spatialReference is null
            ? null
            : new SpatialReference
            {
                Wkid = spatialReference.WKID,
                LatestWkid = spatialReference.LatestWKID,
                VcsWkid = spatialReference.VCSWKID,
                LatestVcsWkid = spatialReference.LatestVCSWKID,
                Wkt = spatialReference.WKT
            };
}
