/*
 * A button that replaces an online locator service with a local locator. ApplyAsync runs its steps
 * in order and stops at the first one the user cancels. First BrowseOverwriteService picks the
 * online locator item and its folder. Then BrowseLocalLocator picks the local or project locator,
 * and a Yes/No warning names both. Only a Yes opens the overwrite sharing pane, with the local
 * locator's catalog path and the service's item info.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using PR = ArcGIS.Desktop.Sharing.Properties.Resources;
using PRS = ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes;
using IteminfoValue = ESRI.ArcGIS.ItemIndex.ItemInfoValue;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Windows;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowOverwriteAsGeocodeServicePane : Button
    {
        private IInternalCoreModule _coreModule = null;
        IServerConnectionService _serverConnectionService = null;

        public ShowOverwriteAsGeocodeServicePane()
        {
            if (_coreModule == null)
                _coreModule =
                  FrameworkApplication.FindModule("esri_core_module")
                  as IInternalCoreModule;

            if (_serverConnectionService == null)
                _serverConnectionService = ServiceManager.Find<IServerConnectionService>();
        }


        protected override async void OnClick()
        {
            await ApplyAsync();
        }

        /// <summary>
        /// Apply method.
        /// </summary>
        public async Task ApplyAsync()
        {

            //Ask user to pick a overwrite-able geoprocessing item
            var browseServiceRet = BrowseOverwriteService();
            // Item1 is false when the service browse dialog closed without a confirmed selection.
            if (!browseServiceRet.Item1)
                return;

            IteminfoValue srvIIV = browseServiceRet.Item2;
            // The folder info stays a new empty IteminfoValue when the selected item's parent is
            // not an OnlineFolder.
            IteminfoValue srvFolderIIV = browseServiceRet.Item3;

            IteminfoValue localIIV;
            if (!BrowseLocalLocator(out localIIV))
                return;

            var serviceName = srvIIV.name;
            var localName = localIIV.name;

            // The service name is passed before the local locator name to the warning format, and
            // anything other than Yes ends the click.
            var result = DialogManager.ShowMessageBox(string.Format(PRS.GS_OverwriteLocatorItemWarningMessage, serviceName, localName), PR.OverwriteLocator, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            if (result != MessageBoxResult.Yes)
                return;

            await SharingUtilities.OpenSharingPane(SharingType.Overwrite_LocatorService, localIIV.catalogPath, "", "", srvIIV);
        }

        /// <summary>
        /// Returns false with iiv set to a new empty IteminfoValue when the dialog is cancelled.
        /// Otherwise iiv holds the first selected item's info. iiv is assigned at the top so every
        /// return path meets C#'s rule for out parameters.
        /// </summary>
        private bool BrowseLocalLocator(out IteminfoValue iiv)
        {
            iiv = new IteminfoValue();

            var env = new BrowseEnvironment("esri_browseDialogFilters_locators_local_and_project_noserver") { Title = PRS.GS_BrowseLocalShare, IsSaveMode = false, SaveLocation = true, IsMultipleSelect = false };

            var originalLocationResult = BrowseDialog.ShowDialog(env);
            // ShowDialog returns a nullable bool, and only true counts as confirmation. Null or
            // false both end the browse.
            if (!originalLocationResult.HasValue || !originalLocationResult.Value)
                return false;

            var currentLocatorItem = env.SelectedItems.FirstOrDefault() as IItemInternal;
            iiv = currentLocatorItem.ItemInfoValue;
            return true;
        }

        /// <summary>
        /// Returns a tuple of confirmed flag, service item info and parent folder info. On cancel,
        /// the flag is false and both infos are new empty values.
        /// </summary>
        private Tuple<bool, IteminfoValue, IteminfoValue> BrowseOverwriteService()
        {
            IteminfoValue srv = new IteminfoValue();
            IteminfoValue target = new IteminfoValue();

            BrowseEnvironment env = new BrowseEnvironment("esri_browseDialogFilters_locator_online") { Title = PRS.GS_BrowseServiceShare, IsSaveMode = false, SaveLocation = true, IsMultipleSelect = false, InitialLocation = "esri_browsePlaces_Online_UserContent" };

            var originalLocationResult = BrowseDialog.ShowDialog(env);
            if (!originalLocationResult.HasValue || !originalLocationResult.Value)
                return new Tuple<bool, IteminfoValue, IteminfoValue>(false, srv, target);

            //Get the selected Service
            if (env.SelectedParent is OnlineFolder)
                target = (env.SelectedParent as OnlineFolder).ItemInfoValue;

            // With IsMultipleSelect false, the first selected item is the one the user picked.
            var svcItem = env.SelectedItems.FirstOrDefault();
            srv = (svcItem as IItemInternal).ItemInfoValue;

            return new Tuple<bool, IteminfoValue, IteminfoValue>(true, srv, target);
        }
    }
}
