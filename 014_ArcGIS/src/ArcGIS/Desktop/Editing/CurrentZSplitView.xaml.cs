/*
 * Code-behind for the current Z split button: the main click toggles current Z, and clicking a
 * popup entry applies that entry. The constructor hands the split button and its popup to a
 * ControlsPopupHelper, with no-op show and hide callbacks. Both handlers pass their async work to
 * EditUtil.NonAwaitCall, along with their own name, instead of awaiting it. After an entry runs,
 * the view model refreshes its items so each entry's enabled and selected state is re-read.
 */
using System.Windows;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// Interaction logic for CurrentZSplitView.xaml
  /// </summary>
  internal partial class CurrentZSplitView
  {
    private ControlsPopupHelper PopupHelper { get; }

    internal CurrentZSplitView()
    {
      InitializeComponent();
      PopupHelper = new ControlsPopupHelper();
      PopupHelper.Initialize(
        () => { }, // Not doing anything when the popup is shown
        () => { }, // Not doing anything when the popup is hidden
        CurrentZSplitButton, // The splitbutton controlling the popup
        CurrentZPopup);
    }

    private CurrentZSplitViewModel ViewModel => DataContext as CurrentZSplitViewModel;

    private void OnCurrentZSplitButtonClick(object sender, ExecuteRoutedEventArgs e)
    {
      // The DataContext may not be a CurrentZSplitViewModel, or may not be set yet; in that case
      // the click does nothing.
      if (ViewModel == null)
        return;

      EditUtil.NonAwaitCall(ViewModel.ToggleCurrentZ(), null,
        nameof(OnCurrentZSplitButtonClick));
    }

    private void OnItemClicked(object sender, RoutedEventArgs e)
    {
      EditUtil.NonAwaitCall(async () =>
        {
          // Each popup element's DataContext is expected to be the item it shows. Any other sender
          // skips execution but still reaches the popup dismissal.
          if (sender is FrameworkElement element &&
              element.DataContext is SplitButtonItem item)
          {
            await item.Execute();
            // This runs after the await so that IsSelected reflects the state the item just set.
            ViewModel.RefreshItems();
          }
          PopupHelper.DismissPopupIfMouseOver();
        },
        null,
        nameof(OnItemClicked));
    }
  }
}
