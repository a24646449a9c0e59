/*
 * Opens the add-layer dialog for the current timeline pane. It passes view.InitializeAsync and a
 * callback that shows the dialog to ProHelper.NonAwaitCall, and disposes the view model when the
 * dialog closes.
 */
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal class TimelineAddLayerButton : TimelineButtonBase
	{
		protected override void OnClick()
		{
			var currentTimelineUri = CurrentTimelinePane?.TimelineUri;
			// With no pane, or a blank timeline URI, there is no timeline to add to.
			if (string.IsNullOrWhiteSpace(currentTimelineUri))
			{
				return;
			}
			var view = new TimelineAddLayerViewModel(currentTimelineUri);
			ProHelper.NonAwaitCall(
				view.InitializeAsync, () =>
				{
					DialogManager.ShowDialog(view as ArcGIS.Desktop.Framework.Contracts.ViewModelBase, null, (sender, args) =>
					{
						view.Dispose();
						view = null;
					});
				});
		}
	}
}
