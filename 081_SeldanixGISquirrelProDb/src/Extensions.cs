/*
 * Translates geometry types among the ArcGIS GeometryType enum, the mitaDorType enum,
 * OpenGisGeometryType and NetTopologySuite's OgcGeometryType, and between those enums and plain,
 * localized and OGC-style type name strings. Each converter is a standalone switch or dictionary
 * lookup with no mutable state, so the methods can be called in any order. The only shared data
 * are the two localized lookup dictionaries, built once when the class is first used. Unmatched
 * input falls back to a value that differs by method (Unknown, mitaDorAny, mitaDorNull, an empty
 * string or a -1 cast), so callers must test for the fallback of the method they call. Two table
 * helpers sit alongside: one collects the object ids that pass a query filter, and one picks a
 * column name that does not clash with an existing field list.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using NetTopologySuite.Geometries;
using Seldanix.GISquirrel.Pro.Db.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Seldanix.GISquirrel.Pro.Db

{
    public static class Extensions
    {
        /// <summary>
        /// Value to handled mixed geometry types in an FGDB feature class
        /// </summary>
        public const string MixedGeometryType = "Mixed";

        /// <summary>
        /// The object ids of the rows that pass the filter.
        /// </summary>
        public static IReadOnlyList<long> GetObjectIDs(this ArcGIS.Core.Data.Table table, ArcGIS.Core.Data.QueryFilter filter)
        {
            // The using block disposes the selection as soon as the ids are read, so the ids have
            // to be taken inside it and nothing else from the selection can be used after the
            // call.
            using (var selection = table.Select(filter, ArcGIS.Core.Data.SelectionType.ObjectID, ArcGIS.Core.Data.SelectionOption.Normal))
                return selection.GetObjectIDs();
        }

        /// <summary>
        /// Only the four simple feature types are mapped. Polyline and Polygon widen to their multi
        /// variants so that a feature with several parts still fits the target type. Any other
        /// value, such as Envelope or Multipatch, returns -1 cast to the enum, which is a value
        /// callers must test for because no named case here produces it.
        /// </summary>
        public static OpenGisGeometryType ToOpenGisGeometryType(this GeometryType type)
        {
            switch (type)
            {
                case GeometryType.Point:
                    return OpenGisGeometryType.Point;

                case GeometryType.Multipoint:
                    return OpenGisGeometryType.MultiPoint;

                case GeometryType.Polyline:
                    return OpenGisGeometryType.MultiLineString;

                case GeometryType.Polygon:
                    return OpenGisGeometryType.MultiPolygon;

                default:
                    return (OpenGisGeometryType)(-1);
            }
        }

        /// <summary>
        /// Same mapping as the GeometryType overload, applied to mitaDorType; mitaDorAny,
        /// mitaDorNull and every other member give the -1 cast.
        /// </summary>
        public static OpenGisGeometryType ToOpenGisGeometryType(this mitaDorType esriType)
        {
            switch (esriType)
            {
                case mitaDorType.mitaDorPoint:
                    return OpenGisGeometryType.Point;

                case mitaDorType.mitaDorMultipoint:
                    return OpenGisGeometryType.MultiPoint;

                case mitaDorType.mitaDorPolyline:
                    return OpenGisGeometryType.MultiLineString;

                    case mitaDorType.mitaDorPolygon:
                    return OpenGisGeometryType.MultiPolygon;

                default:
                    return (OpenGisGeometryType)(-1);
            }
        }

        /// <summary>
        /// Convert an ArcGIS.Core.CIM.mitaDorType to a GeometryType.
        /// </summary>
        /// <param name="gt"></param>
        /// <returns></returns>
        public static GeometryType ToCoreGeometryType(this mitaDorType gt)
        {
            // Seven members map one to one, and everything else, including mitaDorAny and
            // mitaDorNull, becomes Unknown. Because ToMitaDorType sends Unknown to mitaDorAny,
            // mitaDorNull comes back as mitaDorAny after a round trip.
            switch (gt)
            {
                case mitaDorType.mitaDorPoint:
                    return GeometryType.Point;

                case mitaDorType.mitaDorMultipoint:
                    return GeometryType.Multipoint;

                case mitaDorType.mitaDorPolyline:
                    return GeometryType.Polyline;

                case mitaDorType.mitaDorPolygon:
                    return GeometryType.Polygon;

                case mitaDorType.mitaDorEnvelope:
                    return GeometryType.Envelope;

                case mitaDorType.mitaDorMultiPatch:
                    return GeometryType.Multipatch;

                case mitaDorType.mitaDorBag:
                    return GeometryType.GeometryBag;

                default:
                    return GeometryType.Unknown;
            }
        }

        /// <summary>
        /// Convert a GeometryType to a ArcGIS.Core.mitaDorType.
        /// </summary>
        /// <param name="gt"></param>
        /// <returns></returns>
        public static mitaDorType ToMitaDorType(this GeometryType gt)
        {
            // Unknown maps to mitaDorAny, but any value not listed maps to mitaDorNull,
            // so the two cases stay distinct.
            switch (gt)
            {
                case GeometryType.Unknown:
                    return mitaDorType.mitaDorAny;

                case GeometryType.Point:
                    return mitaDorType.mitaDorPoint;

                case GeometryType.Envelope:
                    return mitaDorType.mitaDorEnvelope;

                case GeometryType.GeometryBag:
                    return mitaDorType.mitaDorBag;

                case GeometryType.Multipoint:
                    return mitaDorType.mitaDorMultipoint;

                case GeometryType.Polyline:
                    return mitaDorType.mitaDorPolyline;

                case GeometryType.Polygon:
                    return mitaDorType.mitaDorPolygon;

                case GeometryType.Multipatch:
                    return mitaDorType.mitaDorMultiPatch;

                default:
                    return mitaDorType.mitaDorNull;
            }
        }

        public static string MitaDorTypeToString(this mitaDorType geomType)
        {
            // Only five members have names; mitaDorEnvelope, mitaDorMultiPatch, mitaDorNull and
            // the rest return an empty string, so an empty result marks a type with no display
            // name.
            switch (geomType)
            {
                // Any stands for a mixed feature class and gets the fixed, unlocalized "Mixed"
                // value so it round-trips through GeometryTypeStringToMitaDorType. The other
                // names are localized resources.
                case (mitaDorType.mitaDorAny):
                    return MixedGeometryType;
                case (mitaDorType.mitaDorPoint):
                    return Resources.Point;
                case (mitaDorType.mitaDorMultipoint):
                    return Resources.Multipoint;
                case (mitaDorType.mitaDorPolyline):
                    return Resources.Polyline;
                case (mitaDorType.mitaDorPolygon):
                    return Resources.Polygon;

                default: return string.Empty;
            }
        }

        /// <summary>
        /// Converts the given geometry type string to an mitaDorType.
        /// </summary>
        /// <param name="geomTypeString">The geometry type string.</param>
        /// <returns></returns>
        public static mitaDorType GeometryTypeStringToMitaDorType(this string geomTypeString)
        {
            // Null gives mitaDorNull, but an unrecognized string falls to the default and
            // gives mitaDorAny.
            if (geomTypeString == null)
                return mitaDorType.mitaDorNull;

            // Matching is case-insensitive, so "MultiLineString" reaches the "multilinestring"
            // label. The single-part and multi-part names collapse to one value each: LineString,
            // Polyline and MultiLineString all give mitaDorPolyline.
            switch (geomTypeString.ToLower())
            {
                case ("mixed"):
                    return mitaDorType.mitaDorAny;
                case ("point"):
                    return mitaDorType.mitaDorPoint;
                case ("multipoint"):
                    return mitaDorType.mitaDorMultipoint;
                case ("linestring"):
                case ("polyline"):
                case ("multilinestring"):
                    return mitaDorType.mitaDorPolyline;
                case ("polygon"):
                case ("multipolygon"):
                    return mitaDorType.mitaDorPolygon;

                default: return mitaDorType.mitaDorAny;
            }
        }

        /// <summary>
        /// Convert a ArcGIS.Core.Geometry.GeometryType to a geometry type string.
        /// </summary>
        /// <param name="geomType">The geometry type.</param>
        /// <returns></returns>
        public static string GeometryTypeToString(this GeometryType geomType)
        {
            // Returns fixed English names rather than Resources strings, so the output does not
            // depend on the UI language. GeometryTypeStringToGeometryType reads each name back;
            // for example, "Polyline" lowercases to "polyline" and gives Polyline.
            switch (geomType)
            {
                case (GeometryType.Point):
                    return "Point";
                case (GeometryType.Multipoint):
                    return "Multipoint";
                case (GeometryType.Polyline):
                    return "Polyline";
                case (GeometryType.Polygon):
                    return "Polygon";
                
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Convert a geometry type string to a GeometryType.
        /// </summary>
        /// <param name="geomTypeString">The geometry type string.</param>
        /// <returns></returns>
        public static GeometryType GeometryTypeStringToGeometryType(this string geomTypeString)
        {
            // The null-conditional call makes a null string switch on null, which matches no label
            // and returns Unknown. Besides plain names, the st_ prefixed names with an optional z
            // or zm suffix are accepted; for example, "ST_LineStringZM" becomes "st_linestringzm"
            // and maps to Polyline.
            switch (geomTypeString?.ToLower())
            {
                case ("point"):
                case ("st_point"):
                case ("st_pointz"):
                case ("st_pointzm"):
                    return GeometryType.Point;
                case ("multipoint"):
                case ("st_multipoint"):
                case ("st_multipointz"):
                case ("st_multipointzm"):
                    return GeometryType.Multipoint;
                case ("polyline"):
                case ("linestring"):
                case ("st_linestring"):
                case ("st_linestringz"):
                case ("st_linestringzm"):
                case ("multilinestring"):
                case ("st_multilinestring"):
                case ("st_multilinestringz"):
                case ("st_multilinestringzm"):
                    return GeometryType.Polyline;
                case ("st_polygon"):
                case ("st_multipolygon"):
                case ("polygon"):
                case ("st_polygonz"):
                case ("st_polygonzm"):
                case ("multipolygon"):
                case ("st_multipolygonz"):
                case ("st_multipolygonzm"):
                    return GeometryType.Polygon;
                default: return GeometryType.Unknown;
            }
        }

        /// <summary>
        /// The values are read from Resources once, during static initialization, so a later change
        /// of UI culture does not change this table or its inverse. GeometryTypeStringLookup must
        /// be kept as the exact inverse of this table.
        /// </summary>
        public static readonly Dictionary<GeometryType, string> GeometryTypeLookup = new Dictionary<GeometryType, string>()
        {
           { GeometryType.Point, Resources.Point},
            {GeometryType.Multipoint, Resources.Multipoint },
            {GeometryType.Polyline, Resources.Polyline },
            {GeometryType.Polygon, Resources.Polygon },
        };

        /// <summary>
        /// If two of these Resources values were equal, this initializer would throw a
        /// duplicate-key ArgumentException, which would surface as a TypeInitializationException on
        /// first use of the class.
        /// </summary>
        public static readonly Dictionary<string, GeometryType> GeometryTypeStringLookup = new Dictionary<string, GeometryType>()
        {
            { Resources.Point, GeometryType.Point },
            { Resources.Multipoint, GeometryType.Multipoint },
            { Resources.Polyline, GeometryType.Polyline },
            { Resources.Polygon, GeometryType.Polygon },
        };


        public static string GeometryTypeToLocalizedString(this GeometryType geomType)
        {
            // Types outside the table, such as Envelope, give Resources.Unknown. That string is
            // not a key of the reverse table, so passing it back yields GeometryType.Unknown.
            if (GeometryTypeLookup.TryGetValue(geomType, out string result))
            {
                return result;
            }
            return Resources.Unknown;
        }
        public static GeometryType GeometryTypeLocalizedStringToGeometryType(this string geomTypeString)
        {
            // Null or empty input skips the lookup, since Dictionary.TryGetValue throws on a null
            // key. The default string comparer is used, so the match is case-sensitive and the
            // input must equal the resource text exactly.
            if (!string.IsNullOrEmpty(geomTypeString))
            {
                if (GeometryTypeStringLookup.TryGetValue(geomTypeString, out GeometryType result))
                {
                    return result;
                }
            }
            return GeometryType.Unknown;
        }

        /// <summary>
        /// Convert a geometry type to a OGC geometry type string
        /// </summary>
        /// <param name="geomType">The specified geometry type..</param>
        /// <returns></returns>
        public static string GeometryTypeToOgcString(this GeometryType geomType)
        {
            // Polyline and Polygon are written as MULTILINESTRING and MULTIPOLYGON so that any
            // part count fits. Every other type gives an empty string.
            switch (geomType)
            {
                case (GeometryType.Point):
                    return "POINT";
                case (GeometryType.Multipoint):
                    return "MULTIPOINT";
                case (GeometryType.Polyline):
                    return "MULTILINESTRING";
                case (GeometryType.Polygon):
                    return "MULTIPOLYGON";
                default:
                    return string.Empty;
            }

        }
        /// <summary>
        /// Convert an OGC geometry type string to a geometry type.
        /// </summary>
        /// <param name="ogcGeomTypeString">The geometry type.</param>
        /// <returns></returns>
        public static GeometryType OgcGeometryTypeStringToGeometryType(this string ogcGeomTypeString)
        {
            if (string.IsNullOrEmpty(ogcGeomTypeString))
                return GeometryType.Unknown;

            // Lowercasing before the prefix test lets both "ST_" and "st_" be stripped, and
            // Remove(0, 3) drops exactly those three characters. For example, "ST_MultiPolygon"
            // becomes "multipolygon" and maps to Polygon. Names with a z or zm suffix, such as
            // "st_pointz", become "pointz" and give Unknown.
            string gt = ogcGeomTypeString.ToLower();
            if (gt.StartsWith("st_"))
            {
                gt = gt.Remove(0, 3);
            }
            switch (gt)
            {
                case ("point"):
                    return GeometryType.Point;
                case ("multipoint"):
                    return GeometryType.Multipoint;
                case ("linestring"):
                case ("multilinestring"):
                    return GeometryType.Polyline;
                case ("polygon"):
                case ("multipolygon"):
                    return GeometryType.Polygon;
                default:
                    return GeometryType.Unknown;
            }            
        }

        /// <summary>
        /// Convert a NetTopologySuite OgcGeometryType to a GeometryType.
        /// </summary>
        /// <param name="ogcGeometryType"></param>
        /// <returns></returns>
        public static GeometryType ToGemetryType(this OgcGeometryType ogcGeometryType)
        {
            // Circular, compound and curve forms are folded into Polyline or Polygon, so the
            // result keeps no curve detail. Any member without a case, such as GeometryCollection,
            // gives Unknown.
            switch (ogcGeometryType)
            {
                case OgcGeometryType.Point:
                    return GeometryType.Point;

                case OgcGeometryType.MultiPoint:
                    return GeometryType.Multipoint;

                case OgcGeometryType.LineString:
                case OgcGeometryType.CircularString:
                case OgcGeometryType.CompoundCurve:
                case OgcGeometryType.MultiLineString:
                case OgcGeometryType.MultiCurve:
                case OgcGeometryType.Curve:
                    return GeometryType.Polyline;
                case OgcGeometryType.Polygon:
                case OgcGeometryType.MultiPolygon:
                case OgcGeometryType.CurvePolygon:
                    return GeometryType.Polygon;

                default:
                    return GeometryType.Unknown;
            }
        }

        /// <summary>
        /// Convert an mitaDorType to a OGC geometry type string
        /// </summary>
        /// <param name="geomType">The specified geometry type..</param>
        /// <returns></returns>
        public static string MitaDorTypeToOgcString(this mitaDorType geomType)
        {
            // Mirrors GeometryTypeToOgcString for mitaDorType. mitaDorAny, which stands for mixed
            // geometry, has no OGC name and gives an empty string, as do all other unlisted
            // members.
            switch (geomType)
            {
                case (mitaDorType.mitaDorPoint):
                    return "POINT";
                case (mitaDorType.mitaDorMultipoint):
                    return "MULTIPOINT";
                case (mitaDorType.mitaDorPolyline):
                    return "MULTILINESTRING";
                case (mitaDorType.mitaDorPolygon):
                    return "MULTIPOLYGON";
                default:
                    return string.Empty;
            }

        }

        /// <summary>
        /// Convert an OGC geometry type string to an Esri geometry type.
        /// </summary>
        /// <param name="ogcGeomTypeString">The geometry type.</param>
        public static mitaDorType OgcGeometryTypeStringToMitaDorType(this string ogcGeomTypeString)
        {
            // Null, empty and unrecognized names all give mitaDorAny. Unlike
            // OgcGeometryTypeStringToGeometryType, no "st_" prefix is removed here.
            if (string.IsNullOrEmpty(ogcGeomTypeString))
                return mitaDorType.mitaDorAny;

            // A prefixed name such as "ST_Point" falls to the default and gives mitaDorAny, not
            // mitaDorPoint.
            switch (ogcGeomTypeString.ToLower())
            {
                case ("point"):
                    return mitaDorType.mitaDorPoint;
                case ("multipoint"):
                    return mitaDorType.mitaDorMultipoint;
                case ("linestring"):
                case ("multilinestring"):
                    return mitaDorType.mitaDorPolyline;
                case ("polygon"):
                case ("multipolygon"):
                    return mitaDorType.mitaDorPolygon;
                default:
                    return mitaDorType.mitaDorAny;
            }
        }
        /// <summary>
        /// Returns columnName unchanged when it is null or empty or when fields is null. Otherwise
        /// it looks for a field whose name matches case-insensitively and, on each clash, appends
        /// _1, _2 and so on to the original name until no field matches. Example: with fields Name
        /// and name_1, "NAME" clashes, "NAME_1" clashes again, and "NAME_2" is returned.
        /// </summary>
        public static string MakeUnique(this string columnName, IReadOnlyList<ArcGIS.Core.Data.Field> fields, ColumnTypes colType = ColumnTypes.Attribute)
        {
            if (!string.IsNullOrEmpty(columnName) && fields != null)
            {
                int i = 1;
                string uniqueColumnName = columnName;
                ArcGIS.Core.Data.Field col;
                while ((col = fields.FirstOrDefault(fd => fd.Name.Equals(uniqueColumnName, StringComparison.OrdinalIgnoreCase))) != null)
                {
                    // Attribute columns always take a new suffix on a clash. For Geometry and Oid,
                    // a clash with a field of that same kind is treated as the column already
                    // being present, and the clashing name is returned as is.
                    switch (colType)
                    {
                        case ColumnTypes.Attribute:
                            uniqueColumnName = $"{columnName}_{i++}";
                            break;
                        case ColumnTypes.Geometry:
                            // Example: asking for "Shape" as Geometry when a geometry field named
                            // Shape exists returns "Shape". If Shape were a text field, the next
                            // candidate would be "Shape_1", which is kept if no field has that
                            // name.
                            if (col.FieldType != ArcGIS.Core.Data.FieldType.Geometry)
                            {
                                uniqueColumnName = $"{columnName}_{i++}";
                            }
                            else
                            {
                                return uniqueColumnName;
                            }
                            break;
                        case ColumnTypes.Oid:
                            if (col.FieldType != ArcGIS.Core.Data.FieldType.OID)
                            {
                                uniqueColumnName = $"{columnName}_{i++}";
                            }
                            else
                            {
                                return uniqueColumnName;
                            }
                            break;
                    }
                }
                // Reached once the current candidate clashes with no field; with no clash at all,
                // this is the original name.
                return uniqueColumnName;
            }
            return columnName;
        }
    }
}
