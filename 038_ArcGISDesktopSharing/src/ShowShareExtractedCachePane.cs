/*
 * Button that opens the sharing pane to share an extracted cache picked from the project's context
 * menu. Outside test mode, the click first ensures sign-in and then passes the context item's path
 * to the pane. OnUpdate enables the button only when the signed-in state is set and exactly one
 * context item is selected.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowShareExtractedCachePane : Button
    {
        public ShowShareExtractedCachePane() : base() { }
        protected override async void OnClick() => await this.ApplyAsync();

        public async Task ApplyAsync()
        {
            if (Framework.FrameworkApplication.TestMode == false)
            {
                var signOn = SharingModule.CoreInternal.GetSignOn();
                if (signOn == null)
                    return;

                if (!await signOn.GetIsSignedInAsync(""))
                    await signOn.SignInAsync((IntPtr)0, "");

                if (!await signOn.GetIsSignedInAsync(""))
                    return;
            }

            var filePath = string.Empty;
            var projectItem = SharingModule.CoreInternal.GetContextMenuProjectItem();
            if (projectItem != null)
                filePath = projectItem.Path;

            // A missing item or a blank path stops here, so the pane never opens with an empty
            // path.
            if (string.IsNullOrWhiteSpace(filePath))
                return;

            await SharingUtilities.OpenSharingPane(Internal.Core.Sharing.SharingType.ShareExtractedCache, filePath);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Starting disabled means every early return below leaves the button off.
            Enabled = false;

            if (!Framework.FrameworkApplication.State.Contains("esri_core_isSignedIn"))
                return;

            var contextItems = SharingModule.CoreInternal.GetContextMenuProjectItems<ArcGIS.Desktop.Core.Item>();
            if (contextItems == null || contextItems.Count() != 1)// extract cache bundle tool supports 1 input cache at this time
                return;

            Enabled = true;
        }
    }
}
