/*
 * A click awaits the active pane's saving of video graphics and does nothing without a pane.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.FullMotionVideo.Ribbon
{
	internal class SaveVideoGraphicsButton : Button
	{
		protected override async void OnClick()
		{
			await (VideoPaneVM?.InvokeSaveVideoGraphics() ?? Task.CompletedTask);
		}
	}
}
