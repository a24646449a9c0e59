using System;
using System.Globalization;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema
{
    /// <summary>
    /// How an inspection feature's attribute values read as text.
    /// </summary>
    internal static partial class InspectionSchemaUtil
    {
        /// <summary>The format date values show in: the short date for a date field's value; null for other values.</summary>
        internal static string GetDateFormat(InspectionFeatureAttibuteValue value) =>
            value != null && DateFieldTypes.Contains(value.FieldType) ? "d" : null;

        /// <summary>
        /// The value's text: a coded value's name in the current schema's field domain, a date in its
        /// format, a number in the current culture; empty for no value.
        /// </summary>
        internal static string InspectionFeatureAttributeValueToString(InspectionFeatureAttibuteValue value)
        {
            if (value == null)
                return string.Empty;
            if (value.DomainValue.HasValue)
            {
                var field = InspectionController.Instance.GetCurrentInspectionSchema()?.InspectionFields.FirstOrDefault(x => x.Id == value.FieldId);
                var entry = field?.Domain.FirstOrDefault(x => x.Value == value.DomainValue.Value);
                if (entry != null)
                    return entry.Name ?? string.Empty;
            }
            if (value.Value is DateTime date)
            {
                string format = GetDateFormat(value);
                return string.IsNullOrWhiteSpace(format) ? date.ToString(CultureInfo.CurrentCulture) : date.ToString(format, CultureInfo.CurrentCulture);
            }
            if (value.Value is IFormattable formattable)
                return formattable.ToString(null, CultureInfo.CurrentCulture);
            return value.Value?.ToString() ?? string.Empty;
        }
    }
}
