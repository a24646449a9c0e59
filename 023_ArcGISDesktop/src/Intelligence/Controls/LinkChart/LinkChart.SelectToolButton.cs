/*
 * Link chart tool button that supplies "Select" as its tool name.
 */
namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
  internal class LinkChartSelectToolButton : LinkChartToolButtonBase
  {
    internal override string ToolName => "Select";
  }
}
