/*
 * Builds the masking menu each time it opens, from the first layer selected in the active table of
 * contents. A FeatureSceneLayer gets the disable button when masking is on and the enable button
 * otherwise. With no active TOC only enable appears, and no selection or another layer type leaves
 * the menu empty.
 */
namespace ArcGIS.Desktop.Mapping.MaskingAndModification
{
	internal class MaskingEnableMenu : Framework.Contracts.DynamicMenu
	{
		private readonly string _enableButtonRefId = "esri_mapping_enableMaskingButton";
		private readonly string _disableButtonRefId = "esri_mapping_disableMaskingButton";

		public MaskingEnableMenu() { }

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
			if (tocExtended.SelectedLayers != null && tocExtended.SelectedLayers.Count > 0)
			{
				var l = tocExtended.SelectedLayers[0] as FeatureSceneLayer;
				if (l is null)
					return;
				if (l.MaskingEnabled)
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
