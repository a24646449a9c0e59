/*
 * Represents one node of a search filter tree, with Children below it and an optional Parent link.
 * Its check, enable, expand and date-range state raise change notifications through
 * ViewModelBase's SetProperty. FindByName searches a set of such trees, and unchecking clears a
 * location filter on a helper stored in Type.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Core.Search
{
	internal class FilterItem : ViewModelBase
	{
		private bool? _isChecked = false;
		private bool _isEnabled = true;
		private bool _isExpanded = false;
		private string _dateRange;
		private FilterItem _parent = null;

		public FilterItem(string name, object type = null)
		{
			Name = name;
			Type = type;
			Children = new List<FilterItem>();
		}

		internal LivingAtlasCategory LivingAtlasCategory { get; set; }

		/// <summary>What the filter stands for beyond its type: a region, or a map's extent.</summary>
		internal object Model { get; set; }

		public string Name { get; set; }
		public string FullName { get; set; }
		public object Type { get; set; }
		internal bool IsIninitialized { get; set; }

		public bool? IsChecked
		{
			get { return _isChecked; }
			set
			{
				// Only an explicit false clears the helper's location filter, and it does so
				// before the new value is stored; true and null (the indeterminate state) leave it
				// unchanged.
				if(value.HasValue && value == false)
				{
					if(Type is SearchHelperBase baseHelper)
					{
						baseHelper.CurrentLocationFilter = null;
					}
				}					
					SetProperty(ref _isChecked, value, () => IsChecked);
			}
		}

		public bool IsEnabled
		{
			get { return _isEnabled; }
			set
			{
				SetProperty(ref _isEnabled, value, () => IsEnabled);
			}
		}

		internal bool IsParent { get; set; }
		public List<FilterItem> Children { get; set; }

		public bool IsExpanded
		{
			get
			{
				return _isExpanded;
			}
			set
			{
				SetProperty(ref _isExpanded, value, () => IsExpanded);
			}
		}
		public string DateRange
		{
			get { return _dateRange; }
			set
			{
				SetProperty(ref _dateRange, value, () => DateRange);
			}
		}

		public FilterItem Parent
		{
			get { return _parent; }
			// Plain assignment with no change notification, and nothing here keeps it in step with
			// the parent's Children.
			set { _parent = value; }
		}

		/// <summary>
		/// Iterative depth-first search with an exact, case-sensitive name match that returns the
		/// first match popped, or null when none matches.
		/// </summary>
		public static FilterItem FindByName(IEnumerable<FilterItem> filterItemCollection, string name)
		{
			FilterItem found = null;
			Stack<FilterItem> stack = new Stack<FilterItem>(filterItemCollection);

			while (stack.Count > 0)
			{
				var item = stack.Pop();
				if (item.Name == name)
				{
					found = item;
					break;
				}
				foreach (FilterItem child in item.Children)
				{
					stack.Push(child);
				}
			}
			return found;
		}
	}
}
