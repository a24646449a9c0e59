using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages
{
    /// <summary>
    /// Stores the formatted display values for a model
    /// </summary>
    public class ItemDisplayInfo
    {
        /// <summary>
        /// The value of the sortedByField
        /// </summary>
        public string SortedByFieldValue { get; set; }
        /// <summary>
        /// Value of the first display field
        /// </summary>
        public string Field0 { get; set; }
        /// <summary>
        /// Value of the second display field
        /// </summary>
        public string Field1 { get; set; }
        /// <summary>
        /// Value of the third display field
        /// </summary>
        public string Field2 { get; set; }
        /// <summary>
        /// Value of the fourth display field
        /// </summary>
        public string Field3 { get; set; }

        /// <summary>
        /// Needs at least four display fields, otherwise every value stays null. A display field
        /// equal to the sort field is set to null so that value is not shown twice.
        /// </summary>
        public ItemDisplayInfo(Row row, string sortedByField, List<string> displayFields)
        {
            try
            {
                if ((row != null) && displayFields != null && displayFields.Count() >= 4)
                {
                    // With no sort field the item falls back to OBJECTID, so SortedByFieldValue is
                    // always filled when the row and fields are valid.
                    var orderField = string.IsNullOrWhiteSpace(sortedByField) ? "OBJECTID" : sortedByField;
                    SortedByFieldValue = FormattedDisplayFieldValue(orderField, row);
                    Field0 = orderField == displayFields[0] ? null : FormattedDisplayFieldValue(displayFields[0], row);
                    Field1 = orderField == displayFields[1] ? null : FormattedDisplayFieldValue(displayFields[1], row);
                    Field2 = orderField == displayFields[2] ? null : FormattedDisplayFieldValue(displayFields[2], row);
                    Field3 = orderField == displayFields[3] ? null : FormattedDisplayFieldValue(displayFields[3], row);
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading the row is reported here and the object keeps whatever
                // values were already set.
                DataSourcesRasterUtils.ProcessException(nameof(RasterItemSelectorViewModel), nameof(ItemDisplayInfo), ex);
            }
        }

        /// <summary>
        /// Get the displayValue for the specified field
        /// </summary>
        private string FormattedDisplayFieldValue(string field, Row row)
        {
            int idx;

            // A missing field, a null row or a field the row lacks yields "field: " followed by
            // the not-available text instead of throwing.
            if (string.IsNullOrEmpty(field) || row is null || (idx = row.FindField(field)) < 0)
                return $"{field}: {RasterResources.NotAvailable}";

            var fieldValue = row[idx];

            // A null value is shown as the literal text "null".
            var displayValue = fieldValue is null ? "null" : fieldValue.ToString();

            // CloudCover may be stored as a fraction or as a percent. Values above 1 are taken as
            // a percent, and others are scaled, so 0.1234 shows as "12.34" and 45 shows as
            // "45.00".
            if (fieldValue != null && field == "CloudCover")
            {
                var cloudCover = Convert.ToDouble(fieldValue);
                displayValue = string.Format("{0:N2}", (cloudCover > 1 ? cloudCover : cloudCover * 100));
            }
        
            return $"{field}: {displayValue}";
        }
    }
}
