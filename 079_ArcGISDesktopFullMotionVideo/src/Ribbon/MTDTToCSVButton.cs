/*
 * This toggle mirrors the active pane's metadata-to-CSV flag, showing false without a pane. A
 * click toggles first, then awaits the pane's enable routine.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.FullMotionVideo.Ribbon
{
	internal class MTDTToCSVButton : ToggleButton
	{
		public override bool IsCheckedImpl
		{
			get => VideoPaneVM?.IsMetadataToCSVEnabled ?? (false);
			protected set
			{
				var videlet = VideoPaneVM;
				if (videlet != null) videlet.IsMetadataToCSVEnabled = value;
			}
		}

		protected override async void OnClick()
		{
			base.OnClick();

			await (VideoPaneVM?.InvokeEnableMetadataToCSV() ?? Task.CompletedTask);
		}
	}
}
