/*
 * Clicking toggles object tracking on the pane; the checked state follows the tracker's IsActive,
 * and writes are ignored.
 */
namespace ArcGIS.Desktop.FullMotionVideo.Ribbon
{
	internal class ObjectTrackingButton : ToggleButton
	{
		protected override void OnClick()
		{
			base.OnClick();

			VideoPaneVM?.InvokeEnableObjectTracking();
		}

		public override bool IsCheckedImpl
		{
			get => VideoPaneVM?.VideoObjectTracker.IsActive ?? (false);
			protected set { }
		}
	}
}
