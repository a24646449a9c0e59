/*
 * Wraps one item for a selectable list, reading its display text and field type through selectors
 * passed in by the caller and reporting selection changes through an event.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.BenchmarkComparisons;
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels {
	public class SelectableListItemViewModel<ItemType> : PropertyChangedBase {
		private ItemType _item;
		private Func<ItemType, string> _nameSelector;
		private Func<ItemType, FieldType> _typeSelector;
		private bool _isSelected;

		public SelectableListItemViewModel(ItemType item, Func<ItemType, string> nameSelector, Func<ItemType, FieldType> typeSelector) {
			_nameSelector = nameSelector;
			_typeSelector = typeSelector;
			_item = item;
		}

		public bool IsSelected {
			get => _isSelected;
			set {
				// The event fires on every assignment, even one that leaves the value unchanged.
				SetProperty(ref _isSelected, value);
				IsSelectedChanged?.Invoke();
			}
		}

		public string Text => _nameSelector.Invoke(_item);
		public bool IsTextType => _typeSelector.Invoke(_item) == FieldType.String;
		public ItemType Item => _item;

		public event Action IsSelectedChanged;

		public override string ToString() {
			// Appends the Field resource and, for string fields only, the Text resource to the
			// item's name.
			return $"{Text}{BenchmarkComparisonsRes.Field}{(IsTextType ? BenchmarkComparisonsRes.Text : string.Empty)}";
		}
	}
}
