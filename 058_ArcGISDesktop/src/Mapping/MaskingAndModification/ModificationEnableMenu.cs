/*
 * Fills the modification menu on each popup, deciding from the first selected layer of the active
 * table of contents. Without an active TOC it offers enable; an IntegratedMeshSceneLayer gets
 * disable when modifications are on and enable otherwise.
 */
namespace ArcGIS.Desktop.Mapping.MaskingAndModification
{
    internal class ModificationEnableMenu : Framework.Contracts.DynamicMenu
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
            var tocExtended = MappingModule.ActiveTOC;
            if (tocExtended is null)
            {
                AddReference(_enableButtonRefId);
                return;
            }
            var addEnable = false;
            var addDisable = false;
            // Only SelectedLayers[0] is inspected; with nothing selected, both flags stay false
            // and no button is added.
            if (tocExtended.SelectedLayers != null && tocExtended.SelectedLayers.Count > 0)
            {
                var l = tocExtended.SelectedLayers[0] as IntegratedMeshSceneLayer;
                // Any other first-layer type returns before a reference is added, leaving the menu
                // empty.
                if (l is null)
                    return;
                if (l.ModificationEnabled)
                    addDisable = true;
                else
                    addEnable = true;
            }
            if (addEnable)
                AddReference(_enableButtonRefId);
            if (addDisable)
                AddReference(_disableButtonRefId);
        }
    }
}
