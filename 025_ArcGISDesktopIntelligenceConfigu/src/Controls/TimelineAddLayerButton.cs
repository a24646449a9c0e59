/*
 * Clicking this button builds a TimelineAddLayerViewModel for the current timeline pane's URI,
 * starts its asynchronous initialization without awaiting it, and passes a callback that shows the
 * view model in a dialog.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Configuration.ViewModels;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    class TimelineAddLayerButton : TimelineButtonBase
    {
        protected override void OnClick()
        {
            string mapUri = CurrentTimelinePane?.TimelineUri;

            // Nothing happens when there is no timeline pane or its URI is blank.
            if (string.IsNullOrWhiteSpace(mapUri)) return;

            TimelineAddLayerViewModel vm = new TimelineAddLayerViewModel(mapUri);

            ProHelper.NonAwaitCall(
                vm.InitializeAsync,
                () =>
                {
                    DialogManager.ShowDialog(vm, null, (sender, args) =>
                    {
                        // Disposing in the close callback ties the view model's lifetime to the
                        // dialog.
                        vm.Dispose();
                        vm = null;
                    });
                });
        }
    }
}
