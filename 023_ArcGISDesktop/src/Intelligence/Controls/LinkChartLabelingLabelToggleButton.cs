/*
 * Drives a toggle button that shows and sets whether labels are displayed for the selected link
 * chart entities, or for the selected relationships when no entity is selected. Selection changes,
 * AttributesChanged on a link chart, and ShowLabels changes on entities or relationships all call
 * OnUpdate, which sets IsChecked from Query. OnClick reads the same state and writes its opposite
 * to every selected entity, or else to every selected relationship. The finalizer removes the
 * handlers and subscriptions.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Intelligence.Controls
{
  internal class LinkChartLabelingLabelToggleButton : Framework.Contracts.Button
  {
    private SubscriptionToken _mapMemberPropertiesChangedEventToken;
    private SubscriptionToken _linkChartEntityPropertiesChangedEventToken;
    private SubscriptionToken _linkChartRelationshipPropertiesChangedToken;

    internal LinkChartLabelingLabelToggleButton()
    {
      if (Common.Modules.InternalMappingModule != null)
      {
        // Both selection collections share one handler, because any selection change means the
        // checked state must be worked out again.
        CollectionChangedEventManager.AddHandler(Common.Modules.InternalMappingModule.ActiveTOC.SelectedLinkChartEntities as INotifyCollectionChanged, SelectedLinkChartEntities_CollectionChanged);
        CollectionChangedEventManager.AddHandler(Common.Modules.InternalMappingModule.ActiveTOC.SelectedLinkChartRelationships as INotifyCollectionChanged, SelectedLinkChartEntities_CollectionChanged);
      }

      _mapMemberPropertiesChangedEventToken = MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged, false);
      _linkChartEntityPropertiesChangedEventToken = LinkChartEntityPropertiesChangedEvent.Subscribe(OnLinkChartEntityPropertiesChanged, false);
      _linkChartRelationshipPropertiesChangedToken = LinkChartRelationshipPropertiesChangedEvent.Subscribe(OnLinkChartRelationshipPropertiesChanged, false);
    }

    ~LinkChartLabelingLabelToggleButton()
    {
      if (Common.Modules.InternalMappingModule != null)
      {
        (Common.Modules.InternalMappingModule.ActiveTOC.SelectedLinkChartEntities as INotifyCollectionChanged).CollectionChanged -= SelectedLinkChartEntities_CollectionChanged;
        (Common.Modules.InternalMappingModule.ActiveTOC.SelectedLinkChartRelationships as INotifyCollectionChanged).CollectionChanged -= SelectedLinkChartEntities_CollectionChanged;
      }

      if (_mapMemberPropertiesChangedEventToken != null)
        MapMemberPropertiesChangedEvent.Unsubscribe(_mapMemberPropertiesChangedEventToken);

      if (_linkChartEntityPropertiesChangedEventToken != null)
        LinkChartEntityPropertiesChangedEvent.Unsubscribe(_linkChartEntityPropertiesChangedEventToken);

      if(_linkChartRelationshipPropertiesChangedToken != null)
        LinkChartRelationshipPropertiesChangedEvent.Unsubscribe(_linkChartRelationshipPropertiesChangedToken);

      // The tokens are nulled after unsubscribing so a later pass does not unsubscribe them again.
      _mapMemberPropertiesChangedEventToken = null;
      _linkChartEntityPropertiesChangedEventToken = null;
      _linkChartRelationshipPropertiesChangedToken = null;
    }

    private void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs obj)
    {
      if (obj.EventHints is null)
        return;

      if (!obj.MapMembers.Any(x => x is Internal.Mapping.LinkChart))
        return;

      if (obj.EventHints.Contains(MapMemberEventHint.AttributesChanged))
      {
        OnUpdate();
      }
    }

    private void SelectedLinkChartEntities_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      OnUpdate();
    }

    private void OnLinkChartEntityPropertiesChanged(LinkChartEntityPropertiesChangedEventArgs obj)
    {
      // Changes are ignored when no entity is selected, and only a ShowLabels change updates the
      // button.
      if (!LinkChartTOCHelper.GetSelectedEntitiesAsHashSet().Any())
        return;

      if (obj.Properties.Contains(LinkChartEntityProperty.LabelingInfo_ShowLabels))
      {
        OnUpdate();
      }
    }

    private void OnLinkChartRelationshipPropertiesChanged(LinkChartRelationshipPropertiesChangedEventArgs obj)
    {
      if (!LinkChartTOCHelper.GetSelectedRelationshipsAsHashSet().Any())
        return;

      if (obj.Properties.Contains(LinkChartRelationshipProperty.LabelingInfo_ShowLabels))
      {
        OnUpdate();
      }
    }

    /// <summary>
    /// Entities take precedence over relationships. For example, if two entities are selected and
    /// one shows labels, the state is true, so labels are hidden on both; with nothing selected the
    /// click does nothing.
    /// </summary>
    protected override void OnClick()
    {
      var map = QueryEntities();
      map ??= QueryRelationships();

      if (map is null)
        return;

      ProHelper.NonAwaitCall(ApplyAsync(!map.Value));

      return;
    }

    /// <summary>
    /// The result is null only when neither entities nor relationships are selected.
    /// </summary>
    private bool? Query()
    {
      var value = QueryEntities();

      if (value is null)
      {
        value = QueryRelationships();
      }

      return value;
    }

    /// <summary>
    /// Returns null when no entity is selected, true if any selected entity shows labels, and false
    /// otherwise; null entities or null labeling info count as not showing labels.
    /// </summary>
    private bool? QueryEntities()
    {
      var entities = LinkChartTOCHelper.GetSelectedEntities();

      if (entities is not null && entities.Count > 0)
      {
        for (var i = 0; i < entities.Count; i++)
        {
          if (entities[i]?.LabelingInfo?.ShowLabels == true)
            return true;
        }

        return false;
      }

      return null;
    }

    private bool? QueryRelationships()
    {
      var relationships = LinkChartTOCHelper.GetSelectedRelationships();

      if (relationships is not null && relationships.Count > 0)
      {
        for (var i = 0; i < relationships.Count; i++)
        {
          if (relationships[i]?.LabelingInfo?.ShowLabels == true)
            return true;
        }

        return false;
      }

      return null;
    }

    /// <summary>
    /// The update goes to the whole entity selection when it is not empty, and to the relationships
    /// only when it is.
    /// </summary>
    private Task ApplyAsync(bool showLabels)
    {
      var linkChart = LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChart;

      if (linkChart is null)
        return Task.CompletedTask;

      var entities = LinkChartTOCHelper.GetSelectedEntities()?.ToArray();

      if (entities is not null && entities.Length > 0)
      {
        return ((IInternalLinkChart)linkChart).UpdateEntitiesAsync(entities, LinkChartEntityProperty.LabelingInfo_ShowLabels, showLabels, true);
      }

      var relationships = LinkChartTOCHelper.GetSelectedRelationships()?.ToArray();

      if (relationships is not null && relationships.Length > 0)
      {
        return ((IInternalLinkChart)linkChart).UpdateRelationshipsAsync(relationships, LinkChartRelationshipProperty.LabelingInfo_ShowLabels, showLabels);
      }

      return Task.CompletedTask;
    }


    protected override void OnUpdate()
    {
      var enabled = Query();

      // With no selection, Query gives null, which becomes false and unchecks the button.
      IsChecked = enabled.GetValueOrDefault();
    }
  }
}
