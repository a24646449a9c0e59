/*
 * Numbers six diagram kinds explicitly from 1 to 6, so a default-initialized value of 0 matches no
 * member.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
  public enum esriDiagramType
  {
    esriDiagramFromFeatures = 1,
    esriDiagramFromElements = 2,
    esriDiagramSystemFromFeatures = 3,
    esriDiagramSystemFromElements = 4,
    esriSystemTraceDiagram = 5,
    esriSystemTraceAlternateDiagram = 6,
  }
}
