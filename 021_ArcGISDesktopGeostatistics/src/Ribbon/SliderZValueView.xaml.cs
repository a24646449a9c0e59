/*
 * Code-behind for a slider view that turns Up and Down arrow presses into the slider's small-step
 * increase and decrease commands.
 */
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Geostatistics.Ribbon
{
  /// <summary>
  /// Interaction logic for SliderZValueView.xaml
  /// </summary>
  internal partial class SliderZValueView : UserControl
  {
    public SliderZValueView ()
    {
      InitializeComponent();
    }

    #region Event handlers

    private void on_PreviewKeyDown (object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Down || e.Key == Key.Up)
      {
        // Searches upward from the element that raised the key event for the enclosing Slider,
        // which the command then acts on.
        var slider = FrameworkApplication.FindAncestor<Slider>(e.OriginalSource as System.Windows.DependencyObject);
        var command = (e.Key == Key.Up) ? Slider.IncreaseSmall : Slider.DecreaseSmall;

        if (command == null)
          return;

        command.Execute(null, slider);
        // Marking the event handled stops the arrow press from being processed further after the
        // step is applied.
        e.Handled = true;
      }
    }

    #endregion Event handlers
  }
}
