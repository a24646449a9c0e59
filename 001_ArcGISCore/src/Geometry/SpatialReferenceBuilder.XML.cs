namespace ArcGIS.Core.Geometry
{
  public sealed partial class SpatialReferenceBuilder
  {
    /// <summary>The spelling the transformation picker calls FromXml by (as the geometry builders' FromXML).</summary>
    public static SpatialReference FromXML(string xmlString) => FromXml(xmlString);
  }
}
