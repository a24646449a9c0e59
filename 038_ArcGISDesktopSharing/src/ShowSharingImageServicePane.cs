/*
 * Publishes a raster as an image service on the standalone server behind a right-clicked
 * connection. The base class checks the connection before OnOpenSharingPaneAsync runs. This
 * override lets the user pick one raster and passes its path, the connection file path and the
 * server URL to the sharing pane.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using PR = ArcGIS.Desktop.Sharing.Properties.Resources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowSharingImageServicePane : ShowSharingServicePaneButtonBase
    {
        protected override Task OnOpenSharingPaneAsync(Item projectItem, ArcGIS.Core.CIM.CIMProjectServerConnection cimServerConnection)
        {
            var env = new BrowseEnvironment("") { IsSaveMode = false, SaveLocation = true, IsMultipleSelect = false, FilterName = "esri_browseDialogFilters_rasters", Title = PR.SelectRasterTitle };
            var success = BrowseDialog.ShowDialog(env);
            // GetValueOrDefault treats a null dialog result like a cancel. Because the method is
            // not async, each early return hands back an already completed task.
            if (!success.GetValueOrDefault())
                return Task.CompletedTask;

            // A null selection list, no item or a blank path all end the call without opening the
            // pane.
            var path = env.SelectedItems?.FirstOrDefault()?.Path;
            if (string.IsNullOrWhiteSpace(path))
                return Task.CompletedTask;

            return SharingUtilities.OpenSharingPane(SharingType.SharingItem_ImageServiceWeb, path, projectItem.PhysicalPath, cimServerConnection.URL);
        }
    }
}
