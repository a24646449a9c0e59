/*
 * These toggles are the object-tracking sub-tools. Add, move and remove each ask the active video
 * pane to enable a bounding-box mode, while the trackers-to-features button goes through
 * FullMotionVideoModule.RibbonTarget. All four are enabled only while the pane's object tracker is
 * active. Their checked state is read from pane state, and their empty setters ignore writes, so
 * the display always follows the pane.
 */
using ArcGIS.Desktop.FullMotionVideo.Utilities;

namespace ArcGIS.Desktop.FullMotionVideo.Ribbon
{
	internal class AddTrackerButton : ToggleButton
	{
		protected override void OnClick()
		{
			base.OnClick();

			VideoPaneVM?.InvokeEnableObjectTrackingAbility(BoundingBoxType.AddTracker);
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			// Without a pane the button is disabled.
			Enabled = (VideoPaneVM?.VideoObjectTracker.IsActive ?? (false));
		}

		public override bool IsCheckedImpl
		{
			get => VideoPaneVM?.BoundingBoxUtility.IsAddTrackerEnabled ?? (false);
			protected set { }
		}
	}

	internal class MoveTrackerButton : ToggleButton
	{
		protected override void OnClick()
		{
			base.OnClick();

			VideoPaneVM?.InvokeEnableObjectTrackingAbility(BoundingBoxType.MoveTracker);
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			Enabled = (VideoPaneVM?.VideoObjectTracker.IsActive ?? (false));
		}

		public override bool IsCheckedImpl
		{
			get => VideoPaneVM?.BoundingBoxUtility.IsMoveTrackerEnabled ?? (false);
			protected set { }
		}
	}

	internal class RemoveTrackerButton : ToggleButton
	{
		protected override void OnClick()
		{
			base.OnClick();

			VideoPaneVM?.InvokeEnableObjectTrackingAbility(BoundingBoxType.RemoveTracker);
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			Enabled = (VideoPaneVM?.VideoObjectTracker.IsActive ?? (false));
		}

		public override bool IsCheckedImpl
		{
			get => VideoPaneVM?.BoundingBoxUtility.IsRemoveTrackerEnabled ?? (false);
			protected set { }
		}
	}

	internal class TrackersToFeaturesButton : ToggleButton
	{
		protected override void OnClick()
		{
			base.OnClick();

			// The click is routed through RibbonTarget, while the enabled and checked state still
			// come from VideoPaneVM.
			FullMotionVideoModule.RibbonTarget?.InvokeEnableObjectTrackingToFeatures();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			Enabled = (VideoPaneVM?.VideoObjectTracker.IsActive ?? (false));
		}

		public override bool IsCheckedImpl
		{
			get => VideoPaneVM?.IsObjectTrackingToFeaturesEnabled ?? (false);
			protected set { }
		}
	}
}
