/*
 * Backs a dialog that shows one array of spatial landmark containers as two separate lists, one
 * for confirmation guidance and one for turn guidance. The constructor builds two collection views
 * over the same array and gives each the same sort property names. Each view gets its own filter,
 * and both filters defer to one shared category test. Because both views read the same container
 * instances, a change to an item shows in either list and reaches the caller. OnOk and OnCancel
 * only set DialogResult and return a completed task.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    using ArcGIS.Desktop.Framework.Contracts;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using System.Windows.Data;

    /// <summary>
    /// ViewModel used to add or remove spatial landmark items.
    /// </summary>
    public sealed class AddRemoveSpatialLandmarksViewModel : ViewModelBase
    {
        private bool? _dialogResult;
        private ICollectionView _spatialLandmarksConfirmationGuidanceHierarchicalItemsView;
        private ICollectionView _spatialLandmarksTurnGuidanceHierarchicalItemsView;

        public AddRemoveSpatialLandmarksViewModel(ContainerOfNamedToggleItemGroupedByGuidanceType[] hierarchicalItems)
        {
            HierarchicalItems = hierarchicalItems;

            // Name comes before Category in this sort order, and the same array of names is handed
            // to both views.
            string[] orderedSortPropertyNames = { nameof(ContainerOfNamedToggleItemGroupedByGuidanceType.Name), nameof(ContainerOfNamedToggleItemGroupedByGuidanceType.Category) };

            // Each CollectionViewSource yields its own view, so the two lists filter independently
            // even though they share one source array.
            SpatialLandmarksConfirmationGuidanceHierarchicalItemsView = new CollectionViewSource { Source = HierarchicalItems }.View;
            ItemsViewShapingUtility.InitializeSortGroupDescriptions(SpatialLandmarksConfirmationGuidanceHierarchicalItemsView, orderedSortPropertyNames, null, orderedGroupSortCaseSensitive: true);
            // A container shows in this view only when its Category equals Confirmation.
            SpatialLandmarksConfirmationGuidanceHierarchicalItemsView.Filter = SpatialLandmarksConfirmationGuidanceHierarchicalItemsView_Filter;

            SpatialLandmarksTurnGuidanceHierarchicalItemsView = new CollectionViewSource { Source = HierarchicalItems }.View;
            ItemsViewShapingUtility.InitializeSortGroupDescriptions(SpatialLandmarksTurnGuidanceHierarchicalItemsView, orderedSortPropertyNames, null, orderedGroupSortCaseSensitive: true);
            SpatialLandmarksTurnGuidanceHierarchicalItemsView.Filter = SpatialLandmarksTurnGuidanceHierarchicalItemsView_Filter;
        }

        public bool? DialogResult
        {
            get => _dialogResult;
            set => SetProperty(ref _dialogResult, value, nameof(DialogResult));
        }

        public ContainerOfNamedToggleItemGroupedByGuidanceType[] HierarchicalItems { get; }

        public ICollectionView SpatialLandmarksConfirmationGuidanceHierarchicalItemsView
        {
            get => _spatialLandmarksConfirmationGuidanceHierarchicalItemsView;
            set => SetProperty(ref _spatialLandmarksConfirmationGuidanceHierarchicalItemsView, value, nameof(SpatialLandmarksConfirmationGuidanceHierarchicalItemsView));
        }

        public ICollectionView SpatialLandmarksTurnGuidanceHierarchicalItemsView
        {
            get => _spatialLandmarksTurnGuidanceHierarchicalItemsView;
            set => SetProperty(ref _spatialLandmarksTurnGuidanceHierarchicalItemsView, value, nameof(SpatialLandmarksTurnGuidanceHierarchicalItemsView));
        }

        public Task OnCancel()
        {
            DialogResult = false;
            return Task.FromResult(0);
        }

        public Task OnOk()
        {
            DialogResult = true;
            return Task.FromResult(0);
        }

        /// <summary>
        /// Returns false for any object that is not a container, so an item of another type placed
        /// in the source never shows.
        /// </summary>
        internal bool SpatialLandmarksConfirmationGuidanceHierarchicalItemsView_Filter(object item)
        {
            var hierarchicalItem = item as ContainerOfNamedToggleItemGroupedByGuidanceType;
            if (hierarchicalItem == null)
            {
                return false;
            }

            bool itemIsSpatialLandmarkConfirmationGuidance = SpatialLandmarksHierarchicalItemsView_Filter(hierarchicalItem, SpatialLandmarksGuidanceType.Confirmation);
            return itemIsSpatialLandmarkConfirmationGuidance;
        }

        /// <summary>
        /// Same check as the confirmation filter but against Turn, so a container whose Category is
        /// Turn shows only in the turn view.
        /// </summary>
        internal bool SpatialLandmarksTurnGuidanceHierarchicalItemsView_Filter(object item)
        {
            var hierarchicalItem = item as ContainerOfNamedToggleItemGroupedByGuidanceType;
            if (hierarchicalItem == null)
            {
                return false;
            }

            bool itemIsSpatialLandmarkTurnGuidance = SpatialLandmarksHierarchicalItemsView_Filter(hierarchicalItem, SpatialLandmarksGuidanceType.Turn);
            return itemIsSpatialLandmarkTurnGuidance;
        }

        /// <summary>
        /// Uses exact enum equality on Category. A container whose category is neither Confirmation
        /// nor Turn fails both public filters and appears in no list.
        /// </summary>
        private bool SpatialLandmarksHierarchicalItemsView_Filter(ContainerOfNamedToggleItemGroupedByGuidanceType hierarchicalItem, SpatialLandmarksGuidanceType guidanceType)
        {
            if (hierarchicalItem == null)
            {
                return false;
            }

            // Show the hierarchical item if its category corresponds to the specified guidance type.
            bool isItemFiltered = hierarchicalItem.Category == guidanceType;
            return isItemFiltered;
        }
    }
}
