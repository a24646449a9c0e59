/*
 * This toggle mirrors the export flag of the pane's metadata graphics manager and shows false if
 * either is missing. A click toggles, then awaits the manager's enable-export routine.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.FullMotionVideo.Ribbon
{
	internal class MTDTToFeaturesButton : ToggleButton
	{
		public override bool IsCheckedImpl
		{
			get => VideoPaneVM?.MetadataGraphicsManager?.IsExportEnabled ?? (false);
			protected set
			{
				var gm = VideoPaneVM?.MetadataGraphicsManager;

				if (gm != null)
					gm.IsExportEnabled = value;
			}
		}

		protected override async void OnClick()
		{
			base.OnClick();

			await (VideoPaneVM?.MetadataGraphicsManager?.InvokeEnableExport() ?? Task.CompletedTask);
		}
	}
}
