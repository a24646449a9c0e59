/*
 * Supplies the tool name "AnalysisTool" to the shared link chart tool button base.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
    internal class LinkChartAnalysisToolButton : LinkChartToolButtonBase
    {
        internal override string ToolName => "AnalysisTool";
    }
}
