/*
 * Buttons that stage a locator as an offline service definition by opening the sharing pane with
 * the locator's catalog path. The ribbon button lets the user browse for a local or project
 * locator and always uses the locator-package-to-portal mode. The context-menu base class takes
 * its mode from the constructor and reads the locator from the right-clicked project item. Its two
 * subclasses fix that mode to standalone or portal and send clicks to ApplyAsync.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Sharing.Views;
using ESRI.ArcGIS.ItemIndex;
using Module = ArcGIS.Desktop.Framework.Contracts.Module;
using SharingType = ArcGIS.Desktop.Internal.Core.Sharing.SharingType;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
	#region Internal Class

	/// <summary>
	/// Button to stage locator as offline SD from the sharing ribbon.
	/// </summary>
	internal class StageLocatorAsOfflineSDToPortalRibbon : Button
	{
		private SharingType _sharingType;
		private readonly IInternalCoreModule _coreModule;

		public StageLocatorAsOfflineSDToPortalRibbon()
		{
			// The mode is fixed here, so every click of this button opens the same portal
			// packaging wizard.
			_sharingType = SharingType.eSharingWizardLocatorPackageToPortal;
			_coreModule       ??= FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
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
			// An empty string is passed as the pane's last argument.
			var type  = string.Empty;
			if (!BrowseLocalLocator(out var iiv))
				return;
			await SharingUtilities.OpenSharingPane(_sharingType, iiv.catalogPath, "", "", null, type);
		}

		/// <summary>
		/// Returns false when the browse dialog is cancelled or closed, which leaves iiv as a
		/// default value and stops ApplyAsync.
		/// </summary>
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

			var item = openItemDialog.SelectedItems.FirstOrDefault() as IItemInternal;

			iiv = item.ItemInfoValue;

			return true;

		}
	}

	/// <summary>
	/// Button to stage locator as offline SD from a locator from the context menu.
	/// </summary>
	internal class StageLocatorAsOfflineSD : Button
	{
		/// <summary>
		/// Set once by the constructor; subclasses choose it through their base constructor call.
		/// </summary>
		private SharingType _sharingType;
		private readonly IInternalCoreModule _coreModule;

		/// <summary>
		/// Initializes the button with the given sharing type.
		/// </summary>
		public StageLocatorAsOfflineSD(SharingType sharingType)
		{
			_sharingType = sharingType;
			_coreModule ??= FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
		}

		/// <summary>
		/// The base class has no click handler of its own, so this runs only through a subclass's
		/// OnClick.
		/// </summary>
		public async Task ApplyAsync()
		{
			var type = string.Empty;
			var item = _coreModule.GetContextMenuProjectItem();

			// A null context item fails both type tests, so an empty selection also returns here
			// without opening a pane.
			if (!(item is Catalog.LocatorsConnectionProjectItem) && !(item is Internal.Catalog.LocatorFileItem)) // FileItem for gdb, ProjectItem for offline and standalone
				return;

			// A failed cast to IItemInternal leaves iiv null, and the method then returns before
			// opening the pane.
			ItemInfoValue? iiv = null;
			var itemi = item as IItemInternal;
			iiv = itemi?.ItemInfoValue;
			if (!iiv.HasValue)
				return;
			await SharingUtilities.OpenSharingPane(_sharingType, iiv.Value.catalogPath, "", "", null, type);
		}
	}
	/// <summary>
	/// Context-menu button that opens the locator packaging wizard for a standalone target.
	/// </summary>
	internal class ShowStageLocatorAsOfflineSDToStandalone : StageLocatorAsOfflineSD
	{
		public ShowStageLocatorAsOfflineSDToStandalone()
			: base(SharingType.eSharingWizardLocatorPackageToStandalone)
		{
		}

		protected override async void OnClick()
		{
			await ApplyAsync();
		}

	}
	/// <summary>
	/// Context-menu button that opens the locator packaging wizard for a portal target.
	/// </summary>
	internal class ShowStageLocatorAsOfflineSDToPortal : StageLocatorAsOfflineSD
	{
		public ShowStageLocatorAsOfflineSDToPortal()
			: base(SharingType.eSharingWizardLocatorPackageToPortal)
		{
		}

		protected override async void OnClick()
		{
			await ApplyAsync();
		}
	}

	#endregion Internal Class
}
