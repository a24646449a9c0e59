/*
 * Subclasses InteractiveAnalysisTool and sets the inherited _type to
 * ExploratoryAnalysisType.CutAndFillRect on construction.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  public class InteractiveCutFillTool : InteractiveAnalysisTool
  {
    public InteractiveCutFillTool()
    {
      _type = ExploratoryAnalysisType.CutAndFillRect;
    }
  }
}
