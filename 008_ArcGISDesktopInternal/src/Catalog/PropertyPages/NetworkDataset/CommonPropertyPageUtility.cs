using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection.Emit;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data;
using ESRI.ArcGIS.ItemIndex;
using SortDescription = System.ComponentModel.SortDescription;


namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	internal static class EnumerableUtility
	{
		#region Items Adaptation Utilities

		/// <summary>
		/// select those members of the sequence that match the type T and return the enumeration
		/// </summary>
		internal static IEnumerable<T> ConvertAll<T>(this IEnumerable items) where T : class
		{
			if (items == null)
			{
				yield break;
			}

			foreach (var item in items)
			{
				// Items that are not of type T, including nulls, are skipped rather than causing
				// an error.
				var obj = item as T;
				if (obj == null)
				{
					continue;
				}

				yield return obj;
			}
			yield break;
		}

		#endregion

		#region Items Shaping Utilities

		/// <summary>
		/// Moves each non-null value into exclusiveSubset and out of disjointSubset, so the two
		/// sets never share those values. If any argument is null, nothing happens.
		/// </summary>
		internal static void AddValuesToExclusiveSubset<T>(IEnumerable<T> values, HashSet<T> exclusiveSubset, HashSet<T> disjointSubset)
		{
			if (values == null
				|| exclusiveSubset == null
				|| disjointSubset == null)
			{
				return;
			}

			foreach (var value in values)
			{
				if (value == null)
					continue;

				exclusiveSubset.Add(value);
				disjointSubset.Remove(value);
			}
		}

		#endregion
	}

	public static class ItemsViewShapingUtility
	{
		#region Items Shaping Utilities

		/// <summary>As the form above, with the sort in the given direction (descending when not ascending).</summary>
		public static void InitializeSortGroupDescriptions(this ICollectionView itemsView, string[] sortPropertyNames, string[] groupPropertyNames, bool sortAscending, bool doLiveSorting = true)
		{
			InitializeSortGroupDescriptions(itemsView, sortPropertyNames, groupPropertyNames, doLiveSorting);
			if (sortAscending || itemsView == null || !itemsView.CanSort)
			{
				return;
			}

			var sortDesc = itemsView.SortDescriptions;
			var descending = sortDesc.Select(d => new SortDescription(d.PropertyName, ListSortDirection.Descending)).ToArray();
			sortDesc.Clear();
			foreach (var description in descending)
			{
				sortDesc.Add(description);
			}
		}

		/// <summary>
		/// As the form below, with the group names sorted on first; when the sort is case sensitive, a
		/// list view compares the text values of the sort properties by their ordinal values.
		/// </summary>
		public static void InitializeSortGroupDescriptions(this ICollectionView itemsView, IEnumerable<string> orderedSortPropertyNames = null, IEnumerable<string> orderedGroupAndSortPropertyNames = null, bool orderedGroupSortCaseSensitive = false, bool doLiveSorting = true)
		{
			InitializeSortGroupDescriptions(itemsView, orderedSortPropertyNames?.ToArray(), orderedGroupAndSortPropertyNames?.ToArray(), doLiveSorting);
			if (!orderedGroupSortCaseSensitive || !(itemsView is ListCollectionView listView) || listView.SortDescriptions.Count == 0)
			{
				return;
			}

			var sortPropertyNames = listView.SortDescriptions.Select(d => d.PropertyName).ToArray();
			listView.CustomSort = Comparer<object>.Create((a, b) =>
			{
				foreach (var propertyName in sortPropertyNames)
				{
					var valueA = a?.GetType().GetProperty(propertyName)?.GetValue(a);
					var valueB = b?.GetType().GetProperty(propertyName)?.GetValue(b);
					var result = valueA is string textA && valueB is string textB
						? string.CompareOrdinal(textA, textB)
						: Comparer.Default.Compare(valueA, valueB);
					if (result != 0)
					{
						return result;
					}
				}
				return 0;
			});
		}

		public static void InitializeSortGroupDescriptions(this ICollectionView itemsView, string[] sortPropertyNames = null, string[] groupPropertyNames = null, bool doLiveSorting = true)
		{
			// guard
			if (itemsView == null)
			{
				return;
			}

			// default to empty sequences, but ignore empty and blank names, and also remove duplicate names

			sortPropertyNames = sortPropertyNames?.
				Where(n => !String.IsNullOrWhiteSpace(n))?.Distinct(StringComparer.OrdinalIgnoreCase)?.ToArray()
				?? Array.Empty<string>();

			groupPropertyNames = groupPropertyNames?.
				Where(n => !String.IsNullOrWhiteSpace(n))?.Distinct(StringComparer.OrdinalIgnoreCase)?.ToArray()
				?? Array.Empty<string>();

			// determine which shaping operations are required

			bool doSorting = sortPropertyNames.Any();
			bool doGrouping = groupPropertyNames.Any();
			var itemsLiveShaping = itemsView as ICollectionViewLiveShaping;

			// shaping is sort based:

			if (itemsView.CanSort)
			{
				var sortDesc = itemsView.SortDescriptions;
				// Existing sort descriptions are always cleared, so passing no names removes any
				// previous sorting.
				sortDesc.Clear();

				if (doSorting)
				{
					// configure sorting and grouping to avoid rearranging items within groups

					if (doGrouping)
					{
						// use only the group names that are not redundant with the sort names

						var sortNamesSet = new HashSet<string>(sortPropertyNames, StringComparer.OrdinalIgnoreCase);
						// Group names already used as sort keys are dropped from the combined
						// sort, so a property is never sorted twice.
						var dedupedGroupNames = groupPropertyNames.Where(n => !sortNamesSet.Contains(n)).ToArray();

						// sort to group first, then sort within each group

						var adjustedSortPropertyNames = dedupedGroupNames.Concat(sortPropertyNames).ToArray();

						sortPropertyNames = adjustedSortPropertyNames;
					}

					// add the sort on each sort property
					foreach (var propertyName in sortPropertyNames)
					{
						sortDesc.Add(new SortDescription(propertyName, ListSortDirection.Ascending));
					}
				}

				// the app should inform the view to perform live updates to the item order/grouping (when items change) or not (leave the items as-is, but do update any order/grouping based on any intervening refresh actions)
				if (itemsLiveShaping != null && itemsLiveShaping.CanChangeLiveSorting)
				{
					var liveSortProperties = itemsLiveShaping.LiveSortingProperties;
					liveSortProperties.Clear();

					// Live sorting is only turned on when at least one sort property exists,
					// whatever the caller requested.
					doLiveSorting &= doSorting;
					if (doLiveSorting)
					{
						foreach (var propertyName in sortPropertyNames)
						{
							liveSortProperties.Add(propertyName);
						}
					}

					itemsLiveShaping.IsLiveSorting = doLiveSorting;
				}
			}

			// shaping is group based:

			if (itemsView.CanGroup)
			{
				var groupDesc = itemsView.GroupDescriptions;
				groupDesc.Clear();

				foreach (var propertyName in groupPropertyNames)
				{
					groupDesc.Add(new PropertyGroupDescription(propertyName));
				}

				// the app should inform the view to perform live updates to the grouping/ordering (when items change) or not (update to the existing sort/group result is disabled
				if (itemsLiveShaping != null && itemsLiveShaping.CanChangeLiveGrouping)
				{
					var liveGroupProperties = itemsLiveShaping.LiveGroupingProperties;
					liveGroupProperties.Clear();

					if (doGrouping)
					{
						foreach (var propertyName in groupPropertyNames)
						{
							liveGroupProperties.Add(propertyName);
						}
					}


					itemsLiveShaping.IsLiveGrouping = doGrouping;
				}
			}
		}

		public static void InitializeFilterDescriptions(this ICollectionView itemsView, Predicate<object> filterPredicate = null, string[] filterPropertyNames = null)
		{
			// guard
			if (itemsView == null)
			{
				return;
			}

			// default to empty sequences, but ignore empty and blank names
			filterPropertyNames = (filterPropertyNames?.Where(n => !String.IsNullOrWhiteSpace(n)).ToArray())
				?? Array.Empty<string>();

			// Live filtering needs both a predicate and property names to watch. A predicate alone
			// is applied once and is not re-run when items change.
			var isFilterRequired = filterPredicate != null && filterPropertyNames.Any();
			var itemsLiveShaping = itemsView as ICollectionViewLiveShaping;

			if (itemsView.CanFilter)
			{
				// The predicate is assigned even when it is null, which removes any earlier
				// filter.
				itemsView.Filter = filterPredicate;

				// the app should inform the view to perform live updates to the filtering (when items change) or not (no further update)
				if (itemsLiveShaping != null && itemsLiveShaping.CanChangeLiveFiltering)
				{
					var liveFilterProperties = itemsLiveShaping.LiveFilteringProperties;
					liveFilterProperties.Clear();

					if (isFilterRequired)
					{
						foreach (var propertyName in filterPropertyNames)
						{
							liveFilterProperties.Add(propertyName);
						}
					}

					itemsLiveShaping.IsLiveFiltering = isFilterRequired;
				}
			}
		}

		#endregion
	}

	public sealed class BoolValueItemsChangeObservableCollection : ItemsChangeObservableCollectionBase<ViewModelOfBoolValue>
	{
		#region Constructors

		public BoolValueItemsChangeObservableCollection(bool isExclusive = false, bool avoidNoneSet = true)
		{
			this.IsExclusive = isExclusive;
			this.AvoidNoneSet = avoidNoneSet;
		}

		public BoolValueItemsChangeObservableCollection(bool[] groupPosBoolArray, bool isExclusive = false, bool avoidNoneSet = true)
			: this(isExclusive, avoidNoneSet)
		{
			ReplaceValues(groupPosBoolArray);
		}

		#endregion

		#region Public Properties

		private bool IgnoreItemPropertyChangedHandler { get; set; }

		// details for validation

		public bool IsExclusive { get; }
		public bool AvoidNoneSet { get; }

		#endregion

		#region ItemsChangeObservableCollectionBase Overrides

		protected override void Item_PropertyChanged(object sender, PropertyChangedEventArgs eargs)
		{
			// guard
			if (this.IgnoreItemPropertyChangedHandler)
			{
				return;
			}
			if (!(sender is ViewModelOfBoolValue itemModelValue))
			{
				return;
			}
			if (eargs.PropertyName != nameof(ViewModelOfBoolValue.Value))
			{
				return;
			}

			// before we accept a change in item state that would otherwise apply to more than one item, we must update the model to meet a requirement that the participants are exclusive only and mutually exclusive

			this.IgnoreItemPropertyChangedHandler = true;
			try
			{
				var value = itemModelValue.Value;
				if (this.IsExclusive && value == true)
				{
					// Every item that is currently on is turned off except the target. The handler
					// is suppressed meanwhile, so each forced-off item does not re-enter this
					// method.
					var onItemsOtherThanTarget = this.Items.Where(i => i.Value)?.ToArray();
					if (onItemsOtherThanTarget != null)
					{
						foreach (var offItem in onItemsOtherThanTarget)
						{
							// do not change the flag of the target item as this would be a recursive action that does not change the end state
							if (itemModelValue == offItem)
								continue;
							offItem.Value = !value;
						}
					}
				}
			}
			catch (Exception exc)
			{
				ExceptionLogger.Log(exc);
			}
			// The flag is cleared after the catch rather than in a finally block. A logged
			// exception therefore still leaves later item events handled normally.
			this.IgnoreItemPropertyChangedHandler = false;

			// notify for other changes (including case where Value remains unchanged but we need to notify for another item property, and case where Value changed for an item other than the one with the targeted change)
			NotifyCollectionChanged();
		}

		#endregion

		#region Public API

		/// <summary>
		/// newCount of zero or less empties the list. An empty list is freshly allocated. Otherwise
		/// the list grows or shrinks at the tail, and existing item values are kept.
		/// </summary>
		internal void ResizeValues(int newCount)
		{
			// trim off all items
			if (newCount <= 0)
			{
				ResetValues();
				return;
			}

			// unchanged
			var currentCount = this.Items?.Count() ?? 0;
			if (newCount == currentCount)
				return;

			// initial allocation
			if (currentCount == 0)
			{
				ResetValues(newCount);
				return;
			}

			// grow the array
			if (newCount > currentCount)
			{
				ExtendValues(newCount - currentCount);
				return;
			}

			// shrink the array
			TruncateValues(currentCount - newCount);
		}

		internal void ResetValues(int count = 0)
		{
			// spin a new array
			if (count > 0)
			{
				var flagsWithLengthOnly = new bool[count];
				ReplaceValues(flagsWithLengthOnly);
				return;
			}

			// no items
			ReplaceValues(null);
		}

		internal void ReplaceValues(bool[] flags = null)
		{
			// guard
			if (this.IgnoreItemPropertyChangedHandler)
			{
				return;
			}

			// ignore changed event for each of the items that are replaced and/or for each item property change event of the items replaced fresh
			this.IgnoreItemPropertyChangedHandler = true;
			try
			{
				var items = ViewModelOfBoolValue.ExpandValues(flags);

				// ensure we have a valid array before we persist the items
				ValidateValues(items, this.IsExclusive, this.AvoidNoneSet);

				// items must be effectively/atomically replaced
				this.Clear();
				foreach (var item in items)
				{
					this.Add(item);
				}
			}
			catch (Exception exc)
			{
				ExceptionLogger.Log(exc);
			}
			this.IgnoreItemPropertyChangedHandler = false;

			// notify for all items in a single operation
			NotifyCollectionChanged();
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Increases the length of the array by the extension length and re-allocates items by value
		/// </summary>
		/// <param name="addCount"></param>
		private void ExtendValues(int addCount)
		{
			if (addCount <= 0)
				return;

			var currentCount = this.Items?.Count() ?? 0;
			if (currentCount == 0)
			{
				ResetValues(addCount);
				return;
			}

			// ignore changed event for each of the items that are replaced and/or for each item property change event of the items replaced fresh
			if (this.IgnoreItemPropertyChangedHandler)
			{
				return;
			}
			this.IgnoreItemPropertyChangedHandler = true;
			try
			{
				// preserve all items, append only those to make up the additional count
				var enlargedSet = ArrayUtility.CreateInitializedArray<ViewModelOfBoolValue>(addCount);
				foreach(var item in enlargedSet)
				{
					this.Add(item);
				}

				// ensure we have a valid array before we persist the resized items
				ValidateValues(this.Items.ToArray(), this.IsExclusive, this.AvoidNoneSet);
			}
			catch (Exception exc)
			{
				ExceptionLogger.Log(exc);
			}
			this.IgnoreItemPropertyChangedHandler = false;

			// notify for all items in a single operation
			NotifyCollectionChanged();
		}

		/// <summary>
		/// Decreases the length of the array by the truncated length and re-allocates items by value
		/// </summary>
		/// <param name="removeCount"></param>
		private void TruncateValues(int removeCount)
		{
			if (removeCount <= 0)
				return;

			var currentCount = this.Items?.Count() ?? 0;
			if (currentCount == 0)
				return;

			// ignore changed event for each of the items that are replaced and/or for each item property change event of the items replaced fresh
			if (this.IgnoreItemPropertyChangedHandler)
			{
				return;
			}
			this.IgnoreItemPropertyChangedHandler = true;
			try
			{
				// Removing at least the whole count clears the list. No validation runs
				// afterwards, so an empty result is allowed.
				if (removeCount >= currentCount)
				{
					this.Clear();
				}
				else
				{
					// ASSUMPTION: indexes of items to remove from the tail accumulate, so if we remove by index we always remove from the tail as long as we do not change the count across each call
					var removeIndex = currentCount - removeCount;
					for (var i = 0; i < removeCount; i++)
					{
						this.RemoveAt(removeIndex);
					}

					// ensure we have a valid array before we persist the resized items
					ValidateValues(this.Items.ToArray(), this.IsExclusive, this.AvoidNoneSet);
				}
			}
			catch (Exception exc)
			{
				ExceptionLogger.Log(exc);
			}
			this.IgnoreItemPropertyChangedHandler = false;

			// notify for all items in a single operation
			NotifyCollectionChanged();
		}

		private static void ValidateValues(ViewModelOfBoolValue[] items, bool isExclusive, bool avoidNoneSet)
		{
			if (items == null)
				return;

			// evaluate
			int totalCount = items.Length;

			int onCount = items.Count(b => b.Value == true);

			int firstOnIndex = -1;
			if (onCount > 0)
			{
				firstOnIndex = Array.FindIndex(items, i => i.Value);
			}

			// remedy: turn on first item, when it exists, whenever there are no items on at all
			if (avoidNoneSet && (totalCount > 0 && firstOnIndex < 0))
			{
				onCount = 1;
				firstOnIndex = 0;
				items[firstOnIndex].Value = true;
			}

			// remedy: turn off all other items whenever there are multiple items on
			if (isExclusive && (onCount > 1))
			{
				// Every item is cleared and then only the first one that was on is restored.
				// Example: values {F,T,T,F} become {F,T,F,F}.
				foreach (var onItem in items)
				{
					onItem.Value = false;
				}

				// now determine if there is still one item on
				onCount = 0;
				if (firstOnIndex >= 0)
				{
					onCount = 1;
					items[firstOnIndex].Value = true;
				}
			}
		}

		#endregion
	}

	public class ItemsChangeObservableCollectionBase<T> : ObservableCollection<T> where T : INotifyPropertyChanged
	{
		#region Collection events

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs eargs)
		{
			if (eargs.Action == NotifyCollectionChangedAction.Add)
			{
				// Each added item's PropertyChanged is hooked up here so item edits reach
				// Item_PropertyChanged. Removal and replacement unhook it, so no stale
				// subscriptions remain.
				RegisterPropertyChanged(eargs.NewItems);
			}
			else if (eargs.Action == NotifyCollectionChangedAction.Remove)
			{
				UnRegisterPropertyChanged(eargs.OldItems);
			}
			else if (eargs.Action == NotifyCollectionChangedAction.Replace)
			{
				UnRegisterPropertyChanged(eargs.OldItems);
				RegisterPropertyChanged(eargs.NewItems);
			}
			// if this is valid then we cannot be missing any property changed events after this collection event
			base.OnCollectionChanged(eargs);
		}

		protected override void ClearItems()
		{
			// Handlers are detached from the current items before the base clear runs. The Reset
			// event carries no old items, so they could not be detached later.
			UnRegisterPropertyChanged(this);
			base.ClearItems();
		}

		private void RegisterPropertyChanged(IList items)
		{
			foreach (INotifyPropertyChanged item in items)
			{
				if (item != null)
				{
					item.PropertyChanged += Item_PropertyChanged;
				}
			}
		}

		private void UnRegisterPropertyChanged(IList items)
		{
			foreach (INotifyPropertyChanged item in items)
			{
				if (item != null)
				{
					item.PropertyChanged -= Item_PropertyChanged;
				}
			}
		}

		protected virtual void Item_PropertyChanged(object sender, PropertyChangedEventArgs eargs)
		{
			NotifyCollectionChanged();
		}

		/// <summary>
		/// Calling the base method with Reset skips the registration logic above, because a Reset
		/// carries no item lists.
		/// </summary>
		protected void NotifyCollectionChanged()
		{
			// trigger all view (re)evaluation mechanisms that have been setup to fire when this event comes in:
			base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		#endregion
	}

	public static class ToggleUtility
	{
		#region Group Toggle Behavior Support

		/// <summary>
		/// Returns group toggle behavior type corresponding to the current state of Alt and Control keyboard keys
		/// </summary>
		public static GroupToggleBehaviorType QueryGroupToggleBehaviorType()
		{
			bool alt = Keyboard.Modifiers.HasFlag(ModifierKeys.Alt);
			bool control = Keyboard.Modifiers.HasFlag(ModifierKeys.Control);

			// Alt is checked first, so Alt+Control gives the Alt behavior.
			if (alt)
			{
				return GroupToggleBehaviorType.SetActiveOnAndSetAllOthersOff;
			}
			if (control)
			{
				return GroupToggleBehaviorType.ToggleActiveAndApplyToAllOthers;
			}
			return GroupToggleBehaviorType.None;
		}

		/// <summary>
		/// Returns combination of toggle-on, toggle-off and toggle-opposite action to be applied to an UI element that
		/// corresponds to the given keyboard key
		/// </summary>
		/// <remarks>
		/// - toggle-opposite (when "Space" key is pressed)
		/// - toggle-on (when a "+" key is pressed)
		/// - toggle-off (when a "-" key is pressed)</remarks>
		internal static bool QueryToggleActionOfKey(Key key, out bool toggleOpposite, out bool toggleOn, out bool toggleOff)
		{
			toggleOpposite = toggleOn = toggleOff = false;
			switch (key)
			{
				case Key.Space:
					toggleOpposite = true;
					break;
				case Key.Add:
				case Key.OemPlus:
					toggleOn = true;
					break;
				case Key.Subtract:
				case Key.OemMinus:
					toggleOff = true;
					break;
			}
			// This is true when the key maps to any toggle action. The main keyboard keys and the
			// numeric keypad keys are treated alike.
			return toggleOpposite | toggleOn | toggleOff;
		}

		/// <summary>
		/// Returns the tree view item found searching recursively down (depth-first search) from the given root of tree view items collection
		/// </summary>
		internal static TreeViewItem ContainerFromItemRecursive(ItemContainerGenerator root, object item)
		{
			if (root == null)
			{
				return null;
			}
			// The item is looked up at this level first. Only then does the search descend into
			// each child's generator, depth-first. Containers that have not been generated yet
			// yield null and are skipped.
			var treeViewItem = root.ContainerFromItem(item) as TreeViewItem;
			if (treeViewItem != null)
			{
				return treeViewItem;
			}
			foreach (var subItem in root.Items)
			{
				treeViewItem = root.ContainerFromItem(subItem) as TreeViewItem;
				var searchResult = ContainerFromItemRecursive(treeViewItem?.ItemContainerGenerator, item);
				if (searchResult != null)
				{
					return searchResult;
				}
			}
			return null;
		}

		#endregion
	}

	public class NamedToggleItemGroupedByTEnum<TEnum> : NamedToggleItem where TEnum : Enum
	{
		#region Constructors

		public NamedToggleItemGroupedByTEnum(string name, TEnum category, bool isActive) : base(name, isActive)
		{
			this.Category = category;
		}

		#endregion

		#region Public Properties

		public TEnum Category { get; }

		#endregion
	}

	public class ContainerOfNamedToggleItemOfTypeTAndGroupedByTEnum<T, TEnum> : ContainerOfNamedToggleItemOfTypeT<T> where T : NamedToggleItemGroupedByTEnum<TEnum> where TEnum : Enum
	{
		#region Constructors

		public ContainerOfNamedToggleItemOfTypeTAndGroupedByTEnum(string name, TEnum category, T[] children) : base(name, children)
		{
			this.Category = category;
		}

		#endregion

		#region Public Properties

		public TEnum Category { get; }

		#endregion
	}
}
