/*
 * Subclasses InteractiveAnalysisTool and sets the inherited _type to
 * ExploratoryAnalysisType.SliceSphere on construction.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  public class InteractiveSliceSphereTool : InteractiveAnalysisTool
  {
    public InteractiveSliceSphereTool()
    {
      _type = ExploratoryAnalysisType.SliceSphere;
    }
  }
}
