/*
 * Base for link chart buttons. CurrentLinkChartPane is the active pane if it is a link chart pane,
 * and otherwise the module's last active link chart pane.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.ViewModels;
using LinkChartModule = ArcGIS.Desktop.Intelligence.ICAPToolsModule;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal class LinkChartButtonBase : Framework.Contracts.Button
{
    protected LinkChartMapPaneViewModel CurrentLinkChartPane =>
        FrameworkApplication.Panes?.ActivePane as LinkChartMapPaneViewModel ?? LinkChartModule.Instance.LastActiveLinkChartMapPane;
}
