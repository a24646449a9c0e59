/*
 * Two small contracts that expose an item's field type and geometry type.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public interface ISupportFieldTypeInfo
    {
        SupportedEsriFieldType FieldType { get; }
    }

    public interface ISupportGeometryTypeInfo
    {
        SupportedMitaDorType GeometryType { get; }
    }
}
