/*
 * Ribbon button that, after the base click handling, asks the module to recalculate the geometries
 * of diagram containers.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Ribbon
{
  internal class RecalculateContainersGeometriesButton : DiagramButtonBase
  {
    public RecalculateContainersGeometriesButton() : base() { }

    protected override void OnClick()
    {
      base.OnClick();

      NetworkDiagramsModule.RecalculateContainersGeometries();
    }
  }
}
