/*
 * A click awaits the active pane's zoom to the current frame and does nothing without a pane.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.FullMotionVideo.Ribbon
{
	internal class ZoomToFrameButton : Button
	{
		protected override async void OnClick()
		{
			await (VideoPaneVM?.InvokeZoomToFrame() ?? Task.CompletedTask);
		}
	}
}
