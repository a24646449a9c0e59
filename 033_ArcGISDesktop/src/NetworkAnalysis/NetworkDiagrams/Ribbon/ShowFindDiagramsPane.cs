/*
 * Ribbon button that, after the base click handling, opens the module's Find Diagrams dock pane.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Ribbon
{
  internal class ShowFindDiagramsPane : DiagramButtonBase
  {
    public ShowFindDiagramsPane() : base() { }

    protected override void OnClick()
    {
      base.OnClick();

      NetworkDiagramsModule.ShowFindDiagramsDockPane();
    }
  }
}
