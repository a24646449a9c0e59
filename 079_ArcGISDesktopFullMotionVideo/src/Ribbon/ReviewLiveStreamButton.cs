/*
 * This toggle mirrors and sets the pane's review-live-stream flag, showing false without a pane. A
 * click toggles, then awaits the pane's enable routine.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.FullMotionVideo.Ribbon
{
	internal class ReviewLiveStreamButton : ToggleButton
	{
		public override bool IsCheckedImpl
		{
			get => VideoPaneVM?.IsReviewLiveStreamEnabled ?? (false);
			protected set
			{
				var videlet = VideoPaneVM;
				if (videlet != null) videlet.IsReviewLiveStreamEnabled = value;
			}
		}

		protected override async void OnClick()
		{
			base.OnClick();

			await (VideoPaneVM?.InvokeEnableReviewLiveStream() ?? Task.CompletedTask);
		}
	}
}
