/*
 * Subclasses InteractiveAnalysisTool and sets the inherited _type to
 * ExploratoryAnalysisType.Viewshed on construction.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  public class InteractiveViewshedTool : InteractiveAnalysisTool
  {
    public InteractiveViewshedTool()
    {
      _type = ExploratoryAnalysisType.Viewshed;
    }
  }
}
