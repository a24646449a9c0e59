/*
 * A button that opens the sharing pane for a new project template. It passes no path, so unlike
 * the other sharing buttons here it needs no selection, sign-in check or browse step before
 * opening the pane.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using PR = ArcGIS.Desktop.Sharing.Properties.Resources;
using ArcGIS.Desktop.Internal.Core.Sharing;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowProjectTemplatePane : Button
    {
        public ShowProjectTemplatePane()
        {
        }

        protected override async void OnClick()
        {
            await ApplyAsync();
        }

        /// <summary>
        /// Apply method.
        ///
        /// Shows the new project template sharing pane
        /// </summary>
        public async Task ApplyAsync()
        {
            await SharingUtilities.OpenSharingPane(SharingType.SharingItem_ProjectTemplate);
        }
    }
}
