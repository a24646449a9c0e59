/*
 * Presents one travel attribute schema item (a cost, a restriction, a time zone, a hierarchy or
 * another schema item) as a row in the network elements explorer, with a value and an against
 * value. The constructor copies the fixed facts from the schema; after that, the active element
 * type and the active travel mode assignment can change. Static helpers set the element type or
 * the values across all rows and build a collection view over the rows. That view groups rows by
 * item type, sorts them by item type, assignment sort order and name, and filters them with one of
 * two predicates chosen by the filter toggle.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
  #region TravelAttributeQueryItemViewModel
  /// <summary>
  /// Wraps <see cref="TravelAttributeSchemaData"/> for UIs in the "Network Elements" Explore dockpane
  /// </summary>
  public sealed class TravelAttributeQueryItemViewModel : ViewModelBase
  {
    #region fields
    private esriNetworkElementType _activeElementType;
    private TravelAttributeItemType _itemType;
    private esriNetworkAttributeUsageType _usageType;
    private string _name;
    private NetworkAttributeUnitsDescriptor _unitsDescriptor;
    private TravelModeAttributeAssignmentType _activeTMAttributeAssignmentType;
    private string _value;
    private string _againstValue;

    /// <summary>
    /// The largest underlying value of TravelModeAttributeAssignmentType, computed once by the
    /// static constructor. TMAttributeAssignmentTypeSortOrder uses it to push zero-valued
    /// assignments after all the others.
    /// </summary>
    private static int MaxTMAttributeAssignmentTypeValue { get; }
    #endregion

    static TravelAttributeQueryItemViewModel()
    {
      MaxTMAttributeAssignmentTypeValue = (from TravelModeAttributeAssignmentType attrAssignmentType in
                                             Enum.GetValues(typeof(TravelModeAttributeAssignmentType))
                                           select attrAssignmentType).Max().GetEnumAsInt();
    }

    public TravelAttributeQueryItemViewModel(TravelAttributeSchemaData schemaData)
    {
      Model = schemaData;
      // Starts at the enum default; callers can later set the real type on all rows through
      // UpdateActiveElementTypes.
      ActiveElementType = default(esriNetworkElementType);
      ItemType = Schema.ItemType;
      UsageType = Schema.UsageType;
      Name = QueryDisplayName(schemaData);
      UnitsDescriptor = NetworkAttributeUnitsEnumManager.Find(Schema.Units);
      // The active assignment starts equal to the schema's own assignment. Changing it later
      // affects both filtering and sorting.
      ActiveTMAttributeAssignmentType = SchemaTMAttributeAssignmentType;
      // Both values start empty; UpdateValues fills them from a dictionary.
      Value = string.Empty;
      AgainstValue = string.Empty;
    }

    #region public properties
    public TravelAttributeSchemaData Schema => (TravelAttributeSchemaData)Model;

    public esriNetworkElementType ActiveElementType
    {
      get => _activeElementType;
      set => SetProperty(ref _activeElementType, value, () => ActiveElementType);
    }

    /// <summary>
    /// Derived from schema
    /// </summary>
    public TravelAttributeItemType ItemType
    {
      get => _itemType;
      set => SetProperty(ref _itemType, value, () => ItemType);
    }

    /// <summary>
    /// Derived from schema
    /// </summary>
    public esriNetworkAttributeUsageType UsageType
    {
      get => _usageType;
      set => SetProperty(ref _usageType, value, () => UsageType);
    }

    /// <summary>
    /// Derived from schema
    /// </summary>
    public string Name
    {
      get => _name;
      set => SetProperty(ref _name, value, () => Name);
    }

    /// <summary>
    /// Derived from schema
    /// </summary>
    public NetworkAttributeUnitsDescriptor UnitsDescriptor
    {
      get => _unitsDescriptor;
      set => SetProperty(ref _unitsDescriptor, value, () => UnitsDescriptor);
    }
    
    /// <summary>
    /// Derived from schema
    /// </summary>
    public TravelModeAttributeAssignmentType SchemaTMAttributeAssignmentType => Schema.TMAttributeAssignmentType;

    /// <summary>
    /// Bind views to this property so that the filter and sort is kept in sync
    /// </summary>
    public TravelModeAttributeAssignmentType ActiveTMAttributeAssignmentType
    {
      get => _activeTMAttributeAssignmentType;
      set
      {
        // The sort key depends on this value, so its change is announced too; otherwise a
        // live-sorted view would keep the old order.
        if (SetProperty(ref _activeTMAttributeAssignmentType, value, () => ActiveTMAttributeAssignmentType))
          NotifyPropertyChanged(nameof(TMAttributeAssignmentTypeSortOrder));
      }
    }

    /// <summary>
    /// Used in view sorting. [Direction-aware sorting sort order] + [Current settings sort order]
    /// </summary>
    public int TMAttributeAssignmentTypeSortOrder
    {
      get
      {
        // Each part maps the zero enum value to one past the largest value, so zero-valued
        // assignments sort last. If the largest value were 3, a schema value of 1 with an active
        // value of 0 gives 1 + 4 = 5, while 1 with 2 gives 3, so the second row sorts first.
        int schemaSortOrder = SchemaTMAttributeAssignmentType.GetEnumAsInt();
        if (schemaSortOrder == 0)
          schemaSortOrder = MaxTMAttributeAssignmentTypeValue + 1;

        int activeSortOrder = ActiveTMAttributeAssignmentType.GetEnumAsInt();
        if (activeSortOrder == 0)
          activeSortOrder = MaxTMAttributeAssignmentTypeValue + 1;

        return schemaSortOrder + activeSortOrder;
      }
    }

    public string Value
    {
      get => _value;
      set => SetProperty(ref _value, value, () => Value);
    }

    public string AgainstValue
    {
      get => _againstValue;
      set => SetProperty(ref _againstValue, value, () => AgainstValue);
    }
    #endregion

    #region public methods
    /// <summary>
    /// Sets the same element type on each item, which can change whether time zone and hierarchy
    /// rows pass the filter.
    /// </summary>
    public static void UpdateActiveElementTypes(IEnumerable<TravelAttributeQueryItemViewModel> items,
      esriNetworkElementType eltType)
    {
      foreach (TravelAttributeQueryItemViewModel item in items)
      {
        item.ActiveElementType = eltType;
      }
    }

    /// <summary>
    /// Initial values when adding TM
    /// </summary>
    /// <param name="items">Collection of all items</param>
    /// <param name="dValues">Values keyed by <c>false</c> and against values keyed by <c>true</c>; missing entries become ""</param>
    public static void UpdateValues(IEnumerable<TravelAttributeQueryItemViewModel> items,
      Dictionary<bool, string[]> dValues)
    {
      if (items == null)
        return;

      // The items are copied to an array once so that they match the value arrays by position:
      // item i gets values[i] and againstValues[i].
      var qItems = items.ToArray();
      int idxCount = qItems.Length;

      string[] values = null;
      string[] againstValues = null;
      // A missing key or a null dictionary leaves that array null. It is then replaced below by an
      // array of empty strings sized to the item count.
      if (dValues != null)
      {
        if (!dValues.TryGetValue(false, out values))
          values = null;
        if (!dValues.TryGetValue(true, out againstValues))
          againstValues = null;
      }
      if (values == null)
      {
        values = new string[idxCount];
        values.Populate(string.Empty);
      }
      if (againstValues == null)
      {
        againstValues = new string[idxCount];
        againstValues.Populate(string.Empty);
      }

      for (int idx = 0; idx < idxCount; idx++)
      {
        var q = qItems[idx];
        q.Value = values[idx];
        q.AgainstValue = againstValues[idx];
      }
    }

    public static ICollectionView ItemsViewProviderFactory(
      ObservableCollection<TravelAttributeQueryItemViewModel> sourceCollection,
     bool isFilterSet)
    {
      // A null source collection returns null, and no view is built.
      ICollectionView result = null;

      if (sourceCollection != null)
      {
        // Create source
        var collectionViewSource = new CollectionViewSource() { Source = sourceCollection };
        result = collectionViewSource.View;

        ItemsViewUpdateSortingAndGrouping(result);

        ItemsViewUpdateFilter(result, isFilterSet);
      }

      return result;
    }

    public static void ItemsViewUpdateSortingAndGrouping(ICollectionView itemsView)
    {
      // Rows sort first by item type, then by the combined assignment sort order, then by name,
      // and they are grouped by item type.
      string[] sortDescriptionNames = {
        nameof(ItemType), nameof(TMAttributeAssignmentTypeSortOrder), nameof(Name)
      };
      string[] groupDescriptionNames = {
        nameof(ItemType)
      };
      ItemsViewShapingUtility.InitializeSortGroupDescriptions(itemsView,
         sortDescriptionNames, groupDescriptionNames, false);
    }

    /// <summary>
    /// For when I actually care about network element type (e.g. checkbox is checked to shop between X and Y travel modes)
    /// </summary>
    /// <param name="itemsView"></param>
    /// <param name="isFilterSet"></param>
    public static void ItemsViewUpdateFilter(ICollectionView itemsView, bool isFilterSet)
    {
      // Both predicates get the same two property names; only the predicate changes with
      // isFilterSet.
      string[] filterDescriptionNames = {
        nameof(ActiveElementType), nameof(ActiveTMAttributeAssignmentType)
      };

      if (isFilterSet)
      {
        ItemsViewShapingUtility.InitializeFilterDescriptions(itemsView, ItemsViewTMFilter, filterDescriptionNames);
        return;
      }

      ItemsViewShapingUtility.InitializeFilterDescriptions(itemsView, ItemsViewBasicFilter, filterDescriptionNames);
    }

    /// <returns><c>true</c> to include in items view; <c>false</c> to exclude</returns>
    internal static bool ItemsViewBasicFilter(object item)
    {
      // Anything that is not one of these view models is excluded.
      var viewModelItem = item as TravelAttributeQueryItemViewModel;
      if (viewModelItem == null)
        return false;

      return InternalItemsViewFilter(viewModelItem);
    }
    /// <summary>
    /// Works like the basic filter but treats the filter as set, so it hides every item whose
    /// active assignment is None.
    /// </summary>
    internal static bool ItemsViewTMFilter(object item)
    {
      var viewModelItem = item as TravelAttributeQueryItemViewModel;
      if (viewModelItem == null)
        return false;

      return InternalItemsViewFilter(viewModelItem, true);
    }
    private static bool InternalItemsViewFilter(TravelAttributeQueryItemViewModel attrItem,
      bool isFilterSet = false)
    {
      var type = attrItem.ItemType;

      // With the filter set, every item whose active assignment is None is hidden. Without it,
      // only Attribute items are hidden for None, so time zone, hierarchy and other items show
      // whatever their assignment.
      if (isFilterSet || type == TravelAttributeItemType.Attribute)
      {
        if (attrItem.ActiveTMAttributeAssignmentType == TravelModeAttributeAssignmentType.None)
          return false;
      }

      // Time zone or hierarchy - only if junctions are active:
      if ((type == TravelAttributeItemType.TimeZone) || (type == TravelAttributeItemType.Hierarchy))
      {
        if (attrItem.ActiveElementType != esriNetworkElementType.esriNETJunction)
          return false;
      }

      return true;
    }

    private static string QueryDisplayName(TravelAttributeSchemaData schemaData)
    {
      string displayName = string.Empty;
      // Cost attributes are named by their assignment: impedance, time cost or distance cost. A
      // cost attribute with any other assignment, or an Attribute that is neither a cost nor a
      // restriction, keeps the empty name.
      switch (schemaData.ItemType)
      {
        case TravelAttributeItemType.Attribute:
          if (schemaData.UsageType == esriNetworkAttributeUsageType.esriNAUTCost)
          {
            if (schemaData.TMAttributeAssignmentType == TravelModeAttributeAssignmentType.Impedance)
              displayName = NetworkElementsExploreDockPaneViewRes.TravelAttributes_TravelModes_Impedance;
            else if (schemaData.TMAttributeAssignmentType == TravelModeAttributeAssignmentType.TimeCost)
              displayName = NetworkElementsExploreDockPaneViewRes.TravelAttributes_TravelModes_TimeCost;
            else if (schemaData.TMAttributeAssignmentType == TravelModeAttributeAssignmentType.DistanceCost)
              displayName = NetworkElementsExploreDockPaneViewRes.TravelAttributes_TravelModes_DistanceCost;
          }
          else if (schemaData.UsageType == esriNetworkAttributeUsageType.esriNAUTRestriction)
          {
            displayName = NetworkElementsExploreDockPaneViewRes.TravelAttributes_TravelModes_RestrictionStatus;
          }
          break;
        case TravelAttributeItemType.TimeZone:
          displayName = NetworkElementsExploreDockPaneViewRes.TravelAttributes_TimeZone;
          break;
        case TravelAttributeItemType.Hierarchy:
          displayName = NetworkElementsExploreDockPaneViewRes.TravelAttributes_Hierarchy;
          break;

        default:  // TravelAttributeItemType.VendorSpecific, TravelAttributeItemType.Channels, TravelAttributeItemType.Drive_thru
          // Every other item type shows the schema's own name.
          displayName = schemaData.Name;
          break;
      }
      return displayName;
    }
    #endregion
  }
  #endregion
}
