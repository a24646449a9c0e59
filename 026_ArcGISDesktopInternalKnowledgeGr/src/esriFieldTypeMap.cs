/*
 * Seventeen field types with implicit values from SmallInteger at 0 to TimestampOffset at 16; if
 * values are matched by integer elsewhere, reordering or inserting members changes every later
 * value.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public enum esriFieldTypeMap
  {
    esriFieldTypeMap_SmallInteger,
    esriFieldTypeMap_Integer,
    esriFieldTypeMap_Single,
    esriFieldTypeMap_Double,
    esriFieldTypeMap_String,
    esriFieldTypeMap_Date,
    esriFieldTypeMap_OID,
    esriFieldTypeMap_Geometry,
    esriFieldTypeMap_Blob,
    esriFieldTypeMap_Raster,
    esriFieldTypeMap_GUID,
    esriFieldTypeMap_GlobalID,
    esriFieldTypeMap_XML,
    esriFieldTypeMap_BigInteger,
    esriFieldTypeMap_DateOnly,
    esriFieldTypeMap_TimeOnly,
    esriFieldTypeMap_TimestampOffset,
  }
}
