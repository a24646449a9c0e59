/*
 * Defines the general link chart events and their arguments. LinkChartEventArgsBase derives from
 * ArcGIS.Core.Events.EventBase and carries the chart URI, and every other argument type here
 * builds on it, including the analysis arguments. Loading, loaded, selection-changed and
 * selection-cleared carry only that URI. The symbology update carries a dictionary of edge styles,
 * and the symbol picker event carries a visibility flag together with the content and template
 * used to present the picker. Each event class pairs itself with one argument type through
 * GenericBaseEvent.
 */
using System.Collections.Generic;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Intelligence.Enums;

namespace ArcGIS.Desktop.Intelligence.yFiles.Events;

/// <summary>
/// The URI is set once in the constructor and has no setter, so an event cannot be moved to another
/// chart after it is created.
/// </summary>
internal class LinkChartEventArgsBase : ArcGIS.Core.Events.EventBase
{
    public LinkChartEventArgsBase(string linkChartUri) => LinkChartUri = linkChartUri;

    public string LinkChartUri { get; }
}

internal sealed class LinkChartRelationshipsSymbologyUpdatedEventArgs : LinkChartEventArgsBase
{
    /// <summary>
    /// The dictionary maps a string key to five styling objects: normal, hover and selected edge
    /// styles, a label style and a label placement parameter. This is the same shape
    /// AllPathConfiguration takes in its constructor.
    /// </summary>
    public LinkChartRelationshipsSymbologyUpdatedEventArgs(string linkChartUri, Dictionary<string,
        (yWorks.Graph.Styles.IEdgeStyle edgeStyle, yWorks.Graph.Styles.IEdgeStyle hoverEdgeStyle,
        yWorks.Graph.Styles.IEdgeStyle selectedEdgeStyle, yWorks.Graph.Styles.ILabelStyle edgeLabelStyle,
        yWorks.Graph.LabelModels.ILabelModelParameter edgeLabelModelParameter)> edgeStyles) : base(linkChartUri) =>
        EdgeStyles = edgeStyles;

    /// <summary>
    /// The property's tuple type has no element names. Code that reads EdgeStyles therefore sees
    /// Item1 to Item5 rather than edgeStyle and the other constructor names, so the element order
    /// is what matters: edge, hover, selected, label style, label parameter.
    /// </summary>
    public Dictionary<string, (yWorks.Graph.Styles.IEdgeStyle, yWorks.Graph.Styles.IEdgeStyle,
        yWorks.Graph.Styles.IEdgeStyle, yWorks.Graph.Styles.ILabelStyle, yWorks.Graph.LabelModels.ILabelModelParameter
        )> EdgeStyles { get; }
}

internal sealed class LinkChartRelationshipsSymbologyUpdatedEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartRelationshipsSymbologyUpdatedEvent, LinkChartRelationshipsSymbologyUpdatedEventArgs>
{
    public LinkChartRelationshipsSymbologyUpdatedEvent() { }
}

internal sealed class LinkChartLoadedEventArgs : LinkChartEventArgsBase
{
    public LinkChartLoadedEventArgs(string linkChartUri) : base(linkChartUri)
    {
    }
}

internal sealed class LinkChartLoadedEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartLoadedEvent, LinkChartLoadedEventArgs>
{
    public LinkChartLoadedEvent() { }
}

/// <summary>
/// These arguments match the loaded arguments in content. Only the event type tells subscribers
/// whether loading is beginning or has finished.
/// </summary>
internal sealed class LinkChartLoadingEventArgs : LinkChartEventArgsBase
{
    public LinkChartLoadingEventArgs(string linkChartUri) : base(linkChartUri)
    {
    }
}

internal sealed class LinkChartLoadingEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartLoadingEvent, LinkChartLoadingEventArgs>
{
    public LinkChartLoadingEvent() { }
}

internal sealed class LinkChartNodeSymbologyPickerVisibilityEventArgs : LinkChartEventArgsBase
{
    /// <summary>
    /// The content object and the DataTemplate are passed together, so a view can show the content
    /// through the given template. Show decides whether the picker is displayed.
    /// </summary>
    public LinkChartNodeSymbologyPickerVisibilityEventArgs(string linkChartUri, bool show, object symbolPickerContent, System.Windows.DataTemplate symbolPickerDataTemplate) : base(linkChartUri)
    {
        Show = show;
        SymbolPickerContent = symbolPickerContent;
        SymbolPickerDataTemplate = symbolPickerDataTemplate;
    }

    public bool Show { get; }

    public object SymbolPickerContent { get; }

    public System.Windows.DataTemplate SymbolPickerDataTemplate { get; }
}

internal sealed class LinkChartNodeSymbologyPickerVisibilityEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartNodeSymbologyPickerVisibilityEvent, LinkChartNodeSymbologyPickerVisibilityEventArgs>
{
    public LinkChartNodeSymbologyPickerVisibilityEvent() { }
}

/// <summary>
/// The payload holds no selection details, only the URI. Subscribers must query the chart itself to
/// find out what is selected.
/// </summary>
internal sealed class LinkChartSelectionChangedEventArgs : LinkChartEventArgsBase
{
    public LinkChartSelectionChangedEventArgs(string linkChartUri)
        : base(linkChartUri)
    {
    }
}

internal sealed class LinkChartSelectionChangedEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartSelectionChangedEvent, LinkChartSelectionChangedEventArgs>
{
    /// <summary>
    /// The explicit base() call behaves exactly like the implicit one in the other event classes.
    /// </summary>
    public LinkChartSelectionChangedEvent() : base()
    {
    }
}

/// <summary>
/// Clearing is a separate event type from a selection change, so subscribers can tell the two apart
/// by which event they handle.
/// </summary>
internal sealed class LinkChartSelectionClearedEventArgs : LinkChartEventArgsBase
{
    public LinkChartSelectionClearedEventArgs(string linkChartUri)
        : base(linkChartUri)
    {
    }
}

internal sealed class LinkChartSelectionClearedEvent : Internal.Intelligence.Events.GenericBaseEvent<LinkChartSelectionClearedEvent, LinkChartSelectionClearedEventArgs>
{
    public LinkChartSelectionClearedEvent() : base()
    {
    }
}
