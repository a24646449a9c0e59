/*
 * Base for sub pages that list several items through an ICollectionView. It keeps bindable flags
 * that decide which commands are available. NavigateItemRefreshT recomputes the current-item flags
 * from the view's current item, and the Can properties of the ICommandUtilityAction members
 * combine those flags. Each virtual command method returns early when its matching Can property is
 * false. UpdateStatus refines the base message so the empty-list hint shows only while the list
 * has no items.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    #region TravelAttributesMultipleItemsSubPageBase

    internal abstract class TravelAttributesMultipleItemsSubPageBase : TravelAttributesGenericSubPageBase, ICommandUtilityAction, ICommandUtilitySupport
    {
        protected TravelAttributesMultipleItemsSubPageBase(TravelAttributesSubPageType subPageType, 
                                                        TravelAttributesPropertyPage parentPage, 
                                                        string helpTopicID)
            : base(subPageType, parentPage, helpTopicID)
        {
        }

        public ICollectionView ItemsView { get; set; }
        
        // HasAnyItems

        private bool _hasAnyItems;

        public bool HasAnyItems
        {
            get { return _hasAnyItems; }
            set 
            { 
                // The label changes only when the value actually changes, the parent page is
                // initialized and the collection may change. Under those conditions the hint
                // tracks emptiness: false shows it and true hides it.
                if (SetProperty(ref _hasAnyItems, value, () => HasAnyItems))
                {
                    if ((CanChangeItemsCollection == true) && (ParentPage.IsInitialized == true))
                    {
                        ShowMessageLabel = !value;
                    }
                }
            }
        }

        // HasCurrentItem

        private bool _hasCurrentItem;

        public bool HasCurrentItem
        {
            get { return _hasCurrentItem; }
            set
            {
                // In test mode this setter, like the other guarded setters below, drops the value.
                // The flag keeps its initial false, and every Can property that depends on it
                // stays false.
                if (FrameworkApplication.TestMode == true)
                {
                    return;
                }
                
                SetProperty(ref _hasCurrentItem, value, () => HasCurrentItem);
            }
        }

        // CurrentItemHasDependencies

        private bool _currentItemHasDependencies;

        public bool CurrentItemHasDependencies
        {
            get { return _currentItemHasDependencies; }
            set
            {
                if (FrameworkApplication.TestMode == true)
                {
                    return;
                }
                
                SetProperty(ref _currentItemHasDependencies, value, () => CurrentItemHasDependencies);
            }
        }

        // CanEditItems

        private bool _canEditItems;

        public bool CanEditItems
        {
            get { return _canEditItems; }
            set
            {
                if (FrameworkApplication.TestMode == true)
                {
                    return;
                }
                
                SetProperty(ref _canEditItems, value, () => CanEditItems);
            }
        }

        // CanChangeItemsCollection

        private bool _canChangeItemsCollection;

        public bool CanChangeItemsCollection
        {
            get { return _canChangeItemsCollection; }
            set
            {
                if (FrameworkApplication.TestMode == true)
                {
                    return;
                }
                
                SetProperty(ref _canChangeItemsCollection, value, () => CanChangeItemsCollection);
            }
        }

        // CanDeleteCurrentItem

        private bool _canDeleteCurrentItem;

        public bool CanDeleteCurrentItem
        {
            get { return _canDeleteCurrentItem; }
            set
            {
                if (FrameworkApplication.TestMode == true)
                {
                    return;
                }
                
                SetProperty(ref _canDeleteCurrentItem, value, () => CanDeleteCurrentItem);
            }
        }

        // CanSupportDuplicateItem

        private bool _canSupportDuplicateItem;

        public bool CanSupportDuplicateItem
        {
            get { return _canSupportDuplicateItem; }
            set 
            {
                if (FrameworkApplication.TestMode == true)
                {
                    return;
                }
                
                SetProperty(ref _canSupportDuplicateItem, value, () => CanSupportDuplicateItem);
            }
        }

        // IsItemNameEditable

        private bool _isItemNameEditable;

        public bool IsItemNameEditable
        {
            get { return _isItemNameEditable; }
            // Unlike the flags above, this setter is not affected by test mode.
            set { SetProperty(ref _isItemNameEditable, value, () => IsItemNameEditable); }
        }

        /// <summary>
        /// CanSetCurrentItemAsDefault and CanMoveCurrentItemToDefault both read this value.
        /// </summary>
        public abstract bool SupportsDefaultItem { get; }

        internal abstract void NavigateItemRefresh();
        
        /// <summary>
        /// HasCurrentItem is true only when the view exists and its current item is a T, and
        /// dependencies count only when there is a current item. For example, a changeable
        /// collection whose current T has dependencies gives CanDeleteCurrentItem false, and the
        /// same item without dependencies gives true. The values are read back from the properties,
        /// so test mode leaves all three false.
        /// </summary>
        internal void NavigateItemRefreshT<T>(bool hasDependencies = false)
            where T: ViewModelBase
        {
            HasCurrentItem = (ItemsView?.CurrentItem as T) != null;
            CurrentItemHasDependencies = HasCurrentItem && hasDependencies;
            CanDeleteCurrentItem = CanChangeItemsCollection && HasCurrentItem && !CurrentItemHasDependencies;
        }

        internal override void UpdateStatus()
        {
            base.UpdateStatus();

            if (SchemaProps.CanChangeAttributeCollection == true)
            {
                // This replaces the base visibility whenever attributes can be changed: the label
                // shows only while the list is empty and the base chose non-blank text. As a
                // result, it also hides a not-editable reason once items exist.
                ShowMessageLabel = (HasAnyItems == false) && (string.IsNullOrWhiteSpace(MessageLabel) == false);
            }
        }

        #region ICommandUtilityAction Members

        /// <summary>
        /// Returns null in every case here; an override may return the created item.
        /// </summary>
        public virtual ViewModelBase CreateNewItem()
        {
            if (CanCreateNewAsCurrentItem == false)
            {
                return null;
            }

            InformFeatureNotImplementedYet("Create new item.");

            return null;
        }

        public virtual void CreateNewAsCurrentItem()
        {
            if (CanCreateNewAsCurrentItem == false)
            {
                return;
            }

            InformFeatureNotImplementedYet("Create new as current item.");
        }

        public virtual void DuplicateCurrentItem()
        {
            if (CanDuplicateCurrentItem == false)
            {
                return;
            }

            InformFeatureNotImplementedYet("Duplicate current item.");
        }

        /// <summary>
        /// CanDeleteCurrentItem is a stored flag set by NavigateItemRefreshT, whereas the other
        /// commands use computed guards.
        /// </summary>
        public virtual void DeleteCurrentItem()
        {
            if (CanDeleteCurrentItem == false)
            {
                return;
            }

            InformFeatureNotImplementedYet("Delete current item.");
        }

        public virtual void SetCurrentItemAsDefault()
        {
            if (CanSetCurrentItemAsDefault == false)
            {
                return;
            }

            InformFeatureNotImplementedYet("Set current item as default.");
        }

        public virtual void MoveCurrentItemToDefault()
        {
            if (CanMoveCurrentItemToDefault == false)
            {
                return;
            }

            InformFeatureNotImplementedYet("Move current item to default.");
        }

        public virtual void RenameCurrentItem()
        {
            if (CanRenameCurrentItem == false)
            {
                return;
            }

            InformFeatureNotImplementedYet("Rename current item.");
        }

        public virtual bool CanCreateNewAsCurrentItem
        {
            get { return (FrameworkApplication.TestMode == false) && (CanChangeItemsCollection == true); }
        }

        /// <summary>
        /// Duplicating is off by default, so DuplicateCurrentItem returns at once unless this
        /// property is overridden.
        /// </summary>
        public virtual bool CanDuplicateCurrentItem
        {
            get { return false; }
        }

        public virtual bool CanSetCurrentItemAsDefault
        {
            // Setting a default needs editable items, a page that supports a default, and a
            // current item.
            get { return (FrameworkApplication.TestMode == false) && (CanEditItems == true) && (SupportsDefaultItem == true) && (HasCurrentItem == true); }
        }

        public virtual bool CanMoveCurrentItemToDefault
        {
            // Moving to the default needs only some item in the list, not a current one.
            get { return (FrameworkApplication.TestMode == false) && (SupportsDefaultItem == true) && (HasAnyItems == true); }
        }

        public virtual bool CanRenameCurrentItem
        {
            // Renaming depends on the collection permission, not on CanEditItems.
            get { return (FrameworkApplication.TestMode == false) && (CanChangeItemsCollection == true) && (HasCurrentItem == true); }
        }

        #endregion // ICommandUtilityAction Members
    }

    #endregion TravelAttributesMultipleItemsSubPageBase
}
