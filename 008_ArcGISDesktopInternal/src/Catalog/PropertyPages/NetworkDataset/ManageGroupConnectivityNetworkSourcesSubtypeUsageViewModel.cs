/*
 * Backs a dialog where the user edits, for each group connectivity network source, whether it uses
 * subtypes. Initialize keeps only the non-null, active sources that can use subtypes and copies
 * UsesSubtypes into UsesSubtypesEdit. It then wraps them in a sorted, grouped collection view and
 * subscribes to each item's PropertyChanged, so HasAnyGCNetworkSourceUsingSubtypes follows the
 * edits. OnOk and OnCancel set DialogResult. ShowDefaultDialog calls Initialize, shows the modal
 * dialog, reads the result, then calls Uninitialize, which unsubscribes and clears the view.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public sealed class ManageGroupConnectivityNetworkSourcesSubtypeUsageViewModel : ViewModelBase
	{
		/// <summary>
		/// Recomputed from the items' edit values whenever one of them changes.
		/// </summary>
		bool _hasAnySourceUsingSubtypes;
		/// <summary>
		/// Null means no choice has been made yet; OnOk sets true and OnCancel sets false.
		/// </summary>
		bool? _dialogResult;

		public ManageGroupConnectivityNetworkSourcesSubtypeUsageViewModel()
		{
		}

		~ManageGroupConnectivityNetworkSourcesSubtypeUsageViewModel()
		{
			Uninitialize();
		}

		public void Initialize(IEnumerable<GroupConnectivityNetworkSourceViewModel> groupConnectivityNetworkSources)
		{
			// In test mode no view is built, so ItemsView keeps whatever value it already had.
			if (FrameworkApplication.TestMode == false)
			{
				// initialize items view
				GroupConnectivityNetworkSourceViewModel[] gcnetworkSources = groupConnectivityNetworkSources?.Where(gcns => gcns != null && gcns.IsActive && gcns.CanUseSubtypes)?.ToArray() ?? [];

				// Edits go to UsesSubtypesEdit, seeded from UsesSubtypes; this class never writes
				// UsesSubtypes back.
				foreach (var gcnetworkSource in gcnetworkSources)
				{
					// initialize view model for editing
					gcnetworkSource.UsesSubtypesEdit = gcnetworkSource.UsesSubtypes;
				}

				// Null or empty input gives an empty array here, so the view holds zero items
				// rather than being null.
				CollectionViewSource cvs = new CollectionViewSource();
				cvs.Source = gcnetworkSources;
				ItemsView = cvs.View;

				InitializeItemsViewSortGroupDescriptions();
			}

			// watch each group connectivity source
			if (Items != null)
			{
				foreach (var gcSource in Items)
				{
					// Uninitialize removes each of these handlers; without that, the items' events
					// would keep this view model reachable.
					gcSource.PropertyChanged += GroupConnectivitySource_UsesSubtypesEdit_PropertyChanged;
				}
			}

			RefreshHasAnyGCNetworkSourceUsingSubtypes();

			// clear dialog results
			DialogResult = null;
		}

		public void Uninitialize()
		{
			if (Items != null)
			{
				// stop watching each group connectivity source
				foreach (var gcSource in Items)
				{
					gcSource.PropertyChanged -= GroupConnectivitySource_UsesSubtypesEdit_PropertyChanged;
				}
			}

			ItemsView = null;

			RefreshHasAnyGCNetworkSourceUsingSubtypes();

			// clear dialog results
			DialogResult = null;
		}

		public ICollectionView ItemsView { get; set; }

		public IEnumerable<GroupConnectivityNetworkSourceViewModel> Items => ItemsView.ConvertAll<GroupConnectivityNetworkSourceViewModel>();

		public bool HasAnyGCNetworkSourceUsingSubtypes
		{
			get => _hasAnySourceUsingSubtypes;
			set => SetProperty(ref _hasAnySourceUsingSubtypes, value);
		}

		public bool? DialogResult
		{
			get => _dialogResult;
			set => SetProperty(ref _dialogResult, value);
		}

		/// <summary>
		/// Only UsesSubtypesEdit changes from sources that have a NetworkSourceModel cause a
		/// recount; any other property name is ignored.
		/// </summary>
		private void GroupConnectivitySource_UsesSubtypesEdit_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// ignore everything that is not a group connectivity network source
			if (sender is GroupConnectivityNetworkSourceViewModel gcSource == false)
			{
				return;
			}

			// ignore sources without a network source model
			if (gcSource.NetworkSourceModel == null)
			{
				return;
			}

			if (e.PropertyName == nameof(gcSource.UsesSubtypesEdit))
			{
				RefreshHasAnyGCNetworkSourceUsingSubtypes();
				return;
			}
		}

		/// <summary>
		/// Returns true only when the user confirmed with OK; a cancelled or otherwise closed
		/// dialog leaves DialogResult false or null, and both become false.
		/// </summary>
		internal static bool ShowDefaultDialog(IEnumerable<GroupConnectivityNetworkSourceViewModel> groupConnectivityNetworkSources)
		{
			ManageGroupConnectivityNetworkSourcesSubtypeUsageViewModel dialogViewModel = new();
			dialogViewModel.Initialize(groupConnectivityNetworkSources);

			DialogManager.ShowDialog(dialogViewModel, null, null);

			// Must be read before Uninitialize, which resets DialogResult to null.
			bool hasUpdates = dialogViewModel.DialogResult.GetValueOrDefault();

			dialogViewModel.Uninitialize();

			return hasUpdates;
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
			if (FrameworkApplication.TestMode)
			{
				return;
			}

			string[] sortPropertyNames = GroupConnectivityNetworkSourceViewModel.OrderedSortPropertyNames;
			string[] groupPropertyNames = GroupConnectivityNetworkSourceViewModel.OrderedGroupPropertyNames;

			// Sort and group keys come from the item type, in that type's given order.
			ItemsViewShapingUtility.InitializeSortGroupDescriptions(ItemsView, sortPropertyNames, groupPropertyNames, false);
		}

		private void RefreshHasAnyGCNetworkSourceUsingSubtypes()
		{
			// For example, edit values false, true, false give true, and an empty list gives
			// false.
			HasAnyGCNetworkSourceUsingSubtypes = Items?.Any(s => s.UsesSubtypesEdit) == true;
		}
	}
}
