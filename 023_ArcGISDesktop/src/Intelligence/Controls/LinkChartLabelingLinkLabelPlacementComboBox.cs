/*
 * A combo box that shows and sets the link label placement (parallel or perpendicular) for the
 * link chart relationships selected in the active table of contents. Selection changes and
 * property change events all lead to Refresh, which uses Query to find the placement the selected
 * relationships share, then selects the matching item or clears the selection. A user's choice
 * goes through OnSelectionChange, Enter or focus loss into ApplyInternal and ApplyAsync, which
 * write the value to every selected relationship. The _initializing and _updating flags keep a
 * programmatic Refresh from being applied back as an edit, and stop an edit in progress from
 * starting another.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Intelligence.Common;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Intelligence.Controls
{
  internal class LinkChartLabelingLinkLabelPlacementComboBox : ComboBox
  {
    #region Fields

    /// <summary>
    /// Set only while Refresh runs, so that ApplyAsync ignores any selection made in code during
    /// the refresh.
    /// </summary>
    protected bool _initializing;
    /// <summary>
    /// Set by ApplyAsync and reset by the second delegate that ApplyInternal passes to
    /// NonAwaitCall. While it is set, further applies and map member refreshes are skipped.
    /// </summary>
    protected bool _updating;
    /// <summary>
    /// The last item handled by OnSelectionChange, used to avoid applying the same placement twice;
    /// Refresh resets it to null when no common placement exists.
    /// </summary>
    LinkChartLabelingLinkLabelPlacementItem _previouslySelectedItem;
    /// <summary>
    /// Subscription tokens are kept so Dispose can unsubscribe; they are null once Dispose has run.
    /// </summary>
    ArcGIS.Core.Events.SubscriptionToken _mapMemberPropertiesChangedEventToken;
    ArcGIS.Core.Events.SubscriptionToken _linkChartRelationshipPropertiesChangedEventToken;

    #endregion

    #region Constructor

    public LinkChartLabelingLinkLabelPlacementComboBox()
    {
      // Collection handlers are attached only when the mapping module exists; Dispose checks the
      // same condition before detaching them.
      if (Modules.InternalMappingModule != null)
      {
        ((INotifyCollectionChanged)Modules.InternalMappingModule.ActiveTOC.SelectedLinkChartRelationships)
          .CollectionChanged += SelectedLinkChartRelationships_CollectionChanged;
        ((INotifyCollectionChanged)Modules.InternalMappingModule.ActiveTOC.SelectedLinkCharts)
          .CollectionChanged += SelectedLinkCharts_CollectionChanged;
      }

      _mapMemberPropertiesChangedEventToken =
        MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged, false);
      _linkChartRelationshipPropertiesChangedEventToken =
        LinkChartRelationshipPropertiesChangedEvent.Subscribe(OnLinkChartRelationshipPropertiesChanged, false);

      Add(new LinkChartLabelingLinkLabelPlacementItem(
        LinkChartLinkLabelPlacement.Parallel,
        LinkChartPropertiesEditEntityRelationMapSymbologyViewRes.Parallel));
      Add(new LinkChartLabelingLinkLabelPlacementItem(
        LinkChartLinkLabelPlacement.Perpendicular,
        LinkChartPropertiesEditEntityRelationMapSymbologyViewRes.Perpendicular));

      // Syncs the shown value with the current selection. RefreshAsync does its work synchronously
      // and returns a completed task.
      ProHelper.NonAwaitCall(RefreshAsync);
    }

    ~LinkChartLabelingLinkLabelPlacementComboBox()
    {
      // The finalizer releases the event subscriptions even if Dispose was never called
      // explicitly.
      Dispose();
    }

    public void Dispose()
    {
      if (Modules.InternalMappingModule != null)
      {
        ((INotifyCollectionChanged)Modules.InternalMappingModule.ActiveTOC.SelectedLinkChartRelationships)
          .CollectionChanged -= SelectedLinkChartRelationships_CollectionChanged;
        ((INotifyCollectionChanged)Modules.InternalMappingModule.ActiveTOC.SelectedLinkCharts)
          .CollectionChanged -= SelectedLinkCharts_CollectionChanged;
      }

      if (_mapMemberPropertiesChangedEventToken != null)
      {
        MapMemberPropertiesChangedEvent.Unsubscribe(_mapMemberPropertiesChangedEventToken);
      }
      if (_linkChartRelationshipPropertiesChangedEventToken != null)
      {
        LinkChartRelationshipPropertiesChangedEvent.Unsubscribe(_linkChartRelationshipPropertiesChangedEventToken);
      }

      // Nulling the tokens makes a second Dispose, such as an explicit call followed by the
      // finalizer, skip the unsubscribe calls.
      _mapMemberPropertiesChangedEventToken = null;
      _linkChartRelationshipPropertiesChangedEventToken = null;
    }

    #endregion

    #region Private members

    private void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs obj)
    {
      // Ignores changes raised while this control is applying its own edit.
      if (_updating)
      {
        return;
      }

      if (obj.EventHints == null)
      {
        return;
      }

      // Only property changes on link chart members can affect relationship labeling.
      if (!obj.MapMembers.Any(_ => _ is Internal.Mapping.LinkChart))
        return;

      if (obj.EventHints.Contains(MapMemberEventHint.PropertyChanged))
      {
        ProHelper.NonAwaitCall(RefreshAsync);
      }
    }

    private void OnLinkChartRelationshipPropertiesChanged(LinkChartRelationshipPropertiesChangedEventArgs obj)
    {
      // Refreshes only when relationships are selected and the event reports a label placement
      // change.
      if (!LinkChartTOCHelper.GetSelectedRelationshipsAsHashSet().Any())
        return;

      if (obj.Properties.Contains(LinkChartRelationshipProperty.LabelingInfo_LabelPlacement))
      {
        ProHelper.NonAwaitCall(RefreshAsync);
      }
    }

    private void SelectedLinkCharts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Reacts only to Reset notifications, and only when the sender is a list holding at most one
      // link chart.
      if (e.Action == NotifyCollectionChangedAction.Reset)
      {
        if (sender is not IList<Internal.Mapping.LinkChart> linkCharts || linkCharts.Count > 1)
          return;
        ProHelper.NonAwaitCall(RefreshAsync);
      }
    }

    private void SelectedLinkChartRelationships_CollectionChanged(object sender,
      NotifyCollectionChangedEventArgs e)
    {
      // Waits until the most recently selected relationship has been initialized, so Query reads a
      // settled selection.
      if (!LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChartRelationshipIsInitialized)
        return;
      ProHelper.NonAwaitCall(RefreshAsync);
    }

    protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
      base.OnLostKeyboardFocus(e);
      // Losing focus or pressing Enter re-applies the current item; with no item selected,
      // ApplyInternal refreshes instead.
      ApplyInternal();
    }

    protected override void OnEnter()
    {
      base.OnEnter();
      ApplyInternal();
    }

    protected override void OnSelectionChange(ComboBoxItem item)
    {
      base.OnSelectionChange(item);
      if (item == null)
        return;

      var typedItem = item as LinkChartLabelingLinkLabelPlacementItem;
      if (typedItem == null)
        return;

      // Choosing the item that is already in effect does nothing.
      if (Equals(typedItem, _previouslySelectedItem))
        return;

      _previouslySelectedItem = typedItem;
      ApplyInternal();
    }

    #endregion

    #region Public members

    public Task RefreshAsync()
    {
      Refresh();
      return Task.CompletedTask;
    }

    public void Refresh()
    {
      _initializing = true;

      var queryValue = Query();

      if (queryValue == null)
      {
        SelectedIndex = -1;
        _previouslySelectedItem = null;
      }
      else
      {
        // Finds the item whose Value equals the common placement; for example, Perpendicular
        // matches the second item added in the constructor.
        var matchesQueryValue = ItemCollection.FirstOrDefault((item) =>
        {
          var placementItem = item as LinkChartLabelingLinkLabelPlacementItem;
          return placementItem != null && Equals(placementItem.Value, queryValue.Value);
        });

        // The selection is reassigned only when nothing is selected or the selected value differs
        // from the queried one, which avoids needless selection changes.
        if (SelectedItem is not LinkChartLabelingLinkLabelPlacementItem selectedItem)
        {
          if (matchesQueryValue is LinkChartLabelingLinkLabelPlacementItem newSelectedItem)
            SelectedItem = newSelectedItem;
          else
            SelectedIndex = -1;
        }
        else
        {
          if (!selectedItem.Value.Equals(queryValue))
          {
            if (matchesQueryValue is LinkChartLabelingLinkLabelPlacementItem newSelectedItem)
              SelectedItem = newSelectedItem;
            else
              SelectedIndex = -1;
          }
        }
      }

      _initializing = false;
    }

    private void ApplyInternal()
    {
      var selectedItem = SelectedItem;
      // With no placement item selected, for example after mixed values cleared the selection, the
      // control resyncs instead of applying anything.
      if (selectedItem is not LinkChartLabelingLinkLabelPlacementItem placementItem)
      {
        ProHelper.NonAwaitCall(RefreshAsync);
        return;
      }

      ProHelper.NonAwaitCall(() => ApplyAsync(placementItem.Value),
        () => _updating = false);
    }

    public Task ApplyAsync(LinkChartLinkLabelPlacement value)
    {
      if (_initializing || _updating)
      {
        return Task.CompletedTask;
      }

      // This is set before the link chart check, so an early return still leaves it set until the
      // reset delegate runs.
      _updating = true;

      var linkChartLayer = LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChart;

      if (linkChartLayer == null)
      {
        return Task.CompletedTask;
      }

      var selectedRelationships = LinkChartTOCHelper.GetSelectedRelationships()?.ToArray();
      if (selectedRelationships is { Length: > 0 })
      {
        // Writes the placement to all selected relationships through the most recently selected
        // link chart, and returns that update's task.
        return ((IInternalLinkChart)linkChartLayer).UpdateRelationshipsAsync(selectedRelationships,
          LinkChartRelationshipProperty.LabelingInfo_LabelPlacement, value);
      }

      return Task.CompletedTask;
    }

    public LinkChartLinkLabelPlacement? Query()
    {
      var selectedRelationships = LinkChartTOCHelper.GetSelectedRelationships();
      if (selectedRelationships == null || selectedRelationships.Count == 0)
      {
        return null;
      }

      // A relationship with no labeling info counts as Parallel. For example, Parallel, null and
      // Parallel reduce to one value, Parallel; Parallel with Perpendicular gives two values, so
      // the result is null and the selection is cleared.
      var values = selectedRelationships.Select(x =>
        x.LabelingInfo?.LabelPlacement ?? LinkChartLinkLabelPlacement.Parallel).Distinct().ToArray();
      return values.Length == 1 ? values[0] : null;
    }
    #endregion
  }
}
