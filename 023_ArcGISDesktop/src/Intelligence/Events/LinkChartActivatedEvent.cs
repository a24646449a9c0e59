using ArcGIS.Desktop.Intelligence.ViewModels;
using ArcGIS.Desktop.Intelligence.yFiles.Events;

namespace ArcGIS.Desktop.Intelligence.Events
{
    /// <summary>
    /// Raised when a link chart pane becomes active or stops being active. Carries the pane's view
    /// model, so handlers reach the chart that it shows.
    /// </summary>
    internal sealed class LinkChartActivatedEventArgs : LinkChartEventArgsBase
    {
        public LinkChartActivatedEventArgs(LinkChartMapPaneViewModel linkChartViewModel, bool isActive)
            : base(linkChartViewModel?.LinkChartUri)
        {
            LinkChartViewModel = linkChartViewModel;
            IsActive = isActive;
        }

        public LinkChartMapPaneViewModel LinkChartViewModel { get; }

        public bool IsActive { get; }
    }

    internal sealed class LinkChartActivatedEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartActivatedEvent, LinkChartActivatedEventArgs>
    {
        public LinkChartActivatedEvent() { }
    }
}
