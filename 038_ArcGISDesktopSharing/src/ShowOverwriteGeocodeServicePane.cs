using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Sharing.Properties;
using ESRI.ArcGIS.ItemIndex;
using Module = ArcGIS.Desktop.Framework.Contracts.Module;
using SharingType = ArcGIS.Desktop.Internal.Core.Sharing.SharingType;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

// ReSharper disable once CheckNamespace
namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// Button to overwrite a geocode service from the context menu.
	/// </summary>
	internal class ShowOverwriteGeocodeServicePane : Button
	{
		#region Protected Members

		/// <summary>
		/// Called when the <see cref="ArcGIS.Desktop.Framework.Contracts.Button"/> is clicked.
		/// </summary>
		protected override async void OnClick()
		{
			await ApplyAsync();
		}

		#endregion Protected Members

		#region Private Members

		/// <summary>
		/// Core module.
		/// </summary>
		private readonly IInternalCoreModule _coreModule;

		#endregion

		/// <summary>
		/// Initializes the button.
		/// </summary>
		internal ShowOverwriteGeocodeServicePane()
		{
			// Setup core module.
			_coreModule ??= FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;

			// Load up the services we need.
			_serverConnectionService ??= ServiceManager.Find<IServerConnectionService>();
		}

		#region Private Members

		private readonly IServerConnectionService _serverConnectionService;
		#endregion

		#region Internal Methods

		/// <summary>
		/// Launches the sharing tool for a selected project item.
		/// </summary>
		internal async Task ApplyAsync()
		{
			// The item comes from the project context menu, so this button acts only on the entry
			// that was right-clicked.
			var item = _coreModule.GetContextMenuProjectItem();

			// Everything after this step needs a physical path, both for the server connection
			// lookup and for the sharing pane.
			if (item == null || string.IsNullOrWhiteSpace(item.PhysicalPath))
				return;

			// Can only publish to standalone geocoding catalog item.
			if (string.Compare(item.TypeID, "service_geocoding") != 0)
				return;

			// Must have server connection.
			CIMProjectServerConnection deserializeServerConnection;
			// Any failure reading or deserializing the connection ends the click without a
			// message, the same way an unsupported connection mode does.
			try
			{
				var xml = _serverConnectionService.GetCIMServerConnection(item.PhysicalPath);
				deserializeServerConnection = XmlUtil.DeserializeXML<CIMProjectServerConnection>(xml);
				// Only admin and non-admin server connections can take an overwrite; every other
				// connection mode stops here.
				if (deserializeServerConnection == null || (deserializeServerConnection.ConnectionMode != ConnectionMode.AGS4Admin && deserializeServerConnection.ConnectionMode != ConnectionMode.AGS4NonAdmin))
					return;
			}
			catch
			{
				return;
			}

			eSharingServerType serverType = eSharingServerType.eSharingServerTypeUndefined;
			// The server type is written back through the ref argument; it starts as undefined, so
			// a call that leaves it unchanged stops the flow.
			SharingModule.SharingService.GetSharingServerType(item.PhysicalPath, ref serverType);
			if (serverType != eSharingServerType.eSharingServerTypeStandaloneServer)
				return;

			// The replacement locator is chosen after the connection checks, so the user is not
			// asked to browse for a service that cannot be overwritten.
			if (!BrowseLocalLocator(out var iiv))
				return;

			var iiv0 = ((IItemInternal)item)?.ItemInfoValue;

			// Answering No or closing the dialog counts as a refusal; only an explicit Yes goes on
			// to open the pane.
			bool overwrite = DialogManager.ShowMessageBox(
				             string.Format(SharingPaneViewRes.GS_OverwriteGeocodeServiceWarningMessage, item.Name, iiv.name),
				             ArcGIS.Desktop.Sharing.Properties.Resources.OverwriteGeocodeService,
				             MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes;
			if (!overwrite)
				return;

			// The local locator path is the source and the existing service item info is passed
			// along, so the pane overwrites that service.
			await SharingUtilities.OpenSharingPane(
				SharingType.eSharingWizardGeocodingService,
				iiv.catalogPath,
				item.PhysicalPath,
				deserializeServerConnection.URL,
				iiv0);
		}
		#endregion Internal Methods

		#region Private Methods

		/// <summary>
		/// Browse for local locator.
		/// </summary>
		/// <param name="iiv">out parameter of item info value</param>
		/// <returns>true if locator is found, otherwise false</returns>
		private bool BrowseLocalLocator(out ItemInfoValue iiv)
		{
			iiv = new ItemInfoValue();
			var openItemDialog = new BrowseEnvironment("esri_browseDialogFilters_locators_local_and_project_noserver")
			{
				Title = SharingPaneViewRes.GS_BrowseLocalShare,
				IsSaveMode = false,
				SaveLocation = true,
				IsMultipleSelect = false
			};

			// Browse to locator
			var result = BrowseDialog.ShowDialog(openItemDialog);

			// browse for update item
			if (result == null || !result.Value)
				return false;

			// The selected item is cast; an accepted dialog with no usable selection ends the
			// browse without a locator.
			var item = openItemDialog.SelectedItems.FirstOrDefault() as IItemInternal;
			if (item == null)
				return false;

			iiv = item.ItemInfoValue;

			return true;

		}
		#endregion Private Methods
	}
}
