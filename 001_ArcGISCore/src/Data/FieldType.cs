/*
 * Field data types with fixed values 0 to 16 plus Unknown at -1, each but Unknown carrying a
 * Description text for display.
 */
using System.Text.Json.Serialization;
using System.ComponentModel;
namespace ArcGIS.Core.Data {
  /// <summary>
  /// JsonStringEnumConverter makes System.Text.Json write and read these by member name rather than
  /// number, so renaming a member changes the JSON form.
  /// </summary>
  [JsonConverter(typeof(JsonStringEnumConverter))]
  public enum FieldType {
    /// <summary>
    /// Description text is read through reflection or TypeDescriptor; the JSON converter ignores it
    /// and uses member names.
    /// </summary>
    [Description("16-bit integer")]
    SmallInteger = 0,
    [Description("32-bit integer")]
    Integer = 1,
    [Description("Single-precision floating-point number.")]
    Single = 2,
    [Description("Double-precision floating-point number.")]
    Double = 3,
    [Description("Character string or text.")]
    String = 4,
    [Description("Date.")]
    Date = 5,
    [Description("Integer representing an object identifier. 32-bit OID has a length of 4 bytes, and 64-bit  OID has a length of 8 bytes.")]
    OID = 6,
    [Description("Geometry.")]
    Geometry = 7,
    [Description("Binary Large Object.")]
    Blob = 8,
    [Description("Raster.")]
    Raster = 9,
    [Description("Globally Unique Identifier.")]
    GUID = 10,
    [Description("Esri Global ID.")]
    GlobalID = 11,
    [Description("XML Document.")]
    XML = 12,
    [Description("64-bit Integer.")]
    BigInteger = 13,
    [Description("Date Only.")]
    DateOnly = 14,
    [Description("Time Only.")]
    TimeOnly = 15,
    [Description("Timestamp Offset. DateTime value, together with an offset.")]
    TimestampOffset = 16,
    /// <summary>A database column type that fits no other member (081 reads such columns).</summary>
    Unknown = -1
  }
}
