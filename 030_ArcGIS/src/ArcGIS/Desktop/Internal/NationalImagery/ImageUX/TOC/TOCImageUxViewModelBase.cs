using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.NationalImagery.ImageUX.TOC
{
	/// <summary>
	/// The top of an image view's contents tree in one order: the tree's root, which holds its
	/// selection, its filter and its search.
	/// </summary>
	internal abstract class TOCImageUxViewModelBase : TOCItemViewModelBase, ITreeViewRootNode
	{
		protected TOCImageUxViewModelBase(ImageViewInternal imageView)
			: base(null, null)
		{
			ImageViewInternal = imageView;
			Root = this;
		}

		/// <summary>The image view whose contents these are.</summary>
		internal ImageViewInternal ImageViewInternal { get; }

		/// <summary>The name of the order the tree shows.</summary>
		public abstract string Caption { get; }

		public override string ToString() => Caption;

		/// <summary>The menu of the contents' filter for this order; none by default.</summary>
		public virtual ContextMenu TOCFilterContextMenu => null;

		/// <summary>Set while the contents follow the view's selection, so the items' selection is not handed back.</summary>
		internal bool IgnoreSelection { get; set; }

		#region Filter and search

		/// <summary>The search text as the user typed it.</summary>
		internal string UserSearchText { get; set; }

		/// <summary>The search text upper-cased, without its wildcards.</summary>
		internal string SearchText { get; set; }

		internal SearchType SearchType { get; set; }

		/// <summary>The category of elements the tree shows (an element's category); empty for all.</summary>
		internal string FilterText { get; private set; }

		internal void RefreshFilter(string filterText)
		{
			FilterText = filterText;
		}

		/// <summary>
		/// Shows the element items whose element is of the filter's category and whose name matches
		/// the search; with expand, the shown items' parents are expanded.
		/// </summary>
		internal void RunFilterAndSearch(bool expand)
		{
			foreach (var item in Find(i => i is TOCElementViewModel).OfType<TOCElementViewModel>())
			{
				item.MatchesSearch = MatchesFilter(item) && MatchesSearchText(item.Name);
				if (expand && item.MatchesSearch && item.Parent != null && item.Parent != this)
					item.Parent.IsExpanded = true;
			}
		}

		private bool MatchesFilter(TOCElementViewModel item) =>
			string.IsNullOrEmpty(FilterText) || item.Element?.Category == FilterText;

		private bool MatchesSearchText(string name)
		{
			if (string.IsNullOrEmpty(SearchText))
				return true;
			var upper = (name ?? string.Empty).ToUpper();
			switch (SearchType)
			{
				case SearchType.StartsWith:
					return upper.StartsWith(SearchText, StringComparison.Ordinal);
				case SearchType.EndsWith:
					return upper.EndsWith(SearchText, StringComparison.Ordinal);
				default:
					return upper.Contains(SearchText, StringComparison.Ordinal);
			}
		}

		#endregion

		/// <summary>The items of the tree (below the root, at any depth) that match.</summary>
		internal List<TreeViewItemViewModel> Find(Func<TreeViewItemViewModel, bool> match)
		{
			var found = new List<TreeViewItemViewModel>();
			Find(Children, match, found);
			return found;
		}

		private static void Find(IEnumerable<TreeViewItemViewModel> items, Func<TreeViewItemViewModel, bool> match, List<TreeViewItemViewModel> found)
		{
			if (items == null)
				return;
			foreach (var item in items)
			{
				if (match(item))
					found.Add(item);
				Find(item?.Children, match, found);
			}
		}

		#region ITreeViewRootNode

		public TreeViewSelection ItemSelection { get; set; } = new TreeViewSelection();

		public void ActivateState(string state) => FrameworkApplication.State.Activate(state);

		public void DeactivateState(string state) => FrameworkApplication.State.Deactivate(state);

		public bool HasSeperateFocus => false;

		public bool ExpandAncestors => true;

		#endregion
	}

	/// <summary>
	/// An order of the image view's contents that lists the viewer's elements.
	/// </summary>
	internal abstract class TOCImageUxOrderViewModelBase : TOCImageUxViewModelBase
	{
		protected TOCImageUxOrderViewModelBase(ImageViewInternal imageView)
			: base(imageView)
		{
		}

		/// <summary>The viewer of the image view.</summary>
		internal ImageViewer ImageViewer => ImageViewInternal?.ImageViewer;
	}

	/// <summary>
	/// Lists the image view's elements by drawing order, the topmost first.
	/// </summary>
	internal class TOCImageUxOrderDrawingViewModel : TOCImageUxOrderViewModelBase
	{
		public TOCImageUxOrderDrawingViewModel(ImageViewInternal imageView)
			: base(imageView)
		{
		}

		public override string Caption => ArcGIS.Desktop.NationalImagery.LocalResources.ImageViewerTocResources.DrawOrder;

		/// <summary>
		/// Lists the viewer's elements afresh; the viewer (a stand-in of the native renderer) holds
		/// none, so the list is left empty.
		/// </summary>
		internal override void LoadChildren()
		{
			DisposeAndClearChildren();
		}
	}
}
