/*
 * Code-behind for a search control that moves keyboard focus into its "searchBox" element 300 ms
 * after loading. When the control becomes hidden, it walks up the tree to the nearest enclosing
 * bar split button, or failing that a ribbon split button. It then captures and releases the mouse
 * on that button through the dispatcher.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.GeoProcessing;

/// <summary>
/// Interaction logic for ToolSearcherView.xaml
/// </summary>
internal partial class ToolSearcherView : UserControl
{
  public ToolSearcherView()
  {
    InitializeComponent();
    this.Loaded += ToolSearcherView_Loaded;
    this.IsVisibleChanged += ToolSearcherView_IsVisibleChanged;
  }

  private void ToolSearcherView_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
  {
    // Only a change to hidden does anything; becoming visible is ignored.
    if (e.NewValue is bool isVisible && !isVisible)
    {
      // The bar split button wins when both kinds are ancestors; the ribbon split button is
      // searched for only if none is found.
      UIElement childElement = FindAncestorOfType<QuaneniaSoftware.Windows.Controls.Bars.BarSplitButton>(this);
      if (childElement == null)
        childElement = FindAncestorOfType<QuaneniaSoftware.Windows.Controls.Ribbon.Controls.SplitButton>(this);

      if (childElement == null)
        return;
      // Queued at Input priority instead of run inline; capturing and then releasing at once
      // leaves no element holding mouse capture.
      childElement.Dispatcher.BeginInvoke(() =>
      {
        Mouse.Capture(childElement);
        childElement.ReleaseMouseCapture();
      }, System.Windows.Threading.DispatcherPriority.Input);
    }
  }

  private static T FindAncestorOfType<T>(DependencyObject child) where T : DependencyObject
  {
    while (child != null)
    {
      // The search starts at the parent, so the element passed in never matches itself. The
      // logical parent is used only where there is no visual parent; when both are null the loop
      // ends with null.
      child = VisualTreeHelper.GetParent(child) ?? LogicalTreeHelper.GetParent(child);

      if (child is T typedParent)
        return typedParent;
    }

    return null;
  }
  private static async void ToolSearcherView_Loaded(object sender, System.Windows.RoutedEventArgs e)
  {
    if (((UserControl)sender)?.FindName("searchBox") is ArcGIS.Desktop.Internal.Framework.Controls.SearchTextBox searchBox)
    {
      // Focus() sets logical focus and Keyboard.Focus moves keyboard focus, both only after the
      // delay.
      await System.Threading.Tasks.Task.Delay(300);
      searchBox.Focus();
      System.Windows.Input.Keyboard.Focus(searchBox);
    }
  }
}
