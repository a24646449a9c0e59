using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer
{
    /// <summary>
    /// The state of the inspection being worked on: the values a new entry gives the current schema's
    /// fields, the feature open for editing, the entry's sketch and the last sketch made on each image.
    /// </summary>
    internal sealed partial class CurrentInspectionState
    {
        private static readonly Lazy<CurrentInspectionState> _instance = new Lazy<CurrentInspectionState>(() => new CurrentInspectionState());

        internal static CurrentInspectionState Instance => _instance.Value;

        private InspectionSchema _entrySchema;
        private IReadOnlyList<AddEntryFieldAndValueInfo> _entryFields = Array.Empty<AddEntryFieldAndValueInfo>();
        private readonly Dictionary<long, InspectionFeatureEntryGeometryInfo> _sketchesByImage = new Dictionary<long, InspectionFeatureEntryGeometryInfo>();

        private CurrentInspectionState()
        {
        }

        /// <summary>One value a field of the current schema, made again when the schema changes.</summary>
        internal IReadOnlyList<AddEntryFieldAndValueInfo> EntryFields
        {
            get
            {
                var schema = InspectionController.Instance.GetCurrentInspectionSchema();
                if (schema != _entrySchema)
                {
                    _entrySchema = schema;
                    _entryFields = schema?.InspectionFields.Select(x => new AddEntryFieldAndValueInfo(x)).ToList() ?? (IReadOnlyList<AddEntryFieldAndValueInfo>)Array.Empty<AddEntryFieldAndValueInfo>();
                }
                return _entryFields;
            }
        }

        internal InspectionFeature CurrentActiveInspectionFeature { get; set; }

        internal InspectionFeatureEntryGeometryInfo CurrentInspectionEntryFeature { get; set; }

        internal void CacheInspectionSketchForImage(long imageId, InspectionFeatureEntryGeometryInfo feature)
        {
            _sketchesByImage[imageId] = feature;
        }
    }
}
