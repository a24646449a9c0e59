/*
 * Subclasses InteractiveAnalysisTool and sets the inherited _type to
 * ExploratoryAnalysisType.SliceRect on construction.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  public class InteractiveSliceRectTool : InteractiveAnalysisTool
  {
    public InteractiveSliceRectTool()
    {
      _type = ExploratoryAnalysisType.SliceRect;
    }
  }
}
