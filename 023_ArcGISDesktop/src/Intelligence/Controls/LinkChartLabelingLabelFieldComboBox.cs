/*
 * Keeps a field picker in step with the label field of the most recently selected link chart
 * entity and writes the user's choice back to that entity. The constructor hooks the table of
 * contents selection collections and subscribes to map member, field alias and entity property
 * events, and each handler starts RefreshAsync without awaiting it. RefreshAsync defers to the
 * base picker, which this class feeds through QueryAsync for the current value and
 * QueryPropertiesAsync for the layer or table whose fields are listed. ApplyAsync turns the
 * placeholder item into an empty field name before updating the entity. Dispose, also reached from
 * the finalizer, removes every hook.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Intelligence.Controls
{
  /// <summary>
  /// Wraps the Fields combobox control for the <see cref="LinkChartEntity.LabelFieldName"/> property of the selected link chart entity.
  /// </summary>
  internal sealed class LinkChartLabelingLabelFieldComboBox : FieldsPickerVMBase
  {
    /// <summary>
    /// True for the length of one RefreshAsync call, so refresh requests that arrive while one is
    /// running are dropped instead of stacking.
    /// </summary>
    private bool _querying;
    /// <summary>
    /// Being a constant, this always makes the picker list field names rather than aliases.
    /// </summary>
    private const bool _showFieldAliases = false; //False is workaround for BUG-000878243

    /// <summary>
    /// Localized text wrapped in angle brackets; it is shown when the entity has no label field,
    /// offered as an extra list item, and mapped back to an empty name on apply.
    /// </summary>
    private readonly string _linkChartEntityFieldComboBoxItemDefault;
    /// <summary>
    /// Field types the picker may show; the same list instance is handed to every properties object
    /// built in QueryPropertiesAsync.
    /// </summary>
    private readonly List<esriFieldType> _allowedFieldTypes;
    private readonly object _allowedFieldTypesLock;
    /// <summary>
    /// The tokens are kept so Dispose can unsubscribe, and are nulled there so a second Dispose
    /// skips the unsubscribe calls.
    /// </summary>
    private SubscriptionToken _mapMemberPropertiesChangedEventToken;
    private SubscriptionToken _showFieldAliasChangedEventToken;
    private SubscriptionToken _linkChartEntityPropertiesChangedEventToken;

    /// <summary>
    /// The TOC selection collections hooked at construction, so the handlers are removed from the
    /// same collections even if the active TOC changes later.
    /// </summary>
    private INotifyCollectionChanged _selectedLinkChartEntities;
    private INotifyCollectionChanged _selectedLinkCharts;

    public LinkChartLabelingLabelFieldComboBox() : base(100)
    {
      // The placeholder and type list are set before any hook or subscription below, because those
      // can start a refresh that reads them.
      _linkChartEntityFieldComboBoxItemDefault = $@"<{LocalResources.LinkChartRes.LinkChartEntityFieldComboBoxItem}>";
      _allowedFieldTypes = new List<esriFieldType>
      {
        //Same as Map Labeling Common Ribbon Pane
        esriFieldType.esriFieldTypeString,
        esriFieldType.esriFieldTypeDate,
        esriFieldType.esriFieldTypeDouble,
        esriFieldType.esriFieldTypeInteger,
        esriFieldType.esriFieldTypeOID,
        esriFieldType.esriFieldTypeSingle,
        esriFieldType.esriFieldTypeSmallInteger,
        esriFieldType.esriFieldTypeBigInteger,
        esriFieldType.esriFieldTypeGlobalID,
        esriFieldType.esriFieldTypeGUID,
        esriFieldType.esriFieldTypeXML,
        esriFieldType.esriFieldTypeDateOnly,
        esriFieldType.esriFieldTypeTimeOnly,
        esriFieldType.esriFieldTypeTimestampOffset
      };
      _allowedFieldTypesLock = new object();

      // Selection collections are only hooked when the mapping module exists; Dispose unhooks the
      // collections kept here.
      if (Common.Modules.InternalMappingModule is not null)
      {
        // Both collections are kept in fields so Dispose removes the handlers from these same
        // instances.
        _selectedLinkChartEntities = Common.Modules.InternalMappingModule.ActiveTOC.SelectedLinkChartEntities as INotifyCollectionChanged;
        _selectedLinkChartEntities.CollectionChanged += SelectedLinkChartEntities_CollectionChanged;
        _selectedLinkCharts = (INotifyCollectionChanged)Common.Modules.InternalMappingModule.ActiveTOC.SelectedLinkCharts;
        _selectedLinkCharts.CollectionChanged += SelectedLinkCharts_CollectionChanged;
      }

      // Any of these three events can lead to RefreshAsync, so the picker follows changes made
      // outside this control.
      _mapMemberPropertiesChangedEventToken = MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged, false);
      _showFieldAliasChangedEventToken = ShowFieldAliasChangedEvent.Subscribe(OnShowFieldAliasChangedEvent, false);
      _linkChartEntityPropertiesChangedEventToken = LinkChartEntityPropertiesChangedEvent.Subscribe(OnLinkChartEntityPropertiesChanged, false);
    }

    ~LinkChartLabelingLabelFieldComboBox()
    {
      // Runs Dispose when the object is collected without being disposed, so the hooks and
      // subscriptions are still removed.
      Dispose();
    }

    public override void Dispose()
    {
      base.Dispose();

      // The two collections are always hooked together, so checking one tells whether both were
      // set.
      if (_selectedLinkChartEntities is not null)
      {
        _selectedLinkChartEntities.CollectionChanged -= SelectedLinkChartEntities_CollectionChanged;
        _selectedLinkCharts.CollectionChanged -= SelectedLinkCharts_CollectionChanged;
      }

      if (_mapMemberPropertiesChangedEventToken is not null)
        MapMemberPropertiesChangedEvent.Unsubscribe(_mapMemberPropertiesChangedEventToken);

      if(_showFieldAliasChangedEventToken is not null)
        ShowFieldAliasChangedEvent.Unsubscribe(_showFieldAliasChangedEventToken);

      if(_linkChartEntityPropertiesChangedEventToken is not null)
        LinkChartEntityPropertiesChangedEvent.Unsubscribe(_linkChartEntityPropertiesChangedEventToken);

      _mapMemberPropertiesChangedEventToken = null;
      _showFieldAliasChangedEventToken = null;
      _linkChartEntityPropertiesChangedEventToken = null;
    }

    /// <summary>
    /// Returns an empty string when no entity is selected, and the placeholder when its label field
    /// is null or whitespace; for example "NAME" comes back as "NAME", while "" comes back as the
    /// placeholder.
    /// </summary>
    protected override Task<string> QueryAsync()
    {
      var entity = LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChartEntity;

      if (entity is null)
        return Task.FromResult(string.Empty);

      var value = entity.LabelFieldName ?? string.Empty;

      if (string.IsNullOrWhiteSpace(value))
        value = _linkChartEntityFieldComboBoxItemDefault;

      return Task.FromResult(value);
    }

    protected override Task<FieldsPickerProperties> QueryPropertiesAsync()
    {
      // This properties object, with no map member, is returned when there is no layer URI or no
      // map.
      FieldsPickerProperties properties = new FieldsPickerProperties((MapMember)null);

      var entity = LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChartEntity;

      if (string.IsNullOrWhiteSpace(entity?.LayerURI))
        return Task.FromResult(properties);

      // The map comes from the most recently selected link chart, not from the entity.
      var map = ((MapMember)LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChart)?.Map;

      if (map is null)
        return Task.FromResult(properties);

      // The layer URI is looked for among layers, searching nested layers too, and then among
      // standalone tables; if neither matches, the properties are built for a null member but
      // still carry the placeholder and the type filter.
      var layer = map.FindLayer(entity.LayerURI, true) as MapMember;
      layer ??= map.FindStandaloneTable(entity.LayerURI);

      properties = new FieldsPickerProperties(layer)
      {
        UseFieldAliases = _showFieldAliases
      };

      // Listing the placeholder lets the user pick it to clear the label field.
      properties.AdditionalValues = new List<string>()
      {
        _linkChartEntityFieldComboBoxItemDefault
      };

      lock (_allowedFieldTypesLock)
      {
        properties.FieldTypesToDisplay = _allowedFieldTypes;
      }

      return Task.FromResult(properties);
    }

    /// <summary>
    /// Only changes to a link chart that carry the AttributesChanged hint cause a refresh; events
    /// without hints are ignored.
    /// </summary>
    private void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs obj)
    {
      if (obj.EventHints is null)
        return;

      if (!obj.MapMembers.Any(x => x is Internal.Mapping.LinkChart))
        return;

      if (obj.EventHints.Contains(MapMemberEventHint.AttributesChanged))
      {
        ProHelper.NonAwaitCall(RefreshAsync);
      }
    }

    private void OnShowFieldAliasChangedEvent(ShowFieldAliasChangedEventArgs obj)
    {
      // The refresh runs only once the selected entity is initialized.
      if (!LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChartEntityIsInitialized)
        return;

      ProHelper.NonAwaitCall(RefreshAsync);
    }

    private void OnLinkChartEntityPropertiesChanged(LinkChartEntityPropertiesChangedEventArgs obj)
    {
      // Property changes are ignored when no entity is selected, and only a LabelFieldName change
      // refreshes the picker.
      if (!LinkChartTOCHelper.GetSelectedEntitiesAsHashSet().Any())
        return;

      if (obj.Properties.Contains(LinkChartEntityProperty.LabelFieldName))
      {
        ProHelper.NonAwaitCall(RefreshAsync);
      }
    }

    private void SelectedLinkCharts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Only Reset notifications count, and only when the sender list holds zero or one link
      // chart; a Reset that leaves two charts selected does nothing.
      if (e.Action != NotifyCollectionChangedAction.Reset)
        return;

      var list = sender as IList<Internal.Mapping.LinkChart>;

      if (list is null || list.Count > 1)
        return;

      //If selection changed to new link chart or reset to nothing don't wait for LinkChartEntityPropertiesChangedEvent
      ProHelper.NonAwaitCall(RefreshAsync);
    }

    private void SelectedLinkChartEntities_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (!LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChartEntityIsInitialized)
        return;

      //If selection changed to new link chart entities don't wait for LinkChartEntityPropertiesChangedEvent
      ProHelper.NonAwaitCall(RefreshAsync);
    }

    public override async Task RefreshAsync()
    {
      // Refresh is skipped while the base class is applying a value or while another refresh is
      // running.
      if (_applying ||_querying)
        return;

      _querying = true;

      await base.RefreshAsync();

      _querying = false;
    }

    protected override Task ApplyAsync(string value)
    {
      // Null or whitespace input is ignored and leaves the entity unchanged.
      if (string.IsNullOrWhiteSpace(value))
        return Task.CompletedTask;

      //Apply value to selected item (not the name of the field or default selection)

      var newLabelFieldName = value.ConvertFieldPickerNoneToEmptyString();
      // After both conversions, choosing the placeholder gives an empty string, which the entity
      // update stores as no label field.
      newLabelFieldName = newLabelFieldName.ConvertFieldPickerFieldToEmptyString(_linkChartEntityFieldComboBoxItemDefault);

      var linkChart = LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChart;

      if (linkChart is null)
        return Task.CompletedTask;

      var entity = LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChartEntity;

      if (entity is not null)
      {
        // The comparison is ordinal and case-sensitive, so changing "Name" to "NAME" still
        // updates; an unchanged value causes no update.
        if (!string.Equals(newLabelFieldName, entity.LabelFieldName))
        {
          // The update is made only when the link chart implements IInternalLinkChart; otherwise
          // nothing is written.
          if (linkChart is IInternalLinkChart internalLinkChart)
            return internalLinkChart.UpdateEntitiesAsync([entity], LinkChartEntityProperty.LabelFieldName, newLabelFieldName, true);
        }
      }

      return Task.CompletedTask;
    }
  }
}
