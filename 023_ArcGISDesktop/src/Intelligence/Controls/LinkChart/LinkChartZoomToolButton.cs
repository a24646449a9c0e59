/*
 * Link chart tool button that identifies its tool by the name "Zoom".
 */
namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
  internal class LinkChartZoomToolButton : LinkChartToolButtonBase
  {
    internal override string ToolName => "Zoom";
  }
}
