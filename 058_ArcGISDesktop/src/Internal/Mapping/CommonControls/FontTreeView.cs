using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
	/// <summary>
	/// The font combo box's drop-down list: font families with their styles beneath. The keyboard
	/// moves a highlight (the item's IsSelected) over the rows shown, apart from the tree's own
	/// selection.
	/// </summary>
	internal class FontTreeView : ArcGIS.Desktop.Internal.Framework.Controls.TreeView
	{
		private ITreeViewItemProvider _highlighted;

		public ITreeViewItemProvider Highlighted
		{
			get => _highlighted;
			set
			{
				if (_highlighted != null)
					_highlighted.IsSelected = false;
				_highlighted = value;
				if (_highlighted != null)
					_highlighted.IsSelected = true;
			}
		}

		/// <summary>Highlights the row above the highlighted one (the first row when none is): the font box's Up key moves next.</summary>
		public ITreeViewItemProvider MoveNext() => Move(-1);

		/// <summary>Highlights the row below the highlighted one (the first row when none is): the font box's Down key.</summary>
		public ITreeViewItemProvider MovePrevious() => Move(1);

		private ITreeViewItemProvider Move(int step)
		{
			var rows = new List<ITreeViewItemProvider>();
			foreach (var family in Items.OfType<ITreeViewItemProvider>())
			{
				rows.Add(family);
				if (family.IsExpanded)
					rows.AddRange(family.Children);
			}
			if (rows.Count == 0)
				return null;
			int index = rows.IndexOf(Highlighted);
			Highlighted = rows[index < 0 ? 0 : System.Math.Clamp(index + step, 0, rows.Count - 1)];
			return Highlighted;
		}

		protected override DependencyObject GetContainerForItemOverride() => new FontTreeViewItem();

		protected override bool IsItemItsOwnContainerOverride(object item) => item is FontTreeViewItem;
	}

	/// <summary>A row of the font list.</summary>
	internal class FontTreeViewItem : TreeViewItem
	{
		protected override DependencyObject GetContainerForItemOverride() => new FontTreeViewItem();

		protected override bool IsItemItsOwnContainerOverride(object item) => item is FontTreeViewItem;
	}
}
