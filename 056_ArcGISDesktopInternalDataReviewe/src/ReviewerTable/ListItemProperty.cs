using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
	/// <summary>
	/// One property (column) of the list items: the data source property it stands for and its
	/// position in the rows read from the data source (-1 until the header row gives it).
	/// </summary>
	internal class ListItemProperty
	{
		public ListItemProperty(DatasourceProperty property, int index)
		{
			Property = property;
			Index = index;
		}

		public DatasourceProperty Property { get; }

		public string Name => Property.Name;

		public int Index { get; set; }
	}

	/// <summary>
	/// The item properties by name, and by their position once RefreshPropertyIndices has read
	/// the indices that the header row set.
	/// </summary>
	internal class ListItemPropertyCollection : Dictionary<string, ListItemProperty>, IReadOnlyListItemPropertyCollection
	{
		private readonly Dictionary<int, ListItemProperty> _propertiesByIndex = new Dictionary<int, ListItemProperty>();

		public ListItemPropertyCollection(IEqualityComparer<string> comparer) : base(comparer)
		{
		}

		public ListItemProperty PropertyOfIndex(int index)
		{
			return _propertiesByIndex.TryGetValue(index, out var property) ? property : null;
		}

		public void RefreshPropertyIndices()
		{
			_propertiesByIndex.Clear();
			foreach (var property in Values)
			{
				if (property.Index >= 0)
				{
					_propertiesByIndex[property.Index] = property;
				}
			}
		}
	}

	/// <summary>
	/// Describes one item property to a data-bound list (the paged list's ITypedList): its value
	/// is read and written through the item's name indexer; it is read-only unless the data
	/// source property is editable.
	/// </summary>
	internal class ListItemPropertyDescriptor : PropertyDescriptor
	{
		private readonly ListItemProperty _property;

		public ListItemPropertyDescriptor(ListItemProperty property) : base(property.Name, null)
		{
			_property = property;
		}

		public override Type ComponentType => typeof(IListItem);

		public override bool IsReadOnly => !_property.Property.IsEditable;

		public override Type PropertyType => _property.Property.DataType ?? typeof(object);

		public override bool CanResetValue(object component) => false;

		public override object GetValue(object component) => (component as IListItem)?[_property.Name];

		public override void ResetValue(object component)
		{
		}

		public override void SetValue(object component, object value)
		{
			if (component is IListItem item)
			{
				item[_property.Name] = value;
				OnValueChanged(component, EventArgs.Empty);
			}
		}

		public override bool ShouldSerializeValue(object component) => false;
	}
}
