using ArcGIS.Desktop.Intelligence.yFiles.Events;

namespace ArcGIS.Desktop.Intelligence.Events
{
    /// <summary>
    /// Raised once a link chart pane has started and shows its chart, with the chart's URI and the
    /// pane's caption.
    /// </summary>
    internal sealed class LinkChartCreatedEventArgs : LinkChartEventArgsBase
    {
        public LinkChartCreatedEventArgs(string linkChartUri, string caption)
            : base(linkChartUri)
        {
            Caption = caption;
        }

        public string Caption { get; }
    }

    internal sealed class LinkChartCreatedEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartCreatedEvent, LinkChartCreatedEventArgs>
    {
        public LinkChartCreatedEvent() { }
    }
}
