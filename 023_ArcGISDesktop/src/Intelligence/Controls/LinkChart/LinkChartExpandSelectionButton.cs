/*
 * Asks the active link chart pane to expand its selection, and does nothing without a pane.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
    internal class LinkChartExpandSelectionButton : LinkChartButtonBase
    {
        protected override void OnClick()
        {
            this.CurrentLinkChartPane?.OnExpandSelectionCommand();
        }
    }
}
