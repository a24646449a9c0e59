using ArcGIS.Desktop.Intelligence.yFiles.Events;

namespace ArcGIS.Desktop.Intelligence.Events
{
    /// <summary>
    /// Raised when a link chart starts and completes loading. Carries only the chart's URI.
    /// </summary>
    internal sealed class LinkChartLoadEventArgs : LinkChartEventArgsBase
    {
        public LinkChartLoadEventArgs(string linkChartUri) : base(linkChartUri)
        {
        }
    }

    internal sealed class LinkChartLoadStartedEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartLoadStartedEvent, LinkChartLoadEventArgs>
    {
        public LinkChartLoadStartedEvent() { }
    }

    internal sealed class LinkChartLoadCompletedEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartLoadCompletedEvent, LinkChartLoadEventArgs>
    {
        public LinkChartLoadCompletedEvent() { }
    }

    /// <summary>
    /// Raised when a link chart's layout starts and completes. Carries only the chart's URI.
    /// </summary>
    internal sealed class LinkChartLayoutEventArgs : LinkChartEventArgsBase
    {
        public LinkChartLayoutEventArgs(string linkChartUri) : base(linkChartUri)
        {
        }
    }

    internal sealed class LinkChartLayoutStartedEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartLayoutStartedEvent, LinkChartLayoutEventArgs>
    {
        public LinkChartLayoutStartedEvent() { }
    }

    internal sealed class LinkChartLayoutCompletedEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartLayoutCompletedEvent, LinkChartLayoutEventArgs>
    {
        public LinkChartLayoutCompletedEvent() { }
    }
}
