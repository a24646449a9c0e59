using ArcGIS.Desktop.Sharing;

namespace ShareOnline
{
    /// <summary>
    /// Writes a service manifest as XML of the GISClient.xsd schema: the sharing part's serializer of that schema.
    /// </summary>
    internal class ManifestXsdSerializer : GISClientSerializer
    {
    }
}
