/*
 * Converts field types both ways between the data API's FieldType and the CIM esriFieldType
 * through two same-named extension overloads, chosen by the type of the receiver. Each overload
 * maps the same 17 members name for name, so a round trip returns the original value for every
 * mapped type. Any value outside those cases throws ArgumentOutOfRangeException carrying the
 * offending value, rather than guessing a fallback type.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;


namespace ArcGIS.Desktop.Internal.Intelligence.Helpers
{
  public static class ExtensionsForFieldTypes
  {
    /// <summary>
    /// Used when a field read from the data API must be written into CIM, for example
    /// FieldType.GUID becomes esriFieldType.GUID.
    /// </summary>
    public static esriFieldType FieldTypeToFieldType(this ArcGIS.Core.Data.FieldType fieldType)
    {
      switch (fieldType)
      {
        case FieldType.SmallInteger: return esriFieldType.SmallInteger;
        case FieldType.Integer: return esriFieldType.Integer;
        case FieldType.Single: return esriFieldType.Single;
        case FieldType.Double: return esriFieldType.Double;
        case FieldType.String: return esriFieldType.String;
        case FieldType.Date: return esriFieldType.Date;
        case FieldType.OID: return esriFieldType.OID;
        case FieldType.Geometry: return esriFieldType.Geometry;
        case FieldType.Blob: return esriFieldType.Blob;
        case FieldType.Raster: return esriFieldType.Raster;
        case FieldType.GUID: return esriFieldType.GUID;
        case FieldType.GlobalID: return esriFieldType.GlobalID;
        case FieldType.XML: return esriFieldType.XML;
        case FieldType.BigInteger: return esriFieldType.BigInteger;
        case FieldType.DateOnly: return esriFieldType.DateOnly;
        case FieldType.TimeOnly: return esriFieldType.TimeOnly;
        case FieldType.TimestampOffset: return esriFieldType.TimestampOffset;
        // A FieldType member with no CIM counterpart listed here, or an undefined cast integer,
        // ends up here and throws, so a newly added field type must be added to both switches.
        default:
          throw new ArgumentOutOfRangeException(nameof(fieldType), fieldType, null);
      }
    }

    /// <summary>
    /// Reverse mapping from CIM to the data API; it must stay the exact mirror of the overload
    /// above for round trips to hold.
    /// </summary>
    public static ArcGIS.Core.Data.FieldType FieldTypeToFieldType(this ArcGIS.Core.CIM.esriFieldType fieldType)
    {
      switch (fieldType)
      {
        case ArcGIS.Core.CIM.esriFieldType.SmallInteger: return ArcGIS.Core.Data.FieldType.SmallInteger;
        case ArcGIS.Core.CIM.esriFieldType.Integer: return ArcGIS.Core.Data.FieldType.Integer;
        case ArcGIS.Core.CIM.esriFieldType.Single: return ArcGIS.Core.Data.FieldType.Single;
        case ArcGIS.Core.CIM.esriFieldType.Double: return ArcGIS.Core.Data.FieldType.Double;
        case ArcGIS.Core.CIM.esriFieldType.String: return ArcGIS.Core.Data.FieldType.String;
        case ArcGIS.Core.CIM.esriFieldType.Date: return ArcGIS.Core.Data.FieldType.Date;
        case ArcGIS.Core.CIM.esriFieldType.OID: return ArcGIS.Core.Data.FieldType.OID;
        case ArcGIS.Core.CIM.esriFieldType.Geometry: return ArcGIS.Core.Data.FieldType.Geometry;
        case ArcGIS.Core.CIM.esriFieldType.Blob: return ArcGIS.Core.Data.FieldType.Blob;
        case ArcGIS.Core.CIM.esriFieldType.Raster: return ArcGIS.Core.Data.FieldType.Raster;
        case ArcGIS.Core.CIM.esriFieldType.GUID: return ArcGIS.Core.Data.FieldType.GUID;
        case ArcGIS.Core.CIM.esriFieldType.GlobalID: return ArcGIS.Core.Data.FieldType.GlobalID;
        case ArcGIS.Core.CIM.esriFieldType.XML: return ArcGIS.Core.Data.FieldType.XML;
        case ArcGIS.Core.CIM.esriFieldType.BigInteger: return ArcGIS.Core.Data.FieldType.BigInteger;
        case ArcGIS.Core.CIM.esriFieldType.DateOnly: return ArcGIS.Core.Data.FieldType.DateOnly;
        case ArcGIS.Core.CIM.esriFieldType.TimeOnly: return ArcGIS.Core.Data.FieldType.TimeOnly;
        case ArcGIS.Core.CIM.esriFieldType.TimestampOffset: return ArcGIS.Core.Data.FieldType.TimestampOffset;
        // An unlisted or undefined esriFieldType throws here with the value attached, so a caller
        // sees which type failed to convert.
        default:
          throw new ArgumentOutOfRangeException(nameof(fieldType), fieldType, null);
      }
    }
  }
}
