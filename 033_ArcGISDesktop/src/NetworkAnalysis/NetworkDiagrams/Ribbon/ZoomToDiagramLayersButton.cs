/*
 * Ribbon button that, after the base click handling, asks the module to zoom to the diagram
 * layers.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Ribbon
{
  internal class ZoomToDiagramLayersButton : DiagramButtonBase
  {
    public ZoomToDiagramLayersButton() : base() { }

    protected override void OnClick()
    {
      base.OnClick();

      NetworkDiagramsModule.ZoomToDiagramLayers();
    }
  }
}
