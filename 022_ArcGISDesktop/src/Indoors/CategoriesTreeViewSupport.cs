/*
 * Models the tree of category groups and categories in the Indoors category configuration pane. A
 * small root-node adapter hands the owning tree model's selection to the tree control. An abstract
 * item base wires each item to its parent and tree model and provides name-uniqueness and index
 * lookups. Group and category items supply shared context menus and narrator text, and they pass
 * moves, renames and repairs to CategoryManager, writing failures to Trace. Every lookup walks
 * IndoorsGroups[0].Children, where groups and ungrouped categories sit side by side and grouped
 * categories sit one level below their group.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Internal.Editing.Properties;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using System.Text.RegularExpressions;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
	/// <summary>
	/// Adapts the tree model to the tree control's root-node contract: item selection comes from
	/// the wrapped model, and state activation does nothing.
	/// </summary>
	internal class ConfigureCategoriesTreeViewRootNode : ITreeViewRootNode, IMultiSelectTreeViewModel
	{
		#region Constructors

		private CategoriesGroupTreeViewModel _root;
		private ConfigureCategoriesTreeViewRootNode(CategoriesGroupTreeViewModel root)
		{
			_root = root;
		}

		#endregion Constructors

		/// <summary>
		/// Each call builds a new wrapper, but getRoot only calls it for items without a parent, so
		/// children reuse their parent's node.
		/// </summary>
		internal static ITreeViewRootNode RootNode(CategoriesGroupTreeViewModel root) { return new ConfigureCategoriesTreeViewRootNode(root); }

		#region TreeViewModel methods

		public bool HasSeperateFocus { get { return true; } }
		public bool ExpandAncestors { get { return true; } }

		TreeViewSelection IMultiSelectTreeViewModel.ItemSelection { get { return _root.ItemSelection; } }

		public void ActivateState(string state) { }
		public void DeactivateState(string state) { }

		#endregion TreeViewModel methods
	}
	internal abstract class CategoriesTreeViewItemViewModel : TreeViewItemViewModel
	{
		#region Private Fields

		private string _Id = string.Empty;

		#endregion Private Fields

		#region Constructors

		/// <summary>
		/// The parameter is typed as TreeViewItemViewModel, so this reads the base class Root node,
		/// not the CategoriesGroupTreeViewModel Root declared further down; top-level items (parent
		/// null) get a fresh wrapper.
		/// </summary>
		static ITreeViewRootNode getRoot(CategoriesGroupTreeViewModel treeView, TreeViewItemViewModel item) { return item?.Root ?? ConfigureCategoriesTreeViewRootNode.RootNode(treeView); }
		protected CategoriesTreeViewItemViewModel(CategoriesGroupTreeViewModel root, CategoriesTreeViewItemViewModel parent, bool lazyLoadChildren)
			: base(getRoot(root, parent), null, lazyLoadChildren)
		{
			this.CanSelect = true;
			this.Root = root;
			this.Parent = parent;
		}

		/// <summary>
		/// Compares with the current culture, ignoring case, against the reserved root header,
		/// every top-level group, each group's categories and every ungrouped category. The item
		/// whose Id equals selectedItemId is skipped, so renaming "Floors" to "floors" on that same
		/// item still counts as unique. Both arguments must be non-null because Equals is called on
		/// them.
		/// </summary>
		internal bool IsNameUnique(string newName, string selectedItemId)
		{
			if (newName.Equals(ConfigureCategoriesRes.Categories, StringComparison.CurrentCultureIgnoreCase))
			{
				//Reserved name
				return false;
			}
			bool uniqueName = true;
			foreach (CategoriesTreeViewItemViewModel tvItem in Root.IndoorsGroups[0].Children.Cast<CategoriesTreeViewItemViewModel>().ToList())
			{
				if (tvItem is CategoryGroupViewModel categoryGroup)
				{
					if (newName.Equals(categoryGroup.Header, StringComparison.CurrentCultureIgnoreCase) && !selectedItemId.Equals(categoryGroup.Id))
					{
						uniqueName = false;
						break;
					}
					if (categoryGroup.Children.Count > 0)
					{
						foreach (CategoryViewModel category in categoryGroup.Children.Cast<CategoryViewModel>().ToList())
						{
							if (newName.Equals(category.Header, StringComparison.CurrentCultureIgnoreCase) && !selectedItemId.Equals(category.Id))
							{
								// This break only leaves the inner loop; the outer loop keeps
								// scanning, but uniqueName stays false, so the result is
								// unchanged.
								uniqueName = false;
								break;
							}
						}
					}
				}
				else if (tvItem is CategoryViewModel category)
				{
					if (newName.Equals(category.Header, StringComparison.CurrentCultureIgnoreCase) && !selectedItemId.Equals(category.Id))
					{
						uniqueName = false;
						break;
					}
				}
			}
			return uniqueName;
		}
		#endregion Constructors
		#region TreeViewItemViewModel

		protected override void ItemSelected()
		{
			base.ItemSelected();
		}
		/// <summary>
		/// Hides the base Root node and holds the tree model passed to the constructor.
		/// </summary>
		public CategoriesGroupTreeViewModel Root
		{
			get;
			private set;
		}

		#endregion TreeViewItemViewModel
		public string Id
		{
			get { return _Id; }
			set { SetProperty(ref _Id, value, () => Id); }
		}

		/// <summary>
		/// Gives -1 when the parent is not a group, such as for a top-level item created with a
		/// null parent. Otherwise the lookup goes through the tree model's lists, not the parent's
		/// own Children.
		/// </summary>
		public int Index => (Parent as CategoryGroupViewModel)?.IndexOf(this) ?? -1;
	}
	internal class CategoryGroupViewModel : CategoriesTreeViewItemViewModel
	{
		CategoriesGroupTreeViewModel _parentVM = null;
		#region Private Fields

		private string _header = string.Empty;

		#endregion Private Fields
		#region Constructors


		public CategoryGroupViewModel(CategoriesGroupTreeViewModel treeVM, string categoryName, string groupId, CategoriesTreeViewItemViewModel parent)
			: base(treeVM, parent, true)
		{
			Header = categoryName;
			Id = groupId;
			_parentVM = treeVM;
			IsExpanded = true;
		}
		#endregion Constructors
		#region TreeViewItemViewModel
		public string Header
		{
			get { return _header; }
			set { SetProperty(ref _header, value, () => Header); }
		}

		/// <summary>
		/// Uses ordinal, case-sensitive equality, unlike the case-insensitive reserved-name check
		/// in IsNameUnique.
		/// </summary>
		public bool IsRootItem
		{
			get
			{
				if (Header == ConfigureCategoriesRes.Categories)
					return true;
				return false;
			}
		}

		/// <summary>
		/// The menus are shared by all items, so DataContext is set again on every get; their
		/// commands bind to the tree model, not to this item.
		/// </summary>
		public System.Windows.Controls.ContextMenu ContextMenu
		{
			get
			{
				var ctx = IsRootItem ? _parentVM?.RootContextMenu : _parentVM?.GroupContextMenu;
				if (ctx != null)
				{
					ctx.DataContext = _parentVM;
				}
				return ctx;
			}
		}
		public string NarratorText
		{
			get
			{
				return IsRootItem ? ConfigureCategoriesRes.Categories : ConfigureCategoriesRes.Group + ": " + Header;
			}
		}
		#endregion TreeViewItemViewModel

		/// <summary>
		/// Ignores this instance and uses only the tree model's lists. The root group gives 0, and
		/// other groups give their top-level position. A category with GroupID "" gives its
		/// top-level position; any other category gives its position among its group's children,
		/// for example 2 for the third category in its group.
		/// </summary>
		public int IndexOf(CategoriesTreeViewItemViewModel item)
		{
			var list = _parentVM.IndoorsGroups[0].Children.Cast<CategoriesTreeViewItemViewModel>().ToList();
			if (item is CategoryGroupViewModel group)
			{
				if (group.IsRootItem)
					return 0;
				return list.IndexOf(item);
			}
			else if (item is CategoryViewModel category)
			{
				if (category.GroupID == "")
					return list.IndexOf(category);
				else
				{
					var parent = list.Where(x => x.Id == category.GroupID).FirstOrDefault();
					return (parent as CategoryGroupViewModel).Children.Cast<CategoryViewModel>().ToList().IndexOf(category);
				}
			}
			return -1;
		}
		/// <summary>
		/// Collects three parallel lists: a group adds its own Id to all three, and a category adds
		/// Id, its GroupID and Id. A drag that mixes groups and categories is accepted only when
		/// every group named in lstGroupIds has all of its children among the dragged ids. If any
		/// group was dragged, every row id, categories included, goes to MoveGroupsAsync; otherwise
		/// MoveCategoriesAsync receives the source group ids and the target. Failures are traced,
		/// not rethrown.
		/// </summary>
		public async Task MoveItems(System.Collections.IList draggedObjects, string groupID, int index)
		{
			if (draggedObjects == null || draggedObjects.Count == 0)
				return;
			try
			{
				List<string> categoryIDs = new List<string>();
				List<string> lstGroupIds = new List<string>();
				List<string> lstRowIds = new List<string>();
				bool GroupObj = false;
				bool CategoryObj = false;
				var list = _parentVM.IndoorsGroups[0].Children.Cast<CategoriesTreeViewItemViewModel>().ToList();
				for (int i = 0; i < draggedObjects.Count; i++)
				{
					if (draggedObjects[i] is CategoryGroupViewModel)
					{
						var groupToMove = (CategoryGroupViewModel)draggedObjects[i];
						categoryIDs.Add(groupToMove.Id);
						lstGroupIds.Add(groupToMove.Id);
						lstRowIds.Add(groupToMove.Id);
						GroupObj = true;
					}
					else
					{
						var categoryToMove = (CategoryViewModel)draggedObjects[i];
						categoryIDs.Add(categoryToMove.Id);
						lstGroupIds.Add(categoryToMove.GroupID);
						lstRowIds.Add(categoryToMove.Id);
						if (!string.IsNullOrEmpty(categoryToMove.GroupID))
						{
							var parent = list.Where(x => x.Id == categoryToMove.GroupID).FirstOrDefault();
							(parent as CategoryGroupViewModel).Children.Cast<CategoryViewModel>().ToList();
						}
						CategoryObj = true;
					}
				}
				bool validMove = true;
				if (GroupObj && CategoryObj)
				{
					// checking for Parent-Child Categories
					for (int i = 0; i < lstGroupIds.Count; i++)
					{
						// lstGroupIds holds dragged groups' own ids and the parents of dragged
						// categories. So dragging group G with only one of group H's two
						// categories fails the check for H and cancels the move. Empty GroupIDs
						// match no group and are skipped.
						var group = list.Where(x => x.Id == lstGroupIds[i]).FirstOrDefault() as CategoryGroupViewModel;
						if (group != null)
						{
							var categories = group.Children.Cast<CategoryViewModel>().ToList();
							for (int j = 0; j < categories.Count; j++)
							{
								if (!categoryIDs.Contains(categories[j].Id))
								{
									validMove = false;
									break;
								}
							}
						}
					}
				}
				// An empty target group, meaning top level, is sent to CategoryManager as
				// Guid.Empty's string form.
				if (groupID == "")
				{
					groupID = Guid.Empty.ToString();
				}
				if (!validMove)
				{
					return;
				}
				if (!GroupObj)
				{
					await CategoryManager.GetCategoryManager().MoveCategoriesAsync(categoryIDs, lstGroupIds, groupID, index);
				}
				else
				{
					await CategoryManager.GetCategoryManager().MoveGroupsAsync(lstRowIds, index);
				}
			}
			catch (COMException ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
			}
		}

		/// <summary>
		/// A malformed id makes Guid.Parse throw FormatException, which the general catch traces,
		/// so the rename simply does not happen.
		/// </summary>
		internal async Task RenameGroupTask(string newName, string id)
		{
			try
			{
				await CategoryManager.GetCategoryManager().RenameCategoryAsync(Guid.Parse(id), newName);
			}
			catch (COMException ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
			}
		}
	}
	internal class CategoryViewModel : CategoriesTreeViewItemViewModel
	{
		CategoriesGroupTreeViewModel _parentVM = null;

		private bool _isInvalid;
		#region Private Fields

		private string _groupID = string.Empty;

		#endregion Private Fields
		#region Constructors


		/// <summary>
		/// IsInvalid starts from the category's Disconnected flag, and Children is set to an empty
		/// collection, so categories are leaves.
		/// </summary>
		public CategoryViewModel(CategoriesGroupTreeViewModel treeVM, IndoorsCategory indoorCategory, string groupId, CategoryGroupViewModel parent)
			: base(treeVM, parent, true)
		{
			Header = indoorCategory.Name;
			Id = indoorCategory.Id.ToString();
			GroupID = groupId;
			_parentVM = treeVM;
			Category = indoorCategory;
			IsInvalid = indoorCategory.Disconnected;
			Children = new ObservableCollection<TreeViewItemViewModel>();
		}
		#endregion Constructors
		#region TreeViewItemViewModel
		internal IndoorsCategory Category { get; private set; }
		/// <summary>
		/// A plain auto-property with no change notification, unlike the group's Header.
		/// </summary>
		public string Header { get; set; }

		public string GroupID
		{
			get { return _groupID; }
			set { SetProperty(ref _groupID, value, () => GroupID); }
		}
		public bool IsInvalid
		{
			get { return _isInvalid; }
			set { SetProperty(ref _isInvalid, value, () => IsInvalid); }
		}

		public System.Windows.Controls.ContextMenu ContextMenu
		{
			get
			{
				var ctx = _parentVM?.CategoryContextMenu;
				if (ctx != null)
				{
					ctx.DataContext = _parentVM;
				}
				return ctx;
			}
		}
		/// <summary>
		/// Built from Category.Name, not Header, with the disconnected notice added after a comma
		/// when the category is disconnected.
		/// </summary>
		public string NarratorText
		{
			get
			{
				var text = ConfigureCategoriesRes.Category + ": " + Category.Name;
				if (Category.Disconnected)
				{
					text += ", ";
					text += ConfigureCategoriesRes.CategoryIsDisconnected;
				}
				return text;
			}
		}
		#endregion TreeViewItemViewModel

		/// <summary>
		/// Passes the category id and layer URI to CategoryManager; any exception is written to
		/// Trace and swallowed.
		/// </summary>
		internal async Task RepairDisconnectedCategories(Guid categoryId, string originalLayerUri)
		{
			try
			{
				await CategoryManager.GetCategoryManager().RepairDisconnectedCategories(categoryId, originalLayerUri);
			}
			catch (COMException ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
			}
		}

		/// <summary>
		/// Renames through the same CategoryManager call as groups, parsing categoryID into a Guid;
		/// parse and COM failures are traced.
		/// </summary>
		internal async Task RenameCategoryTask(string text, string categoryID, string groupID)
		{
			try
			{
				await CategoryManager.GetCategoryManager().RenameCategoryAsync(Guid.Parse(categoryID), text);
			}
			catch (COMException ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
			}
		}
	}

	internal class CategoryBaseIconsModel
	{
		public CategoryBaseIconsModel(CategoryBase item)
		{
			Item = item;
		}

		public CategoryBase Item { get; set; }
	}
}
