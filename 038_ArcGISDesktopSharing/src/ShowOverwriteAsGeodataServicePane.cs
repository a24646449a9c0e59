using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Sharing.Properties;
using ESRI.ArcGIS.ItemIndex;
using System.Linq;
using Module = ArcGIS.Desktop.Framework.Contracts.Module;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// Button to overwrite a geodata service.
	/// </summary>
	internal class ShowOverwriteAsGeodataServicePane : Button
	{

		#region Private

		private IInternalCoreModule _coreModule;
		private IServerConnectionService _serverConnectionService;
		#endregion

		/// <summary>
		/// Initializes the button.
		/// </summary>
		public ShowOverwriteAsGeodataServicePane()
		{
			// Setup core module.
			_coreModule ??= FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;

			// Load up the services we need.
			_serverConnectionService ??= ServiceManager.Find<IServerConnectionService>();
		}

		#region Protected Members

		/// <summary>
		/// Called when the <see cref="ArcGIS.Desktop.Framework.Contracts.Button"/> is clicked.
		/// </summary>
		protected override async void OnClick()
		{
			await ApplyAsync();
		}

		#endregion Protected Members

		#region Public Methods

		/// <summary>
		/// Launches the sharing tool for a geodata service.
		/// </summary>
		public async Task ApplyAsync()
		{
			// Item1 is the success flag and Item2 is the service; Item3, the content folder, is
			// not used in this method.
			var browseResult = BrowseOverwriteService();
			if (!browseResult.Item1)
			{
				return;
			}

			var iivService = browseResult.Item2;

			// The service is chosen before the geodata, so cancelling either dialog stops the flow
			// before any warning appears.
			if (!BrowseGeodata(out var iivGeodata))
				return;

			// The warning names both the service and the geodatabase so the user can confirm which
			// pair is being replaced.
			bool overwrite = DialogManager.ShowMessageBox(
				             string.Format(SharingPaneViewRes.GeodataService_OverwriteGeodataItemWarningMessage, iivService.name, iivGeodata.name),
				             ArcGIS.Desktop.Sharing.Properties.Resources.OverwriteGeodata,
				             MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes;
			if (!overwrite)
				return;

			// The geodatabase is the source and the chosen service item info is the overwrite
			// target.
			await SharingUtilities.OpenSharingPane(SharingType.eSharingWizardOverwriteGeodataService, iivGeodata.catalogPath, "", "", iivService);
		}
		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Browse to Geodata.
		/// </summary>
		/// <returns></returns>
		private bool BrowseGeodata(out ItemInfoValue iiv)
		{
			iiv = new ItemInfoValue();
			var openItemDialog = new BrowseEnvironment("esri_browseDialogFilters_file_or_enterprise_geodatabases")
			{
				Title = SharingPaneViewRes.GeodataService_BrowseGeodataShare,
				IsSaveMode = false,
				SaveLocation = true,
				IsMultipleSelect = false
			};

			var result = BrowseDialog.ShowDialog(openItemDialog);

			// browse for update item
			if (result == null || !result.Value)
				return false;

			var item = openItemDialog.SelectedItems.FirstOrDefault() as IItemInternal;

			iiv = item.ItemInfoValue;

			return true;
		}

		/// <summary>
		/// Browse for service.
		/// </summary>
		/// <returns></returns>
		private Tuple<bool, ItemInfoValue, ItemInfoValue> BrowseOverwriteService()
		{
			// Both values start empty so a cancelled browse still returns a full tuple.
			ItemInfoValue serviceIIV = new ItemInfoValue();
			ItemInfoValue myContentFolderIIV = new ItemInfoValue();

			// Show Open dialog (Agol item to export to)
			var openItemDialog = new BrowseEnvironment("esri_browseDialogFilters_locator_online")
			{
				Title = SharingPaneViewRes.GeodataService_BrowseServiceShare,
				IsSaveMode = false,
				SaveLocation = true,
				IsMultipleSelect = false,
				InitialLocation = "esri_browsePlaces_Online_UserContent"
			};

			// Browse to service
			var result = BrowseDialog.ShowDialog(openItemDialog);

			// browse for update item
			if (result == null || !result.Value) return new Tuple<bool, ItemInfoValue, ItemInfoValue>(false, serviceIIV, myContentFolderIIV);

			// Save last browse folder, works only if folder is saved in AGOL
			if (openItemDialog.SelectedParent is OnlineFolder)
			{
				// The folder is only captured when the parent is an online folder; otherwise the
				// folder value stays empty.
				OnlineFolder agolFolder = openItemDialog.SelectedParent as OnlineFolder;
				myContentFolderIIV = ((IItemInternal)agolFolder).ItemInfoValue;
			}

			// browse for service
			var item = openItemDialog.SelectedItems.FirstOrDefault() as IItemInternal;
			// This is dereferenced without a null check, the same as the other browse helpers.
			serviceIIV = item.ItemInfoValue;

			return new Tuple<bool, ItemInfoValue, ItemInfoValue>(true, serviceIIV, myContentFolderIIV);
		}
		#endregion Private Methods
	}

	/// <summary>
	/// Button to stage geodata as offline SD without source from the sharing ribbon.
	/// </summary>
	internal class StageGeodataAsOfflineSDToPortalRibbon : Button
	{
		private SharingType _sharingType;
		private readonly IInternalCoreModule _coreModule;

		public StageGeodataAsOfflineSDToPortalRibbon()
		{
			// Only this type sets these packages apart from the locator packages, which share the
			// same flow.
			_sharingType = SharingType.eSharingWizardGeodataAsOfflinePackageToPortal;
			_coreModule  ??= FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
		}

		#region Protected Members

		/// <summary>
		/// Called when the <see cref="ArcGIS.Desktop.Framework.Contracts.Button"/> is clicked.
		/// </summary>
		protected override async void OnClick()
		{
			await ApplyAsync();
		}

		#endregion Protected Members

		public async Task ApplyAsync()
		{
			var type = string.Empty;
			// Browse file or enterprise geodatabases.
			if (!BrowseGeodata(out var iiv))
				return;

			// An offline package has no server or existing item, so these arguments are empty or
			// null.
			await SharingUtilities.OpenSharingPane(_sharingType, iiv.catalogPath, "", "", null, type);

		}

		private bool BrowseGeodata(out ItemInfoValue iiv)
		{
			iiv = new ItemInfoValue();
			var openItemDialog = new BrowseEnvironment("esri_browseDialogFilters_file_or_enterprise_geodatabases")
			{
				Title = SharingPaneViewRes.GeodataService_BrowseGeodataShare,
				IsSaveMode = false,
				SaveLocation = true,
				IsMultipleSelect = false
			};

			var result = BrowseDialog.ShowDialog(openItemDialog);

			// browse for update item
			if (result == null || !result.Value)
				return false;

			var item = openItemDialog.SelectedItems.FirstOrDefault() as IItemInternal;

			iiv = item.ItemInfoValue;

			return true;

		}
	}
}
