using System;
using ArcGIS.Core.CIM;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Internal.Mapping.Timelineing
{
  /// <summary>Timeline property values as the engine passes them, in the types the timeline settings keep.</summary>
  internal static class Util
  {
    /// <summary>The types of the fields whose values can sort a timeline layer's events into categories.</summary>
    internal static readonly esriFieldType[] AllowedFieldTypes =
    [
      esriFieldType.esriFieldTypeString, esriFieldType.esriFieldTypeDate, esriFieldType.esriFieldTypeDouble, esriFieldType.esriFieldTypeInteger,
      esriFieldType.esriFieldTypeOID, esriFieldType.esriFieldTypeSingle, esriFieldType.esriFieldTypeSmallInteger, esriFieldType.esriFieldTypeBigInteger,
      esriFieldType.esriFieldTypeGlobalID, esriFieldType.esriFieldTypeGUID, esriFieldType.esriFieldTypeXML, esriFieldType.esriFieldTypeDateOnly,
      esriFieldType.esriFieldTypeTimeOnly, esriFieldType.esriFieldTypeTimestampOffset
    ];

    /// <summary>
    /// The value of any timeline property: the colors, color ramps and symbols of the timespan
    /// symbology come as CIM objects or as their XML or JSON text and are read back as CIM
    /// objects; other values stay as they are.
    /// </summary>
    internal static object ConvertPropertyValueToCorrectType<TPropertyEnum>(TPropertyEnum property, object value) where TPropertyEnum : Enum
    {
      string name = property.ToString();
      if (!(name.EndsWith("Color") || name.EndsWith("ColorRamp") || name.EndsWith("Symbol")))
        return value;
      if (value is CIMObject || value is not string text || string.IsNullOrWhiteSpace(text))
        return value;
      return text.TrimStart().StartsWith("{") ? CIMObject.FromJson(text) : XmlUtil.DeserializeCIMObject(text);
    }
  }
}
