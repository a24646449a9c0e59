using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema
{
    /// <summary>
    /// A field type an inspection field can take: one of InspectionSchemaUtil's fixed instances, each
    /// standing for a geodatabase field type (so instances compare by reference).
    /// </summary>
    internal sealed class InspectionFieldAttributeType
    {
        internal FieldType FieldType { get; }

        internal InspectionFieldAttributeType(FieldType fieldType)
        {
            FieldType = fieldType;
        }

        public override string ToString() => FieldType.ToString();
    }
}
