/*
 * Subclasses InteractiveAnalysisTool and sets the inherited _type to
 * ExploratoryAnalysisType.LineOfSight on construction.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  public class InteractiveLineOfSightTool : InteractiveAnalysisTool
  {
    public InteractiveLineOfSightTool()
    {
      _type = ExploratoryAnalysisType.LineOfSight;
    }
  }
}
