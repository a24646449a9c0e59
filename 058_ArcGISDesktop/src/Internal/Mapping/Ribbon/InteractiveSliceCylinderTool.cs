/*
 * Subclasses InteractiveAnalysisTool and sets the inherited _type to
 * ExploratoryAnalysisType.SliceCylinder when constructed, adding nothing else.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  public class InteractiveSliceCylinderTool : InteractiveAnalysisTool
  {
    public InteractiveSliceCylinderTool()
    {
      _type = ExploratoryAnalysisType.SliceCylinder;
    }
  }
}
