/*
 * Presents one timeline layer as a lane: it wraps a TimelineLayer model, builds one child view
 * model per lane data source and rolls their selection counts, date ranges and row heights up to
 * the lane. The lane's TemporalItems view shows only items whose layer id matches this lane's Id,
 * and each child's items are joined into it through AddCollection and taken out through
 * RemoveCollection. Outside test mode it subscribes to layer and data-source property change
 * events. Time-field, visibility and scale changes reload this layer's items through
 * TimelineService, and the reloaded items are then replaced or diffed per data source, restyled in
 * a repeating cycle and measured again. Dispose releases the subscriptions and removes every data
 * source.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Services;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Timelineing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels
{
  internal sealed class
    TimelineLayerViewModel : TimelineViewModelBaseGeneric<TimelineLayer>
  {
    /// <summary>
    /// Id is assigned before the filter is installed because the filter compares each item against
    /// Id. Data sources are added before GetStylesLists, and each AddDataSource call recalculates
    /// the lane's row heights.
    /// </summary>
    internal TimelineLayerViewModel([NotNull] TimelineLayer timelineLayer) : base(timelineLayer)
    {
      Id = timelineLayer.Id;
      Name = timelineLayer.Alias;
      IsVisible = timelineLayer.IsVisible;

      ((System.Windows.Data.CollectionView) TemporalItems.ListCollectionView).Filter =
        new
          System.Predicate<
            object>(TemporalItemFilter);
      TemporalItems.FilterDelegate = new
        System
          .Predicate<
            object>(
            TemporalItemFilter);

      // The cascade setting is derived from the model's view type before any data source is added.
      UpdateCascadeRowSettings();

      AddDataSources(timelineLayer.DataSources);
      GetStylesLists();

      // In test mode nothing is subscribed, so the two property-change handlers run only when they
      // are called directly.
      if (!FrameworkApplication.TestMode)
        HookEvents();
    }

    #region DISPOSE

    /// <summary>
    /// Subscriptions are released first so that no handler runs during teardown. Each data source
    /// is then removed and disposed, and the field is nulled, so a later DataSources read would
    /// lazily create a new empty collection.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        HookEvents(false);

        RemoveAllDataSources();
        _dataSources = null;
      }

      base.Dispose(disposing);
    }

    #endregion DISPOSE

    private void UpdateCascadeRowSettings()
    {
      // Any view type other than Cascade maps to UnCascade.
      CascadeRowSettings = TimelineLaneViewType == TimelineLaneViewType.Cascade
        ? CascadeRowSetting.Cascade
        : CascadeRowSetting.UnCascade;
    }

    #region DataSources

    private ThreadSafeObservableCollection<TimelineLaneDataSourceViewModel>
      _dataSources;

    /// <summary>
    /// Created lazily on first read, so this getter itself never yields null.
    /// </summary>
    public
      ThreadSafeObservableCollection<TimelineLaneDataSourceViewModel>
      DataSources =>
      _dataSources ??
      (_dataSources =
        new
          ThreadSafeObservableCollection<
            TimelineLaneDataSourceViewModel>());

    /// <summary>
    /// Keeps only the children whose runtime type is T and preserves their order in DataSources.
    /// </summary>
    internal List<T> DataSourcesAsType<T>()
      where T : TimelineLaneDataSourceViewModel
    {
      var returnList =
        new List<T>();

      DataSources.ForEachEx(x =>
      {
        if (x is T poi)
        {
          returnList.Add(poi);
        }
      });

      return returnList;
    }

    /// <summary>
    /// Builds one identity per map member data source from its timeline URI, swimlane id, layer id,
    /// own id, map member URI and category field. Plain data sources are skipped.
    /// </summary>
    internal List<TimelineDataSourceSourceIdentity> DataSourceShortKey() =>
      DataSourcesAsType<TimelineLaneMapMemberDataSourceViewModel>()
        .ConvertAll(x =>
          new
            TimelineDataSourceSourceIdentity(
              x.Model
                .Timeline.URI,
              x.Model.Swimlane.Id,
              x.Model
                .TimelineLayer.Id, x.Id, x.MapMemberUri, x.CategoryField));

    #endregion DataSources

    #region Properties

    private bool _isVisible = true;

    public bool IsVisible
    {
      get => _isVisible;
      set => SetProperty(ref
        _isVisible, value, nameof(IsVisible));
    }

    /// <summary>
    /// Falls back to Cascade when either Model or its DrawingInfo is null.
    /// </summary>
    public TimelineLaneViewType TimelineLaneViewType =>
      Model?.DrawingInfo?.ViewType ?? TimelineLaneViewType.Cascade;

    internal override bool TimelineHasSelection =>
      DataSources?.AnyEx(x => x.TimelineHasSelection) ?? false;

    /// <summary>
    /// Returns 0 without visiting the children when none has a selection; otherwise it sums each
    /// child's count.
    /// </summary>
    public override int SelectionItemCount
    {
      get
      {
        if (!TimelineHasSelection)
        {
          return 0;
        }

        var selectionCount = 0;

        DataSources.ForEachEx(x => { selectionCount += x.SelectionItemCount; });

        return selectionCount;
      }
    }

    #endregion Properties

    #region Min & Max Dates

    /// <summary>
    /// Takes the earliest child start and the latest child end. A null child value never replaces a
    /// running value that is already set, because comparisons with null are false. With children
    /// spanning days 5 to 9 and days 2 to 7 the result is 2 to 9. With no data sources both ends
    /// stay null.
    /// </summary>
    protected internal override TimeRangeNullable CachedMinMaxDateTime(
      bool rebuildChildren = false)
    {
      DateTime? minDateTime = null;
      DateTime? maxDateTime = null;

      DataSources?.ForEachEx(ds =>
      {
        var (fromDate, toDate) =
          ds.CachedMinMaxDateTime(rebuildChildren);

        if (minDateTime > fromDate || minDateTime == null)
        {
          minDateTime = fromDate;
        }

        if (maxDateTime < toDate || maxDateTime == null)
        {
          maxDateTime = toDate;
        }
      });

      return new TimeRangeNullable(minDateTime, maxDateTime);
    }

    #endregion Min & Max Dates

    #region Row Heights

    /// <summary>
    /// The item height and both cascade item heights start at a floor of 45, and the row positions
    /// start at 0. Each value then becomes the largest reported by any child, so children of height
    /// 30 and 60 give 60 and children of height 30 alone give 45. With rebuildChildren set, each
    /// child recomputes its own values before they are read.
    /// </summary>
    protected internal override void BuildMaxTemporalItemHeight(
      bool rebuildChildren = false)
    {
      var maxHeight = 45;

      long maxCascadeRowPositionExpanded =
        0L;
      long maxCascadeRowPositionCollapsed =
        0L;

      long maxTemporalItemHeightCascadeCollapsed = maxHeight;
      long maxTemporalItemHeightCascadeExpanded = maxHeight;

      var viewType = Model.DrawingInfo.ViewType;

      DataSources?.ForEachEx(ds =>
      {
        if (rebuildChildren)
          ds.BuildMaxTemporalItemHeight();

        if (ds.MaxTemporalItemHeight > maxHeight)
          maxHeight = ds.MaxTemporalItemHeight;

        if (ds.MaxCascadeRowPositionExpanded > maxCascadeRowPositionExpanded)
          maxCascadeRowPositionExpanded = ds.MaxCascadeRowPositionExpanded;

        if (ds.MaxCascadeRowPositionCollapsed > maxCascadeRowPositionCollapsed)
          maxCascadeRowPositionCollapsed = ds.MaxCascadeRowPositionCollapsed;

        if (ds.MaxTemporalItemHeightCascadeExpanded >
            maxTemporalItemHeightCascadeExpanded)
          maxTemporalItemHeightCascadeExpanded =
            ds.MaxTemporalItemHeightCascadeExpanded;

        if (ds.MaxTemporalItemHeightCascadeCollapsed >
            maxTemporalItemHeightCascadeCollapsed)
          maxTemporalItemHeightCascadeCollapsed =
            ds.MaxTemporalItemHeightCascadeCollapsed;
      });

      MaxTemporalItemHeight = maxHeight;
      MaxCascadeRowPositionCollapsed =
        maxCascadeRowPositionCollapsed;
      MaxCascadeRowPositionExpanded =
        maxCascadeRowPositionExpanded;
      MaxTemporalItemHeightCascadeCollapsed =
        maxTemporalItemHeightCascadeCollapsed;
      MaxTemporalItemHeightCascadeExpanded =
        maxTemporalItemHeightCascadeExpanded;
      // Refreshed last so the cascade setting matches the current view type after a remeasure.
      UpdateCascadeRowSettings();
    }

    #endregion Row Heights

    /// <summary>
    /// Hides any object that is not a TemporalItem. Layer ids are compared ordinally and ignore
    /// case.
    /// </summary>
    private bool TemporalItemFilter(object item)
    {
      if (!(item is TemporalItem ti))
        return false;

      return
        string.Equals(Id,
          ti.ItemIdentity.TimelineLayerId, StringComparison.OrdinalIgnoreCase);
    }

    #region Events

    /// <summary>
    /// Both existing tokens go through UnsubscribeToken before anything is subscribed, so
    /// hook=false only releases and hook=true replaces earlier subscriptions with fresh ones.
    /// </summary>
    internal override void HookEvents(bool hook = true)
    {
      base.HookEvents(hook);
      _timelineLayerPropertiesChangedEventToken =
        _timelineLayerPropertiesChangedEventToken.UnsubscribeToken(
          TimelineLayerPropertiesChangedEvent.Unsubscribe);

      _timelineLaneDataSourcePropertyChangedEventToken =
        _timelineLaneDataSourcePropertyChangedEventToken.UnsubscribeToken(
          TimelineLaneDataSourcePropertiesChangedEvent.Unsubscribe);

      if (!hook)
        return;

      _timelineLayerPropertiesChangedEventToken =
        TimelineLayerPropertiesChangedEvent.Subscribe(
          OnTimelineLayerPropertiesChangedEvent);

      _timelineLaneDataSourcePropertyChangedEventToken =
        TimelineLaneDataSourcePropertiesChangedEvent.Subscribe(
          OnTimelineLaneDataSourcePropertiesChangedEvent);
    }

    private ArcGIS.Core.Events.SubscriptionToken
      _timelineLayerPropertiesChangedEventToken = null;

    private ArcGIS.Core.Events.SubscriptionToken
      _timelineLaneDataSourcePropertyChangedEventToken = null;

    /// <summary>
    /// The event carries parallel arrays indexed alike: Timelines, TimelineLayers and Properties.
    /// An entry acts only if its timeline URI and layer id both match this lane, ignoring case. Any
    /// property value not listed in the switch throws ArgumentOutOfRangeException.
    /// </summary>
    internal void
      OnTimelineLayerPropertiesChangedEvent(
        TimelineLayerPropertiesChangedEventArgs obj)
    {
      if (IsProjectClosing)
        return;

      var timelineURI = Model?.Timeline?.URI;
      if (string.IsNullOrWhiteSpace(timelineURI))
        return;

      if (obj == null)
        return;

      if (obj.Timelines.Length == 0)
        return;

      var refreshingTimelineLayerIDs = new List<string>();

      for (int i = 0; i < obj.Timelines.Length; i++)
      {
        var lt = obj.Timelines[i];
        if (string.Equals(timelineURI, lt.URI, StringComparison.OrdinalIgnoreCase))
        {
          var tlm = obj.TimelineLayers?[i];
          if (tlm is not null && string.Equals(Id, tlm.Id, StringComparison.OrdinalIgnoreCase))
          {
            var changedProperty = obj.Properties[i];

            switch (changedProperty)
            {
              case TimelineLayerProperty.Id:
                break;
              case TimelineLayerProperty.Timeline:
                break;
              case TimelineLayerProperty.TimelineCombination:
                break;
              case TimelineLayerProperty.DataSources:
                break;
              case TimelineLayerProperty.IsVisible:
              case TimelineLayerProperty.MinVisibleScale:
              case TimelineLayerProperty.MaxVisibleScale:
                // The reload is deferred until after the loop, so several matching visibility or
                // scale entries cause a single refresh.
                refreshingTimelineLayerIDs.Add(obj.TimelineLayers[i].Id);

                break;
              case TimelineLayerProperty.TimelineLaneViewType:

                // A view type change only switches the cascade setting; the row heights are not
                // remeasured here.
                UpdateCascadeRowSettings();
                break;
              case TimelineLayerProperty.QueryBasedSymbologyString:
              case TimelineLayerProperty.QueryBasedSymbologyType:
              case TimelineLayerProperty.QueryBasedSymbologyQueries:
              case TimelineLayerProperty.QueryBasedSymbologyColorRamp:
              case TimelineLayerProperty.QueryBasedSymbologyColors:
              case TimelineLayerProperty.QueryBasedSymbologyTransparency:
              case TimelineLayerProperty.QueryBasedSymbologyAuto:
                // The style pairs are rebuilt from the new symbology before being reapplied to
                // every item in the lane.
                GetStylesLists();
                ReApplyTimespanSymbologyStyle();
                break;
              case TimelineLayerProperty.Caption:
                Name = tlm.Alias;

                break;
              case TimelineLayerProperty.Visible:
                IsVisible = tlm.IsVisible;

                break;
              default:
                throw new ArgumentOutOfRangeException();
            }
          }
        }
      }

      // Started without awaiting, so the handler returns before the reload finishes.
      if (refreshingTimelineLayerIDs.Contains(Id))
        RefreshTemporalItemsAsync().NonAwaitCall();
    }

    /// <summary>
    /// Follows the same pattern as the layer handler, but the timeline URI and layer id are
    /// compared case-sensitively here. The layer comes from each changed data source's
    /// TimelineLayer, and only changes to the temporal selectable fields or the start and end date
    /// fields trigger a reload.
    /// </summary>
    internal void
      OnTimelineLaneDataSourcePropertiesChangedEvent(
        TimelineLaneDataSourcePropertiesChangedEventArgs obj)
    {
      if (IsProjectClosing)
        return;

      var timelineURI = Model?.Timeline?.URI;
      if (string.IsNullOrWhiteSpace(timelineURI))
        return;

      if (obj == null)
        return;

      if (obj.Timelines.Length == 0)
        return;

      var refreshingTimelineLayerIDs = new List<string>();

      for (int i = 0; i < obj.Timelines.Length; i++)
      {
        var lt = obj.Timelines[i];
        if (string.Equals(timelineURI, lt.URI))
        {
          var tlm = obj.TimelineLaneDataSources[i]?.TimelineLayer;
          if (tlm is not null && string.Equals(Id, tlm.Id))
          {
            var changedProperty = obj.Properties[i];

            switch (changedProperty)
            {
              case TimelineLaneDataSourceProperty.Id:
                break;
              case TimelineLaneDataSourceProperty.Swimlane:
                break;
              case TimelineLaneDataSourceProperty.TimelineLayer:
                break;
              case TimelineLaneDataSourceProperty.WeakReferenceMap:
                break;
              case TimelineLaneDataSourceProperty.CategoryField:
                break;
              case TimelineLaneDataSourceProperty.ExcludedCategoryValues:
                break;
              case TimelineLaneDataSourceProperty.IsIncludeOthersData:
                break;
              case TimelineLaneDataSourceProperty.TemporalSelectableFields:
              case TimelineLaneDataSourceProperty.StartDateTimeField:
              case TimelineLaneDataSourceProperty.EndDateTimeField:
                refreshingTimelineLayerIDs.Add(tlm.Id);

                break;
              default:
                throw new ArgumentOutOfRangeException();
            }
          }
        }
      }

      if (refreshingTimelineLayerIDs.Contains(Id))
        RefreshTemporalItemsAsync().NonAwaitCall();
    }

    #endregion Events

    /// <summary>
    /// Null until GetStylesLists first runs, which is why RefreshTemporalItems checks it before
    /// use.
    /// </summary>
    internal
      List<TimespanStylePair>
      TimelineLayerStyles;

    internal TimelineTimespanSymbology CurrentSymbology;

    /// <summary>
    /// Takes a snapshot of the model's timespan symbology, converts it into default and selected
    /// style pairs, and replaces both fields together.
    /// </summary>
    internal void
      GetStylesLists()
    {
      var symbology = Model.DrawingInfo.GetTimespanSymbologySnapshot();

      var theseTimelineLayerStyles =
        TimespanStyle
          .BuildTimespanStylePairFromTimelineTimespanSymbology(symbology);
      TimelineLayerStyles = theseTimelineLayerStyles;
      CurrentSymbology = symbology;
    }

    internal void
      UpdateDrawingInfo(
        TimelineTimespanSymbology
          drawingInfo)
    {
      // Copies six symbology settings onto the model's drawing info. TimelineLayerStyles and the
      // items' styles change only through GetStylesLists and ReApplyTimespanSymbologyStyle.
      Model.DrawingInfo.TimespanSymbologyThickness = drawingInfo.Thickness;
      Model.DrawingInfo.TimespanSymbologySingleColor = drawingInfo.SingleColor;
      Model.DrawingInfo.TimespanSymbologyBoundaries = drawingInfo.Boundaries;
      Model.DrawingInfo.TimespanSymbologyColorRamp = drawingInfo.ColorRamp;
      Model.DrawingInfo.TimespanTransparency = drawingInfo.Transparency;
      Model.DrawingInfo.TimespanSymbologyType =
        drawingInfo.SymbologyType;
    }

    /// <summary>
    /// Assigns styles in a repeating cycle over the lane's items: with 3 pairs and 5 items, the
    /// items get pairs 0, 1, 2, 0, 1. A null pair falls back to pair 0. An empty list throws on the
    /// first index.
    /// </summary>
    internal void ReApplyTimespanSymbologyStyle()
    {
      var timelineLayerDefaultStyle = TimelineLayerStyles[0];
      var timelineLayerStyleIndex =
        0;
      var maxTimelineLayerStyleIndex =
        TimelineLayerStyles.Count - 1;
      TemporalItems.ForEachEx(x =>
      {
        var thisPair = TimelineLayerStyles[timelineLayerStyleIndex] ??
                       timelineLayerDefaultStyle;

        x.TimelineLayerDefaultTimespanStyle = thisPair.DefaultStyle;
        x.TimelineLayerSelectedTimespanStyle = thisPair.SelectedStyle;
        if (timelineLayerStyleIndex == maxTimelineLayerStyleIndex)
        {
          timelineLayerStyleIndex =
            0;
        }
        else
        {
          timelineLayerStyleIndex++;
        }
      });
    }

    internal async Task
      RefreshTemporalItemsAsync()
    {
      // Reloads only this layer, using LoadByLayer with its single Id and no cancellation, then
      // applies the result as a full refresh.
      var temporalItems =
        await TimelineService.BuildTemporalItemsAsync(Model
            .Timeline,
          TimelineLoadMode
            .LoadByLayer,
          new List<string> { Id }, CancelableProgressor.None);

      RefreshTemporalItems(temporalItems, true);
    }

    /// <summary>
    /// Incoming items are assigned to each data source by their TimelineLaneDataSourceId, compared
    /// case-sensitively. A full refresh hands each data source its items and restyles the whole
    /// lane once per data source. Otherwise items are diffed by OID.
    /// </summary>
    internal void RefreshTemporalItems(
      IReadOnlyList<TemporalItem>
        temporalItems, bool fullRefresh = false)
    {
      if (TimelineLayerStyles == null)
        GetStylesLists();

      DataSources.ForEachEx(dataSource =>
      {
        var dst = temporalItems
          .Where(x =>
            string.Equals(x.ItemIdentity.TimelineLaneDataSourceId,
              dataSource.Id)).ToList();

        if (fullRefresh)
        {
          dataSource.AddTemporalItems(dst, true);
          ReApplyTimespanSymbologyStyle();
        }
        else
        {
          //get current temporal ids
          var currentTemporalIDs =
            new
              HashSet<
                long>(
                dataSource.TemporalItems.Select(x => x.OID));

          var inComingTemporalIDs =
            new
              HashSet<
                long>(dst.Select(x =>
              x.OID));

          //determine items to be added
          var timespansToBeAdded =
            dst
              .Where(x =>
                !currentTemporalIDs.Contains(x.OID))
              .ToList();

          //determine items to be deleted
          var unusedItems = dataSource.TemporalItems
            .Where(x => !inComingTemporalIDs.Contains(x.OID))
            .ToList();

          if (timespansToBeAdded.Count > 0)
            dataSource.AddTemporalItems(
              timespansToBeAdded);

          if (unusedItems.Count > 0)
            dataSource.RemoveTemporalItems(
              unusedItems);

          var timelineLayerDefaultStyle = TimelineLayerStyles[0];
          var selectedTimelineLayerStyleIndex =
            0;
          var maxTimelineLayerStyleIndex =
            TimelineLayerStyles.Count - 1;

          // ToDictionary throws if the incoming list for one data source holds the same OID twice.
          var updatedItemsDictionary =
            dst.ToDictionary(item => item.OID,
              item => item);

          // Items not in the incoming set are skipped. Cascade row positions are copied only when
          // they differ. The style index advances only for matched items, so the cycle restarts at
          // pair 0 for each data source, unlike a full refresh, which cycles across the whole
          // lane.
          dataSource.TemporalItems.ForEachEx(item =>
          {
            var success = updatedItemsDictionary
              .TryGetValue(item.OID,
                out var updated);

            if (success && updated.ExpandedCascadeRowPosition !=
                item.ExpandedCascadeRowPosition)
              item.ExpandedCascadeRowPosition =
                updated.ExpandedCascadeRowPosition;

            if (success && updated.CollapsedCascadeRowPosition !=
                item.CollapsedCascadeRowPosition)
              item.CollapsedCascadeRowPosition =
                updated.CollapsedCascadeRowPosition;

            if (success)
            {
              var thisPair =
                TimelineLayerStyles[selectedTimelineLayerStyleIndex]
                ?? timelineLayerDefaultStyle;

              item.TimelineLayerDefaultTimespanStyle =
                thisPair.DefaultStyle;
              item.TimelineLayerSelectedTimespanStyle =
                thisPair.SelectedStyle;
              if (selectedTimelineLayerStyleIndex ==
                  maxTimelineLayerStyleIndex)
              {
                selectedTimelineLayerStyleIndex = 0;
              }
              else
              {
                selectedTimelineLayerStyleIndex++;
              }
            }
          });
        }

        // Each data source is cached after its update. Lane heights are recomputed once at the
        // end, from the children's existing values and without asking them to rebuild.
        dataSource.CacheAllItems();
      });

      BuildMaxTemporalItemHeight(false);
    }

    #region Datasources

    internal static TimelineLaneDataSourceViewModel
      CreateTimelineLaneDataSourceViewModel(
        [NotNull]
        TimelineLaneDataSource dataSource)
    {
      // Map member data sources get the derived view model; every other data source gets the base
      // type.
      if (dataSource is not TimelineLaneMapMemberDataSource
          tlmmds)
        return new
          TimelineLaneDataSourceViewModel(
            dataSource);
      return
        new
          TimelineLaneMapMemberDataSourceViewModel(
            tlmmds);
    }

    internal bool
      AddDataSource(
        [NotNull]
        TimelineLaneDataSource dataSource)
    {
      var dataSourceViewModel =
        CreateTimelineLaneDataSourceViewModel(
          dataSource);
      // The child's items are joined into the lane's aggregated collection before the child itself
      // is listed. The method always returns true.
      TemporalItems.AddCollection(
        dataSourceViewModel.TemporalItems);

      DataSources.AddEx(
        dataSourceViewModel);

      // on add, need to recalc just to check in case the new one is bigger
      BuildMaxTemporalItemHeight(
        false);

      return true;
    }

    internal bool AddDataSources(
      IReadOnlyList<TimelineLaneDataSource>
        dataSources)
    {
      // Adds the sources one at a time, so the lane's heights are recalculated once per source.
      // Always returns true.
      foreach (var tlds in dataSources)
      {
        AddDataSource(tlds);
      }

      return true;
    }

    internal bool
      RemoveDataSource(
        [NotNull]
        TimelineLaneDataSource
          dataSource)
    {
      // Matches the view model by Id, ignoring case. When found, its items leave the aggregated
      // collection and the view model is removed and disposed; when nothing matches, it returns
      // false.
      var datasourceVM = DataSources?.FirstOrDefaultEx(x =>
        string.Equals(x.Id, dataSource.ID,
          StringComparison.OrdinalIgnoreCase));

      if (datasourceVM != null)
      {
        TemporalItems
          ?.RemoveCollection(datasourceVM.TemporalItems);

        DataSources.RemoveEx(datasourceVM);
        datasourceVM.Dispose();

        return true;
      }

      return false;
    }

    internal bool
      RemoveAllDataSources()
    {
      // Iterates over a snapshot because RemoveDataSource shrinks DataSources during the loop.
      // Each child's Model is cast back to TimelineLaneDataSource to look it up by ID.
      foreach (var viewModel in DataSources
                 .ToListEx())
      {
        RemoveDataSource(
          (TimelineLaneDataSource) viewModel
            .Model);
      }

      return true;
    }

    #endregion Datasources
  }
}
