/*
 * Backs a dialog that lists toggle items sorted by name and reports whether it was closed through
 * OK or through Cancel. The caller's array is kept as it is, and a collection view over that array
 * supplies the sorted list. Any change made to an item through the view is therefore seen by the
 * caller holding the same array.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    using ArcGIS.Desktop.Framework.Contracts;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using System.Windows.Data;

    /// <summary>
    /// ViewModel used to add or remove reference landmark items.
    /// </summary>
    public sealed class AddRemoveReferenceLandmarksViewModel : ViewModelBase
    {
        /// <summary>
        /// Stays null until OnOk or OnCancel runs, so a null value means neither button has been
        /// used yet.
        /// </summary>
        private bool? _dialogResult;
        private ICollectionView _toggleItemsView;

        public AddRemoveReferenceLandmarksViewModel(NamedToggleItem[] toggleItems)
        {
            ToggleItems = toggleItems;

            ToggleItemsView = new CollectionViewSource { Source = ToggleItems }.View;
            ItemsViewShapingUtility.InitializeSortGroupDescriptions(ToggleItemsView, orderedSortPropertyNames: new[] { nameof(NamedToggleItem.Name) });
        }

        public bool? DialogResult
        {
            get => _dialogResult;
            set => SetProperty(ref _dialogResult, value, nameof(DialogResult));
        }

        public NamedToggleItem[] ToggleItems { get; }

        public ICollectionView ToggleItemsView
        {
            get => _toggleItemsView;
            set => SetProperty(ref _toggleItemsView, value, nameof(ToggleItemsView));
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
    }
}
