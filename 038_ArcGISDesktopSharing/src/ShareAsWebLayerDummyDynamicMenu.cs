/*
 * Adds no menu items. Instead it updates a pane state on each popup. When the selection is all 3D
 * multipatch layers, it asks the sharing service on the queued task whether the first selected
 * layer is a 3D object feature layer. It activates the unsupported-layer state only when the
 * reported model version is 1, and deactivates it otherwise. The check is started without being
 * awaited by OnPopup, so the state can change after the popup returns.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Shows Share as Feature Layer context menu
    /// </summary>
    internal class ShareAsWebLayerDummyDynamicMenu : ArcGIS.Desktop.Framework.Contracts.DynamicMenu
    {
        public ShareAsWebLayerDummyDynamicMenu()
        {
        }

        protected override void OnPopup()
        {
            Check3DObjectFeatureLayer();
        }

        /// <summary>
        /// Wraps the async check so the synchronous OnPopup override can start it.
        /// </summary>
        private async void Check3DObjectFeatureLayer()
        {
            await Check3DObjectFeatureLayerAsync();
        }

        private async Task Check3DObjectFeatureLayerAsync()
        {
            Pane pane = FrameworkApplication.Panes.ActivePane;
            if (pane == null)
                return;
            if (!pane.State.Contains("esri_mapping_all3DMultiPatchLayersSelectedState"))
                return;

            if (SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count == 0)
                return;
            // Set through the out parameter inside the queued lambda and read after the await. The
            // catch returns false, so a failing call always deactivates the state.
            long model3DObjectVersion = 0;
            if (await QueuedTask.Run(() =>
            {
                try
                {
                    return SharingModule.SharingService.Is3DObjectFeatureLayer(ArcGIS.Desktop.Internal.Core.InternalProjectExtensions.GetID(ArcGIS.Desktop.Core.Project.Current), SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0].URI, out model3DObjectVersion);
                }
                catch (Exception)
                {
                    return false;
                }
            }) && model3DObjectVersion == 1)
            {
                pane.State.Activate("esri_mapping_All3DObjectUnSupportLayersSelectedState");
            }
            else
            {
                pane.State.Deactivate("esri_mapping_All3DObjectUnSupportLayersSelectedState");
            }
        }

    }
}
