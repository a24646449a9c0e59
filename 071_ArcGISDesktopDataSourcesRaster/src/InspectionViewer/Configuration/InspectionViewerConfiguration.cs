using System.Collections.Generic;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Configuration
{
    /// <summary>
    /// The configuration an inspection is created with: the fields its schema will have, in order.
    /// </summary>
    internal class InspectionViewerConfiguration
    {
        private readonly BulkObservableCollection<InspectionFeatureAttribute> _inspectionFields = new BulkObservableCollection<InspectionFeatureAttribute>();

        internal IReadOnlyList<InspectionFeatureAttribute> InspectionFields => _inspectionFields;

        internal void AddField(InspectionFeatureAttribute field) => _inspectionFields.Add(field);

        internal void RemoveField(InspectionFeatureAttribute field) => _inspectionFields.Remove(field);
    }
}
