/*
 * Button that opens the sharing pane in share video layer mode for the one selected standalone
 * video and passes its URI. Outside test mode, the user must end up signed in, with one sign-in
 * prompt if needed. A selection of zero or several videos does nothing.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
    public class ShowShareVideoLayerPane : Button
    {
        public ShowShareVideoLayerPane() : base() { }
        protected override async void OnClick() => await this.ApplyAsync();

        public async Task ApplyAsync()
        {
            if (Framework.FrameworkApplication.TestMode == false)
            {
                var signOn = SharingModule.CoreInternal.GetSignOn();
                if (signOn == null)
                    return;

                // The second check below catches a prompt that ends without a signed-in user.
                if (!await signOn.GetIsSignedInAsync(""))
                    await signOn.SignInAsync((IntPtr)0, "");

                if (!await signOn.GetIsSignedInAsync(""))
                    return;
            }

            if (SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneVideos.Count != 1)
                return;

            var url = SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneVideos[0].URI;
            await SharingUtilities.OpenSharingPane(Internal.Core.Sharing.SharingType.ShareVideoLayer, url);
        }

    }
}
