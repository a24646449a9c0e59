/*
 * State and action contracts for property sub-pages that edit collections of items. The base flags
 * are all read-write, while the travel attributes variant adds read-only Can* queries paired with
 * action methods.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public interface ISubPageOfItemCollectionSupport
    {
        bool HasAnyItems { get; set; }
        bool HasCurrentItem { get; set; }
        bool CurrentItemHasDependencies { get; set; }
        bool CanEditItems { get; set; }
        bool CanChangeItemsCollection { get; set; }
    }

    /// <summary>
    /// Item collection state of a source settings sub-page.
    /// </summary>
    public interface ISourceSettingsSubPageOfItemCollectionSupport : ISubPageOfItemCollectionSupport
    {
    }

    /// <summary>
    /// Every action method except CreateNewItem has a Can* getter of matching name, for example
    /// CanRenameCurrentItem for RenameCurrentItem.
    /// </summary>
    public interface ITravelAttributesSubPageOfItemCollectionSupport : ISubPageOfItemCollectionSupport
    {
        bool SupportsDefaultItem { get; }
        bool CanCreateNewAsCurrentItem { get; }
        bool CanDuplicateCurrentItem { get; }
        bool CanDeleteCurrentItem { get; }
        bool CanSetCurrentItemAsDefault { get; }
        bool CanMoveCurrentItemToDefault { get; }
        bool CanRenameCurrentItem { get; }

        /// <summary>
        /// CreateNewItem has no Can* partner and returns the new view model instead of void.
        /// </summary>
        ViewModelBase CreateNewItem();
        void CreateNewAsCurrentItem();
        void DuplicateCurrentItem();
        void DeleteCurrentItem();
        void SetCurrentItemAsDefault();
        void MoveCurrentItemToDefault();
        void RenameCurrentItem();
    }
}
