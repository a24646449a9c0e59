/*
 * Maps a custom provenance source type string to another string.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public interface ISupportCustomProvenanceSourceTypeConversion
    {
        string ConvertCustomSourceType(string customSourceType);
    }
}
