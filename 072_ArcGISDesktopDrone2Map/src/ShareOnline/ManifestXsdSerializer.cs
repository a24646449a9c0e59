using ArcGIS.Core.Internal;

namespace ShareOnline
{
    /// <summary>
    /// Writes a service manifest as XML of the GISClient.xsd schema.
    /// </summary>
    internal class ManifestXsdSerializer : XsdSerializer
    {
        public ManifestXsdSerializer()
            : base("GISClient.xsd")
        { }
    }
}
