using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Sharing.Views;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// Button to open sharing pane from the sharing ribbon.
	/// </summary>
	internal class ShowSharingAsGeodataServicePane : Button
	{
		public ShowSharingAsGeodataServicePane()
		{
		}

		#region Protected Members

		/// <summary>
		/// Called when the <see cref="T:ArcGIS.Desktop.Framework.Contracts.Button" /> is clicked.
		/// </summary>
		protected override async void OnClick()
		{
			await ApplyAsync();
		}

		#endregion Protected Members

		#region Internal Methods

		/// <summary>
		/// Launches the sharing tool for geodata.
		/// </summary>
		internal async Task ApplyAsync()
		{
			// Cancelling the browse dialog ends the click before any pane opens.
			if (!BrowseGeodata(out var iiv))
				return;

			// A new service has no existing target, so only the source path of the geodatabase is
			// passed.
			await SharingUtilities.OpenSharingPane(SharingType.eSharingWizardGeodataService, iiv.catalogPath, "");

		}
		#endregion Internal Methods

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

			// The selection is not null-checked; the dialog is expected to return exactly one item
			// when it is accepted.
			var item = openItemDialog.SelectedItems.FirstOrDefault() as IItemInternal;

			iiv = item.ItemInfoValue;

			return true;
		}
		#endregion Private Methods

	}
}
