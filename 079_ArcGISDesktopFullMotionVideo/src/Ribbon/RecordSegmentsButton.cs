/*
 * This toggle mirrors and sets the pane's record-segments flag, then awaits the pane's enable
 * routine.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.FullMotionVideo.Ribbon
{
	internal class RecordSegmentsButton : ToggleButton
	{
		public override bool IsCheckedImpl
		{
			get => VideoPaneVM?.IsRecordSegmentsEnabled ?? (false);
			protected set
			{
				var videlet = VideoPaneVM;
				if (videlet != null) videlet.IsRecordSegmentsEnabled = value;
			}
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			var videlet = VideoPaneVM;
			// Enabled only for a loaded stream video while full video recording is off.
			Enabled = videlet != null && !videlet.IsRecordVideoEnabled && videlet.Video is LoadedVideo vid && vid.VideoType == VideoType.Stream;
		}

		protected override async void OnClick()
		{
			base.OnClick();

			await (VideoPaneVM?.InvokeEnableRecordSegments() ?? Task.CompletedTask);
		}
	}
}
