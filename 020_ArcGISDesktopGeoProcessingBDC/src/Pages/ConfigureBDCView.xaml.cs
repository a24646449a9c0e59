using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.GeoProcessing.BDC.Pages
{
  /// <summary>
  /// Defines the view for the control used on the construct BDC page.
  /// </summary>
  internal partial class ConfigureBDCView : UserControl
  {
    /// <summary>
    /// Intializes a new instance of the <see cref="ConfigureBDCView"/> class.
    /// </summary>
    public ConfigureBDCView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Handles the PreviewMouseWheel event by passing it on to the parent element.
    /// </summary>
    /// <param name="sender">The control on which the event occured.</param>
    /// <param name="e">The event arguments.</param>
    private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      if (!e.Handled)
      {
        // Marking it handled stops this control from scrolling itself, so only the parent scrolls.
        e.Handled = true;

        // This is raised as a fresh bubbling MouseWheel event, since the preview is already
        // handled.
        MouseWheelEventArgs arg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
        {
          RoutedEvent = MouseWheelEvent,
          Source = sender,
        };
        // If Parent is null or not a UIElement, the wheel is swallowed.
        UIElement parent = ((Control)sender).Parent as UIElement;
        parent?.RaiseEvent(arg);
      }
    }

    /// <summary>
    /// Event hander for when a data grid row is double clicked.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void DataGridRow_DoubleClick(object sender, MouseButtonEventArgs e)
    {
      // This throws unless DataContext is a ConfigureBDCViewModel; the clicked row is not passed
      // to the command.
      var vm = (ConfigureBDCViewModel)this.DataContext;

      vm.OnDoubleClickDatasetCommand.Execute(null);
    }
  }
}
