using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
	/// <summary>
	/// Base for layout contents items; removes map items from nested lists on clear or dispose and
	/// deselects an item when a search hides it.
	/// </summary>
	internal abstract class TOCItemViewModelBase : ConnectedTreeViewItemViewModel
	{
		#region Private Fields

		private bool _matchesSearch = true;

		#endregion

		#region Constructor

		/// <summary>
		/// Connector lines are set once at construction, from the parent and root as they are now.
		/// </summary>
		public TOCItemViewModelBase(ITreeViewRootNode root, TreeViewItemViewModel parent)
			: base(root, parent, false)
		{
			//Detect if the item is connected to its parent or next sibling.
			if(IsConnected(this))
			{
				ConnectorLineVisibility = Visibility.Visible;
				ConnectingLineType = ConnectingLineTypeEnum.Horizontal;
			}
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// ClearMapItems runs before DisposeChildren, so map items are removed from the nested
		/// lists without being disposed along with them.
		/// </summary>
		public override void Dispose()
		{
			//If already disposed, exit.
			if (_disposed) return;

			//Ensure this executes on the GUI Thread.
			ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
			{
				//Clear the map referecnes in the trees children.
				ClearMapItems(Children);

				//Does the node have children?
				this.DisposeChildren();

				//Avoid re-entrance.
				_disposed = true;

				//Implicitly done in the base class.
				base.Dispose();
			}, DispatcherPriority.Normal, true);
		}

		#endregion

		#region Properties

		//Get the active layout being modified.
		internal Layout Layout
		{
			// Null when the root is not a TOCLayoutOrderViewModelBase.
			get { return (Root as TOCLayoutOrderViewModelBase)?.Layout; }
		}

		#endregion

		internal virtual void LoadChildren()
		{
			// by default we have no children
		}

		protected override async Task LoadChildrenAsync()
		{
			await ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
			{
				LoadChildren();
			}, DispatcherPriority.Normal, true);
		}


		/// <summary>
		/// Map items are removed first so the base never disposes them; they stay owned elsewhere
		/// and would otherwise have changes applied twice.
		/// </summary>
		public override void DisposeAndClearChildren()
		{
			//Prevent the disposing and clearing of this object type,
			//or risk applying the changes twice.
			ClearMapItems(Children);
			base.DisposeAndClearChildren();
		}

		/// <summary>
		/// Recursive: a map item is removed without being descended into, and every other child has
		/// its own children cleared. ToArray takes a copy so removal doesn't break the loop.
		/// </summary>
		private void ClearMapItems(ObservableCollection<TreeViewItemViewModel> children)
		{
			//Ensure we are on the GUI Thread, since we are accessing VM objects.
			LayoutUtil.EnsureGUIThread(true);

			//Are there children?
			if (children == null)
				return;

			//Check all the children
			foreach (TreeViewItemViewModel childVM in children.ToArray())
			{
				//Is the child a map?
				if (childVM is TOCMapViewModel)
					//Remove it from this list.
					children.Remove(childVM);
				else	//Normal Child
					//Clear this child.
					ClearMapItems(childVM.Children);
			}
		}

		#region MatchesSearch

		public override bool MatchesSearch
		{
			get { return _matchesSearch; }
			set
			{
				// Deselection happens only on an actual change to false, so a hidden item never
				// stays selected.
				if (SetProperty(ref _matchesSearch, value, () => MatchesSearch))
				{
					//Deselect the item if it is about to be hidden.
					if (!_matchesSearch)
						Root.ItemSelection.SelectItem(this, false);
				}
			}
		}

		#endregion

		#region Expansion

		/// <summary>
		/// Items directly under a map frame, or any item whose root is a map series, draw a
		/// connector line.
		/// </summary>
		internal static bool IsConnected(TreeViewItemViewModel itemVM)
		{
			if (itemVM == null)
				return false;

			//Map Frame Elements are attached to the map frame.
			if (itemVM.Parent is TOCMapFrameViewModel)
				return true;
			//The default drawing for a map series has elements connected to the map series.
			//NOTE: Since the parent of a map frame is also the map series, this will match for all elements.
			if (itemVM.Root is TOCMapSeriesViewModel)
				return true;

			//All other cases return false
			return false;
		}

		/// <summary>
		/// With Shift held, applies the expand state to all map frames' maps and all expandable
		/// elements in the container, restricted to the selected items when more than this one is
		/// selected.
		/// </summary>
		public async override void ExpandThisItemAndNeighbors(bool value)
		{
			//Is SHIFT key down?
			if (((Keyboard.Modifiers & ModifierKeys.Shift) > 0))
			{
				//Construct an array to set all elements in a bulk operation.
				List<string> elementNames = new List<string>();
				List<bool> elementFlags = new List<bool>();

				//Get the container which is the root.
				TOCLayoutViewModelBase container;

				//Get our parent.
				if (Parent is TOCLayoutViewModelBase)
					//We are the top level container, use the parent to expand this item and all its neighbors.
					container = Parent as TOCLayoutViewModelBase;
				else
					//Use our root elements.
					container = Parent?.FindParent<TOCLayoutViewModelBase>();

				// When this is the only selected item, unselected neighbours are included as well.
				bool selectionIsJustMe = Root.ItemSelection.SelectedItems.Count == 1 && IsSelected;

				if (container != null)
				{
					//The neighbors...
					var mapFrames = container.Find(i => i != null)?.OfType<TOCMapFrameViewModel>() ?? Enumerable.Empty<TOCMapFrameViewModel>();
					// Find can return null, in which case an empty sequence is used instead.
					var tocItems = container.Find(i => i != null)?.OfType<TOCElementViewModel>() ?? Enumerable.Empty<TOCElementViewModel>();

					//Loop through all Map Frames in the map.
					foreach (var mapFrameVM in mapFrames)
					{
						var maps = (mapFrameVM as TreeViewItemViewModel).Children?.OfType<TOCMapViewModel>();

						//Loop through all Maps in the map frame
						if (maps != null)
						{
							foreach (var map in maps)
							{
								// Example: with three items selected including this one, only
								// those three change; when this item is not selected at all, every
								// neighbour changes.
								if (selectionIsJustMe || !IsSelected || map.IsSelected) // If nodes are selected, don't affect unselected ones (unless ourselves).
								{
									//Is there another Map Frame below?
									if (map.Children != null && map.Children.Any())
										//Expand this neighbor.
										await map.Children.FirstOrDefault().ExpandThisItemAndNeighborsAsync(value);

									//Expand map
									await map.ExpandAsync(value);
								}
							}
						}
					}

					//Loop through all elements in the layout.
					foreach (var tocItem in tocItems)
					{
						if (tocItem != null &&
							tocItem.Element?.SupportsExpander == true &&
							(selectionIsJustMe || !IsSelected || tocItem.IsSelected)) // if we're not the only (or any) item selected, don't affect unselected ones (other than ourselves)
						{
							//Set the element name.
							elementNames.Add(tocItem.Name);

							//Set the value for this element.
							elementFlags.Add(value);
						}
					}

					//Set all elements in a single bulk operation.
					await QueuedTask.Run(() =>
					{
						// One call sets the expanded flag on all collected names, on the worker
						// thread, instead of one update per element.
						ElementUtil.SetElementFlag(Layout, elementNames.ToArray(), ServiceContracts.ElementFlagTypes.ExpandedFlag, elementFlags.ToArray(), Progressor.None);
					});

					//Refresh the expander state for each item found.
					container.Find(i => i != null)?.ForEach(item =>
					{
						// Raises IsExpanded on each found item of this type.
						(item as TOCItemViewModelBase)?.NotifyPropertyChanged(nameof(IsExpanded));
					});
				}
			}
			else
				base.ExpandThisItemAndNeighbors(value);
		}

		#endregion
	}
}
