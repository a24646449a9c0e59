/*
 * This toggle mirrors the export flag of the pane's VMTI graphics manager and shows false if
 * either is missing. A click toggles, then awaits the manager's enable-export routine.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.FullMotionVideo.Ribbon
{
	internal class VMTIToFeaturesButton : ToggleButton
	{
		public override bool IsCheckedImpl
		{
			get => VideoPaneVM?.VMTIGraphicsManager?.IsExportEnabled ?? (false);
			protected set
			{
				var gm = VideoPaneVM?.VMTIGraphicsManager;

				if (gm != null)
					gm.IsExportEnabled = value;
			}
		}

		protected override async void OnClick()
		{
			base.OnClick();

			await (VideoPaneVM?.VMTIGraphicsManager?.InvokeEnableExport() ?? Task.CompletedTask);
		}
	}
}
