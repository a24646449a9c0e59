using System;

namespace ArcGIS.Desktop.Workflow.Client.Models.SupportClasses
{
    /// <summary>
    /// Turns stored text into a typed value according to the given data type.
    /// </summary>
    internal static class DataTypeConverter
    {
        //
        // Summary:
        //     Converts string value to the corresponding data type object based on the provided
        //     data type.
        //
        // Parameters:
        //   strValue:
        //     String value to convert to object
        //
        //   dataType:
        //     Data type for which to convert string value
        //
        // Returns:
        //     Object that matches the data type of the provided value
        public static object StringToObject(string strValue, DataType dataType)
        {
            // Null or empty text always gives null, whatever the data type.
            if (string.IsNullOrEmpty(strValue))
            {
                return null;
            }
            switch (dataType)
            {
                case DataType.DateTime:
                    // Parses using the current culture and labels the result UTC without shifting
                    // it, e.g. "2020-01-01 10:00" stays 10:00 UTC.
                    return DateTime.SpecifyKind(DateTime.Parse(strValue), DateTimeKind.Utc);
                case DataType.Double:
                    // Uses the current culture and throws on bad input; parse errors are not
                    // caught here.
                    return double.Parse(strValue);
                case DataType.Integer:
                    return int.Parse(strValue);
                case DataType.Boolean:
                    return bool.Parse(strValue);
                default:
                    return strValue;
            }
        }
    }
}
