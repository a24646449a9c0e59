/*
 * WPF user control code-behind whose constructor only loads the layout declared in its XAML.
 */
using System.Windows.Controls;
using System.Windows;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// Interaction logic for GeneralPropertiesPageView.xaml
  /// </summary>
  internal partial class GeneralPropertiesPageView : UserControl
  {
    public GeneralPropertiesPageView()
    {
      // Without this call, the control shows nothing.
      InitializeComponent();
    }
  }
}
