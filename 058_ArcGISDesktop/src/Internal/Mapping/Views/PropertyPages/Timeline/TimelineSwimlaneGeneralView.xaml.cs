/*
 * Code-behind for the general swimlane page view; its constructor only loads the XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Timeline
{
  /// <summary>
  /// Interaction logic for TimelineSwimlaneGeneralView.xaml
  /// </summary>
  public partial class TimelineSwimlaneGeneralView : UserControl
  {
    public TimelineSwimlaneGeneralView()
    {
      InitializeComponent();
    }
  }
}
