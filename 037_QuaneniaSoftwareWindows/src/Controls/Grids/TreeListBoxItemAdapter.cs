using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Grids
{
	/// <summary>Whether an item of a <see cref="TreeListBox"/> may expand.</summary>
	public enum TreeItemExpandability
	{
		/// <summary>The item expands when it can have children.</summary>
		Default = 3142,
		/// <summary>The item never expands.</summary>
		Never = 3143,
	}

	/// <summary>When a <see cref="TreeListBox"/> asks an item for its children.</summary>
	public enum TreeItemChildrenQueryMode
	{
		/// <summary>When the item is first shown expanded, on the calling thread.</summary>
		LazyAndSynchronous = 3144,
	}

	/// <summary>
	/// Tells a <see cref="TreeListBox"/> how its items form a hierarchy: their children, whether they
	/// can expand and whether they are expanded. By default the children are read from the property
	/// named by <see cref="ChildrenPath"/>, and the expansion from the one named by
	/// <see cref="IsExpandedPath"/> (kept by the adapter when no such property is named).
	/// </summary>
	public class TreeListBoxItemAdapter
	{
		private readonly HashSet<object> _expandedItems = new HashSet<object>();

		/// <summary>Gets or sets the name of the items' property holding their children.</summary>
		public string ChildrenPath { get; set; }

		/// <summary>Gets or sets the name of the items' property holding whether they are expanded.</summary>
		public string IsExpandedPath { get; set; }

		/// <summary>Gets or sets when the children are asked for.</summary>
		public TreeItemChildrenQueryMode ChildrenQueryModeDefault { get; set; } = TreeItemChildrenQueryMode.LazyAndSynchronous;

		/// <summary>Returns whether the item can have children.</summary>
		public virtual bool CanHaveChildren(TreeListBox ownerControl, object item)
		{
			return GetPathValue(item, ChildrenPath) is IEnumerable;
		}

		/// <summary>Returns whether the item, at the given depth, may expand.</summary>
		public virtual TreeItemExpandability GetExpandability(TreeListBox ownerControl, object item, int depth)
		{
			return TreeItemExpandability.Default;
		}

		/// <summary>Returns the item's children, or null when it has none.</summary>
		public virtual IEnumerable GetChildren(TreeListBox ownerControl, object item)
		{
			return GetPathValue(item, ChildrenPath) as IEnumerable;
		}

		/// <summary>Returns whether the item is expanded.</summary>
		public virtual bool GetIsExpanded(TreeListBox ownerControl, object item)
		{
			if (!string.IsNullOrEmpty(IsExpandedPath))
				return GetPathValue(item, IsExpandedPath) is true;
			return item != null && _expandedItems.Contains(item);
		}

		/// <summary>Sets whether the item is expanded.</summary>
		public virtual void SetIsExpanded(TreeListBox ownerControl, object item, bool value)
		{
			if (item == null)
				return;
			if (!string.IsNullOrEmpty(IsExpandedPath))
			{
				PropertyInfo property = item.GetType().GetProperty(IsExpandedPath);
				if (property != null && property.CanWrite)
					property.SetValue(item, value);
			}
			else if (value)
				_expandedItems.Add(item);
			else
				_expandedItems.Remove(item);
		}

		/// <summary>Selects the item in the control, or takes it out of the selection.</summary>
		public virtual void SetIsSelected(TreeListBox ownerControl, object item, bool value)
		{
			if (ownerControl == null || item == null)
				return;
			if (ownerControl.SelectionMode == SelectionMode.Single)
			{
				if (value)
					ownerControl.SelectedItem = item;
				else if (Equals(ownerControl.SelectedItem, item))
					ownerControl.SelectedItem = null;
			}
			else if (value)
			{
				if (!ownerControl.SelectedItems.Contains(item))
					ownerControl.SelectedItems.Add(item);
			}
			else
				ownerControl.SelectedItems.Remove(item);
		}

		private static object GetPathValue(object item, string path)
		{
			if (item == null || string.IsNullOrEmpty(path))
				return null;
			return item.GetType().GetProperty(path)?.GetValue(item);
		}
	}
}
