/*
 * Supplies the tool name "Pan" to the shared link chart tool button base.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
    internal class LinkChartExploreToolButton : LinkChartToolButtonBase
    {
        internal override string ToolName => "Pan";
    }
}
