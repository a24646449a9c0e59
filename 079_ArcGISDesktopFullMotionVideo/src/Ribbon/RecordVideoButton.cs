/*
 * This toggle mirrors and sets the pane's record-video flag, then awaits the pane's enable
 * routine.
 */
using System.Threading.Tasks;

namespace ArcGIS.Desktop.FullMotionVideo.Ribbon
{
	internal class RecordVideoButton : ToggleButton
	{
		public override bool IsCheckedImpl
		{
			get => VideoPaneVM?.IsRecordVideoEnabled ?? (false);
			protected set
			{
				var videlet = VideoPaneVM;
				if (videlet != null) videlet.IsRecordVideoEnabled = value;
			}
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			var videlet = VideoPaneVM;
			// Requires segment export and segment recording both off, and a loaded video that
			// supports slicing or is a stream.
			Enabled = videlet != null && !videlet.IsExportSegmentEnabled && !videlet.IsRecordSegmentsEnabled && videlet.Video is LoadedVideo vid && (vid.IsSliceSupported || vid.VideoType == VideoType.Stream);
		}

		protected override async void OnClick()
		{
			base.OnClick();

			await (VideoPaneVM?.InvokeEnableRecordVideo() ?? Task.CompletedTask);
		}
	}
}
