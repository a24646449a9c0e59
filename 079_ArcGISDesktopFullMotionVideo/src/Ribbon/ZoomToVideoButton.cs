/*
 * A click awaits the active pane's zoom to the whole video and does nothing without a pane.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.FullMotionVideo.Ribbon
{
	internal class ZoomToVideoButton : Button
	{
		protected override async void OnClick()
		{
			await (VideoPaneVM?.InvokeZoomToVideo() ?? Task.CompletedTask);
		}
	}
}
