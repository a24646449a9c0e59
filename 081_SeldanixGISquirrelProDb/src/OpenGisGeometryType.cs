/*
 * OpenGIS geometry kinds numbered 1 to 7, with data-contract attributes so that each value is
 * serialized by its member name.
 */
using System;
using System.Runtime.Serialization;

namespace Seldanix.GISquirrel.Pro.Db;

[Serializable]
[DataContract]
public enum OpenGisGeometryType
{
    [EnumMember]
    Point = 1,
    [EnumMember]
    LineString = 2,
    [EnumMember]
    Polygon = 3,
    [EnumMember]
    MultiPoint = 4,
    [EnumMember]
    MultiLineString = 5,
    [EnumMember]
    MultiPolygon = 6,
    [EnumMember]
    GeometryCollection = 7
}
