/*
 * Converts a text value into the .NET type that matches a geodatabase field type. Null or empty
 * text gives null, and any field type without its own case returns the text unchanged.
 */
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
    internal static class EsriFieldTypeConverter
    {
        public static object StringToObject(string strValue, FieldType eFieldType)
        {
            if (string.IsNullOrEmpty(strValue))
                return null;

            switch (eFieldType)
            {
                case FieldType.Date:
                    // The parsed time is only labelled UTC, not shifted. Parsing follows the
                    // current culture and throws on text it cannot read, as every numeric case
                    // below also does.
                    return System.DateTime.SpecifyKind(System.DateTime.Parse(strValue), System.DateTimeKind.Utc);
                case FieldType.Double:
                    return double.Parse(strValue);
                case FieldType.Integer:
                    return int.Parse(strValue);
                case FieldType.OID:
                    // Object ID values are parsed as 64-bit, so IDs above the Int32 range still
                    // convert.
                    return long.Parse(strValue);
                case FieldType.Single:
                    return float.Parse(strValue);
                case FieldType.SmallInteger:
                    return short.Parse(strValue);
                default:
                    return strValue;
            }
        }
    }
}
