/*
 * Serves as the shared base for presentation table-of-contents tree items. It covers title editing
 * with a delayed start, checks on whether an item fits the current selection, child collections
 * created on first access on the GUI thread, and finding the owning PresentationTOCViewModel by
 * walking up the parent chain. Subclasses override Title, LoadChildren, Refresh and the
 * flag-related properties, whose base versions return defaults or do nothing. Editing is meant to
 * go IsEditable, then StartEditing, with a version counter letting a later IsEditable write
 * supersede a pending start. The selection hooks point the TOC's ContextualItem at the most
 * recently selected item.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Presentations
{
	abstract class PresentationTOCItemViewModel : ConnectedTreeViewItemViewModel
	{
		protected Visibility _expanderVisibility = Visibility.Hidden;
		private bool _matchesSearch = true;
		private bool _canStartEditingTitle = false;
		private bool _isEditingTitle = false;
		private bool _isEditable = false;
		/// <summary>
		/// Counts IsEditable writes so StartEditing can tell, after its delay, whether IsEditable
		/// was set again in the meantime.
		/// </summary>
		private int _editableVersion = 0;
		public PresentationTOCItemViewModel(ITreeViewRootNode root, TreeViewItemViewModel parent)
			: base(root, parent, false)
		{
		}

		public virtual bool IsEditingTitle
		{
			get { return _isEditingTitle; }
			set
			{
				_isEditingTitle = value;
				NotifyPropertyChanged("IsEditingTitle");
			}
		}

		public virtual string Title
		{
			get { return String.Empty; }
			set { /* do nothing for base class */ }
		}
		public override string ToString()
		{
			return Title;
		}

		public bool IsEditable
		{
			get { return _isEditable; }
			// Any write, even of the same value, bumps the version and clears a pending start, so
			// an in-flight StartEditing returns without opening the editor.
			set
			{
				_isEditable = value;
				_editableVersion++;
				_canStartEditingTitle = false;
			}
		}

		public virtual bool IsPageNode
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Callers cannot await this async void method. Editing opens only if the item is editable,
		/// nothing cleared the pending flag during the delay, and no drag is under way. Either path
		/// that gets past the delay clears _isEditable, so one IsEditable = true allows at most one
		/// start.
		/// </summary>
		public async void StartEditing(int delayInMilliseconds)
		{
			if (!_isEditable)
			{
				_canStartEditingTitle = false;
				return;
			}

			_canStartEditingTitle = true;
			int editableVersion = _editableVersion;
			await Task.Delay(delayInMilliseconds);

			if (!_canStartEditingTitle)
			{
				// CancelEditing clears the pending flag without bumping the version, so that case
				// resets editability here; a changed version means a newer IsEditable value stands
				// and is left alone.
				if (editableVersion == _editableVersion)
					_isEditable = false;
				return;
			}
			if (!TOCViewModel.TOCDropHandler.IsDragging)
			{
				IsEditingTitle = true;
			}
			_isEditable = false;
			_canStartEditingTitle = false;
		}

		public void CancelEditing()
		{
			IsEditingTitle = false;
			_canStartEditingTitle = false;
		}

		/// <summary>
		/// Counts the item itself, so a parentless item has depth 1, an item under a root has depth
		/// 2, and null gives 0.
		/// </summary>
		public static int GetDepth(TreeViewItemViewModel treeItem)
		{
			int depth = 0;
			var parent = treeItem;
			while (parent != null)
			{
				depth++;
				parent = parent.Parent;
			}

			return depth;
		}

		public override bool IsCompatibleWithSelection
		{
			get
			{
				if (!base.IsCompatibleWithSelection)
					return false;

				// With nothing selected, any item passing the base check is compatible.
				if (this.Root.ItemSelection.SelectedItems.Count == 0)
					return true;

				var depth = GetDepth(this);
				var firstSelectedItem = this.Root.ItemSelection.SelectedItems.FirstOrDefault();
				//Items should be at the same level of hierarchy as other selected items, should have the same parent and same type
				if (depth != GetDepth(firstSelectedItem) ||
					this.Parent != firstSelectedItem.Parent ||
					this.GetType() != firstSelectedItem.GetType())
					return false;

				return true;
			}
		}

		public virtual bool IsRootNode
		{
			get
			{
				return false;
			}
		}

		public virtual Visibility ExpanderVisibility
		{
			get
			{
				// The getter ignores the stored _expanderVisibility and depends only on the TOC's
				// element-order view mode.
				if (TOCViewModel.IsElementOrderView)
					return Visibility.Visible;
				else
					return Visibility.Hidden;
			}
			set => SetProperty(ref _expanderVisibility, value);
		}

		public virtual void Refresh()
		{
			/* do nothing for base class */
		}

		public virtual void LoadChildren()
		{
			/* do nothing for base class */
		}

		protected async override Task LoadChildrenAsync()
		{
			// LoadChildren is marshalled to the UI thread because Children and GetChildren require
			// the GUI thread.
			await Utilities.StartOnUIThread(() =>
			{
				LoadChildren();
			});
		}

		public override void DisposeAndClearChildren()
		{
			base.DisposeAndClearChildren();
		}

		public override bool MatchesSearch
		{
			get { return _matchesSearch; }
			set
			{
				if (SetProperty(ref _matchesSearch, value, () => MatchesSearch))
				{
					// Only when the value actually changes to false is the item deselected, so
					// items filtered out by a search do not stay selected.
					if (!_matchesSearch)
						Root.ItemSelection.SelectItem(this, false);
				}
			}
		}

		public override ObservableCollection<TreeViewItemViewModel> Children
		{
			get
			{
				LayoutUtil.EnsureGUIThread(true);
				if (_children == null)
				{
					// Children are created on first access as an empty collection from
					// GetChildren; subclasses fill it in LoadChildren.
					_children = GetChildren();
				}

				return _children;
			}

			set
			{
				SetProperty(ref _children, value);
			}
		}

		public ObservableCollectionFast<TreeViewItemViewModel> GetChildren()
		{
			LayoutUtil.EnsureGUIThread(true);
			if (_children == null)
			{
				_children = new ObservableCollectionFast<TreeViewItemViewModel>();
			}

			// If the setter stored a collection of another type, this cast returns null.
			return _children as ObservableCollectionFast<TreeViewItemViewModel>;
		}

		public virtual PresentationViewModel ViewModel
		{
			get
			{
				TreeViewItemViewModel p = this;
				// Stops at the first PresentationTOCViewModel ancestor, or at this item itself;
				// returns null when there is none.
				while (p != null && !(p is PresentationTOCViewModel))
					p = p.Parent;
				return (p as PresentationTOCViewModel)?.ViewModel;
			}
			protected set { /* do nothing for base class */ }
		}

		public virtual PresentationTOCViewModel TOCViewModel
		{
			get
			{
				TreeViewItemViewModel p = this;
				while (p != null && !(p is PresentationTOCViewModel))
					p = p.Parent;
				return (p as PresentationTOCViewModel);
			}
			protected set { /* do nothing for base class */ }
		}

		public virtual bool CanDragDrop
		{
			get { return true; }
		}

		public virtual bool IsVisible
		{
			get
			{
				return false;
			}
		}

		public virtual bool IsLocked
		{
			get
			{
				return false;
			}
		}

		public virtual Task SetSiblingsFlagAsync(ServiceContracts.ElementFlagTypes flagType, bool selfFlag, bool siblingFlag, bool includeSiblings, bool includeChildren)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Self always comes first with selfFlag; a null predicate returns only self. Otherwise
		/// each other child of the parent that passes the predicate gets siblingFlag, e.g. for B
		/// among A, B, C with an always-true predicate: (B, self), (A, sib), (C, sib).
		/// </summary>
		protected List<(PresentationTOCItemViewModel item, bool flag)> CreateSiblingFlags(ServiceContracts.ElementFlagTypes flagType, bool selfFlag, bool siblingFlag, Func<PresentationTOCItemViewModel, bool> canIncludeSibling)
		{
			List<(PresentationTOCItemViewModel item, bool flag)> itemFlags = new();
			// always include self
			itemFlags.Add((this, selfFlag));
			if (canIncludeSibling is null)
				return itemFlags;
			// search for siblings
			foreach (var child in (Parent as PresentationTOCItemViewModel).GetChildren())
			{
				if (child == this)
					continue;
				if (canIncludeSibling(child as PresentationTOCItemViewModel))
					itemFlags.Add(((child as PresentationTOCItemViewModel), siblingFlag));
			}
			return itemFlags;
		}
		protected override void ItemSelected()
		{
			if (TOCViewModel != null)
			{
				TOCViewModel.ContextualItem = this;
			}
		}

		protected override void ItemUnSelected()
		{
			// Clears the contextual item only if it is still this one, so unselecting does not
			// wipe another item's context.
			if (TOCViewModel?.ContextualItem == this)
			{
				TOCViewModel.ContextualItem = null;
			}
		}
	}
}
