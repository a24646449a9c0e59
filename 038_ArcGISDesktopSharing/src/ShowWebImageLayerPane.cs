/*
 * A button that shares the right-clicked catalog item as an image web layer. OnUpdate enables it
 * only when application state reports a signed-in user and exactly one context item is selected
 * whose type ID does not start with "raster_band_". Outside test mode, ApplyAsync makes sure a
 * user is signed in, offering the sign-in prompt once. It then takes the context project item's
 * path and opens the sharing pane if that path is not blank.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Sharing;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowWebImageLayerPane : Button
    {
        public ShowWebImageLayerPane() { }

        /// <summary>
        /// Get the selected image layer file gdb.
        /// </summary>
        /// <returns></returns>
        internal static string CurrentGDBPath()
        {
            // Stays null when the core module reports no context project item, and ApplyAsync
            // checks for that null.
            string gdbPath = null;

            var item = SharingModule.CoreInternal.GetContextMenuProjectItem();
            if (item != null)
                gdbPath = item.Path;
            else
            {
                var archive = SharingModule.CoreInternal.GetContextMenuProjectItem();
                if (archive != null)
                    gdbPath = archive.Path;
            }
            return gdbPath;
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
            if (!FrameworkApplication.TestMode)
            {
                var signOn = SharingModule.CoreInternal.GetSignOn();
                if (signOn == null)
                    return;

                // Sign-in is tried at most once. The second check ends the click if the user is
                // still not signed in.
                if (!await signOn.GetIsSignedInAsync("", true))
                    await signOn.SignInAsync(System.IntPtr.Zero, "");
                if (!await signOn.GetIsSignedInAsync("", true))
                    return;
            }

            var sPath = CurrentGDBPath();
            if (sPath == null)
            {
                var item = SharingModule.CoreInternal.GetContextMenuProjectItem();
                if (item != null)
                    sPath = item.Path;
            }
            // Both a null path and a blank path end the click.
            if (string.IsNullOrWhiteSpace(sPath))
                return;

            await SharingUtilities.OpenSharingPane(SharingType.SharingItem_ImageWebLayer,
                sPath);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Disabled first, so every early return below leaves the button off.
            Enabled = false;

            if (!FrameworkApplication.State.Contains("esri_core_isSignedIn"))
                return;

            var layers = SharingModule.CoreInternal.GetContextMenuProjectItems<Item>();
            // Exactly one selected item is required, so none or several keep the button disabled.
            if (layers == null || layers.Count() != 1)
                return;

            if (layers.First().TypeID.StartsWith("raster_band_"))
                return;

            Enabled = true;
        }    
    }
}
