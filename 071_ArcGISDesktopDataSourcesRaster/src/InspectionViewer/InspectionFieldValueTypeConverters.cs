/*
 * Three sealed subclasses of InspectionFieldIsTypeVisibilityConverter differ only in the FieldType
 * they override, each returning one InspectionSchemaUtil constant for text, float or integer
 * fields, so the shared base converter is reused per type.
 */
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer
{
    internal sealed class InspectionFieldIsTextTypeVisibilityConverter: InspectionFieldIsTypeVisibilityConverter
    {
        /// <summary>
        /// Expression-bodied, so the constant is read again on each access.
        /// </summary>
        protected override InspectionFieldAttributeType FieldType => InspectionSchemaUtil.FieldTypeText;
    }

    internal sealed class InspectionFieldIsFloatTypeVisibilityConverter : InspectionFieldIsTypeVisibilityConverter
    {
        protected override InspectionFieldAttributeType FieldType => InspectionSchemaUtil.FieldTypeFloat;
    }

    internal sealed class InspectionFieldIsIntegerTypeVisibilityConverter : InspectionFieldIsTypeVisibilityConverter
    {
        protected override InspectionFieldAttributeType FieldType => InspectionSchemaUtil.FieldTypeInteger;
    }
}
