/*
 * Wraps one travel attribute schema record as a bindable row for a list of network travel
 * attributes. The constructor copies the schema's type, usage, units and assignment type and
 * derives its group and display names; its values start empty until RefreshActiveValues fills them
 * by position. ItemsViewProviderFactory builds a collection view over a set of rows that sorts by
 * item type, assignment-type sort key and name, groups by item type, and filters through
 * InternalItemsViewFilter. Setting ActiveTravelModeAssignmentType also raises a change notice for
 * the derived sort key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using static ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources.NetworkElementsExploreDockPaneViewRes;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource
{
	public sealed class TravelAttributeQueryItemViewModel : ViewModelBase
	{
		#region Private Fields
		/// <summary>
		/// Highest underlying integer of the assignment-type enum, computed once in the static
		/// constructor so the sort key can push value 0 past every real value.
		/// </summary>
		private static int MaxTravelModeAttributeAssignmentTypeValue { get; }
		private TravelAttributeItemType _itemType;
		private esriNetworkAttributeUsageType _usageType;
		private string _groupName;
		private string _name;
		private NetworkAttributeUnitsDescriptor _activeUnitsDescriptor;
		private NDTravelModeAttributeAssignmentType _activeTravelModeAttributeAssignmentType;
		private bool _hasValue;
		private string _standardValue;
		private string _oppositeValue;
		#endregion Private Fields
		#region Static Constructor
		static TravelAttributeQueryItemViewModel()
		{
			IEnumerable<NDTravelModeAttributeAssignmentType> enumValues = Enum.GetValues<NDTravelModeAttributeAssignmentType>();
			NDTravelModeAttributeAssignmentType maxValue = enumValues.Max();
			MaxTravelModeAttributeAssignmentTypeValue = maxValue.GetEnumAsInt<NDTravelModeAttributeAssignmentType>();
		}
		#endregion Static Constructor
		#region Constructor
		/// <summary>
		/// Model must be assigned first because Schema casts Model and every later step reads from
		/// Schema.
		/// </summary>
		public TravelAttributeQueryItemViewModel(TravelAttributeSchemaData schemaData, TravelModeQueryContextData tmqctxtData)
		{
			Model = schemaData;
			ItemType = Schema.ItemType;
			UsageType = Schema.UsageType;
			GroupName = QueryGroupName(Schema, tmqctxtData);
			Name = QueryDisplayName(Schema);
			ActiveUnitsDescriptor = NetworkAttributeUnitsEnumManager.Find(Schema.Units);
			ActiveTravelModeAssignmentType = Schema.TravelModeAttributeAssignmentType;
			HasValue = false;
			StandardValue = string.Empty;
			OppositeValue = string.Empty;
		}
		#endregion Constructor
		#region Public Properties
		public TravelAttributeSchemaData Schema
		{
			get { return (TravelAttributeSchemaData)Model; }
		}

		public TravelAttributeItemType ItemType
		{
			get
			{
				return _itemType;
			}
			set
			{
				SetProperty(ref _itemType, value);
			}
		}

		public esriNetworkAttributeUsageType UsageType
		{
			get
			{
				return _usageType;
			}
			set
			{
				SetProperty(ref _usageType, value);
			}
		}

		public string GroupName
		{
			get
			{
				return _groupName;
			}
			set
			{
				SetProperty(ref _groupName, value);
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				SetProperty(ref _name, value);
			}
		}

		public NetworkAttributeUnitsDescriptor ActiveUnitsDescriptor
		{
			get
			{
				return _activeUnitsDescriptor;
			}
			set
			{
				SetProperty(ref _activeUnitsDescriptor, value);
			}
		}

		public NDTravelModeAttributeAssignmentType ActiveTravelModeAssignmentType
		{
			get
			{
				return _activeTravelModeAttributeAssignmentType;
			}
			set
			{
				if (SetProperty(ref _activeTravelModeAttributeAssignmentType, value))
				{
					NotifyPropertyChanged(nameof(ActiveTravelModeAttributeAssignmentTypeSortOrder));
				}
			}
		}

		/// <summary>
		/// Sort key that maps value 0 to one past the largest enum value, so unassigned rows sort
		/// after all assigned ones; e.g. if the largest value is 3, a row with 0 gets 4 and follows
		/// rows with 1, 2 and 3.
		/// </summary>
		public int ActiveTravelModeAttributeAssignmentTypeSortOrder
		{
			get
			{
				int s = ActiveTravelModeAssignmentType.GetEnumAsInt<NDTravelModeAttributeAssignmentType>();
				if (s == 0) { s = MaxTravelModeAttributeAssignmentTypeValue + 1; }
				return s;
			}
		}

		public bool HasValue
		{
			get
			{
				return _hasValue;
			}
			set
			{
				SetProperty(ref _hasValue, value);
			}
		}

		public string StandardValue
		{
			get
			{
				return _standardValue;
			}
			set
			{
				SetProperty(ref _standardValue, value);
			}
		}

		public string OppositeValue
		{
			get
			{
				return _oppositeValue;
			}
			set
			{
				SetProperty(ref _oppositeValue, value);
			}
		}
		#endregion Public Properties
		#region Public Static Methods
		/// <summary>
		/// Value arrays are matched to items by index, so each supplied array needs at least as
		/// many entries as there are items; a null array gives every item an empty value for that
		/// direction, and a null item list does nothing.
		/// </summary>
		public static void RefreshActiveValues(IEnumerable<TravelAttributeQueryItemViewModel> items, string[] standardItemValues = null, string[] oppositeItemValues = null)
		{
			if (items == null) { return; }
			// Snapshotting into an array enumerates the source once and gives stable indexes that
			// line up with the value arrays.
			TravelAttributeQueryItemViewModel[] itms = items.ToArray();
			int itmCount = itms.Length;
			if (standardItemValues == null)
			{
				standardItemValues = new string[itmCount];
				Array.Fill(standardItemValues, string.Empty);
			}
			if (oppositeItemValues == null)
			{
				oppositeItemValues = new string[itmCount];
				Array.Fill(oppositeItemValues, string.Empty);
			}
			for (int n = 0; n < itmCount; n++)
			{
				TravelAttributeQueryItemViewModel itm = itms[n];
				string stdVal = standardItemValues[n];
				string oppVal = oppositeItemValues[n];
				// Whitespace-only counts as no value and is stored as empty; e.g. standard "5" and
				// opposite "  " give HasValue true, StandardValue "5", OppositeValue "".
				bool hasStdVal = !string.IsNullOrWhiteSpace(stdVal);
				bool hasOppVal = !string.IsNullOrWhiteSpace(oppVal);
				bool hasVal = hasStdVal || hasOppVal;
				itm.HasValue = hasVal;
				itm.StandardValue = hasStdVal ? stdVal : string.Empty;
				itm.OppositeValue = hasOppVal ? oppVal : string.Empty;
			}
		}

		/// <summary>
		/// Returns null for a null source; otherwise a new view with sorting, grouping and the
		/// filter already applied.
		/// </summary>
		public static ICollectionView ItemsViewProviderFactory(ObservableCollection<TravelAttributeQueryItemViewModel> sourceCollection, bool isTravelModeFilterSet)
		{
			ICollectionView itemsView = null;
			if (sourceCollection != null)
			{
				CollectionViewSource itemsCVS = new CollectionViewSource() { Source = sourceCollection };
				itemsView = itemsCVS.View;
				ItemsViewUpdateSortingAndGrouping(itemsView);
				ItemsViewUpdateFilter(itemsView, isTravelModeFilterSet);
			}
			return itemsView;
		}

		public static void ItemsViewUpdateSortingAndGrouping(ICollectionView itemsView)
		{
			string[] viewSortPropertyNames = {
				nameof(ItemType),
				nameof(ActiveTravelModeAttributeAssignmentTypeSortOrder),
				nameof(Name)
			};
			string[] viewGroupPropertyNames = { nameof(ItemType) };
			// Sort keys apply in listed order: item type, then assignment-type sort key, then
			// name, with groups formed by item type.
			itemsView.InitializeSortGroupDescriptions(viewSortPropertyNames, viewGroupPropertyNames, false);
		}

		public static void ItemsViewUpdateFilter(ICollectionView itemsView, bool isTravelModeFilterSet)
		{
			// The closure captures isTravelModeFilterSet, so changing the filter mode means
			// calling this again to replace the predicate.
			Predicate<object> filterDelegate = itm => InternalItemsViewFilter(itm as TravelAttributeQueryItemViewModel, isTravelModeFilterSet);
			string[] viewFilterPropertyNames = {
				nameof(ActiveTravelModeAssignmentType),
				nameof(HasValue)
			};
			itemsView.InitializeFilterDescriptions(filterDelegate, viewFilterPropertyNames);
		}
		#endregion Public Static Methods
		#region Internal Static Methods
		/// <summary>
		/// Starts from the localized name of the item type and returns empty if that is blank. Only
		/// TravelMode items with a context source other than None get a context suffix, e.g. group
		/// "Travel Modes" with context "Walking" gives "Travel Modes (Walking)", while a context
		/// already in parentheses is appended after a space without adding more. The result then
		/// goes through AdornBidirectionalPunctuation.
		/// </summary>
		internal static string QueryGroupName(TravelAttributeSchemaData schemaData, TravelModeQueryContextData tmqctxtData)
		{
			string result = string.Empty;
			TravelAttributeItemType itemType = schemaData.ItemType;
			string groupName = TravelAttributeItemTypeToLocalizedNameConverter.Convert(itemType, true, false);
			if (!string.IsNullOrWhiteSpace(groupName))
			{
				string contextDisplayName = string.Empty;
				if (itemType == TravelAttributeItemType.TravelMode)
				{
					contextDisplayName = tmqctxtData.ContextSourceType != NDTravelModeContextSourceType.None ?
						NetworkQueryUtils.QueryTravelModeContextDisplayName(tmqctxtData, false) : string.Empty;
				}
				if (string.IsNullOrWhiteSpace(contextDisplayName))
				{
					result = groupName;
				}
				else
				{
					if (StringUtility.IsParenthetical(contextDisplayName))
					{ result = groupName + ' ' + contextDisplayName; }
					else
					{ result = groupName + " (" + contextDisplayName + ')'; }
				}
			}
			return result.AdornBidirectionalPunctuation(false);
		}
		#endregion Internal Static Methods
		#region Private Static Methods
		/// <summary>
		/// TravelMode cost items are named by assignment type and restriction items by a fixed
		/// restrictions label; any other TravelMode combination yields an empty string. TimeZone
		/// and Hierarchy use fixed labels, and every other type falls back to the schema's own
		/// name.
		/// </summary>
		private static string QueryDisplayName(TravelAttributeSchemaData schemaData)
		{
			string result = string.Empty;
			switch (schemaData.ItemType)
			{
				case TravelAttributeItemType.TravelMode:
					if (schemaData.UsageType == esriNetworkAttributeUsageType.esriNAUTCost)
					{
						if (schemaData.TravelModeAttributeAssignmentType == NDTravelModeAttributeAssignmentType.Impedance)
						{ result = TravelAttributes_TravelModes_Impedance; }
						else if (schemaData.TravelModeAttributeAssignmentType == NDTravelModeAttributeAssignmentType.TimeCost)
						{ result = TravelAttributes_TravelModes_TimeCost; }
						else if (schemaData.TravelModeAttributeAssignmentType == NDTravelModeAttributeAssignmentType.DistanceCost)
						{ result = TravelAttributes_TravelModes_DistanceCost; }
					}
					else if (schemaData.UsageType == esriNetworkAttributeUsageType.esriNAUTRestriction)
					{ result = TravelAttributes_TravelModes_Restrictions; }
					break;
				case TravelAttributeItemType.TimeZone:
					result = TravelAttributes_TimeZone;
					break;
				case TravelAttributeItemType.Hierarchy:
					result = TravelAttributes_Hierarchy;
					break;
				case TravelAttributeItemType.Descriptors:
				case TravelAttributeItemType.Miscellaneous:
				default:
					result = schemaData.Name;
					break;
			}
			return result;
		}

		/// <summary>
		/// Rows without a value are always hidden; when the travel mode filter is set, or the row
		/// is a TravelMode item, rows whose assignment type is None are hidden too.
		/// </summary>
		private static bool InternalItemsViewFilter(TravelAttributeQueryItemViewModel attrItem, bool isFilterSet = false)
		{
			TravelAttributeItemType itemType = attrItem.ItemType;
			if (!attrItem.HasValue) { return false; }
			if (isFilterSet || itemType == TravelAttributeItemType.TravelMode)
			{
				if (attrItem.ActiveTravelModeAssignmentType == NDTravelModeAttributeAssignmentType.None) { return false; }
			}
			return true;
		}
		#endregion Private Static Methods
	}
}
