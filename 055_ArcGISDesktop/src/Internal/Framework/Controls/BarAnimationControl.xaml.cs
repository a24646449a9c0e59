using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// Interaction logic for BarAnimationControl.xaml
  /// </summary>
  public partial class BarAnimationControl : UserControl
  {
    private Storyboard _sb;
    private bool _isAnimationRunning = false;

    public BarAnimationControl()
    {
      InitializeComponent();
      _sb = (Storyboard)Resources["MoveBarStoryboard"];
      this.Loaded += BarAnimationControl_Loaded;
      this.IsVisibleChanged += BarAnimationControl_IsVisibleChanged;
    }

    private void BarAnimationControl_Loaded(object sender, RoutedEventArgs e)
    {
      // Start the animation once the control is loaded
      BeginAnimation();
    }

    /// <summary>
    /// Hiding stops the bars and showing restarts them. Loaded covers the first time the control
    /// appears.
    /// </summary>
    private void BarAnimationControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Check if the control has become visible or invisible
      if (!(bool)e.NewValue)
      {
        // Stop the storyboard if the control is invisible
        StopAnimation();
      }
      else
      {
        // Re-start the storyboard when control is re-shown
        BeginAnimation();
      }
    }

    /// <summary>
    /// Starts the Storyboard animation
    /// </summary>
    private void BeginAnimation()
    {
      // Does nothing while hidden. A control that loads hidden starts animating through
      // IsVisibleChanged once it is shown.
      if (this.IsVisible && _sb != null)
      {
        _sb.Begin();
        _isAnimationRunning = true;
      }
    }

    /// <summary>
    /// Stops the Storyboard animation for this control
    /// </summary>
    private void StopAnimation()
    {
      // Stops only while hidden and only after Begin has run at least once.
      if (!this.IsVisible && _isAnimationRunning && _sb != null)
      {
        _sb.Stop();
      }
    }
  }
}
