/*
 * Base for timeline ribbon buttons, giving them the timeline pane to act on.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Configuration.ViewModels;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class TimelineButtonBase : Button
    {
        protected TimelineMapPaneViewModel CurrentTimelinePane
        {
            get
            {
                // Uses the active pane if it is a timeline pane, else the module's last active
                // one, so buttons keep a target when another pane has focus.
                return FrameworkApplication.Panes?.ActivePane as TimelineMapPaneViewModel ?? ModuleICAP.Instance.LastActiveTimelineMapPane;
            }
        }
    }
}
