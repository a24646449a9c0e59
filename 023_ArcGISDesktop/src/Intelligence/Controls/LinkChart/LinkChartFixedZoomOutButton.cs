/*
 * Zooms the active link chart pane out by a fixed step, and does nothing when no pane exists.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart

{
    internal class LinkChartFixedZoomOutButton : LinkChartButtonBase
    {
        protected override void OnClick()
        {
            this.CurrentLinkChartPane?.ZoomOutFixed();
        }
    }
}
