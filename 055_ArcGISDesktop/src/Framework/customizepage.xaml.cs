/*
 * Sizes two command lists to share the width left beside button1 and button7 on each resize, and
 * once loaded gives the outCmds list and its items to the CustomizeViewModel in DataContext.
 */
namespace ArcGIS.Desktop.Framework
{
  using System.Windows;
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for CustomizePage.xaml
  /// </summary>
  internal partial class CustomizePage : UserControl
  {
    /// <summary>
    /// Set after the first resize, so grid1 and grid2 widths become minimum widths only once.
    /// </summary>
    bool _initialized = false;

    public CustomizePage()
    {
      this.InitializeComponent();

      this.Loaded += CustomizePage_Loaded;

      this.SizeChanged += new SizeChangedEventHandler(CustomizePage_SizeChanged);
    }

    private void CustomizePage_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      // For example, 700 wide with two 50-wide buttons gives (700-50-50)/2 = 300, less 35 below
      // gives 265.
      double newWidth = (this.userControl.ActualWidth - this.button1.ActualWidth - this.button7.ActualWidth) / 2;
      newWidth -= 35; //the end buttons are not square buttons - so need to adjust the width... something like 35.

      if (!_initialized)
      {
        this.inCmds.MinWidth = this.grid1.ActualWidth;
        this.outCmds.MinWidth = this.grid2.ActualWidth;
      }
      this.inCmds.Width = newWidth;
      this.outCmds.Width = newWidth;
      _initialized = true;
    }

    private void CustomizePage_Loaded(object sender, RoutedEventArgs e)
    {
      var model = this.DataContext as CustomizeViewModel;
      model.SetCommands(this.outCmds.Items);
      model.SetCommandsControl(this.outCmds);
    }
  }
}
