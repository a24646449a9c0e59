namespace ArcGIS.Core.Geometry
{
  public sealed partial class CompositeHVDatumTransformation
  {
    /// <summary>The spelling the transformation picker calls CreateFromXml by.</summary>
    public static CompositeHVDatumTransformation CreateFromXML(string xmlString) => CreateFromXml(xmlString);
  }
}
