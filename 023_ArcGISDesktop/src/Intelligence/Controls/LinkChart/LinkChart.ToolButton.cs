/*
 * Link chart tool button that supplies "DrawLink" as its tool name.
 */
namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
  internal class LinkChartDrawLinkToolButton : LinkChartToolButtonBase
  {
    internal override string ToolName => "DrawLink";
  }
}
