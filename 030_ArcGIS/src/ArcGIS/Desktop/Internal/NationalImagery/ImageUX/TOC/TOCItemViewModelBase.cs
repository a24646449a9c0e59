/*
 * Base view model for items in the image viewer's table-of-contents tree. Disposal is marshalled
 * to the UI thread, where TOCMapViewModel nodes are detached from the subtree before the children
 * are disposed and the base class is disposed. Child loading also runs on the UI thread through
 * the LoadChildren hook that subclasses override. An item that stops matching a search is
 * deselected. Shift-click expansion gathers expandable element nodes under the nearest
 * TOCImageUxViewModelBase ancestor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.PluginDatastore;
using ArcGIS.Desktop.Internal.Core.Utility;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.NationalImagery;
using ArcGIS.Desktop.NationalImagery.ImageUX;

namespace ArcGIS.Desktop.Internal.NationalImagery.ImageUX.TOC
{
	internal abstract class TOCItemViewModelBase : ConnectedTreeViewItemViewModel
	{
		private bool _matchesSearch = true;
		public TOCItemViewModelBase(ITreeViewRootNode root, TreeViewItemViewModel parent)
			: base(root, parent, false)
		{
			if (IsConnected(this))
			{
				ConnectorLineVisibility = Visibility.Visible;
				ConnectingLineType = ConnectingLineTypeEnum.ConnectedDotted;
			}
		}

		public override void Dispose()
		{
			// The flag is set only inside the UI-thread callback, so a second call made before
			// that callback runs still passes this guard.
			if (_disposed)
				return;

			// makes sure all children are removed on the UI thread
			ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
			{
				// Map nodes anywhere in the subtree are detached first, so DisposeChildren only
				// sees the nodes that remain.
				ClearMapItems(Children);
				DisposeChildren();
				_disposed = true;

				base.Dispose();

			}, DispatcherPriority.Normal, true);
		}

	internal ImageViewer ImageViewer
  {
    // Null when the root is not a TOCImageUxOrderViewModelBase.
    get { return (Root as TOCImageUxOrderViewModelBase)?.ImageViewer; }
  }

		/// <summary>
		/// Default is a no-op; LoadChildrenAsync always invokes it on the UI thread.
		/// </summary>
		internal virtual void LoadChildren()
		{

		}

		protected override async Task LoadChildrenAsync()
		{
			await ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
  {
    LoadChildren();

  }, DispatcherPriority.Normal, true);
		}

		public override void DisposeAndClearChildren()
		{
			ClearMapItems(Children);
			base.DisposeAndClearChildren();
		}

		/// <summary>
		/// Recurses depth-first. A TOCMapViewModel is removed without visiting its own children,
		/// while other nodes are searched further.
		/// </summary>
		private void ClearMapItems(ObservableCollection<TreeViewItemViewModel> children)
		{
			NationalImageryUtilities.EnsureGUIThread(true);

			if (children == null)
				return;

			// can't remove items from children whilst iterating
			// make a copy of the list before iterating
			foreach(var c in children.ToArray())
			{
				if (c is TOCMapViewModel)
				{
					children.Remove(c);
				}
				else
				{
					ClearMapItems(c.Children);
				}
			}
		}

		#region Search

		public override bool MatchesSearch
		{
			get { return _matchesSearch; }
			set
			{
				if (SetProperty(ref _matchesSearch, value, () => MatchesSearch))
				{
					if (!_matchesSearch)
					{
						// Deselects the item only when SetProperty reports a change to false, so a
						// filtered-out node cannot stay selected.
						Root.ItemSelection.SelectItem(this, false);
					}
				}
			}
		}
		#endregion

		internal static bool IsConnected(TreeViewItemViewModel itemVM)
		{
			return false;
		}

		public override async void ExpandThisItemAndNeighbors(bool value)
		{
			// Without Shift, the base expansion behaviour applies.
			if (Keyboard.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Shift))
			{
				TOCImageUxViewModelBase viewModel;
				List<string> names = new List<string>();
				List<bool> values = new List<bool>();
				if (Parent is TOCImageUxViewModelBase)
				{
					viewModel = Parent as TOCImageUxViewModelBase;
				}
				else
				{
					viewModel = Parent?.FindParent<TOCImageUxViewModelBase>();
				}
				// True only when this item is the single selected item.
				bool multiSelected = Root.ItemSelection.SelectedItems.Count == 1 && IsSelected;

				if (viewModel != null)
				{
					foreach (var child in viewModel?.Find(i => i != null)?.OfType<TOCElementViewModel>())
					{
						if (child != null && (child.Element?.SupportsExpander).GetValueOrDefault())
						{
							// For example, if this item and one other item are selected, only the
							// selected children are gathered.
							if (multiSelected || !this.IsSelected || child.IsSelected)
							{
								names.Add(child.Name);
								values.Add(value);
							}
						}
					}

					// fire property changed so the tree visually updates (indent level etc)
					viewModel?.Find(i => i != null)?.ForEach(item => NotifyPropertyChanged("IsExpanded"));
				}
			}
			else
			{
				base.ExpandThisItemAndNeighbors(value);
			}
		}
	}
}
