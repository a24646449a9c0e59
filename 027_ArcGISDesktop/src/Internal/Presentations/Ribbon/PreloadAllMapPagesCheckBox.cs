/*
 * Ribbon command that preloads all map pages of the active presentation; CanPreloadMaps gates both
 * the enabled state and the click itself.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
	internal class PreloadAllMapPagesCheckBox : Button
	{
		public PreloadAllMapPagesCheckBox() : base()
		{

		}
		protected override void OnUpdate()
		{
			Enabled = PresentationsModule.ActiveVM?.CanPreloadMaps() ?? false;
		}

		protected override void OnClick()
		{
			if (PresentationsModule.ActiveVM?.CanPreloadMaps() != true)
				return;

			base.OnClick();
			PresentationsModule.ActiveVM.PreloadAllMaps();
		}
	}
}
