/*
 * A button that shares the first selected elevation source layer as an elevation web layer.
 * Outside test mode, ApplyAsync first makes sure a user is signed in, showing the sign-in prompt
 * at most once. It then gets the layer's raster data path from currentGDBPath. Only a non-blank
 * path reaches the sharing pane.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Sharing;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowSharingElevationLayerPane : Button
    {
        public ShowSharingElevationLayerPane()
            : base()
        {
        }

        private static async Task<string> currentGDBPath()
        {
            // The null-conditional gives null when there is no selection list, and FirstOrDefault
            // gives null when the list is empty. Both cases return an empty string.
            var layer = SharingModule.MappingInternal.ActiveTOC.SelectedElevationSourceLayers?.FirstOrDefault();

            if (layer == null)
                return string.Empty;

            return await SharingUtilities.GetRasterDataPath(layer);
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
                // still not signed in, for example after cancelling the prompt.
                if (!await signOn.GetIsSignedInAsync("", true))
                    await signOn.SignInAsync(System.IntPtr.Zero, "");
                if (!await signOn.GetIsSignedInAsync("", true))
                    return;
            }
            
            var sPath = await currentGDBPath();
            // Whitespace-only paths are rejected as well as empty ones.
            if (string.IsNullOrWhiteSpace(sPath))
                return;

            await SharingUtilities.OpenSharingPane(SharingType.SharingItem_ElevationWebLayer,
                sPath);                     
        }
    }
}
