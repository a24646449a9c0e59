using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// Utility methods for formatting numbers using a Number Format
    /// </summary>
    public sealed class NumberFormat
    {
        /// <summary>
        /// Instances can be created only inside this assembly. All members are static.
        /// </summary>
        internal NumberFormat()
        { }

        /// <summary>
        /// Convert a number to a string using a specified number format
        /// </summary>
        /// <param name="numberFormat">The number format to use for string conversion</param>
        /// <param name="value">Value to convert to string using the number format</param>
        /// <returns>String that represents the number formatted with the number format</returns>
        /// <exception cref="ArgumentNullException">numberFormat parameter is null</exception> 
        public static string ValueToString(CIMNumberFormat numberFormat, double value)
        {
            // Checked before the service call, so a null format is never serialized.
            if (numberFormat is null)
                throw new ArgumentNullException(@"Number format cannot be null");

            // The format is serialized to XML and the map authoring service produces the text.
            // This method applies no local formatting.
            return Utilities.MakeBasicServiceCall(() =>
            {
                var numberFormatXml = XmlUtil.SerializeCartoXObject(numberFormat);
                return MappingModule.Current.MapAuthoringService.QueryFormattedStringFromNumberFormat(numberFormatXml, value);
            });
        }

        /// <summary>
        /// Round up a number using a specified Number Format
        /// </summary>
        /// <param name="numberFormat">Number format to use to round up</param>
        /// <param name="value">number to round up</param>
        /// <returns>Rounded up value using the specified number format</returns>
        /// <exception cref="ArgumentNullException">numberFormat parameter is null</exception> 
        public static double RoundUp(CIMNumberFormat numberFormat, double value)
        {
            if (numberFormat is null)
                throw new ArgumentNullException(@"Number format cannot be null");

            return Utilities.MakeBasicServiceCall(() =>
            {
                var numberFormatXml = XmlUtil.SerializeCartoXObject(numberFormat);
                // The value comes from the service's increment for the format, not from local
                // rounding.
                return MappingModule.Current.MapAuthoringService.QueryIncrementedValueFromNumberFormat(numberFormatXml, value);
            });
        }
    }
}
