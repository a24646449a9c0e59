/*
 * Zooms the active link chart pane in by a fixed step, doing nothing without a pane.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
    internal class LinkChartFixedZoomInButton : LinkChartButtonBase
    {
        protected override void OnClick()
        {
            CurrentLinkChartPane?.ZoomInFixed();
        }
    }
}
