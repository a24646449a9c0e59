/*
 * Graph data value types with implicit values from UNKNOWN at 0 and Null at 1, through structural
 * kinds, scalars and date and time kinds, up to UUID at 20.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public enum esriGraphDataValueTypeMap
  {
    /// <summary>
    /// A default-initialized value is UNKNOWN, not Null, so an unset field reads as an unknown type
    /// rather than a null value.
    /// </summary>
    esriGraphDataValueTypeMap_UNKNOWN,
    esriGraphDataValueTypeMap_Null,
    esriGraphDataValueTypeMap_Array,
    esriGraphDataValueTypeMap_Object,
    esriGraphDataValueTypeMap_Entity,
    esriGraphDataValueTypeMap_Relationship,
    esriGraphDataValueTypeMap_Path,
    esriGraphDataValueTypeMap_Bool,
    esriGraphDataValueTypeMap_Integer,
    esriGraphDataValueTypeMap_Float,
    esriGraphDataValueTypeMap_Double,
    esriGraphDataValueTypeMap_String,
    esriGraphDataValueTypeMap_LocalDateTime,
    esriGraphDataValueTypeMap_DateTime,
    esriGraphDataValueTypeMap_Date,
    esriGraphDataValueTypeMap_LocalTime,
    esriGraphDataValueTypeMap_Time,
    esriGraphDataValueTypeMap_Duration,
    esriGraphDataValueTypeMap_Geometry,
    esriGraphDataValueTypeMap_Blob,
    esriGraphDataValueTypeMap_UUID,
  }
}
