/*
 * Base for sub-pages that show a collection of items of type T through an ICollectionView. It
 * holds the bindable flags for item presence, editing, deletion and duplication, and derives the
 * current-item flags in NavigateItemRefresh. Its overridable item commands only check their Can
 * guard in the base versions. In test mode most flag setters ignore writes, so those flags and
 * every Can command property stay false.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Base class for network dataset property page sub-pages with items' collection (e.g. Evaluated Attributes).
	/// </summary>
	internal abstract class TravelAttributesSubPageOfItemCollectionBase<T>
		: TravelAttributesSubPageBase, ITravelAttributesSubPageOfItemCollectionSupport, ISubPageOfItemCollectionSupport
		where T : ViewModelBase
	{
		#region Constructors

		protected TravelAttributesSubPageOfItemCollectionBase(TravelAttributeItemType itemType,
															  TravelAttributesPropertyPage parentPage, string caption)
			: base(itemType, parentPage, caption)
		{
			// In test mode the setters ignore these assignments, leaving all three false.
			CanEditItems = true;
			CanChangeItemsCollection = true;
			CanSupportDuplicateItem = true;
		}

		#endregion

		#region Overridden Properties

		public abstract bool SupportsDefaultItem { get; }

		#endregion

		#region ITravelAttributesSubPageOfItemCollectionSupport Members

		/// <inheritdoc />
		public System.ComponentModel.ICollectionView ItemsView { get; set; }

		/// <inheritdoc />
		public bool HasAnyItems
		{
			get => _hasAnyItems;
			set
			{
				if (!SetProperty(ref _hasAnyItems, value))
					return;
				// Status is recomputed only on a real change, and only when the collection may
				// change and the parent page is initialized.
				if (!CanChangeItemsCollection || !ParentPage.IsInitialized)
					return;
				UpdateStatus();
			}
		}
		private bool _hasAnyItems;

		/// <inheritdoc />
		public bool HasCurrentItem
		{
			get => _hasCurrentItem;
			set
			{
				// This test-mode guard recurs in every flag setter below except IsEditingItemName.
				if (FrameworkApplication.TestMode)
					return;
				SetProperty(ref _hasCurrentItem, value);
			}
		}
		private bool _hasCurrentItem;

		/// <inheritdoc />
		public bool CurrentItemHasDependencies
		{
			get => _currentItemHasDependencies;
			set
			{
				if (FrameworkApplication.TestMode)
					return;
				SetProperty(ref _currentItemHasDependencies, value);
			}
		}
		private bool _currentItemHasDependencies;

		/// <inheritdoc />
		public bool CanEditItems
		{
			get => _canEditItems;
			set
			{
				if (FrameworkApplication.TestMode)
					return;
				SetProperty(ref _canEditItems, value);
			}
		}
		private bool _canEditItems;

		/// <inheritdoc />
		public bool CanChangeItemsCollection
		{
			get => _canChangeItemsCollection;
			set
			{
				if (FrameworkApplication.TestMode)
					return;
				SetProperty(ref _canChangeItemsCollection, value);
			}
		}
		private bool _canChangeItemsCollection;

		/// <inheritdoc />
		public bool CanDeleteCurrentItem
		{
			get => _canDeleteCurrentItem;
			set
			{
				if (FrameworkApplication.TestMode)
					return;
				SetProperty(ref _canDeleteCurrentItem, value);
			}
		}
		private bool _canDeleteCurrentItem;

		/// <inheritdoc />
		public bool CanSupportDuplicateItem
		{
			get => _canSupportDuplicateItem;
			set
			{
				if (FrameworkApplication.TestMode)
					return;
				SetProperty(ref _canSupportDuplicateItem, value);
			}
		}
		private bool _canSupportDuplicateItem;

		/// <inheritdoc />
		public bool IsEditingItemName
		{
			get => _isEditingItemName;
			set => SetProperty(ref _isEditingItemName, value);
		}
		private bool _isEditingItemName;

		/// <summary>
		/// Derived pages override this, and it is asked only when a current item exists.
		/// </summary>
		internal virtual bool GetNavigateItemHasDependencies()
		{
			return false;
		}

		internal virtual void NavigateItemRefresh()
		{
			// Order matters, since each line reads the flags set before it: a current item of type
			// T with no dependencies and a changeable collection gives CanDeleteCurrentItem true,
			// while a current item of another type makes all three false.
			HasCurrentItem = (ItemsView?.CurrentItem is T);
			CurrentItemHasDependencies = HasCurrentItem && GetNavigateItemHasDependencies();
			CanDeleteCurrentItem = CanChangeItemsCollection && HasCurrentItem && !CurrentItemHasDependencies;
		}

		internal virtual void NavigateItemReselect()
		{
			// Workaround for: try to get item change noted in the user interface.
			// Note that the item's properties don't notify property changes.
			// Without this, the user interface doesn't update the item view to reflect a potential display change.
			try
			{
				var item = ItemsView?.CurrentItem;
				if (item != null)
				{
					// Any exception from the move is swallowed, so the refresh below always runs.
					CollectionViewUtility.SafeMoveCurrentToAlt(ItemsView, item);
				}
			}
			catch
			{
				// ignored
			}

			NavigateItemRefresh();
		}

		/// <summary>
		/// The base command versions only test their guard, and derived pages override them to act;
		/// this one returns null either way.
		/// </summary>
		public virtual ViewModelBase CreateNewItem()
		{
			if (!CanCreateNewAsCurrentItem)
				return null;
			return null;
		}

		public virtual void CreateNewAsCurrentItem()
		{
			if (!CanCreateNewAsCurrentItem)
				return;
		}

		public virtual void DuplicateCurrentItem()
		{
			if (!CanDuplicateCurrentItem)
				return;
		}

		public virtual void DeleteCurrentItem()
		{
			if (!CanDeleteCurrentItem)
				return;
		}

		public virtual void SetCurrentItemAsDefault()
		{
			if (!CanSetCurrentItemAsDefault)
				return;
		}

		public virtual void MoveCurrentItemToDefault()
		{
			if (!CanMoveCurrentItemToDefault)
				return;
		}

		public virtual void RenameCurrentItem()
		{
			if (!CanRenameCurrentItem)
				return;
		}

		public virtual bool CanCreateNewAsCurrentItem => !FrameworkApplication.TestMode && CanChangeItemsCollection;

		/// <summary>
		/// Duplication stays unavailable unless a derived page overrides this.
		/// </summary>
		public virtual bool CanDuplicateCurrentItem => false;

		/// <summary>
		/// Setting a default needs edit rights, default support and a current item, while moving to
		/// the default needs only default support and at least one item.
		/// </summary>
		public virtual bool CanSetCurrentItemAsDefault => !FrameworkApplication.TestMode
														  && CanEditItems && SupportsDefaultItem && HasCurrentItem;

		public virtual bool CanMoveCurrentItemToDefault => !FrameworkApplication.TestMode
														   && SupportsDefaultItem && HasAnyItems;

		/// <summary>
		/// Renaming needs a changeable collection and a current item.
		/// </summary>
		public virtual bool CanRenameCurrentItem => !FrameworkApplication.TestMode
													&& CanChangeItemsCollection && HasCurrentItem;

		#endregion
	}
}
