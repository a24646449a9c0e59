/*
 * Four fixed field-type instances, the list of them offered for a field, and the subset that holds
 * dates. Field types compare by reference, so FromFieldType and the JSON reader hand back these
 * same objects rather than building new ones.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema
{
    /// <summary>
    /// The field types an inspection schema offers.
    /// </summary>
    internal static partial class InspectionSchemaUtil
    {
        /// <summary>
        /// Each instance is made once. An InspectionFieldAttributeType built elsewhere for the same
        /// geodatabase type would not equal these under ==.
        /// </summary>
        internal static readonly InspectionFieldAttributeType FieldTypeText = new InspectionFieldAttributeType(FieldType.String);
        internal static readonly InspectionFieldAttributeType FieldTypeInteger = new InspectionFieldAttributeType(FieldType.Integer);
        internal static readonly InspectionFieldAttributeType FieldTypeFloat = new InspectionFieldAttributeType(FieldType.Double);
        internal static readonly InspectionFieldAttributeType FieldTypeDate = new InspectionFieldAttributeType(FieldType.Date);

        /// <summary>
        /// FromFieldType searches only this list. FieldType.Double gives FieldTypeFloat, and a
        /// geodatabase type not listed gives null.
        /// </summary>
        internal static IReadOnlyList<InspectionFieldAttributeType> FieldTypes { get; } =
            new[] { FieldTypeText, FieldTypeInteger, FieldTypeFloat, FieldTypeDate };

        internal static IReadOnlyList<InspectionFieldAttributeType> DateFieldTypes { get; } = new[] { FieldTypeDate };

        /// <summary>The offered type of a geodatabase field type; null when no inspection field takes it.</summary>
        internal static InspectionFieldAttributeType FromFieldType(FieldType fieldType) =>
            FieldTypes.FirstOrDefault(t => t.FieldType == fieldType);
    }
}
