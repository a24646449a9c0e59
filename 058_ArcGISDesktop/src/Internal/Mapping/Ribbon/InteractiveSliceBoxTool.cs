/*
 * Subclasses InteractiveAnalysisTool and sets the inherited _type to
 * ExploratoryAnalysisType.SliceBox on construction.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  public class InteractiveSliceBoxTool : InteractiveAnalysisTool
  {
    public InteractiveSliceBoxTool()
    {
      _type = ExploratoryAnalysisType.SliceBox;
    }
  }
}
