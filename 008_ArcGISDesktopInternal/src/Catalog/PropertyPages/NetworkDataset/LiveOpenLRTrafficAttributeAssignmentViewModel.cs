/*
 * Lets the user pick which network attribute fills one Live OpenLR traffic property, and writes
 * the choice straight into the shared OpenLR attribute mapping. The property key passed to the
 * constructor fixes three things: the display name, the required attribute usage type and the
 * required units domain. Those two constraints drive the filter on the collection view that
 * Initialize builds over the candidate attribute wrappers. Setting SelectedItem then stores the
 * chosen attribute name, or an empty string for the unmapped sentinel, under this property's key.
 * GetDefaultMappings builds one such view model per default mapping type, and each still needs
 * Initialize before its view is used.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  internal sealed class LiveOpenLRTrafficAttributeAssignmentViewModel : ViewModelBase
  {
    /// <summary>
    /// Created by Initialize and null until then, so bindings see no items before Initialize runs.
    /// </summary>
    private ICollectionView? _networkAttributeItemsView;
    private NetworkAttributeWrapperViewModel? _selectedItem;

    public LiveOpenLRTrafficAttributeAssignmentViewModel(string propertyName)
    {
      PropertyName = propertyName;
      DisplayPropertyName = GetDisplayPropertyName(propertyName);
      SupportedUsageType = GetUsageType(propertyName);
      UnitsDomain = GetUnitsDomain(propertyName);
    }

    #region Public Properties

    public string PropertyName { get; set; }

    public string DisplayPropertyName { get; set; }

    public esriNetworkAttributeUsageType? SupportedUsageType { get; set; }

    public UnitsDomain? UnitsDomain { get; set; }

    public ICollectionView? NetworkAttributeItemsView
    {
      get => _networkAttributeItemsView;
      set => SetProperty(ref _networkAttributeItemsView, value);
    }

    public NetworkAttributeWrapperViewModel? SelectedItem
    {
      get => _selectedItem;
      set
      {
        // Only a real change writes the mapping. A null selection, or missing schema properties,
        // leaves the existing mapping entry untouched.
        if (SetProperty(ref _selectedItem, value))
        {
          // update attribute mapping
          var oplr = NetworkDatasetSchemaPropertiesUpdateManager.NetworkDatasetSchemaProps?.OpenLRTraffic;
          if (oplr is null || value is null) return;
          var attrName = string.Empty;
          // The unmapped sentinel is matched by reference, not by name, and is stored as an empty
          // string, which clears the mapping for this key.
          if (!ReferenceEquals(value, TrafficSettingsLiveOpenLRViewModel.UnmappedAttributeVM))
            attrName = value.Name;

          oplr.AttributeMapping[PropertyName] = attrName;
        }
      }
    }
    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// The filter is attached after the view is published, so the view is briefly unfiltered until
    /// the next line runs.
    /// </summary>
    public void Initialize(NetworkAttributeWrapperViewModel[] networkAttributeWrappers)
    {
      var cvs = new CollectionViewSource();
      cvs.Source = networkAttributeWrappers;
      
      NetworkAttributeItemsView = cvs.View;

      NetworkAttributeItemsView.Filter = NetworkAttributeItem_Filter;
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// The unmapped sentinel always passes, and any other item must match each constraint that is
    /// set. For the Length key, an attribute passes only if it is a cost attribute with the
    /// Distance domain. For Functional Road Class, any descriptor attribute passes whatever its
    /// units. An unrecognised key leaves both constraints null, so every wrapper passes.
    /// </summary>
    internal bool NetworkAttributeItem_Filter(object networkAttributeItem)
    {
      if (networkAttributeItem is not NetworkAttributeWrapperViewModel wrapper)
        return false;

      if (ReferenceEquals(networkAttributeItem, TrafficSettingsLiveOpenLRViewModel.UnmappedAttributeVM))
        return true;

      var usageType = wrapper.UsageType;
      if (SupportedUsageType != null)
      {
        if (usageType != SupportedUsageType.GetValueOrDefault())
          return false;
      }

      // Attributes without a units descriptor get UnitsDomain.Undefined. When a domain is required,
      // they pass only if that domain's value is -1.
      var unitsDomain = wrapper.NetworkAttributeUnitsDescriptor?.DomainEnumValue ?? ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.UnitsDomain.Undefined;
      if (UnitsDomain != null)
      {
        if (unitsDomain != UnitsDomain.GetValueOrDefault())
          return false;
      }

      return true;
    }

    /// <summary>
    /// Keys are compared ordinal and case-insensitive. The three classification properties need
    /// descriptor attributes and Length needs a cost attribute. Any other key returns null, which
    /// means no usage constraint.
    /// </summary>
    internal static esriNetworkAttributeUsageType? GetUsageType(string propertyName)
    {
      if (string.Equals(propertyName, OpenLRTraffic.GetAttributeMappingKey(LiveOpenLRTrafficDefaultAttributeMappingTypes.FunctionalRoadClass), StringComparison.OrdinalIgnoreCase))
        return esriNetworkAttributeUsageType.esriNAUTDescriptor;

      if (string.Equals(propertyName, OpenLRTraffic.GetAttributeMappingKey(LiveOpenLRTrafficDefaultAttributeMappingTypes.FormOfWay), StringComparison.OrdinalIgnoreCase))
        return esriNetworkAttributeUsageType.esriNAUTDescriptor;

      if (string.Equals(propertyName, OpenLRTraffic.GetAttributeMappingKey(LiveOpenLRTrafficDefaultAttributeMappingTypes.TrafficAllowed), StringComparison.OrdinalIgnoreCase))
        return esriNetworkAttributeUsageType.esriNAUTDescriptor;

      if (string.Equals(propertyName, OpenLRTraffic.GetAttributeMappingKey(LiveOpenLRTrafficDefaultAttributeMappingTypes.Length), StringComparison.OrdinalIgnoreCase))
        return esriNetworkAttributeUsageType.esriNAUTCost;

      return null;
    }

    /// <summary>
    /// Only Length is constrained, to the Distance domain. The other known keys and unknown keys
    /// return null, which disables the units check in the filter.
    /// </summary>
    internal static UnitsDomain? GetUnitsDomain(string propertyName)
    {
      if (string.Equals(propertyName, OpenLRTraffic.GetAttributeMappingKey(LiveOpenLRTrafficDefaultAttributeMappingTypes.FunctionalRoadClass), StringComparison.OrdinalIgnoreCase))
        return null;

      if (string.Equals(propertyName, OpenLRTraffic.GetAttributeMappingKey(LiveOpenLRTrafficDefaultAttributeMappingTypes.FormOfWay), StringComparison.OrdinalIgnoreCase))
        return null;

      if (string.Equals(propertyName, OpenLRTraffic.GetAttributeMappingKey(LiveOpenLRTrafficDefaultAttributeMappingTypes.TrafficAllowed), StringComparison.OrdinalIgnoreCase))
        return null;

      if (string.Equals(propertyName, OpenLRTraffic.GetAttributeMappingKey(LiveOpenLRTrafficDefaultAttributeMappingTypes.Length), StringComparison.OrdinalIgnoreCase))
        return ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.UnitsDomain.Distance;

      return null;
    }

    /// <summary>
    /// An unknown key yields an empty display name rather than throwing.
    /// </summary>
    internal static string GetDisplayPropertyName(string propertyName)
    {
      if (string.Equals(propertyName, OpenLRTraffic.GetAttributeMappingKey(LiveOpenLRTrafficDefaultAttributeMappingTypes.FunctionalRoadClass), StringComparison.OrdinalIgnoreCase))
        return TrafficSettingsPropertyPageViewRes.Live_OpenLR_PropertyDisplayName_frc;

      if (string.Equals(propertyName, OpenLRTraffic.GetAttributeMappingKey(LiveOpenLRTrafficDefaultAttributeMappingTypes.FormOfWay), StringComparison.OrdinalIgnoreCase))
        return TrafficSettingsPropertyPageViewRes.Live_OpenLR_PropertyDisplayName_fow;

      if (string.Equals(propertyName, OpenLRTraffic.GetAttributeMappingKey(LiveOpenLRTrafficDefaultAttributeMappingTypes.TrafficAllowed), StringComparison.OrdinalIgnoreCase))
        return TrafficSettingsPropertyPageViewRes.Live_OpenLR_PropertyDisplayName_trafficAllowed;

      if (string.Equals(propertyName, OpenLRTraffic.GetAttributeMappingKey(LiveOpenLRTrafficDefaultAttributeMappingTypes.Length), StringComparison.OrdinalIgnoreCase))
        return TrafficSettingsPropertyPageViewRes.Live_OpenLR_PropertyDisplayName_distanceCost;

      return string.Empty;
    }

    /// <summary>
    /// The result follows the order of OpenLRTraffic.DefaultAttributeMappingTypes, and each entry's
    /// key comes from GetAttributeMappingKey.
    /// </summary>
    internal static LiveOpenLRTrafficAttributeAssignmentViewModel[] GetDefaultMappings()
    {
      var list = new List<LiveOpenLRTrafficAttributeAssignmentViewModel>();
      foreach (var attrType in OpenLRTraffic.DefaultAttributeMappingTypes)
        list.Add(new LiveOpenLRTrafficAttributeAssignmentViewModel(OpenLRTraffic.GetAttributeMappingKey(attrType)));

      return list.ToArray();
    }
    #endregion Private Methods
  }
}
