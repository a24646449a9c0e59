/*
 * Combo box listing the relationships (link sets) of the current link chart. It selects the one
 * that matches the pane's CurrentLinkSetUri, and a user choice is sent back to the pane as the
 * edge style. The constructor fills the list and subscribes to chart activation, load, and
 * relationship events. Handlers rebuild the list through RefreshItems, marshalling to the UI
 * thread where needed. The _inRefresh and _inLinkChartLoading flags disable the control and block
 * OnSelectionChange while items are rebuilt or a chart loads. Dispose must be called to drop the
 * six subscriptions.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.ViewModels;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ComboBox = ArcGIS.Desktop.Framework.Contracts.ComboBox;
using LinkChartModule = ArcGIS.Desktop.Intelligence.ICAPToolsModule;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal class LinkSetComboBox : ComboBox, IDisposable
{
    /// <summary>
    /// URI of the chart whose link sets are listed. It is changed only by the constructor and by
    /// activation events for a different chart.
    /// </summary>
    private string _linkChartUri = string.Empty;

    private SubscriptionToken _linkChartActivatedEvenToken;
    private SubscriptionToken _linkChartLoadStartedEventToken;
    private SubscriptionToken _linkChartLoadCompletedEventToken;
    private SubscriptionToken _linkChartRelationshipsAddedEventToken;
    private SubscriptionToken _linkChartRelationshipsRemovedEventToken;
    private SubscriptionToken _linkChartRelationshipPropertiesChangedEventToken;

    /// <summary>
    /// True while RefreshItems rebuilds the list. OnUpdate, OnSelectionChange, and RefreshItems
    /// itself read it.
    /// </summary>
    private bool _inRefresh;
    /// <summary>
    /// Set by the load-started event and cleared by the load-completed event.
    /// </summary>
    private bool _inLinkChartLoading;

    /// <summary>
    /// Last item that was applied. It is used to skip a reselection of the same item and to tell
    /// the first selection from later ones.
    /// </summary>
    private LinkSetItem _previousLinkSetItem;

    private LinkChartMapPaneViewModel LinkChartPane =>
        FrameworkApplication.Panes?.ActivePane as LinkChartMapPaneViewModel ?? LinkChartModule.Instance.LastActiveLinkChartMapPane;

    /// <summary>
    /// Empty string when nothing is selected, so it can be passed on without a null check.
    /// </summary>
    private string CurrentSelectedLinkSetItemUri => (SelectedItem as LinkSetItem)?.Uri ?? string.Empty;

    internal LinkSetComboBox()
    {
        // Takes the chart URI before RefreshItems, because RefreshItemsInternal leaves the list
        // empty while the URI is blank.
        _linkChartUri = LinkChartPane?.LinkChartUri ?? string.Empty;

        RefreshItems();

        _linkChartActivatedEvenToken =
            LinkChartActivatedEvent.Subscribe(OnLinkChartActivatedEvent);

        _linkChartLoadStartedEventToken =
            LinkChartLoadStartedEvent.Subscribe(OnLinkChartLoadStartedEvent);

        _linkChartLoadCompletedEventToken =
            LinkChartLoadCompletedEvent.Subscribe(OnLinkChartLoadCompletedEvent);

        _linkChartRelationshipsAddedEventToken =
            LinkChartRelationshipsAddedEvent.Subscribe(OnLinkChartRelationshipsAddedEvent);

        _linkChartRelationshipsRemovedEventToken =
            LinkChartRelationshipsRemovedEvent.Subscribe(OnLinkChartRelationshipsRemovedEvent);

        _linkChartRelationshipPropertiesChangedEventToken =
            LinkChartRelationshipPropertiesChangedEvent.Subscribe(
                OnLinkChartRelationshipPropertiesChanged);
    }

    /// <summary>
    /// Unsubscribes each token that is set, then nulls all of them, so a second call does nothing.
    /// </summary>
    public void Dispose()
    {
        if (_linkChartActivatedEvenToken != null)
        {
            LinkChartActivatedEvent.Unsubscribe(_linkChartActivatedEvenToken);
        }

        if (_linkChartLoadStartedEventToken != null)
        {
            LinkChartLoadStartedEvent.Unsubscribe(_linkChartLoadStartedEventToken);
        }

        if (_linkChartLoadCompletedEventToken != null)
        {
            LinkChartLoadCompletedEvent.Unsubscribe(_linkChartLoadCompletedEventToken);
        }

        if (_linkChartRelationshipsAddedEventToken != null)
        {
            LinkChartRelationshipsAddedEvent.Unsubscribe(_linkChartRelationshipsAddedEventToken);
        }

        if (_linkChartRelationshipsRemovedEventToken != null)
        {
            LinkChartRelationshipsRemovedEvent.Unsubscribe(_linkChartRelationshipsRemovedEventToken);
        }

        if (_linkChartRelationshipPropertiesChangedEventToken != null)
        {
            LinkChartRelationshipPropertiesChangedEvent.Unsubscribe(
                _linkChartRelationshipPropertiesChangedEventToken);
        }

        _linkChartActivatedEvenToken = null;
        _linkChartLoadStartedEventToken = null;
        _linkChartLoadCompletedEventToken = null;
        _linkChartRelationshipsAddedEventToken = null;
        _linkChartRelationshipsRemovedEventToken = null;
        _linkChartRelationshipPropertiesChangedEventToken = null;
    }

    protected override void OnUpdate()
    {
        // Disabled during a rebuild or a chart load, matching the guards in OnSelectionChange.
        Enabled = !_inRefresh && !_inLinkChartLoading;
    }

    protected override void OnSelectionChange(object item)
    {
        // The IsClosed != false test also returns when there is no pane at all.
        if (_inRefresh || _inLinkChartLoading || LinkChartPane?.IsClosed != false) return;

        if (item is not LinkSetItem linkSetItem) return;

        // Ignore if there's nothing to change
        if (ReferenceEquals(_previousLinkSetItem, linkSetItem)) return;

        // On a real change of link set (a previous item exists and there is more than one choice),
        // switches to the DrawLink tool if it is not already active. The first selection after a
        // refresh or a chart change leaves the tool alone.
        if (LinkChartPane?.DrawLinkToolEnabled == false &&
            _previousLinkSetItem != null && ItemCollection.Count > 1)
        {
            LinkChartPane?.SetTool("DrawLink");
        }

        _previousLinkSetItem = linkSetItem;

        // The previous item is updated before the call, so a repeated event for this item is
        // dropped by the ReferenceEquals check.
        LinkChartPane?.SetEdgeStyleWithLinkSetUri(_linkChartUri, linkSetItem.Uri);
    }

    private void RefreshItems()
    {
        // Guards against re-entry. Nested calls return at once without clearing the list.
        if (_inRefresh) return;

        _inRefresh = true;

        Clear();
        SelectedItem = null;
        // Clears both the item and the index so the old selection does not survive the rebuild.
        SelectedIndex = -1;

        RefreshItemsInternal();

        // The flag is not reset if RefreshItemsInternal throws, and the control would then stay
        // disabled.
        _inRefresh = false;
    }

    private void RefreshItemsInternal()
    {
        // A blank chart URI or a missing or closed pane leaves the list empty.
        if (string.IsNullOrWhiteSpace(_linkChartUri)) return;

        if (LinkChartPane?.IsClosed != false) return;

        var linkChart = LinkChartPane.LinkChartMapping;
        if (linkChart == null) return;

        // Adds one item per relationship, in the chart's order, keyed by relationship ID with its
        // name as the text.
        for (var i = 0; i < linkChart.Relationships.Count; i++)
        {
            var relationship = linkChart.Relationships[i];
            Add(new LinkSetItem(relationship.ID, relationship.Name));
        }

        // Picks the item whose URI equals the pane's CurrentLinkSetUri. An empty current URI
        // matches only an item with an empty ID.
        var item = ItemCollection
            .FirstOrDefault(p => p is LinkSetItem linkSetItem &&
                                 linkSetItem.Uri.Equals(LinkChartPane?.CurrentLinkSetUri ?? string.Empty));

        SelectedItem = item;

        // With no match but a non-empty list, falls back to the first item.
        if (SelectedItem == null && ItemCollection.Any())
        {
            // Clears _inRefresh for the assignment so that OnSelectionChange, if triggered here,
            // passes its guard and applies the fallback's edge style. The flag is then set again
            // for RefreshItems to clear.
            _inRefresh = false;
            SelectedItem = ItemCollection.FirstOrDefault();
            _inRefresh = true;
        }
    }

    /// <summary>
    /// Deactivation events are ignored. For a newly active chart the previous item is forgotten, so
    /// its first selection neither gets skipped nor switches the tool, and the list is rebuilt in
    /// either case.
    /// </summary>
    private void OnLinkChartActivatedEvent(LinkChartActivatedEventArgs obj)
    {
        if (!obj.IsActive)
        {
            return;
        }

        if (!string.Equals(_linkChartUri, obj.LinkChartUri))
        {
            _linkChartUri = obj.LinkChartUri;
            _previousLinkSetItem = null;
        }

        RefreshItems();
    }

    /// <summary>
    /// Only sets the flag. The list is rebuilt when loading completes.
    /// </summary>
    private void OnLinkChartLoadStartedEvent(LinkChartLoadEventArgs obj)
    {
        _inLinkChartLoading = true;
    }

    private void OnLinkChartLoadCompletedEvent(LinkChartLoadEventArgs obj)
    {
        // The flag is cleared before the pane check, so a missing or closed pane still re-enables
        // the control.
        _inLinkChartLoading = false;

        var linkChartMapPane = LinkChartPane;
        if (linkChartMapPane == null || linkChartMapPane.IsClosed)
            return;

        Utilities.RunOnUIThread(() =>
        {
            RefreshItems();
            // Runs after RefreshItems so the edge style uses the newly selected item. When nothing
            // is selected, an empty link set URI is passed.
            linkChartMapPane.SetEdgeStyleWithLinkSetUri(_linkChartUri, CurrentSelectedLinkSetItemUri);
        });
    }

    /// <summary>
    /// Rebuilds on any relationship addition without checking which chart raised it.
    /// </summary>
    private void OnLinkChartRelationshipsAddedEvent(LinkChartRelationshipsAddedEventArgs obj)
    {
        Utilities.RunOnUIThread(RefreshItems);
    }

    private void OnLinkChartRelationshipsRemovedEvent(LinkChartRelationshipsRemovedEventArgs obj)
    {
        Utilities.RunOnUIThread(RefreshItems);
    }

    private void OnLinkChartRelationshipPropertiesChanged(LinkChartRelationshipPropertiesChangedEventArgs obj)
    {
        // Skips events for other charts and changes that leave Name alone, since Name is the only
        // displayed property.
        if (obj.LinkCharts == null || !obj.LinkCharts.Any(linkChart => linkChart.URI.Equals(_linkChartUri))) return;

        if (!obj.Properties.Contains(LinkChartRelationshipProperty.Name)) return;

        Utilities.RunOnUIThread(RefreshItems);
    }
}

/// <summary>
/// Entry of LinkSetComboBox. Uri holds the relationship ID and Name its display name.
/// </summary>
internal class LinkSetItem
{
    internal LinkSetItem(string linkSetUri, string name)
    {
        Uri = linkSetUri;
        Name = name;
    }

    internal string Uri { get; }

    internal string Name { get; }

    /// <summary>
    /// Text and Tooltip both show Name, and assigning Text is ignored.
    /// </summary>
    public string Text
    {
        get => Name;
        set { }
    }

    public object Icon => null;

    public string Tooltip => Name;

    /// <summary>
    /// True only when both the URI and the name match, compared ordinally with nulls equal.
    /// </summary>
    public bool Equals(string uri, string name)
    {
        return string.Equals(Uri, uri) && string.Equals(Name, name);
    }
}
