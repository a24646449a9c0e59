/*
 * Subclasses InteractiveAnalysisTool and sets the inherited _type to
 * ExploratoryAnalysisType.ThreatDome on construction.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  public class InteractiveThreatDomeTool : InteractiveAnalysisTool
  {
    public InteractiveThreatDomeTool()
    {
      _type = ExploratoryAnalysisType.ThreatDome;
    }
  }
}
