using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema
{
    /// <summary>
    /// The schema of the current inspection: its fields in their order (the field list reorders them in place).
    /// </summary>
    internal class InspectionSchema
    {
        internal InspectionSchema(IEnumerable<InspectionFeatureAttribute> fields)
        {
            InspectionFields = new BulkObservableCollection<InspectionFeatureAttribute>(fields);
        }

        internal BulkObservableCollection<InspectionFeatureAttribute> InspectionFields { get; }
    }
}
