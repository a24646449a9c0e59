/*
 * Base for link chart tool buttons. A click unchecks whichever tool button the pane reports as
 * active, via its DAML ID, then sets ToolName on the pane. Each update checks the button when the
 * pane's matching tool flag is true.
 */
using ArcGIS.Desktop.Intelligence.Services;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal class LinkChartToolButtonBase : LinkChartButtonBase
{
    /// <summary>
    /// Subclasses override this. The default is "Pan".
    /// </summary>
    internal virtual string ToolName => "Pan";

    protected override void OnClick()
    {
        OnSetTool();
    }

    private void OnSetTool()
    {
        if (CurrentLinkChartPane == null) return;

        // Unchecks the old button before the tool changes, while the pane's flags still show the
        // previous tool.
        UnCheckCheckedTool();

        CurrentLinkChartPane.SetTool(ToolName);

        // Refreshes the checked state at once instead of waiting for the next update cycle.
        OnUpdate();
    }

    protected override void OnUpdate()
    {
        if (CurrentLinkChartPane == null) return;

        switch (ToolName)
        {
            case "Pan":
                IsChecked = CurrentLinkChartPane.PanToolEnabled;
                break;
            case "DrawLink":
                IsChecked = CurrentLinkChartPane.DrawLinkToolEnabled;
                break;
            case "Zoom":
                IsChecked = CurrentLinkChartPane.ZoomToolEnabled;
                break;
            case "AnalysisTool":
                IsChecked = CurrentLinkChartPane.AnalysisToolEnabled;
                break;
            default:
                // Any name other than the four listed follows the select tool's state.
                IsChecked = CurrentLinkChartPane.SelectToolEnabled;
                break;
        }
    }

    private void UnCheckCheckedTool()
    {
        // The first true flag in this order wins. When no flag is true the ID stays empty and
        // nothing is unchecked.
        var damlID = "";
        if (CurrentLinkChartPane.PanToolEnabled) damlID = "esri_intel_controls_linkChartNavigationButton";
        else if (CurrentLinkChartPane.DrawLinkToolEnabled) damlID = "esri_intel_controls_linkChartDrawLinksTool";
        else if (CurrentLinkChartPane.ZoomToolEnabled) damlID = "esri_intel_controls_linkChartRectangleZoomButton";
        else if (CurrentLinkChartPane.AnalysisToolEnabled) damlID = "esri_intel_linkChartAnalysisToolButton";
        else if (CurrentLinkChartPane.SelectToolEnabled) damlID = "esri_intel_controls_linkChartSelectTool";

        if (string.IsNullOrWhiteSpace(damlID)) return;
        IntelService.UnCheckToolWithDamlId(damlID);
    }
}
