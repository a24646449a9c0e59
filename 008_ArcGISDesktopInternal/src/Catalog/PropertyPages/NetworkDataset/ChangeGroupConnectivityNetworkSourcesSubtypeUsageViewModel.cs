/*
 * Drives a dialog that lets the user turn subtype usage on or off for group connectivity network
 * sources. Initialize narrows the given sources to active ones that can use subtypes and seeds
 * each staged UsesSubtypesEdit value from UsesSubtypes. It then wraps them in a sorted and grouped
 * collection view and subscribes to their property changes, so HasAnySourceUsingSubtypes follows
 * the staged edits. OnOk and OnCancel only record DialogResult, and the staged values stay on the
 * source view models. ShowDefaultDialog runs the Initialize, show, read result, Uninitialize
 * sequence and returns true only when OK was chosen.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class ChangeGroupConnectivityNetworkSourcesSubtypeUsageViewModel : ViewModelBase
    {
        /// <summary>
        /// Recomputed by RefreshHasAnySourceUsingSubtypes whenever a listed item's UsesSubtypesEdit
        /// changes, and again on Initialize and Uninitialize.
        /// </summary>
        private bool _hasAnySourceUsingSubtypes;  // dependent property
        /// <summary>
        /// Null while the dialog is open or after Uninitialize, true after OK and false after
        /// Cancel.
        /// </summary>
        private bool? _dialogResult;

        public ChangeGroupConnectivityNetworkSourcesSubtypeUsageViewModel()
            : base()
        {

        }

        ~ChangeGroupConnectivityNetworkSourcesSubtypeUsageViewModel()
        {
            Uninitialize();
        }

        public void Initialize(IEnumerable<GroupConnectivityNetworkSourceViewModel> groupConnectivityNetworkSources)
        {
            // In test mode no view is built, so ItemsView keeps whatever was assigned and no sort
            // or group descriptions are applied.
            if (!FrameworkApplication.TestMode)
            {
                // initialize the observable collection view
                GroupConnectivityNetworkSourceViewModel[] availableObjects = groupConnectivityNetworkSources?.Where(
                    (GroupConnectivityNetworkSourceViewModel gcns) => (gcns != null && gcns.IsActive && gcns.CanUseSubtypes))?.ToArray()
                    ?? new GroupConnectivityNetworkSourceViewModel[0];
                foreach (GroupConnectivityNetworkSourceViewModel gcns in availableObjects)
                {
                    // The dialog edits UsesSubtypesEdit, so each opening starts from the committed
                    // UsesSubtypes value rather than from an edit left over from an earlier
                    // opening.
                    gcns.UsesSubtypesEdit = gcns.UsesSubtypes;
                }
                ItemsView = new CollectionViewSource() { Source = availableObjects }.View;

                InitializeItemsViewSortGroupDescriptions();
            }

            // Subscribing after the view is built means only the filtered sources are watched, so
            // inactive or subtype-incapable sources never affect HasAnySourceUsingSubtypes.
            if (Items != null)
            {
                foreach (GroupConnectivityNetworkSourceViewModel gcns in Items)
                    gcns.PropertyChanged += GroupConnectivitySource_UsesSubtypesEdit_PropertyChanged;
            }

            RefreshHasAnySourceUsingSubtypes();

            DialogResult = null; // if we are initialized, then we don't have a dialog result
        }

        public void Uninitialize()
        {
            // Handlers are detached before ItemsView is cleared because Items is read through
            // ItemsView; clearing first would leave the sources still holding this view model's
            // handler.
            if (Items != null)
            {
                foreach (GroupConnectivityNetworkSourceViewModel gcns in Items)
                    gcns.PropertyChanged -= GroupConnectivitySource_UsesSubtypesEdit_PropertyChanged;
            }

            ItemsView = null;
            // Recomputed after clearing so the flag does not keep the value derived from the old
            // items.
            RefreshHasAnySourceUsingSubtypes();

            DialogResult = null;
        }

        public ICollectionView ItemsView { get; set; }

        /// <summary>
        /// Derived from ItemsView on every read, so it follows whatever view is currently assigned
        /// rather than a stored list.
        /// </summary>
        public IEnumerable<GroupConnectivityNetworkSourceViewModel> Items => ItemsView.ConvertAll<GroupConnectivityNetworkSourceViewModel>();

        public bool HasAnySourceUsingSubtypes
        {
            get { return _hasAnySourceUsingSubtypes; }
            set { SetProperty(ref _hasAnySourceUsingSubtypes, value, () => HasAnySourceUsingSubtypes); }
        }

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }

        private void GroupConnectivitySource_UsesSubtypesEdit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            GroupConnectivityNetworkSourceViewModel gcnsViewModel = sender as GroupConnectivityNetworkSourceViewModel;
            if (gcnsViewModel == null)
                return;
            // Sources whose NetworkSourceModel is still null are ignored, so their property
            // changes never trigger a refresh.
            if (gcnsViewModel.NetworkSourceModel == null) // not yet initialized
                return;

            string propertyName = e.PropertyName;
            switch (propertyName)
            {
                case nameof(GroupConnectivityNetworkSourceViewModel.UsesSubtypesEdit):
                    RefreshHasAnySourceUsingSubtypes();
                    break;
            }
        }

        internal static bool ShowDefaultDialog(IEnumerable<GroupConnectivityNetworkSourceViewModel> groupConnectivityNetworkSources)
        {
            var viewModel = new ChangeGroupConnectivityNetworkSourcesSubtypeUsageViewModel();
            viewModel.Initialize(groupConnectivityNetworkSources);

            DialogManager.ShowDialog(viewModel, null, null);

            // A dialog closed without OK or Cancel leaves DialogResult null, which counts as false
            // here.
            bool ok = viewModel.DialogResult ?? false;
            // Detaches the PropertyChanged handlers from the sources, which outlive this dialog.
            viewModel.Uninitialize();
            viewModel = null;
            return ok;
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

        internal void InitializeItemsViewSortGroupDescriptions()
        {
            if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
                return;

            string[] sortPropertyNames = GroupConnectivityNetworkSourceViewModel.OrderedSortPropertyNames;
            string[] groupPropertyNames = GroupConnectivityNetworkSourceViewModel.OrderedGroupPropertyNames;
            ItemsViewShapingUtility.InitializeSortGroupDescriptions(ItemsView, sortPropertyNames, groupPropertyNames, false);
        }

        private void RefreshHasAnySourceUsingSubtypes()
        {
            // True when at least one listed item has UsesSubtypesEdit set; for example, items with
            // false and true give true, and an empty list gives false.
            HasAnySourceUsingSubtypes = Items?.Any((GroupConnectivityNetworkSourceViewModel s) => s.UsesSubtypesEdit) ?? false;
        }
    }
}
