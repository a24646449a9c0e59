using System.Collections.Generic;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature
{
    /// <summary>
    /// An inspection feature's attribute values, its snapshots (one entry each) and whether the
    /// inspections table has it selected.
    /// </summary>
    internal partial class InspectionFeature
    {
        private bool _isSelected;

        internal InspectionFeatureDetails Details { get; set; }

        internal List<InspectionFeatureEntry> Entries { get; set; } = new List<InspectionFeatureEntry>();

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
    }

    /// <summary>
    /// The values an inspection feature gives the schema's fields (at most one for each field).
    /// </summary>
    internal class InspectionFeatureDetails
    {
        internal List<InspectionFeatureAttibuteValue> Values { get; set; } = new List<InspectionFeatureAttibuteValue>();
    }

    /// <summary>
    /// A measurement (distance, area or height) kept among the inspection features; its source
    /// entry's geometry info is the measurement's.
    /// </summary>
    internal class MeasurementEntry : InspectionFeature
    {
    }
}
