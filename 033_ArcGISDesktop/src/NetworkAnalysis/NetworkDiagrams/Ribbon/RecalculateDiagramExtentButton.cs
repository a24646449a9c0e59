/*
 * Ribbon button that, after the base click handling, asks the module to recalculate the diagram
 * extent.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Ribbon
{
  internal class RecalculateDiagramExtentButton : DiagramButtonBase
  {
    public RecalculateDiagramExtentButton() : base() { }

    protected override void OnClick()
    {
      base.OnClick();

      NetworkDiagramsModule.RecalculateDiagramExtent();
    }
  }
}
