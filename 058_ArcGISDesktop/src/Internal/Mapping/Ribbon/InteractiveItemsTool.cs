/*
 * Subclasses InteractiveAnalysisTool and sets the inherited _type to ExploratoryAnalysisType.None
 * rather than a specific analysis kind.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  public class InteractiveItemsTool : InteractiveAnalysisTool
  {
    public InteractiveItemsTool()
    {
      _type = ExploratoryAnalysisType.None;
    }
  }
}
