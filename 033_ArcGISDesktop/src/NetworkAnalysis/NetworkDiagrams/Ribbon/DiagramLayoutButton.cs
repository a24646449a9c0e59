/*
 * Ribbon button that, after the base click handling, runs the module's apply-active-layout
 * command.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Ribbon
{
  internal class DiagramLayoutButton : DiagramButtonBase
  {
    public DiagramLayoutButton() : base() { }

    protected override void OnClick()
    {
      base.OnClick();

      NetworkDiagramsModule.ApplyActiveLayout();
    }
  }
}
