/*
 * Fills the integrated-mesh modification menu each time it pops up, adding either the enable or
 * the disable button by reference. With no active TOC it adds the enable button. Otherwise only
 * the first selected layer is checked, and no item is added when nothing is selected or that layer
 * is not an IntegratedMeshSceneLayer. A layer with modifications enabled gets the disable button,
 * and any other mesh layer gets the enable button.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping.IntegratedMeshLayer
{
    internal class ModificationEnableMenu : DynamicMenu
    {
        private readonly string _enableButtonRefId = "esri_mapping_enableModificationsButton";
        private readonly string _disableButtonRefId = "esri_mapping_disableModificationsButton";

        public ModificationEnableMenu() { }

        protected override void OnPopup()
        {
            base.OnPopup();

            AddMenuItem();
        }

        private void AddMenuItem()
        {
            Internal.Mapping.MapTOC activeToc = MappingModule.ActiveTOC;
            if (activeToc == null)
            {
                AddReference(_enableButtonRefId);
                return;
            }

            bool showEnableButton = false;
            bool showDisableButton = false;

            // With an empty or null selection both flags stay false, so the menu gets no item.
            if (activeToc.SelectedLayers != null && activeToc.SelectedLayers.Count > 0)
            {
                var imsLayer = activeToc.SelectedLayers[0] as IntegratedMeshSceneLayer;
                if (imsLayer == null)
                {
                    // A first selection that is not a mesh layer leaves the menu without items,
                    // even if later selected layers are mesh layers.
                    return;
                }

                if (imsLayer.ModificationEnabled)
                {
                    showDisableButton = true;
                }
                else
                {
                    showEnableButton = true;
                }
            }

            if (showEnableButton)
            {
                AddReference(_enableButtonRefId);
            }

            if (showDisableButton)
            {
                AddReference(_disableButtonRefId);
            }
        }
    }
}
