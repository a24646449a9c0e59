/*
 * Ribbon button that, after the base click handling, asks the module to recalculate diagram edge
 * geometries.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Ribbon
{
  internal class RecalculateEdgesGeometriesButton : DiagramButtonBase
  {
    public RecalculateEdgesGeometriesButton() : base() { }

    protected override void OnClick()
    {
      base.OnClick();

      NetworkDiagramsModule.RecalculateEdgesGeometries();
    }
  }
}
