/*
 * Defines the event-argument hierarchy and the event types for link chart analysis.
 * LinkChartAnalysisEventArgsBase adds the analysis method to the chart URI.
 * LinkChartAnalysisResultsEventArgsBase adds an untyped results object on top of that. Each event
 * class passes itself and one argument type to GenericBaseEvent, which fixes the payload
 * subscribers receive. The zoom-to-results, mark-result and add-to-selection events share the
 * results argument type. Started and Cleared carry only the URI and the method.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Intelligence.Enums;

namespace ArcGIS.Desktop.Intelligence.yFiles.Events;

/// <summary>
/// The payload includes Results, so a subscriber can zoom to the same object that a completed
/// analysis produced.
/// </summary>
internal sealed class LinkChartAnalysisZoomToResultsEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartAnalysisZoomToResultsEvent, LinkChartAnalysisResultsEventArgsBase>
{
    public LinkChartAnalysisZoomToResultsEvent() { }
}

internal sealed class LinkChartAnalysisClearedEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartAnalysisClearedEvent, LinkChartAnalysisEventArgsBase>
{
    public LinkChartAnalysisClearedEvent() { }
}

/// <summary>
/// AllPathConfiguration publishes this with a List of LinkChartPathResultItem as the results.
/// </summary>
internal sealed class LinkChartAnalysisCompletedEventArgs : LinkChartAnalysisResultsEventArgsBase
{
    public LinkChartAnalysisCompletedEventArgs(string linkChartUri, LinkChartAnalysisMethod method,
        object results)
        : base(linkChartUri, method, results)
    {
    }
}

internal sealed class LinkChartAnalysisCompletedEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartAnalysisCompletedEvent, LinkChartAnalysisCompletedEventArgs>
{
    public LinkChartAnalysisCompletedEvent() { }
}

/// <summary>
/// The payload carries the whole settings object together with a string naming the changed
/// property. Subscribers can therefore react to a single setting while still reading the rest.
/// </summary>
internal sealed class LinkChartAnalysisSettingsUpdatedEventArgs : LinkChartAnalysisEventArgsBase
{
    public LinkChartAnalysisSettingsUpdatedEventArgs(string linkChartUri, LinkChartAnalysisMethod method,
        Intelligence.Models.LinkChartAnalysisSettings analysisSettings, string propertyUpdated)
        : base(linkChartUri, method)
    {
        AnalysisSettings = analysisSettings;
        PropertyUpdated = propertyUpdated;
    }

    internal Intelligence.Models.LinkChartAnalysisSettings AnalysisSettings { get; }

    internal string PropertyUpdated { get; }
}

internal sealed class LinkChartAnalysisSettingsUpdatedEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartAnalysisSettingsUpdatedEvent, LinkChartAnalysisSettingsUpdatedEventArgs>
{
    public LinkChartAnalysisSettingsUpdatedEvent() { }
}

/// <summary>
/// The method identifies which analysis the event concerns. Combined with the inherited URI, this
/// lets subscribers ignore events meant for other charts or other analyses.
/// </summary>
internal class LinkChartAnalysisEventArgsBase : LinkChartEventArgsBase
{
    public LinkChartAnalysisEventArgsBase(string linkChartUri, LinkChartAnalysisMethod method)
        : base(linkChartUri) => Method = method;

    public LinkChartAnalysisMethod Method { get; }
}

/// <summary>
/// Results is typed as object, so each subscriber must cast it to the type the publishing analysis
/// uses. A wrong cast fails only at run time.
/// </summary>
internal class LinkChartAnalysisResultsEventArgsBase : LinkChartAnalysisEventArgsBase
{
    public LinkChartAnalysisResultsEventArgsBase(string linkChartUri, LinkChartAnalysisMethod method,
        object results)
        : base(linkChartUri, method) => Results = results;

    public object Results { get; }
}

/// <summary>
/// This shares the results argument type with the zoom and add-to-selection events, so a subscriber
/// can hand the same results object to any of them.
/// </summary>
internal sealed class LinkChartAnalysisMarkResultEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartAnalysisMarkResultEvent, LinkChartAnalysisResultsEventArgsBase>
{
    public LinkChartAnalysisMarkResultEvent() { }
}

/// <summary>
/// The payload is only the URI and the method, because no results exist when this event is raised.
/// </summary>
internal sealed class LinkChartAnalysisStartedEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartAnalysisStartedEvent, LinkChartAnalysisEventArgsBase>
{
    public LinkChartAnalysisStartedEvent() { }
}

internal sealed class LinkChartAnalysisAddToSelectionResultsEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartAnalysisAddToSelectionResultsEvent, LinkChartAnalysisResultsEventArgsBase>
{
    public LinkChartAnalysisAddToSelectionResultsEvent() { }
}
