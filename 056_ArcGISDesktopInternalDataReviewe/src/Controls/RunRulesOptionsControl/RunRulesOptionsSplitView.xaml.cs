/*
 * Hosts a split button that runs rules and also toggles an options popup. A click on the main part
 * of the button runs the rules through the view model taken from DataContext. The popup is toggled
 * by a command the button gets in Initialize. When the pointer leaves the control, the option
 * preferences are saved and the popup closes.
 */
using ArcGIS.Desktop.Framework;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls.RunRulesOptionsControl
{
  /// <summary>
  /// Interaction logic for RunRulesOptionsSplitView.xaml
  /// </summary>
  internal partial class RunRulesOptionsSplitView : UserControl
  {
    public RunRulesOptionsSplitView()
    {
      InitializeComponent();

      // This must come after InitializeComponent, because that call creates the named button and
      // popup.
      RunRulesOptionsSplitButton.Initialize(RunRulesOptionsPopUp);
    }

    private RunRulesOptionsSplitViewModel ViewModel
    {
      // This is null when DataContext is not this view model type, and the handlers below would
      // then throw.
      get { return DataContext as RunRulesOptionsSplitViewModel; }
    }

    private void OnMouseLeave(object sender, MouseEventArgs e)
    {
      // Preferences are saved on every mouse leave, before the popup is closed.
      ViewModel.UpdateRunRulesOptionPreferences();
      RunRulesOptionsPopUp.IsOpen = false;
    }

    private async Task RunRulesAsync()
    {
      await ViewModel.RunRulesAsync();
    }

    /// <summary>
    /// The handler is async void because it handles an event; the run is awaited here rather than
    /// by the button.
    /// </summary>
    private async void OnRunRulesOptionsSplitButtonClick(object sender, QuaneniaSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
    {
      await RunRulesAsync();
    }
  }

  public sealed class RunRulesOptionsSplitViewButton : QuaneniaSoftware.Windows.Controls.Ribbon.Controls.SplitButton
  {
    internal void Initialize(System.Windows.Controls.Primitives.Popup ourPopup)
    {
      // Each run of the command flips IsOpen, so one click opens the popup and the next closes it;
      // the command can always execute.
      this.PopupCommand = new RelayCommand(() => { ourPopup.IsOpen = !ourPopup.IsOpen; }, 
                                    () => { return true; },
                                    true, true);
    }

    /// <summary>
    /// Always returns false, which leaves the popup's open state to the toggle command set in
    /// Initialize.
    /// </summary>
    protected override bool OnPopupOpening()
    {
      return false;
    }

  }

}
