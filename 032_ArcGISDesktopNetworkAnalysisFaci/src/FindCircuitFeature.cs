/*
 * Record naming a feature by table URI and ObjectID, displayed as "LayerName - DisplayText".
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal sealed record FindCircuitFeature(string TableUri, long ObjectID, string LayerName, string DisplayText)
  {
    public override string ToString()
    {
      return LayerName + " - " + DisplayText;
    }
  }
}
