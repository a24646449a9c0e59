/*
 * A click awaits the active pane's removal of video graphics and does nothing without a pane.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.FullMotionVideo.Ribbon
{
	internal class RemoveVideoGraphicsButton : Button
	{
		protected override async void OnClick()
		{
			await (VideoPaneVM?.InvokeRemoveVideoGraphics() ?? Task.CompletedTask);
		}
	}
}
