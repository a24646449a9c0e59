using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.TerritoryDesign
{
    public partial class Helpers
    {
        /// <summary>The value in the column's number format, with no text put in place of a missing (NaN) value.</summary>
        public static string FieldValueToString(CIMNumberFormat numberFormat, double value)
        {
            return FieldValueToString(numberFormat, value, null);
        }
    }
}
